/*
 * Sits at the top of the layer hierarchy: one root game object carrying aeUIRootComponent, named
 * aeCamera objects under it, and panels under those. Calls pass from root to camera to panel by
 * name, and each level returns false, null or a neutral vector when a name is missing. RootCreate
 * must run before CameraCreate, and CameraCreate before PanelCreate, because each parents its new
 * object under the one above. Delete unwinds the hierarchy from the bottom up, and DontAutoDelete
 * marks one root, camera and panel path to survive scene loads and Dispose.
 */
using UnityEngine;
using System.Collections.Generic;
using aeNGUI;

namespace aeLayerSystem
{
    /// <summary>
    /// ルートクラス
    /// </summary>
	public class aeRoot : aeNGUIBase 
	{
		/// <summary>
		/// Cameras keyed by name. Delete removes an entry once that camera has lost its last panel,
		/// and Dispose removes only cameras still marked auto-delete.
		/// </summary>
		private	Dictionary<string, aeCamera>	m_cameras;
		/// <summary>
		/// Cleared by DontAutoDelete. While it is false, Dispose leaves the root object itself in
		/// place.
		/// </summary>
		private	bool							m_auto_delete;
		
		public aeRoot() : base()
		{
			this.m_cameras		 = new Dictionary<string, aeCamera>();
			this.m_auto_delete	 = true;
		}
		
		public override void Dispose()
		{
			if(this.m_cameras != null){
				// Follows the same pattern as aeCamera.Dispose: one removal per pass and then a
				// break, because the dictionary cannot be changed while it is being enumerated.
				for(int i = this.m_cameras.Count - 1; i >= 0; --i){
					foreach(KeyValuePair<string, aeCamera> camera in this.m_cameras){
						if(camera.Value.IsAutoDelete()){
							this.m_cameras[camera.Key].Dispose();
							this.m_cameras.Remove(camera.Key);
							break;
						}
					}
				}
				
				if(this.m_cameras.Count <= 0){
					this.m_cameras.Clear();
					this.m_cameras = null;
				}
			}
			
			// A root marked by DontAutoDelete keeps its object, which DontDeleteOnLoad has already
			// carried across scene loads.
			if(this.IsAutoDelete()){
				base.Dispose();
			}
		}
		
		public bool IsAutoDelete()
		{
			return this.m_auto_delete;
		}

        /// <summary>
        /// The name is looked up globally rather than under a parent, so an existing root object
        /// with this name is reused. The component is added only when it is absent.
        /// </summary>
        public void RootCreate(string root_name)
        {
            GameObject parent = aeGameObject.GetObject(root_name);
            this.m_object = (parent == null) ? aeGameObject.Create(root_name) : parent;
            if (aeGameObject.GetComponent <aeUIRootComponent>(this.m_object) == null)
            {
                aeGameObject.AddComponent<aeUIRootComponent>(m_object);
            }
        }
		
		/// <summary>
		/// Works like aeCamera.PanelCreate: it returns false once any camera is marked not
		/// auto-delete, and returns true without change when the name already exists.
		/// </summary>
		public bool CameraCreate(string camera_name)
		{
			foreach(string key in this.m_cameras.Keys){
				if(!this.m_cameras[key].IsAutoDelete()){
					return false;
				}
			}
			
			if(!this.m_cameras.ContainsKey(camera_name)){
				aeCamera camera = new aeCamera();
				camera.CameraCreate(m_object, camera_name);
				this.m_cameras.Add(camera_name, camera);
			}
			
			return true;
		}
		
		/// <summary>
		/// The camera must already exist, because the dictionary indexer throws
		/// KeyNotFoundException for an unknown name. The panel's true/false result is not passed
		/// back to the caller.
		/// </summary>
		public void PanelCreate(string camera_name, string panel_name)
		{
			this.m_cameras[camera_name].PanelCreate(panel_name);
		}
		
		/// <summary>
		/// After removing the panel, the camera entry is removed once its camera was disposed (no
		/// panel left), and the root object is disposed once no camera remains.
		/// </summary>
		public bool Delete(string camera_name, string panel_name)
		{
			if(!this.m_cameras.ContainsKey(camera_name)){
				return false;
			}
			
			if(!this.m_cameras[camera_name].Delete(panel_name)){
				return false;
			}
			// GetCamera() must be non-null here, which holds once CameraCreate has run for this
			// name.
			if(this.m_cameras[camera_name].GetCamera().GetGameObject() == null){
				this.m_cameras.Remove(camera_name);
			}

			if(this.m_cameras.Count <= 0){
				base.Dispose();
			}
			return true;
		}
		
