/*
 * Wraps an aeNGUISpriteExtend component on a game object, which is made fresh, taken from
 * aeGameObjectCache or adopted from an existing component. Create loads an optional atlas, parents
 * the object and attaches or reuses the component. Given a sprite name, Create also sizes the
 * sprite to its atlas size. Sizing and collider helpers read sprite data through GetSpriteData,
 * which looks the name up in the cached m_atlas, so SetAtlas sets m_atlas and the component's
 * atlas together. Coordinate conversion needs SetPanelLayer for the camera and SetPanelTransform
 * for the panel first.
 */
using UnityEngine;

public class aeNGUISprite : aeNGUI.aeNGUIWidget.aeNGUIWidgetBase
{
	protected aeNGUISpriteExtend        m_sprite;
	protected UIAtlas                   m_atlas;

	/// <summary>
	/// Panel whose local space the touch and screen conversions use; set only by SetPanelTransform.
	/// </summary>
	protected Transform                 m_panel_transform;
	/// <summary>
	/// Camera of the layer passed to SetPanelLayer, used for screen-world conversion.
	/// </summary>
	protected aeCamera2D                m_camera;

	public aeNGUISprite() { }

	public override void Dispose()
	{
		if (m_sprite != null) {
			m_sprite = null;
		}
		
		if (m_atlas != null) {
			m_atlas = null;
		}

		m_panel_transform	= null;
		m_camera			= null;
		
		base.Dispose();
	}
	
	/// <summary>
	/// Clears the same references as Dispose before handing the tag and key to the base release.
	/// </summary>
	public override void Release (int tag, string key_name)
	{
		if (m_sprite != null) {
			m_sprite = null;
		}
		
		if (m_atlas != null) {
			m_atlas = null;
		}

		m_panel_transform	= null;
		m_camera			= null;
		
		base.Release (tag, key_name);
	}
	
	protected void Initialize ()
	{
		m_sprite = null;
		m_atlas = null;
	}

	public bool Create(string object_name)
	{
		return Create (aeGameObject.Create (object_name), "", "", null);
	}
	
	public bool Create(string object_name, string atlas_path)
	{
		return Create (aeGameObject.Create (object_name), atlas_path, "", null);
	}
	
	public bool Create (string object_name, string atlas_path, string sprite_name)
	{
		return Create (aeGameObject.Create (object_name), atlas_path, sprite_name, null);
	}
	
	public bool Create (string object_name, string atlas_path, string sprite_name, GameObject parent_obj)
	{
		return Create (aeGameObject.Create (object_name), atlas_path, sprite_name, parent_obj);
	}
	
	public bool Create(int tag, string key_name, string atlas_path)
	{
		return Create (tag, key_name, atlas_path, "", null);
	}
	
	public bool Create (int tag, string key_name, string atlas_path, string sprite_name)
	{
		return Create (tag, key_name, atlas_path, sprite_name, null);
	}
	
	public bool Create (int tag, string key_name, string atlas_path, string sprite_name, GameObject parent_obj)
	{
		// クローンセット
		GameObject clonegameobj = aeGameObjectCache.GetGameObject (tag, key_name);
		// With no cached object for this tag and key, falls back to a new object named after the
		// sprite.
		if (clonegameobj == null) {
			return Create (aeGameObject.Create(sprite_name), atlas_path, sprite_name, parent_obj);
		}

		// 表示状態にしておく(念のため)
		aeGameObject.SetActive(clonegameobj, true);

		// オブジェクト名セット
		aeGameObject.SetName (clonegameobj, sprite_name);

		// A cached object is reactivated and renamed above, then goes through the same setup as a
		// new one.
		return Create (clonegameobj, atlas_path, sprite_name, parent_obj);
	}

	public bool Create (GameObject obj)
	{
		return Create (obj, "", "", null);
	}

	public bool Create(GameObject obj, string atlas_path)
	{
		return Create(obj, atlas_path, "", null);
	}

	public bool Create(GameObject obj, string atlas_path, string sprite_name)
	{
		return Create(obj, atlas_path, sprite_name, null);
	}

