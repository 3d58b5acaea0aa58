/*
 * Builds a row of icons for a unit's favourite dish genres and favourite foods, capped at five.
 * InitPanel counts both master-data lists and hides the existing icons when there is nothing to
 * show. Otherwise it loads icon objects until the kept list is large enough, collects each icon's
 * sprite and passes them with the unit's master data to AppModuleUnitHelper.SetFoodIcon. It then
 * lays the icons out with the inherited rect or size-based placement. The list survives between
 * calls and is emptied only by Release or by an InitPanel call with isDelIcon set.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 特別状態パネル.
/// </summary>
public class AppMenuUnitSpecialPanel : AppMenuIconRect {

	#region Define

	/// <summary>
	/// The combined count of dish genres and foods is clamped to this.
	/// </summary>
	private const int MAX_LIMIT = 5;			/// 表示の最大上限

    #endregion

    // メンバ.
	public GameObject m_basePanelObj = null;			// 特別状態base.

	/// <summary>
	/// Created lazily on the first InitPanel; InitPanel grows it but never shrinks it, so icons
	/// left from a larger earlier call stay in it.
	/// </summary>
	private aeList<GameObject> m_spIconList = null;		// 特別状態アイコンリスト.

	/// <summary>
	/// 設定情報.
	/// </summary>
	public struct sSettingInfo {

		public AppUnitUserData	unitData;
		public string			iconPath;
		public int				iconDepth;
		public Vector2			iconSize;
		public bool				isDelIcon;
		public bool				isNotPanelResize;

		public void Set( sSettingInfo info ) {
			this.unitData			= info.unitData;
			this.iconPath			= info.iconPath;
			this.iconDepth			= info.iconDepth;
			this.isDelIcon			= info.isDelIcon;
			this.iconSize			= info.iconSize;
			this.isNotPanelResize	= info.isNotPanelResize;
		}

		/// <summary>
		/// iconDepth resets to int.MaxValue and iconSize to zero, the values the icon treats as
		/// leave unchanged.
		/// </summary>
		public void Clear() {
			this.unitData			= null;
			this.iconPath			= null;
			this.iconDepth			= int.MaxValue;
			this.iconSize			= Vector2.zero;
			this.isDelIcon			= false;
			this.isNotPanelResize	= false;
		}
	}

    #region MonoBihaviour function

    void Start() { }
    void Update() { }

	/// <summary>
	/// デストラクタ.
	/// </summary>
	public override void OnDestroy() {

		base.OnDestroy();
	}

	/// <summary>
	/// 解放.
	/// </summary>
	public void Release() {

		// Destroys the icon objects and empties the list, but keeps the list for reuse.
		this.DeleteSpecialIcon();
	}
	#endregion

	#region Public Method
	/// <summary>
	/// パネル初期化.
	/// info.iconDepthは"int.MaxValue"を初期値とし、もし指定したいならiconPath指定時にセットすること.
	/// iconSizeにVector2.zero以外を渡すとアイコンをそのサイズに変更してくれる(スキルとか状態異常だと違うアイコンで同じサイズにならない時があるので使用してます)
	/// </summary>
	public bool InitPanel( sSettingInfo info ) {

		// isDelIcon only has an effect once the list exists; on the first call there is nothing to
		// delete.
		if( m_spIconList != null ) {
			if( info.isDelIcon == true ) {
				this.DeleteSpecialIcon();
			}
		} else {
			m_spIconList = new aeList<GameObject>( 32 );
		}

		List<int> dish_genre_list = null;					// 料理タイプリスト.
		List<int> food_id_list = null;						// 好物リスト.

		int max = 0;
		// info.unitData must be non-null; either list may be null, and then it counts as zero.
		dish_genre_list = info.unitData.GetMasterData().GetFavDishgenres();			// 料理タイプリスト.
		if( dish_genre_list != null ) {
			max = dish_genre_list.Count;
		}
		food_id_list = info.unitData.GetMasterData().GetFavFoods();					// 好物リスト.
		if( food_id_list != null ) {
            max += food_id_list.Count;                                     // 加算.
		}

		// 表示できる最大値以上は処理しない.
		if( max > MAX_LIMIT ) {
			// For example, 2 genres plus 4 foods gives 6, which is clamped to 5.
			max = MAX_LIMIT;
		}

		// 生成するのがなければ見えなくして処理終了.
		if( max == 0 ) {

			// Hides every kept icon and returns true without touching the layout.
			for( int i=0; i<m_spIconList.GetCount(); i++ ) {
				m_spIconList[i].SetActive( false );
			}

			return true;
		}

		// アイコンのサイズを決定.
		Vector2 iconSize = m_iconSize;
		// The inherited m_iconSize takes priority; info.iconSize is used only while it is zero.
		if( iconSize == Vector2.zero ) {
			iconSize = info.iconSize;
		}

		// リストに含まれている数が足りなかったら補充する.
		if( this.m_spIconList.GetCount() < max ) {
			int i				= 0;
			i					= this.m_spIconList.GetCount();

			// Loads only the shortfall, for example 3 when 2 are kept and max is 5; a failure
			// returns false and keeps the icons already added.
			for( ; i<max; i++ ) {
				GameObject resObj = aeResource.Load<GameObject>( (int)aeResource.eTag.None, info.iconPath, true );

				if( resObj == null ) {
					return false;
				}

				AppMenuUnitSpecialPanelIcon icon = resObj.GetComponent<AppMenuUnitSpecialPanelIcon>();
				if( icon == null ) {
					return false;
				}
				icon.InitBaseInfo( iconSize, info.iconDepth );
				this.m_spIconList.Add( resObj );
			}
		}

		// スプライト導出.
		aeNGUISpriteExtend[] spList = new aeNGUISpriteExtend[this.m_spIconList.GetCount()];
		// All kept icons are collected, including any beyond max left from an earlier call.
		for( int i=0; i<this.m_spIconList.GetCount(); i++ ) {
			AppMenuUnitSpecialPanelIcon icon = this.m_spIconList[i].GetComponent<AppMenuUnitSpecialPanelIcon>();
			if( icon == null ) {
				return false;
			}
			spList[i] = icon.GetSprite();
		}

		// リスト内の適正な個数だけ設定処理.
        // 特別状態アイコン設定.
		AppModuleUnitHelper.SetFoodIcon( spList, info.unitData.GetMasterData(), null, null );
		AppMenuUnitSpecialPanelIcon firstIcon = this.m_spIconList[0].GetComponent<AppMenuUnitSpecialPanelIcon>();
		// The size is read from the first icon after the helper call; only the non-Rect branch
		// uses it, storing it as m_iconSize.
		iconSize = firstIcon.GetIconSize();
		bool result = false;
		if( this.m_type == eType.Rect ) {
			result = this.SetIconRectPosition( this.m_spIconList.ToArray(), this.transform, Vector2.one, Vector2.zero );
		} else {
			this.m_iconSize = iconSize;
			result = this.SetIcon( this.m_spIconList.ToArray(), this.transform, Vector2.one );
		}

		// The return value is the layout call's result.
		return result;
	}

	#endregion

	#region Private Function
	/// <summary>
	/// 生成したアイコンを削除する.
	/// </summary>
	private void DeleteSpecialIcon() {

		// not use.
		if( this.m_spIconList == null ) {
			return;
		}

		for( int i=0; i<this.m_spIconList.GetCount(); i++ ) {
			GameObject.Destroy( this.m_spIconList[i] );
		}

		this.m_spIconList.Clear();
	}
	#endregion
}
