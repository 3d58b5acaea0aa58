/*
 * Holds one NGUI UIPanel on its own game object, which PanelCreate places under a camera object;
 * aeCamera drives it by name lookup. PanelCreate must run first, because it sets m_object,
 * m_transform and m_panel, which the other methods read. Setters report false and getters return a
 * neutral vector while the field they need is null. Delete destroys the panel's descendants and
 * disposes the panel, and DontAutoDelete marks the panel to survive scene loads and
 * aeCamera.Dispose.
 */
using UnityEngine;
using System.Collections.Generic;
using aeNGUI;

namespace aeLayerSystem
{
    /// <summary>
    /// パネルクラス
    /// </summary>
	public class aePanel : aeNGUIBase
	{
		/// <summary>
		/// Set by PanelCreate and cleared by Dispose and Delete. The depth, static, active and
		/// getter methods check this field rather than m_object.
		/// </summary>
		private	UIPanel m_panel;
		/// <summary>
		/// Starts true. Once DontAutoDelete clears it, aeCamera.Dispose skips this panel and
		/// aeCamera.PanelCreate refuses to add further panels.
		/// </summary>
		private	bool	m_auto_delete;
		
		public aePanel() : base()
		{
			this.m_auto_delete = true;
		}
		
		public override void Dispose()
		{
			this.m_panel = null;
			base.Dispose();
		}
		
		public bool IsAutoDelete()
		{
			return this.m_auto_delete;
		}

        /// <summary>
        /// Reuses an existing child of parent_object named panel_name, or creates a new object
        /// otherwise. A UIPanel already on the object is kept, so a repeat call on the same object
        /// does not add a second one. Local position, rotation and scale are reset after parenting,
        /// so the panel sits exactly at its parent's origin.
        /// </summary>
        public void PanelCreate(GameObject parent_object, string panel_name)
        {
			GameObject parent = aeGameObject.GetObjectChild(parent_object, panel_name);
            this.m_object = (parent == null) ? aeGameObject.Create(panel_name) : parent;
            this.m_transform = m_object.transform;

            this.m_panel = aeGameObject.GetComponent<UIPanel>(this.m_object);
            if (this.m_panel == null)
            {
                this.m_panel = aeGameObject.AddComponent<UIPanel>(this.m_object);
            }

            aeGameObject.AddChild(parent_object, this.m_object);
            aeGameObject.SetLocalPosition(this.m_object, Vector3.zero);
            aeGameObject.SetLocalEulerAngles(this.m_object, Vector3.zero);
            aeGameObject.SetLocalScale(this.m_object, Vector3.one);
        }

		public bool Delete()
		{
			// All descendants are gathered first and then deleted from the last entry to the
			// first; entries that are already null are skipped.
			List<GameObject> cobjects = aeGameObject.GetAllChildObjects(m_object);
			for(int i = cobjects.Count - 1; i >= 0; --i){
				if(cobjects[i] != null){
					aeGameObject.Delete(cobjects[i]);
				}
			}
			
			this.m_panel = null;
			
			base.Dispose();
			// Always reports true, and aeCamera.Delete relies on that to remove its dictionary
			// entry.
			return true;
		}

        public bool DontAutoDelete()
        {
            this.m_auto_delete = false;
            aeGameObject.DontDeleteOnLoad(this.m_object);
            return true;
        }

		public GameObject[] GetChildObejctsOfPanel()
		{
			if(this.m_object == null){
				return null;
			}
			return aeGameObject.GetChildObejcts(this.m_object);
		}
		
		public List<GameObject> GetAllChildObejctsOfPanel()
		{
			if(this.m_object == null){
				return null;
			}
			return aeGameObject.GetAllChildObjects(this.m_object);
		}

        public bool SetPanelDepth(int depth)
        {
			if(this.m_panel == null){
				return false;
			}
			this.m_panel.depth = depth;
			return true;
		}

        /// <summary>
        /// The local scale read before reparenting is written back after AddChild, so the object
        /// ends up with the same local scale it had before the move.
        /// </summary>
        public bool SetGameObjectToPanel(GameObject obj)
        {
            if (obj == null)
            {
                return false;
            }
            Vector3 scale = obj.transform.localScale;
            aeGameObject.AddChild(this.m_object, obj);
            aeGameObject.SetLocalScale(obj, scale);

            return true;
        }

		public bool SetGameObjectToPanel(aeNGUISprite sprite)
		{
			if(sprite == null){
				return false;
			}
			Vector3 scale = sprite.GetGameObject().transform.localScale;
			aeGameObject.AddChild(this.m_object, sprite.GetGameObject());
			aeGameObject.SetLocalScale(sprite.GetGameObject(), scale);
			// The sprite is also given this panel's transform, which the GameObject overload does
			// not do.
			sprite.SetPanelTransform(this.m_transform);
			return true;
		}

        public bool SetPanelPosition(Vector3 position)
        {
			if(this.m_object == null){
				return false;
			}
			aeGameObject.SetLocalPosition(this.m_object, position);
			return true;
        }

        public bool SetPanelStaticFlag(bool flag)
        {
			if(this.m_panel == null){
				return false;
			}
			this.m_panel.widgetsAreStatic = flag;
			return true;
        }

        public bool SetPanelActiveFlag(bool flag)
        {
			if(this.m_panel == null){
				return false;
			}
			// The UIPanel was fetched from m_object, so this toggles the panel's own game object.
			aeGameObject.SetActive(this.m_panel.gameObject, flag);
			return true;
        }

        public Vector3 GetPanelLocalPosition()
        {
			if(this.m_panel == null){
				return Vector3.zero;
			}
			return m_transform.localPosition;
        }

        public Vector3 GetPanelLocalEulerAngle()
        {
			if(this.m_panel == null){
				return Vector3.zero;
			}
            return m_transform.localEulerAngles;
        }

        public Vector3 GetPanelLocalScale()
        {
			if(this.m_panel == null){
				return Vector3.one;
			}
            return m_transform.localScale;
        }
	}
}
