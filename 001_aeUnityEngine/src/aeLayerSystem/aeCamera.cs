/*
 * Wraps one 2D camera object and the named panels placed under it, and forwards panel operations
 * by name to each aePanel. CameraCreate must run before PanelCreate, because panels are parented
 * to the camera's game object. Each panel-level call looks the name up in m_panels and returns a
 * neutral value (false, null, Vector3.zero or Vector3.one) when the name is absent. Delete and
 * Dispose both tear down panels and then the camera. Dispose leaves in place any panel marked by
 * DontAutoDelete.
 */
using UnityEngine;
using System.Collections.Generic;
using aeNGUI;

namespace aeLayerSystem
{
    /// <summary>
    /// カメラクラス
    /// </summary>
	public class aeCamera : aeNGUIBase
	{
		/// <summary>
		/// The camera wrapper created by CameraCreate. It stays null until then, and the camera
		/// setters report false while it is null.
		/// </summary>
		private	aeCamera2D						m_camera;
		/// <summary>
		/// Panels keyed by name. PanelCreate adds entries and Delete removes them. Dispose removes
		/// only panels still marked auto-delete and sets this field to null once it is empty.
		/// </summary>
		private	Dictionary<string, aePanel>		m_panels;
		/// <summary>
		/// Starts true and is cleared by DontAutoDelete. While it is false, aeRoot.Dispose leaves
		/// this camera in place and aeRoot.CameraCreate refuses to add more cameras.
		/// </summary>
		private	bool							m_auto_delete;

		public aeCamera() : base()
		{
			this.m_panels			= new Dictionary<string, aePanel>();
			this.m_auto_delete		= true;
		}
		
		public override void Dispose()
		{
			// m_panels is null after an earlier Dispose emptied it, so a second call goes straight
			// to the camera.
			if(this.m_panels != null){
				// Each pass removes at most one auto-delete panel and then breaks, because
				// removing a key during a foreach over the dictionary invalidates the enumerator.
				// Count passes are enough to reach every panel. Example: with three panels, one of
				// them marked not auto-delete, the first two passes remove the other two and the
				// third pass finds nothing to remove.
				for(int i = this.m_panels.Count - 1; i >= 0; --i){
					foreach(KeyValuePair<string, aePanel> panel in this.m_panels){
						if(panel.Value.IsAutoDelete()){
							this.m_panels[panel.Key].Dispose();
							this.m_panels.Remove(panel.Key);
							break;
						}
					}
				}
				
				// Panels kept by DontAutoDelete leave the dictionary non-empty, so it is kept
				// rather than set to null.
				if(this.m_panels.Count <= 0){
					this.m_panels.Clear();
					this.m_panels = null;
				}
			}
			
			if(m_camera != null){
				m_camera.Dispose();
			}
			
			base.Dispose();
		}
		
		public bool IsAutoDelete()
		{
			return this.m_auto_delete;
		}

        /// <summary>
        /// If parent_object already has a child named camera_name, that object is reused; otherwise
        /// a new one is created by name. Clearing only depth keeps the colour drawn by cameras
        /// rendered earlier, and the near/far range of -10 to 10 covers objects on both sides of
        /// the camera's z position. The camera is then parented under parent_object with its local
        /// scale reset to one.
        /// </summary>
        public void CameraCreate(GameObject parent_object, string camera_name)
        {
            GameObject parent = aeGameObject.GetObjectChild(parent_object, camera_name);
			this.m_camera = new aeCamera2D();
			if(parent != null){
				m_camera.Create(parent);
			}
			else{
				m_camera.Create(camera_name);
			}
            this.m_camera.SetCameraClearFlags(CameraClearFlags.Depth);
            this.m_camera.SetNearClip(-10.0f);
            this.m_camera.SetFarClip( 10.0f);
			aeGameObject.AddChild(parent_object, this.m_camera.GetGameObject());
			aeGameObject.SetLocalScale(this.m_camera.GetGameObject(), Vector3.one);
        }
		
