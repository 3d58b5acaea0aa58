/*
 * Drives a menu button's on-screen behaviour: scale animation, filter tint and collider state, and
 * an optional count badge. Initialize stores the button id and stops any animation. PlayAnimation
 * then takes the default scale from AppGlobalMenu, applies the idle scale, shows or hides the
 * effect object, and switches on the per-frame animation. While the state is Active, Update pulses
 * the scale every frame; when Idling, it applies the idle scale once and stops. SetBatch finds the
 * badge component on first use and keeps it, while DeleteBatch, also reached through Release on
 * destruction, destroys it and drops the reference.
 */
using UnityEngine;

namespace GlobalMenu {

/// <summary>
/// メニューボタンベースコンポーネントクラス
/// </summary>
public class AppGlobalMenuBtnBaseComponent : aeMonoBehaviourBaseExtend
{
	/// <summary>
	/// ボタンの状態
	/// </summary>
	public enum eState
	{
		Idling = 0,		// 待機
		Active,			// アクティブ
	}
	
	/// <summary>
	/// 設定情報
	/// </summary>
	public struct sSettingInfo
	{
		public eButtonTypeID id;
		
		/// <summary>
		/// 設定
		/// </summary>
		/// <param name="info"></param>
		public void Set( AppGlobalMenuBtnBaseComponent.sSettingInfo info )
		{
			id	= info.id;
		}
	}

	[SerializeField]	private GameObject	m_btnObj;		// ボタンのGameObject
	[SerializeField]	private GameObject	m_filterObj;	// フィルター用のGameObject
	[SerializeField]	private GameObject	m_effectObj;	// エフェクトのGameObject
	[SerializeField]	private bool		m_isBatch;		// バッチ表示を使用するか
	
	private sSettingInfo		m_settingInfo;
	
	private bool				m_isAnimation;			// アニメーション状態
	private string				m_playAnimName;			// 再生アニメーション名

	private eMainBtnPosType     m_btnPosType;           // 現在表示中のボタンの場所

	private eState				m_state;				// ボタンの状態

	private AppBatchSettingComponent m_batchCom = null;	// バッチ表示制御用
	private Vector3 m_defScale;

	/// <summary>
	/// Release runs before the base teardown, so the cached badge component is cleared as this
	/// object is destroyed.
	/// </summary>
	public override void OnDestroy()
	{
		Release();
		base.OnDestroy();
	}

	/// <summary>
	/// 解放
	/// </summary>
	public virtual void Release()
	{
		DeleteBatch();
	}

	// Use this for initialization
	protected virtual void Start() {
	
	}
	
	// Update is called once per frame
	protected virtual void Update() {
		// Nothing happens until PlayAnimation sets this flag.
		if( m_isAnimation == false ) {
			return;
		}

		switch( m_state ) {
			case eState.Active: {
				// Recomputed each frame, so the scale keeps pulsing for as long as the state stays
				// Active.
				m_btnObj.transform.localScale = GetAnimationScale();
				break;
			}
			case eState.Idling: {
				m_btnObj.transform.localScale = GetIdlingScale();
				// The idle scale is applied on one frame, then the flag is cleared, so Idling
				// costs a single frame.
				m_isAnimation = false;
				break;
			}
		}
	}

	// アニメーションスケールを取得( PVPボタン以外用 )
	private float GetNormalTypeAnimationScale() {
		return 1.0f + aeMath.Sin(Time.time % 1.0f * 180.0f) * 0.25f;
	}

	// アニメーションスケールを取得( PVPボタン用 )
	private float GetPvpTypeAnimationScale() {
		eButtonTypeID type = m_settingInfo.id;
		if (type == eButtonTypeID.Pvp)
		{
			return 1.0f + aeMath.Sin(Time.time % 1.0f * 180.0f) * 0.25f;
		}
		else
		{
			return 0.8f + aeMath.Sin(Time.time % 1.0f * 180.0f) * 0.2f;
		}
	}

	// 待機スケールを取得( PVPボタン以外用 )
	private float GetNormalTypeIdlingScale() {
		return 1.0f;
	}

	// 待機スケールを取得( PVPボタン用 )
	private float GetPvpTypeIdlingScale() {
		eButtonTypeID type = m_settingInfo.id;
		if (type == eButtonTypeID.Pvp)
		{
			return 1.0f;
		}
		else
		{
			return 0.8f;
		}
	}

	// アニメーションスケールを取得
	private Vector3 GetAnimationScale() {
		float scale;
		// The sine argument runs from 0 to 180 once per second, and at whole seconds it is 0. For
		// example, with m_defScale.x = 0.8 at Time.time = 4.0, scale = 0.8 + Sin(0) * 0.2 = 0.8.
		switch( m_btnPosType ) {
			case eMainBtnPosType.Pvp: {
				// Only the Pvp button at the Pvp position pulses around a fixed 1.0 with amplitude
				// 0.25. All others pulse around the default x scale with amplitude 0.2.
				if( m_settingInfo.id == eButtonTypeID.Pvp ) {
					scale = 1.0f + aeMath.Sin(Time.time % 1.0f * 180.0f) * 0.25f;
				} else {
					scale = m_defScale.x + aeMath.Sin(Time.time % 1.0f * 180.0f) * 0.2f;
				}				
				break;
			}
			default: {
				scale = m_defScale.x + aeMath.Sin(Time.time % 1.0f * 180.0f) * 0.2f;
				break;
			}
		}
		// Only x and y pulse; z stays at 1.
		return new Vector3(scale, scale, 1.0f);
	}