		/// <summary>
		/// The root is marked before any lookup, so an unknown camera_name still keeps the root
		/// across loads while returning false. Example: DontAutoDelete("main", "ui") keeps the
		/// root, camera "main" and panel "ui"; after that, CameraCreate returns false, and a
		/// PanelCreate under "main" creates nothing.
		/// </summary>
		public bool DontAutoDelete(string camera_name, string panel_name)
		{
			this.m_auto_delete = false;
			aeGameObject.DontDeleteOnLoad(this.m_object);

			if(!this.m_cameras.ContainsKey(camera_name)){
				return false;
			}
			
			return this.m_cameras[camera_name].DontAutoDelete(panel_name);
		}

        public bool SetRootPosition(Vector3 position)
        {
			if(this.m_object == null){
				return false;
			}
			aeGameObject.SetLocalPosition(this.m_object, position);
			return true;
        }

        public bool SetCameraDepth(string camera_name, float depth)
        {
			if(!this.m_cameras.ContainsKey(camera_name)){
				return false;
			}
            return this.m_cameras[camera_name].SetCameraDepth(depth);
        }

        public bool SetCameraPosition(string camera_name, Vector3 position)
        {
			if(!this.m_cameras.ContainsKey(camera_name)){
				return false;
			}
            return this.m_cameras[camera_name].SetCameraPosition(position);
        }

        public aeCamera2D GetCamera(string camera_name)
        {
			if(!this.m_cameras.ContainsKey(camera_name)){
				return null;
			}
            return this.m_cameras[camera_name].GetCamera();
        }

        public GameObject[] GetChildObejctsOfPanel(string camera_name, string panel_name)
        {
			if(!this.m_cameras.ContainsKey(camera_name)){
				return null;
			}
			return this.m_cameras[camera_name].GetChildObejctsOfPanel(panel_name);
        }
		
        public List<GameObject> GetAllChildObejctsOfPanel(string camera_name, string panel_name)
        {
			if(!this.m_cameras.ContainsKey(camera_name)){
				return null;
			}
			return this.m_cameras[camera_name].GetAllChildObejctsOfPanel(panel_name);
        }

        public bool SetPanelDepth(string camera_name, string panel_name, int depth)
        {
			if(!this.m_cameras.ContainsKey(camera_name)){
				return false;
			}
			return this.m_cameras[camera_name].SetPanelDepth(panel_name, depth);
        }

        public bool SetGameObjectToPanel(string camera_name, string panel_name, GameObject obj)
        {
			if(!this.m_cameras.ContainsKey(camera_name)){
				return false;
			}
			
			return this.m_cameras[camera_name].SetGameObjectToPanel(panel_name, obj);			
        }

		public bool SetGameObjectToPanel(string camera_name, string panel_name, aeNGUISprite sprite)
		{
			if(!this.m_cameras.ContainsKey(camera_name)){
				return false;
			}
			return this.m_cameras[camera_name].SetGameObjectToPanel(panel_name, sprite);			
		}

        public bool SetPanelPosition(string camera_name, string panel_name, Vector3 position)
        {
			if(!this.m_cameras.ContainsKey(camera_name)){
				return false;
			}
			return this.m_cameras[camera_name].SetPanelPosition(panel_name, position);
        }

        public bool SetPanelStaticFlag(string camera_name, string panel_name, bool flag)
        {
			if(!this.m_cameras.ContainsKey(camera_name)){
				return false;
			}
            return this.m_cameras[camera_name].SetPanelStaticFlag(panel_name, flag);
        }

        public bool SetPanelActiveFlag(string camera_name, string panel_name, bool flag)
        {
			if(!this.m_cameras.ContainsKey(camera_name)){
				return false;
			}
            return this.m_cameras[camera_name].SetPanelActiveFlag(panel_name, flag);
        }

        public Vector3 GetPanelLocalPosition(string camera_name, string panel_name)
        {
			if(!this.m_cameras.ContainsKey(camera_name)){
				return Vector3.zero;
			}
			return this.m_cameras[camera_name].GetPanelLocalPosition(panel_name);
        }

        public Vector3 GetPanelLocalEulerAngle(string camera_name, string panel_name)
        {
			if(!this.m_cameras.ContainsKey(camera_name)){
				return Vector3.zero;
			}
			return this.m_cameras[camera_name].GetPanelLocalEulerAngle(panel_name);
        }

        /// <summary>
        /// Vector3.one is the neutral scale, matching the fallback used at the camera and panel
        /// levels.
        /// </summary>
        public Vector3 GetPanelLocalScale(string camera_name, string panel_name)
        {
			if(!this.m_cameras.ContainsKey(camera_name)){
				return Vector3.one;
			}
            return this.m_cameras[camera_name].GetPanelLocalScale(panel_name);
        }
	}
}