		/// <summary>
		/// Returns false without creating anything once any existing panel has been marked not
		/// auto-delete. A name that is already present is left as it is and still yields true, so
		/// repeated calls with the same name create a single panel.
		/// </summary>
		public bool PanelCreate(string panel_name)
		{
			foreach(string key in this.m_panels.Keys){
				if(!this.m_panels[key].IsAutoDelete()){
					return false;
				}
			}
			
			if(!this.m_panels.ContainsKey(panel_name)){
				aePanel panel = new aePanel();
				panel.PanelCreate(m_camera.GetGameObject(), panel_name);
				this.m_panels.Add(panel_name, panel);
			}
			
			return true;
		}

		
		/// <summary>
		/// The camera is disposed only once no other panels remain registered.
		/// </summary>
		public bool Delete(string panel_name)
		{
			if(!this.m_panels.ContainsKey(panel_name)){
				return false;
			}
			
			// The entry is removed from the dictionary only after the panel's own Delete succeeds.
			if(!this.m_panels[panel_name].Delete()){
				return false;
			}
            this.m_panels.Remove(panel_name);
			
			// When the last panel is gone, this object tears down its camera and itself.
			// aeRoot.Delete then checks the camera's game object to decide whether to drop this
			// entry.
			if(this.m_panels.Count <= 0){
				if(m_camera != null){
					m_camera.Dispose();
				}

				base.Dispose();
			}
			return true;
		}
		
		/// <summary>
		/// The flag and DontDeleteOnLoad are applied to this camera before the panel lookup. They
		/// take effect even when panel_name is unknown and the method returns false.
		/// </summary>
		public bool DontAutoDelete(string panel_name)
		{
			this.m_auto_delete = false;
			aeGameObject.DontDeleteOnLoad(this.m_object);
			
			if(!this.m_panels.ContainsKey(panel_name)){
				return false;
			}
			
			return this.m_panels[panel_name].DontAutoDelete();
		}

        public bool SetCameraDepth(float depth)
        {
            if (this.m_camera == null)
            {
                return false;
            }
			this.m_camera.SetDepth(depth);
            return true;
        }

        public bool SetCameraPosition(Vector3 position)
        {
            if (this.m_camera == null)
            {
                return false;
            }
            aeGameObject.SetLocalPosition(this.m_camera.GetGameObject(), position);
            return true;
        }

        public aeCamera2D GetCamera()
        {
            return this.m_camera;
        }

        public GameObject[] GetChildObejctsOfPanel(string panel_name)
        {
			if(!this.m_panels.ContainsKey(panel_name)){
				return null;
			}
			return this.m_panels[panel_name].GetChildObejctsOfPanel();
        }

        public List<GameObject> GetAllChildObejctsOfPanel(string panel_name)
        {
			if(!this.m_panels.ContainsKey(panel_name)){
				return null;
			}
			return this.m_panels[panel_name].GetAllChildObejctsOfPanel();
        }

        public bool SetPanelDepth(string panel_name, int depth)
        {
			if(!this.m_panels.ContainsKey(panel_name)){
				return false;
			}
			return this.m_panels[panel_name].SetPanelDepth(depth);
        }

        public bool SetGameObjectToPanel(string panel_name, GameObject obj)
        {
			if(!this.m_panels.ContainsKey(panel_name)){
				return false;
			}
			return this.m_panels[panel_name].SetGameObjectToPanel(obj);
        }
		
		public bool SetGameObjectToPanel(string panel_name, aeNGUISprite sprite)
		{
			if(!this.m_panels.ContainsKey(panel_name)){
				return false;
			}
			return this.m_panels[panel_name].SetGameObjectToPanel(sprite);			
		}

        public bool SetPanelPosition(string panel_name, Vector3 position)
        {
			if(!this.m_panels.ContainsKey(panel_name)){
				return false;
			}
			return this.m_panels[panel_name].SetPanelPosition(position);
        }

        public bool SetPanelStaticFlag(string panel_name, bool flag)
        {
			if(!this.m_panels.ContainsKey(panel_name)){
				return false;
			}
			return this.m_panels[panel_name].SetPanelStaticFlag(flag);
        }

        public bool SetPanelActiveFlag(string panel_name, bool flag)
        {
			if(!this.m_panels.ContainsKey(panel_name)){
				return false;
			}
			return this.m_panels[panel_name].SetPanelActiveFlag(flag);
        }

        public Vector3 GetPanelLocalPosition(string panel_name)
        {
			if(!this.m_panels.ContainsKey(panel_name)){
				return Vector3.zero;
			}
			return this.m_panels[panel_name].GetPanelLocalPosition();
        }

        public Vector3 GetPanelLocalEulerAngle(string panel_name)
        {
			if(!this.m_panels.ContainsKey(panel_name)){
				return Vector3.zero;
			}
            return this.m_panels[panel_name].GetPanelLocalEulerAngle();
        }

        /// <summary>
        /// An unknown name yields Vector3.one rather than zero, which matches the neutral scale
        /// aePanel returns when it has no UIPanel.
        /// </summary>
        public Vector3 GetPanelLocalScale(string panel_name)
        {
			if(!this.m_panels.ContainsKey(panel_name)){
				return Vector3.one;
			}
            return this.m_panels[panel_name].GetPanelLocalScale();
        }
	}
}