	// 初期化
	public bool Create(GameObject obj, string atlas_path, string sprite_name, GameObject parent_obj)
	{
		// Resets only the sprite and atlas; panel and camera settings from earlier calls remain.
		Initialize();
		
		if (obj == null) {
			return false;
		}
		m_object = obj;

		// An empty path leaves m_atlas null, so a new component gets no atlas.
		if (atlas_path != "") {
			m_atlas = aeResource.Load<UIAtlas>((int)aeResource.eTag.UIAtlas, atlas_path);
		}
		
		// 親指定がある場合は親指定
		if (parent_obj != null) {
			// The child takes the parent's layer before being attached.
			m_object.layer = parent_obj.layer;
			aeGameObject.AddChild(parent_obj, m_object);
		}

		// コンポーネント取得
		m_sprite = aeGameObject.GetComponent<aeNGUISpriteExtend>(m_object);
		if (m_sprite == null)
		{
			m_sprite	        = aeGameObject.AddComponent <aeNGUISpriteExtend>(m_object);
			m_sprite.atlas	    = m_atlas;
		}
		else {
			// A reused component keeps its atlas and m_atlas is read back from it, so an atlas
			// loaded from atlas_path is not applied here.
			m_atlas             = m_sprite.atlas;
		}

		// 共通パラメーターセット
		SetParams();
		
		if(sprite_name != "") {
			SetSpriteName(sprite_name);
			// Scale 1 gives the sprite's native size from the atlas; nothing changes when the name
			// is not in the atlas.
			SetDimensions(1);
		}

		return true;
	}
	
		// プレハブ指定初期化
	public bool Create(aeNGUISpriteExtend sprite)
	{
		Initialize();
		
		// プレハブがなければ失敗
		if (sprite == null) {
			return false;
		}
		
		// Adopts an existing component as it is: no SetParams, parenting or resizing takes place.
		m_object			    = sprite.gameObject;
		m_sprite			    = sprite;
		m_atlas			        = sprite.atlas;
		
		return true;
	}
	
	// パネルの指定
	public void SetPanelLayer(long handle_id)
	{
		// Registers this widget with the panel for handle_id and keeps that layer's camera for
		// coordinate conversion.
		aeLayerManager.SetGameObjectToPanel(handle_id, this);
		
		m_camera = aeLayerManager.GetCamera(handle_id);
	}
	
	// スクロールパネルの指定
	public void SetPanelTransform(Transform transform)
	{
		m_panel_transform = transform;
	}
	
	public aeNGUISpriteExtend GetSprite ()
	{
		return m_sprite;
	}
	
	// アトラス取得
	public UIAtlas GetAtlas ()
	{
		return m_atlas;
	}
	
	public bool SetAtlas (UIAtlas atlas)
	{
		if (atlas == null) {
			return false;
		}
		
		// Component and cached field are set together because GetSpriteData reads m_atlas, not the
		// component.
		m_sprite.atlas = atlas;
		m_atlas = atlas;
		
		return true;
	}
	
	public bool SetAtlas (string atlas_path)
	{
		if (atlas_path == "") {
			return false;
		}
		
		// A failed load yields null, and SetAtlas(UIAtlas) then returns false.
		UIAtlas atlas = aeResource.Load <UIAtlas>((int)aeResource.eTag.UIAtlas, atlas_path);
		
		return SetAtlas (atlas);
	}
	
	public bool SetAtlas (UIAtlas atlas, string sprite_name)
	{
		if (atlas == null || m_sprite == null) {
			return false;
		}

		m_sprite.atlas = atlas;
		m_atlas = atlas;

		// Resizes to the sprite's native size; an empty or unknown name leaves the size unchanged.
		SetSpriteName(sprite_name);
		SetDimensions(1);
		
		return true;
	}

	public bool SetAtlas (string atlas_path, string sprite_name)
	{
		if (atlas_path == "" || m_sprite == null) {
			return false;
		}
		
		UIAtlas atlas = aeResource.Load <UIAtlas>((int)aeResource.eTag.UIAtlas, atlas_path);

		return SetAtlas (atlas, sprite_name);
	}

	// スプライト名取得
	public string GetSpriteName()
	{
		if (m_sprite == null) {
			return "";
		}

		return m_sprite.spriteName;
	}

	// スプライト名セット
	public void SetSpriteName(string sprite_name)
	{
		if(m_sprite != null) {
			m_sprite.spriteName = sprite_name;
		}
	}

	// 大きさセット
	public void SetDimensions(float scale)
	{
		UISpriteData spriteData = GetSpriteData();
		if (spriteData == null) {
			return;
		}
		
		// For example, a 64x32 sprite at scale 0.5 becomes 32x16.
		SetDimensions(new Vector2(spriteData.width * scale,
		                          spriteData.height * scale));
	}
	
	// スプライトタイプセット
	public void SetSpriteType(UIBasicSprite.Type type)
	{
		if (m_sprite != null) {
			m_sprite.type = type;
		}
	}
	
