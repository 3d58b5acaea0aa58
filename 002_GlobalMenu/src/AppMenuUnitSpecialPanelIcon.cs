/*
 * Wraps one sprite child of an icon: it reports the child's size, applies an optional size and
 * depth, and fills it with a dish genre or favourite food sprite from master data. A size of
 * Vector2.zero and a depth of int.MaxValue act as sentinels that keep the current value. The
 * setters look up master data by id, set the sprite name, activate both this object and the child,
 * then dispose the data. Hide deactivates only this object, and a later setter makes it visible
 * again.
 */
using UnityEngine;

public class AppMenuUnitSpecialPanelIcon : aeMonoBehaviourBaseExtend {

	// メンバ.
	[SerializeField]
	private GameObject m_iconObj = null;		// アイコンのオブジェクト.

    #region MonoBihaviour function

    void Start() { }
    void Update() { }

	#endregion

	#region Public Method

	/// <summary>
	/// アイコンサイズ取得.
	/// </summary>
	public Vector2 GetIconSize() {

		// Returns zero when the child or its sprite is missing, the same value used elsewhere as
		// the leave-size sentinel.
		if( m_iconObj == null ) {
			return Vector2.zero;
		}

		aeNGUISpriteExtend icon = m_iconObj.GetComponent<aeNGUISpriteExtend>();
		if( icon == null ) {
			return Vector2.zero;
		}

		return new Vector2( icon.width, icon.height );
	}

	/// <summary>
	/// 初期化.
	/// iconSizeに"Vector2.zero"以外が渡されたら、そのサイズに修正してくれる.
	/// depthに"int.MaxValue"以外が渡されたら、そのdepthに変更してくれる（つまり重ならない）.
	/// </summary>
	public bool InitBaseInfo( Vector2 iconSize, int depth = int.MaxValue ) {

		if( m_iconObj == null ) {
			return false;
		}

		aeNGUISpriteExtend icon = m_iconObj.GetComponent<aeNGUISpriteExtend>();
		if( icon == null ) {
			return false;
		}

		// Float sizes are truncated, so 40.7 by 40.2 becomes 40 by 40.
		if( iconSize != Vector2.zero ) {
			icon.width	= (int)iconSize.x;
			icon.height	= (int)iconSize.y;
		}

		if( depth != int.MaxValue ) {
			icon.depth = depth;
		}

		return true;
	}

	/// <summary>
	/// 料理タイプ設定.
	/// iconSizeが"Vector2.zero"以外だったら、そのサイズに修正してくれる.
	/// depthが"int.MaxValue"以外だったら、そのdepthに変更してくれる（つまり重ならない）.
	/// </summary>
	/// <returns>The dish genre icon.</returns>
	public bool SetDishGenreIcon( int id, Vector2 iconSize, int depth = int.MaxValue ) {

		if( m_iconObj == null ) {
			return false;
		}

		aeNGUISpriteExtend icon = m_iconObj.GetComponent<aeNGUISpriteExtend>();
		if( icon == null ) {
			return false;
		}
		// A missing record returns false before the sprite or visibility is changed.
		AppDishgenreMasterData data = AppDataUtil.QueryDishgenreMasterData( id );
		if( data == null ) {
			return false;
		}
		icon.spriteName = AppModuleUnitHelper.GetDishGenreIconName( data );

		if( depth != int.MaxValue ) {
			icon.depth = depth;
		}

		if( iconSize != Vector2.zero ) {
			icon.width	= (int)iconSize.x;
			icon.height	= (int)iconSize.y;
		}

		// Both this object and the child are activated, which undoes Hide as well as an inactive
		// child.
		this.gameObject.SetActive( true );
		m_iconObj.SetActive( true );

		// The data is disposed only after the sprite name has been read from it.
		AppDataUtil.DisposeData( data );

		return true;
	}

	/// <summary>
	/// 好物アイコン設定.
	/// iconSizeが"Vector2.zero"以外だったら、そのサイズに修正してくれる.
	/// depthが"int.MaxValue"以外だったら、そのdepthに変更してくれる（つまり重ならない）.
	/// </summary>
	/// <returns>The food icon.</returns>
	public bool SetFoodIcon( int id, Vector2 iconSize, int depth = int.MaxValue ) {

		if( m_iconObj == null ) {
			return false;
		}

		aeNGUISpriteExtend icon = m_iconObj.GetComponent<aeNGUISpriteExtend>();
		if( icon == null ) {
			return false;
		}
		AppFoodMasterData data = AppDataUtil.QueryFoodMasterData( id );
		if( data == null ) {
			return false;
		}
		icon.spriteName = AppModuleUnitHelper.GetFoodIconName( data );

		if( depth != int.MaxValue ) {
			icon.depth = depth;
		}

		if( iconSize != Vector2.zero ) {
			icon.width	= (int)iconSize.x;
			icon.height	= (int)iconSize.y;
		}

		this.gameObject.SetActive( true );
		m_iconObj.SetActive( true );

		AppDataUtil.DisposeData( data );

		return true;
	}

	/// <summary>
	/// 非表示.
	/// </summary>
	public void Hide() {
		// Leaves m_iconObj's own active flag unchanged.
		this.gameObject.SetActive( false );
	}

	public aeNGUISpriteExtend GetSprite() {

		if( m_iconObj == null ) {
			return null;
		}

		// Null when the child is unset; InitPanel collects this as the sprite to pass on.
		return m_iconObj.GetComponent<aeNGUISpriteExtend>();
	}
	#endregion
}