	// 待機スケールを取得
	private Vector3 GetIdlingScale() {
		// Vector3.one is returned only for the Pvp button at the Pvp position. Every other case
		// returns the whole m_defScale.
		switch( m_btnPosType ) {
			case eMainBtnPosType.Pvp: {
				if( m_settingInfo.id == eButtonTypeID.Pvp ) {
					return Vector3.one;
				}
                break;
			}
		}
		return m_defScale;
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="info"></param>
	/// <returns></returns>
	public virtual bool Initialize( sSettingInfo info )
	{
		// The id is stored before the object check, so it is kept even when Initialize returns
		// false.
		m_settingInfo.Set( info );
	
		GameObject rootObj = GetButtonObj();
		// GetButtonObj falls back to this component's own gameObject when m_btnObj is unset.
		if( rootObj == null )
		{
			return false;
		}
		
		m_isAnimation = false;

		// Placeholder until PlayAnimation fetches the real default scale.
		m_defScale = Vector3.one;
		
		return true;
	}
	
	/// <summary>
	/// ボタンアニメーションの実行
	/// </summary>
	public bool PlayAnimation( eMainBtnPosType type, eState state )
	{
		if( m_btnObj == null )
		{
			aeDebug.Warning( "ボタンオブジェクトが未設定" );
			return false;
		}

		// State and position must be set before GetIdlingScale below and before the next Update
		// reads them.
		m_state = state;
		m_btnPosType = type;
		m_isAnimation = true;
		
		// アニメーション再生を実行
        m_defScale = AppGlobalMenu.Instance().GetNowMainButtonDefScale( m_settingInfo.id );
        m_btnObj.transform.localScale =  GetIdlingScale();
		
		if (m_effectObj != null)
		{
    		// The effect is visible only while Active.
    		if( m_state == eState.Active ) {
    		     m_effectObj.SetActive( true );
    		} else { 
                 m_effectObj.SetActive( false );
            }
		}
		
		return true;
	}
	
	/// <summary>
	/// ボタンオブジェクトの取得
	/// </summary>
	/// <returns></returns>
	public GameObject GetButtonObj()
	{
		if( m_btnObj == null )
		{
			return gameObject;
		}
		return m_btnObj;
	}
	
	/// <summary>
	/// フィルター用数値のセット
	/// </summary>
	/// <param name="active">表示するかどうか</param>
	/// <param name="col">色</param>
	/// <returns></returns>
	public virtual bool SetFilter( bool active, Color col, bool btnEvent = true )
	{
		// With a filter object, its sprite is tinted and shown or hidden by active. Without one,
		// this object's own sprite is tinted and active is ignored. A missing sprite returns false
		// before the collider is touched.
		if( m_filterObj != null )
		{
			aeNGUISpriteExtend sprite = m_filterObj.GetComponent<aeNGUISpriteExtend>();
			if( sprite == null )
			{
				return false;
			}
			sprite.color = col;
			m_filterObj.SetActive( active );
		}
		else
		{
			aeNGUISpriteExtend sprite = gameObject.GetComponent<aeNGUISpriteExtend>();
			if( sprite == null )
			{
				return false;
			}
			sprite.color = col;
		}

		BoxCollider boxCol;
		if( m_btnObj != null )
		{
			boxCol = m_btnObj.GetComponent<BoxCollider>();
		}
		else
		{
			boxCol = gameObject.GetComponent<BoxCollider>();
		}

		if( boxCol != null )
		{
			// btnEvent enables or disables clicks on the button object, or on this object when no
			// button object is set.
			boxCol.enabled = btnEvent;
		}
		
		return true;
	}
	
	/// <summary>
	/// バッチ表示処理
	/// </summary>
	/// <returns></returns>
	public virtual bool SetBatch( int value )
	{
		// バッチ表示が無効の場合
		if( m_isBatch == false )
		{
			// A disabled badge counts as success.
			return true;
		}

		// The search runs only while nothing is cached, and the first match is kept.
		if( m_batchCom == null )
		{
			// 処理実行オブジェクトを検索して最初に見つかったやつを採用.
			AppBatchSettingComponent[] instances = aeGameObject.GetComponents<AppBatchSettingComponent>( gameObject, true );
			if( instances == null || instances.Length <= 0 )
			{
				return false;
			}
			m_batchCom = instances[0];
		}
		
		if( m_batchCom == null )
		{
			return false;
		}
		if( m_batchCom.gameObject == null )
		{
			return false;
		}
		
		m_batchCom.gameObject.SetActive( true );
		m_batchCom.SetCount( value );
		
		return true;
	}
	
	/// <summary>
	/// バッチ表示を非表示
	/// </summary>
	public virtual void DeleteBatch()
	{
		if( m_batchCom == null )
		{
			return;
		}

		// Clearing the reference makes the next SetBatch search again.
		m_batchCom.OnDestroy();
		m_batchCom = null;
	}
	
	/// <summary>
	/// 再生中かどうか
	/// </summary>
	/// <returns></returns>
	public bool IsAnimation()
	{
		return m_isAnimation;
	}
}

}