	// スプライトデータ取得
	private UISpriteData GetSpriteData() 
	{
		// Null when there is no component, no name or no cached atlas, or when the atlas lacks
		// that name.
		if (m_sprite == null || m_sprite.spriteName == "" || m_atlas == null || m_atlas.GetSprite(m_sprite.spriteName) == null) {
			return null;
		}
		
		return m_atlas.GetSprite(m_sprite.spriteName);
	}

	// 埋める方向取得
	public UIBasicSprite.FillDirection GetFillDirection (UIBasicSprite.FillDirection direction)
	{
		if (m_sprite == null) {
			// Horizontal is the fallback when no component exists.
			return UIBasicSprite.FillDirection.Horizontal;
		}
		
		return m_sprite.fillDirection;
	}
	
	// 埋める方向セット
	public void SetFillDirection (UIBasicSprite.FillDirection direction)
	{
		if (m_sprite != null) {
			m_sprite.fillDirection = direction;
		
		}
	}

	// 埋める量取得
	public float GetFillAmount ()
	{
		if (m_sprite == null) {
			return 0.0f;
		}

		return m_sprite.fillAmount;
	}

	// 埋める量セット
	public void SetFillAmount (float fill_amount)
	{
		if(m_sprite != null) {
			m_sprite.fillAmount = fill_amount;
		}
	}
	
	// 逆回転取得
	public bool GetInvert ()
	{
		if (m_sprite == null) {
			return false;
		}

		return m_sprite.invert;
	}

	// 逆回転セット
	public void SetInvert (bool flag)
	{
		if(m_sprite != null && m_sprite.invert != flag) {
			m_sprite.invert = flag;
		}
	}

	// マテリアルセット
	public void SetMaterial (Material material)
	{
		if (m_sprite != null && m_atlas != null) {
			// The material belongs to the atlas, so other sprites using the same atlas object see
			// the change too.
			m_atlas.spriteMaterial = material;
		}
	}

	// マテリアルtextureOffsetセット
	public void SetMaterialTextureOffset (Vector2 offset)
	{
		if (m_sprite != null && m_atlas != null) {
			m_atlas.spriteMaterial.mainTextureOffset = offset;
			// Writes the edited material back to the atlas through SetMaterial.
			SetMaterial (m_atlas.spriteMaterial);
		}
	}

	// ボックスコライダーセット
	public void SetBoxCollider (Vector3 center, float scale)
	{
		// サイズを取得する
		UISpriteData	data = GetSpriteData();
		// Without sprite data the collider stays 1x1x1, and z is 1 in every case; e.g. a 100x40
		// sprite at scale 2 gives 200x80x1.
		Vector3			size = Vector3.one;
		
		if (data != null) {
			size.x	= (data.width * scale);
			size.y	= (data.height * scale);
		}

		base.SetBoxCollider (center, size);
	}

	public void SetBoxCollider2D (Vector3 center, float scale)
	{
		// サイズを取得する
		UISpriteData	data	= GetSpriteData ();
		// Same sizing as SetBoxCollider, including the 1x1x1 fallback.
		Vector3			size	= Vector3.one;

		if(data != null) {
			size.x	= data.width * scale;
			size.y	= data.height * scale;
		}

		base.SetBoxCollider2D(center, size);
	}

	// タッチ点をローカルへ変換する
	public Vector3 GetTouchToLocalPosition(Vector2 position)
	{
		// Converts the screen point to world space through the layer camera, then to panel-local
		// space; needs both SetPanelLayer and SetPanelTransform to have run.
		return m_panel_transform.InverseTransformPoint(
			m_camera.GetCamera().ScreenToWorldPoint(position));
	}

	// ローカルをスクリーンへ変換する
	public Vector3 GetLocalToScreenPosition (Vector2 position)
	{
		// 見つからない場合は0が返される
		if (m_panel_transform == null) {
			// Only the panel transform is checked; the camera from SetPanelLayer is still
			// required.
			return Vector3.zero;
		}
		
		// ローカルからスクリーン点へ変換する
		return m_camera.GetCamera().WorldToScreenPoint(
			m_panel_transform.TransformPoint(position));
	}
	
	// タッチ点をローカルへ変換してセットする
	public void SetTouchToLocalPosition(Vector2 position)
	{	
		// Moves the sprite to the touch point expressed in panel-local coordinates.
		SetLocalPosition(GetTouchToLocalPosition(position));
	}
}
