/*
 * Keeps a registry of root, camera and panel triples and hands out numeric handles for them. Each
 * handle maps to a record that holds the triple joined into one string plus an auto-delete flag,
 * and each root name maps to one aeRoot that owns the cameras and panels beneath it. Per-handle
 * calls split the stored string back into its three names and forward to that root; an unknown
 * handle or a missing root yields a neutral default instead. Roots are created on first
 * registration and disposed when their last handle is deleted or when Remove clears auto-delete
 * entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace aeLayerSystem
{
	public class aeLayer : aeBase
	{
		/// <summary>
		/// Static, so shared by all instances, yet reset to 0 by each constructor; handles count up
		/// from 1 after each construction.
		/// </summary>
		static private long m_handle_id;
		private Dictionary<long, HandleData> m_handles;
		private Dictionary<string, aeRoot> m_roots;
		
		/// <summary>
		/// Joins the three names into one key; a name containing this full-width space would split
		/// into extra parts and shift the indices.
		/// </summary>
		const char SEPARATOR = '　';
		
		//------------------------------------------------------------------------------//
		
		private enum eRegist
		{
			/// <summary>
			/// Indices into the array GetRegistedNames returns: root 0, camera 1, panel 2.
			/// </summary>
			Root,
			Camera,
			Panel,
		}
		
		/// <summary>
		/// Per-handle record holding the joined name and whether Remove may drop the handle.
		/// </summary>
		private class HandleData
		{
			private string m_name;
			private bool m_auto_delete;
			
			public string GetName() { return m_name; }
			public void SetName( string name ) { m_name = name; }
			public bool GetAutoDelete() { return m_auto_delete; }
			public void SetAutoDelete( bool flag ) { m_auto_delete = flag; }	
		}
		
		//------------------------------------------------------------------------------//
		
		public aeLayer() : base()
		{
			m_roots = new Dictionary<string, aeRoot>();
			m_handles = new Dictionary<long, HandleData>();
			m_handle_id = 0;
		}
		
		/// <summary>
		/// Each root is disposed before the maps are nulled; later calls other than Remove would
		/// then reach a null map.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();
			
			if(m_roots != null)
			{
				foreach(string key in m_roots.Keys)
				{
					m_roots[key].Dispose();
				}
				m_roots.Clear();
				
				m_roots = null;
			}
			
			if(m_handles != null)
			{
				m_handles.Clear();
				m_handles = null;
			}
		}
		
		/// <summary>
		/// Each outer pass removes at most one entry and then breaks, because removing inside the
		/// foreach would invalidate the enumerator; Count passes are enough to remove every flagged
		/// entry. With 3 roots of which 2 auto-delete, the first two passes remove one each and the
		/// third finds none.
		/// </summary>
		public void Remove()
		{
			if(m_roots != null)
			{
				for(int i=m_roots.Count-1; i>=0; i--)
				{
					foreach(KeyValuePair<string, aeRoot> pair in m_roots)
					{
						if(pair.Value.IsAutoDelete())
						{
							m_roots[pair.Key].Dispose();
							m_roots.Remove(pair.Key);
							break;
						}
					}
				}
				
				if(m_roots.Count <= 0)
				{
					m_roots.Clear();
				}
			}
			
			// Handles are pruned by their own flag, which Regist sets and DontAutoDelete clears,
			// separately from the roots' flag.
			if(m_handles != null)
			{
				for(int i=m_handles.Count-1; i>=0; i--)
				{
					foreach(KeyValuePair<long, HandleData> pair in m_handles)
					{
						if(pair.Value.GetAutoDelete())
						{
							m_handles.Remove(pair.Key);
							break;
						}
					}
				}
				
				if(m_handles.Count <= 0)
				{
					m_handles.Clear();
				}
			}
		}
		
		//------------------------------------------------------------------------------//

		public bool IsRegist( string root_name, string camera_name, string panel_name )
		{
			// Linear scan comparing joined names, so the cost grows with the number of handles.
			string regist_name;
			
			regist_name = GetRegistName(root_name, camera_name, panel_name);
			
			foreach(long handle in m_handles.Keys)
			{
				if(m_handles[handle].GetName() == regist_name)
				{
					return true;
				}
			}
			
			return false;
		}
		
		public long Regist( string root_name, string camera_name, string panel_name )
		{
			string regist_name;
			aeRoot root;
			long handle;
			HandleData handle_data;
			
			regist_name = GetRegistName(root_name, camera_name, panel_name);
			
			// An identical triple returns its existing handle and creates no new camera or panel.
			foreach(long h in m_handles.Keys)
			{
				if(m_handles[h].GetName() == regist_name)
				{
					return h;
				}
			}
			
			if(m_roots.ContainsKey(root_name) == false)
			{
				root = new aeRoot();
				root.RootCreate(root_name);
				
				m_roots.Add(root_name, root);
			}
			
			// Camera and panel creation runs for every new triple, including triples under an
			// existing root.
			m_roots[root_name].CameraCreate(camera_name);
			m_roots[root_name].PanelCreate(camera_name, panel_name);
			
			// Pre-increment makes the first handle 1, so 0 is never issued.
			handle = ++m_handle_id;
			
			handle_data = new HandleData();
			handle_data.SetName(regist_name);
			// New handles start out eligible for removal by Remove.
			handle_data.SetAutoDelete(true);
			
			m_handles.Add(handle, handle_data);
			
			return handle;
		}
		
		//------------------------------------------------------------------------------//

		public bool Delete( long handle_id )
		{
			string[] names;
			
			names = GetRegistedNames(handle_id);
			// Unknown handles and handles whose root is gone fail here with no changes.
			if(names == null || m_roots.ContainsKey(names[(int)eRegist.Root]) == false)
			{
				return false;
			}
			
			// If the root refuses the deletion, the handle stays registered.
			if(m_roots[names[(int)eRegist.Root]].Delete(names[(int)eRegist.Camera], names[(int)eRegist.Panel]) == false)
			{			           
				return false;
			}
			
			// The root entry is disposed and dropped only when no other handle still names it.
			m_handles.Remove(handle_id);
			// With handles 1 and 2 both under root A, deleting 1 keeps A; deleting 2 afterwards
			// finds no other handle and disposes A.
			foreach(long h in m_handles.Keys)
			{
				if(GetRegistedNames(h)[(int)eRegist.Root] == names[(int)eRegist.Root])
				{
					return true;
				}
			}
			m_roots[names[(int)eRegist.Root]].Dispose();
			m_roots.Remove(names[(int)eRegist.Root]);
			
			return true;
		}
		
		public bool DontAutoDelete( long handle_id )
		{
			string[] names;
			
			if(m_handles.ContainsKey(handle_id) == false)
			{
				return false;
			}
			
			names = GetRegistedNames(handle_id);
			if(names == null || m_roots.ContainsKey(names[(int)eRegist.Root]) == false)
			{
				return false;
			}
			
			// The handle's flag is cleared before the root call, so it stays cleared even when the
			// root returns false.
			m_handles[handle_id].SetAutoDelete(false);
			
			return m_roots[names[(int)eRegist.Root]].DontAutoDelete(names[(int)eRegist.Camera], names[(int)eRegist.Panel]);
		}		
		
		//------------------------------------------------------------------------------//
		
		private string GetRegistName( string root_name, string camera_name, string panel_name )
		{
			// For example, Game, Main and HUD become one string with the separator between each
			// pair of names.
			return root_name + SEPARATOR + camera_name + SEPARATOR + panel_name;
		}
		
		/// <summary>
		/// Returns null for an unknown handle, which callers check before indexing.
		/// </summary>
		private string[] GetRegistedNames( long handle_id )
		{
			if(m_handles.ContainsKey(handle_id) == false)
			{
				return null;
			}
			
			return m_handles[handle_id].GetName().Split(new char[]{SEPARATOR});
		}
		
		//------------------------------------------------------------------------------//
		
		public bool SetRootPosition( long handle_id, Vector3 position )
		{
			// This and every per-handle accessor below resolve names the same way and return
			// false, null or Vector3.zero when the handle or its root is missing, except
			// GetPanelLocalScale.
			string[] names;
			
			names = GetRegistedNames(handle_id);
			if(names == null || m_roots.ContainsKey(names[(int)eRegist.Root]) == false)
			{
				return false;
			}

			return m_roots[names[(int)eRegist.Root]].SetRootPosition(position);
		}

		/// <summary>
		/// Only the camera name is passed on; the panel name plays no part.
		/// </summary>
		public bool SetCameraDepth( long handle_id, float depth )
		{
			string[] names;
			
			names = GetRegistedNames(handle_id);
			if(names == null || m_roots.ContainsKey(names[(int)eRegist.Root]) == false)
			{
				return false;
			}
			
			return m_roots[names[(int)eRegist.Root]].SetCameraDepth(names[(int)eRegist.Camera], depth);
		}
		
		public aeCamera2D GetCamera( long handle_id )
		{
			string[] names;
			
			names = GetRegistedNames(handle_id);
			if(names == null || m_roots.ContainsKey(names[(int)eRegist.Root]) == false)
			{
				return null;
			}
			
			return m_roots[names[(int)eRegist.Root]].GetCamera(names[(int)eRegist.Camera]);
		}
			
		public bool SetCameraPosition( long handle_id, Vector3 position )
		{
			string[] names;
			
			names = GetRegistedNames(handle_id);
			if(names == null || m_roots.ContainsKey(names[(int)eRegist.Root]) == false)
			{
				return false;
			}
			
			return m_roots[names[(int)eRegist.Root]].SetCameraPosition(names[(int)eRegist.Camera], position);
		}
		
		public GameObject[] GetChildObejctsOfPanel( long handle_id )
		{
			string[] names;
			
			names = GetRegistedNames(handle_id);
			if(names == null || m_roots.ContainsKey(names[(int)eRegist.Root]) == false)
			{
				return null;
			}
			
			return m_roots[names[(int)eRegist.Root]].GetChildObejctsOfPanel(names[(int)eRegist.Camera], names[(int)eRegist.Panel]);
		}

		public List<GameObject> GetAllChildObejctsOfPanel( long handle_id )
		{
			string[] names;
			
			names = GetRegistedNames(handle_id);
			if(names == null || m_roots.ContainsKey(names[(int)eRegist.Root]) == false)
			{
				return null;
			}
			
			return m_roots[names[(int)eRegist.Root]].GetAllChildObejctsOfPanel(names[(int)eRegist.Camera], names[(int)eRegist.Panel]);
		}

		public bool SetPanelDepth( long handle_id, int depth )
		{
			string[] names;
			
			names = GetRegistedNames(handle_id);
			if(names == null || m_roots.ContainsKey(names[(int)eRegist.Root]) == false)
			{
				return false;
			}
			
			return m_roots[names[(int)eRegist.Root]].SetPanelDepth(names[(int)eRegist.Camera], names[(int)eRegist.Panel], depth);
		}
		
		public bool SetGameObjectToPanel( long handle_id, GameObject obj )
		{
			string[] names;
			
			names = GetRegistedNames(handle_id);
			if(names == null || m_roots.ContainsKey(names[(int)eRegist.Root]) == false)
			{
				return false;
			}
			
			return m_roots[names[(int)eRegist.Root]].SetGameObjectToPanel(names[(int)eRegist.Camera], names[(int)eRegist.Panel], obj);
		}

		public bool SetGameObjectToPanel( long handle_id, aeNGUISprite sprite )
		{
			string[] names;
			
			names = GetRegistedNames(handle_id);
			if(names == null || m_roots.ContainsKey(names[(int)eRegist.Root]) == false)
			{
				return false;
			}
			
			return m_roots[names[(int)eRegist.Root]].SetGameObjectToPanel(names[(int)eRegist.Camera], names[(int)eRegist.Panel], sprite);
		}

		public bool SetPanelPosition( long handle_id, Vector3 position )
		{
			string[] names;
			
			names = GetRegistedNames(handle_id);
			if(names == null || m_roots.ContainsKey(names[(int)eRegist.Root]) == false)
			{
				return false;
			}
			
			return m_roots[names[(int)eRegist.Root]].SetPanelPosition(names[(int)eRegist.Camera], names[(int)eRegist.Panel], position);
		}
		
		public bool SetPanelStaticFlag( long handle_id, bool flag )
		{
			string[] names;
			
			names = GetRegistedNames(handle_id);
			if(names == null || m_roots.ContainsKey(names[(int)eRegist.Root]) == false)
			{
				return false;
			}
			
			return m_roots[names[(int)eRegist.Root]].SetPanelStaticFlag(names[(int)eRegist.Camera], names[(int)eRegist.Panel], flag);
		}

		public bool SetPanelActiveFlag( long handle_id, bool flag )
		{
			string[] names;
			
			names = GetRegistedNames(handle_id);
			if(names == null || m_roots.ContainsKey(names[(int)eRegist.Root]) == false)
			{
				return false;
			}
			
			return m_roots[names[(int)eRegist.Root]].SetPanelActiveFlag(names[(int)eRegist.Camera], names[(int)eRegist.Panel], flag);
		}

		public Vector3 GetPanelLocalPosition( long handle_id )
		{
			string[] names;
			
			names = GetRegistedNames(handle_id);
			if(names == null || m_roots.ContainsKey(names[(int)eRegist.Root]) == false)
			{
				return Vector3.zero;
			}
			
			return m_roots[names[(int)eRegist.Root]].GetPanelLocalPosition(names[(int)eRegist.Camera], names[(int)eRegist.Panel]);
		}

		public Vector3 GetPanelLocalEulerAngle( long handle_id )
		{	
			string[] names;
			
			names = GetRegistedNames(handle_id);
			if(names == null || m_roots.ContainsKey(names[(int)eRegist.Root]) == false)
			{
				return Vector3.zero;
			}
			
			return m_roots[names[(int)eRegist.Root]].GetPanelLocalEulerAngle(names[(int)eRegist.Camera], names[(int)eRegist.Panel]);
		}

		/// <summary>
		/// Falls back to Vector3.one, the identity scale, rather than to zero like the position and
		/// angle getters.
		/// </summary>
		public Vector3 GetPanelLocalScale( long handle_id )
		{
			string[] names;
			
			names = GetRegistedNames(handle_id);
			if(names == null || m_roots.ContainsKey(names[(int)eRegist.Root]) == false)
			{
				return Vector3.one;
			}
			
			return m_roots[names[(int)eRegist.Root]].GetPanelLocalScale(names[(int)eRegist.Camera], names[(int)eRegist.Panel]);			
		}
	}
}
