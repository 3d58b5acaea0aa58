/*
 * Drives one unit face icon used across many menu screens. InitItem stores the caller's
 * sSettingInfo, runs the shared base setup, then dispatches on m_iconType to a per-screen
 * initializer. That initializer decides which overlays appear: level digits, ATK label, filters,
 * deck markers, ability pips and the leader mark. Nearly every initializer starts with
 * InitFaceIcon and, when the unit data is null, falls back to hiding the detail overlays.
 * Execution is meant to be called repeatedly with a running time and the current sort; it pulses
 * the deck-lock sprite, fades the sort labels and rebuilds the sort-dependent labels when the sort
 * changes. The remaining public methods let the owning screen toggle markers, filters and the
 * selection frame, and read back the stored settings and icon size.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// All overlay references are optional inspector links, and most code checks each one for null
/// before touching it, so a prefab can leave out overlays it does not use.
/// </summary>
public class AppMenuUnitFaceIcon : aeMonoBehaviourBaseExtend
{
	/// <summary>
	/// Compared against the integer sSettingInfo.filterType only in the sell screen filter; Lock is
	/// 0, so a setting left at its cleared value of 0 counts as Lock.
	/// </summary>
	public enum eFilterType
	{
		Lock,
		UseDeck
	}

	/// <summary>
	/// Set per prefab and read by InitItem to pick a per-screen initializer; it also changes
	/// behaviour inside shared helpers such as InitFaceIcon, InitFilter, InitMarker, InitNewIcon
	/// and InitDeckLockIcon. All is fixed at 100, apart from the sequential values before it.
	/// </summary>
	public enum eIconType
	{
		Helper,						//ヘルパー選択画面
		CharacterList,				//キャラクター一覧画面
		CharacterDetail,			//キャラクター詳細画面
		DeckEdit,					//デッキ編集画面
		DeckEditCharacterList,		//デッキ編集用キャラクター一覧
		CharacterUpgrade,			//キャラクター強化
		CharacerSell,				//キャラクター売却
		UnitPicture,				//ユニット絵画面
		DeckMember,					//デッキメンバー表示用
		LimitBreak,					//限界突破
		ChangeToAbility,			//ユニットをアビリティに変換
		UnitCutin,					//ユニットカットイン画面
		FaceOnly,					//フェイスアイコンのみ
		GashaItem,					//ガシャ報酬
		AbilitySet,					//アビリティセット
		FriendList,					//フレンドリスト
		All = 100					//全て表示
	}

	/// <summary>
	/// Per-call inputs that InitItem copies into m_settingInfo, and every helper reads only that
	/// stored copy. Reassigning the caller's fields afterwards has no effect on the icon, while the
	/// selDeckUnit array is shared by reference.
	/// </summary>
	public struct sSettingInfo
	{
		public AppStateInfo.stUnitInfo	unitInfo;		//所持ユニット情報
		public bool						isLeader;		//リーダー状態
		public GameObject				iconObj;		//わざわざ各画面ごとにされているのは、AB化されたアイコンを使っているため
		/// <summary>
		/// User unit ids in deck order; a unit's index here gives its 1-based marker number. It
		/// must be non-null on the deck edit list screen, because InitMarker and InitFilter iterate
		/// it there.
		/// </summary>
		public long[]					selDeckUnit;	//選択状態のユニット情報
		public bool						isLock;			//ロック状態
		public int						filterType;		//フィルターの状態
		public UIAtlas					atlas;			//指定アトラス

		/// <summary>
		/// Copies every field; the selDeckUnit array is assigned by reference, not cloned.
		/// </summary>
		public void Set(sSettingInfo info)
		{
			this.unitInfo = info.unitInfo;
			this.isLeader = info.isLeader;
			this.iconObj = info.iconObj;
			this.selDeckUnit = info.selDeckUnit;
			this.isLock = info.isLock;
			this.filterType = info.filterType;
			this.atlas = info.atlas;
		}

		/// <summary>
		/// Resets to the empty state; note that filterType 0 equals eFilterType.Lock.
		/// </summary>
		public void Clear()
		{
			this.unitInfo.Clear();
			this.isLeader = false;
			this.iconObj = null;
			this.selDeckUnit = null;
			this.isLock = false;
			this.filterType = 0;
			this.atlas = null;
		}
	}

	//サイズの設定
	public float								m_unitPictureRate		= 1.0f;					//ユニット絵サイズ補正値

	public eIconType							m_iconType;			//画面ごとにアイコンのタイプを指定する、ダウンキャストでの変換が面倒くさい
	public GameObject							m_iconObj;			//顔アイコン
	public GameObject							m_iconColliderObj;	//アイコンのコライダ
	public GameObject							m_newObj;			//新規獲得演出
	public GameObject							m_favoriteObj;		//お気に入り表示
	public GameObject							m_lockObj;			//デッキロック表示
	public AppMenuNumberSpriteComponent			m_pointSpriteObj;	//加算ポイント表示
	public GameObject							m_abilityParentObj;	//アビリティ表示
	public GameObject							m_levelNumTextObj;	//レベル文字列表示
	public AppMenuNumberSpriteComponent			m_levelNumSpriteCom;//レベル数字表示
	public GameObject							m_leaderObj;		//リーダー演出
	public GameObject							m_markerParentObj;	//デッキメンバー表示
	public GameObject							m_filterObj;		//フィルター(除外)表示
	public GameObject							m_secondFilterObj;	//2つめのフィルター表示
	public GameObject							m_selectFrameObj;	//選択枠表示用オブジェクト
	public AppLabelLineConnectComponent			m_atkNumLabelCom;	//ATK数表示
	public aeNGUILabelExtend					m_sortTypeText_Right;					//ソートラベルテキスト　右に表示
	public aeNGUILabelExtend					m_sortTypeText_Center;					//ソートラベルテキスト　中央に表示
	public GameObject							m_sortTypeTextBg;					//ソートラベルの背景
	public AppLabelLineConnectComponent			m_addNumLabelCom;	//レベル加算表示
	public GameObject							m_addNumBg;			//レベル加算表示

	/// <summary>
	/// Snapshot written by InitItem and read by every Init helper; GetSettingInfo hands out a copy
	/// of it.
	/// </summary>
	private sSettingInfo						m_settingInfo;
	/// <summary>
	/// Last sort passed to Execution; it starts at the default value of AppSort.eUnitSort. InitItem
	/// builds its labels with whatever value is current, so they follow that default until
	/// Execution reports a different sort.
	/// </summary>
	private AppSort.eUnitSort				m_sortType;							//ソートタイプ

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// The time is accumulated by the caller in seconds. The lock pulse repeats every 3 seconds
	/// through the modulo, while the default sort-label cycle reads the raw time and only animates
	/// up to 6; after that the alphas keep whatever was last set.
	/// </summary>
	public void Execution(float time, AppSort.eUnitSort sort)
	{
		// The Sin argument reached at the end of a 0.8 second ramp: animTime * (90 / 0.8) runs
		// from 0 at animTime 0 to 90 at 0.8, so 0.4 gives 45.
		float maxTime = 90f;

		if(m_lockObj != null){
			// Phase within the 3 second cycle; time 7.5 gives 1.5, which falls in the fully opaque
			// band between 0.8 and 2.2.
			float animTime = time % 3.0f;

			aeNGUISpriteExtend lockObj = m_lockObj.GetComponent<aeNGUISpriteExtend>();
			if(lockObj != null){
				//透明度変更
				if(animTime <= 0.8f){
					lockObj.alpha = aeMath.Sin(animTime * (maxTime / 0.8f));
				}

				if(0.8f < animTime && animTime <= 2.2f){
					lockObj.alpha = 1;
				}

				if(2.2f < animTime && animTime <= 3.0f){
					// The fade-out mirrors the fade-in by shifting the phase back by 2.2, so
					// animTime 3.0 again gives a Sin argument of 90 and the alpha is 1 minus that
					// value.
					lockObj.alpha = 1 - aeMath.Sin((animTime - 2.2f) * (maxTime / 0.8f));
				}
			}
		}

		//ソート値の変更があったら再度設定
		if (this.m_sortType != sort) {
			// The new sort is stored before rebuilding, because the three Init helpers below read
			// m_sortType to choose their texts and alphas.
			this.m_sortType = sort;

			InitSortTypeText();
			InitAtkNumLabel();
			InitLevelNumSprite();
		}

		// Atk sort keeps only the right label (the ATK value) visible and Level keeps only the
		// centre label (the level text); any other sort alternates between the two on a 6 second
		// timeline.
		switch (m_sortType) {
		case AppSort.eUnitSort.Atk:
			this.SetSortTypeTextCenterAlpha( 0.0f );
			this.SetSortTypeTextRightAlpha( 1.0f );
			break;
		case AppSort.eUnitSort.Level:
			this.SetSortTypeTextCenterAlpha( 1.0f );
			this.SetSortTypeTextRightAlpha( 0.0f );
			break;
		default:
			if(time <= 1.0f) {
				this.SetSortTypeTextCenterAlpha( 0.0f );
				// Seconds 0 to 1 ease the right label in using the fractional part of time, 1 to 2
				// hold it and 2 to 3 ease it out; seconds 3 to 6 repeat that in, hold and out
				// pattern for the centre label. At time 2.5, for example, 0.5 goes into the
				// ease-in curve and the right alpha becomes 1 minus its result.
				this.SetSortTypeTextRightAlpha( AppModuleMath.EasingCubicOut(time %1.0f, 0f, 1f, 1f) );
			}
			else if( time <= 2.0f ){
				this.SetSortTypeTextCenterAlpha( 0.0f );
				this.SetSortTypeTextRightAlpha( 1.0f );
			}
			else if( time <= 3.0f ){
				this.SetSortTypeTextCenterAlpha( 0.0f );
				this.SetSortTypeTextRightAlpha( 1.0f - AppModuleMath.EasingCubicIn(time %1.0f, 0f, 1f, 1f));
			}
			else if( time <= 4.0f ){
				this.SetSortTypeTextRightAlpha( 0.0f );
				this.SetSortTypeTextCenterAlpha(AppModuleMath.EasingCubicOut(time %1.0f, 0f, 1f, 1f));
			}
			else if( time <= 5.0f ){
				this.SetSortTypeTextRightAlpha( 0.0f );
				this.SetSortTypeTextCenterAlpha( 1.0f );
			}
			else if( time <= 6.0f ){
				this.SetSortTypeTextRightAlpha( 0.0f );
				this.SetSortTypeTextCenterAlpha( 1.0f - AppModuleMath.EasingCubicIn(time %1.0f, 0f, 1f, 1f));
			}
			break;
		}
	}
	
	//各画面に合わせて、アイコンを初期化する
	public bool InitItem(sSettingInfo info)
	{
		// Stays false only if a per-screen initializer reports failure or m_iconType holds a value
		// outside the listed cases.
		bool bResult = false;

		//情報の記録
		m_settingInfo.Clear();
		// Clear runs first so the stored state starts empty before the new values are copied in;
		// every helper called below reads m_settingInfo, so this has to come before them.
		m_settingInfo.Set(info);

		//基本の初期化
		this.InitBaseIcon();

		//フィルターを一旦非表示に
		if(m_filterObj != null){
			// Filters are reset so that a reused icon does not keep a filter from its previous
			// unit; the per-screen rules turn them back on only where they apply.
			m_filterObj.SetActive(false);
		}

		if (m_secondFilterObj != null) {
			m_secondFilterObj.SetActive(false);
		}

		// If a per-screen initializer returns false early, the overlays it had not yet reached
		// stay as they were before this call.
		switch (m_iconType) {
		case eIconType.Helper:				//ヘルパー選択画面
			bResult = this.InitHelperIcon();
			break;
		case eIconType.CharacterList:		//キャラクター一覧画面
			bResult = this.InitCharacterListIcon();
			break;
		case eIconType.CharacterDetail:		//キャラクター詳細画面
			bResult = this.InitCharacterDetailIcon();
			break;
		case eIconType.DeckEdit:			//デッキ編集画面
			bResult = this.InitDeckEditIcon();
			break;
		case eIconType.DeckEditCharacterList:	//デッキ編集用キャラクター一覧
			bResult = this.InitDeckEditCharacterListIcon();
			break;
		case eIconType.DeckMember:			//デッキメンバー表示用
			bResult = this.InitDeckMember();
			break;
		case eIconType.LimitBreak:			//限界突破
			bResult = this.InitLimitBreak();
			break;
		case eIconType.CharacterUpgrade:	//キャラクター強化
			bResult = this.InitCharacterUpgrade();
			break;
		case eIconType.CharacerSell:		//キャラクター売却
			bResult = this.InitCharacterSell();
			break;
		case eIconType.UnitPicture:			//ユニット絵画面
			bResult = this.InitUnitPicture();
			break;
		case eIconType.ChangeToAbility:		//役職転用画面
			bResult = this.InitChangeToAbility();
			break;
		case eIconType.UnitCutin:			//ユニットカットイン画面
			bResult = this.InitUnitCutin();
			break;
		case eIconType.FaceOnly:			//フェイスのみ
			bResult = this.InitFaceOnly();
			break;
		case eIconType.GashaItem:			//ガシャ報酬
			bResult = this.InitGashaItem();
			break;
		case eIconType.AbilitySet:			//アビリティセット
			bResult = this.InitAbilitySet();
			break;
		case eIconType.FriendList:			//フレンドリスト
			bResult = this.InitFriendList();
			break;
		case eIconType.All:					//全て表示
			bResult = this.InitAll();
			break;
		}
		
		return bResult;
	}

	//基本の初期化内容
	private bool InitBaseIcon()
	{
		//新規画像
		this.InitNewIcon();

		//お気に入り表示
		this.InitFavoriteIcon();

		//デッキロック表示
		this.InitDeckLockIcon();

		//ソートタイプ表示
		this.InitSortTypeText();

		//ポイント加算表示
		this.InitPointText();

		//ATK加算表示
		this.InitAddNumLabel();

		//アビリティ表示
		this.InitAbilityIcon();

		// Runs for every icon type before the per-screen step and always returns true.
		return true;
	}

	//新規画像の初期化
	private bool InitNewIcon()
	{
		// GashaItem is skipped because InitGashaItem reuses m_newObj to show the lock state
		// instead of the new flag.
		if(m_newObj != null && m_iconType != eIconType.GashaItem){
			// Units placed in a deck or with favourite flag 1 never show the new mark, and
			// building the icon also calls DropUnitNew on their unit data as a side effect.
			if( m_settingInfo.unitInfo.unitData.GetIsAttachedDeck() == true ||
			    m_settingInfo.unitInfo.unitData.GetFavFlg() == 1){
				m_newObj.SetActive(false);
				m_settingInfo.unitInfo.unitData.DropUnitNew();
			}
			else{
				m_newObj.SetActive(m_settingInfo.unitInfo.unitData.IsNewUnit());
				//一覧の頭文字に被るので位置補正
				aeGameObject.SetLocalPosition(m_newObj, new Vector3(0,-44f,0));
			}
		}
		return true;
	}

	//お気に入り画像の初期化
	private bool InitFavoriteIcon()
	{
		if(m_favoriteObj != null){
			// Follows IsFavorite, a separate call from the GetFavFlg check used for the new mark
			// and for the ability conversion filter.
			m_favoriteObj.SetActive(m_settingInfo.unitInfo.unitData.IsFavorite());
			//一覧の頭文字に被るので位置補正
			aeGameObject.SetLocalPosition(m_favoriteObj, new Vector3(-76f,16f,0));
		}
		return true;
	}

	//デッキロック画像の初期化
	private bool InitDeckLockIcon()
	{
		if(m_lockObj != null){
			// デッキ画面のキャラクター一覧では非表示
			if (m_iconType == eIconType.DeckEditCharacterList) {
				m_lockObj.SetActive(false);
				return true;
			}
			// Visible whenever the unit is attached to a deck; Execution then pulses its alpha.
			m_lockObj.SetActive(m_settingInfo.unitInfo.unitData.GetIsAttachedDeck());
			//一覧の頭文字に被るので位置補正
			aeGameObject.SetLocalPosition(m_lockObj, new Vector3(0,-44f,0));
		}
		return true;
	}

	//ソートタイプ表示の初期化
	private bool InitSortTypeText()
	{
		// The right label holds the ATK value and the centre label holds the level text. Each one
		// is rebuilt only for the sorts that can show it, and always starts at alpha 0 so that
		// Execution decides when it appears.
		if(m_sortTypeText_Right != null){
			switch(m_sortType){
			case AppSort.eUnitSort.Atk:
				m_sortTypeText_Right.text = m_settingInfo.unitInfo.unitData.GetAtk().ToString();
				m_sortTypeText_Right.alpha = 0.0f;
				// SetDimensions after the text change keeps the label's size in step with the new
				// string.
				m_sortTypeText_Right.SetDimensions();
				break;
			case AppSort.eUnitSort.Level:
				break;
			default:
				m_sortTypeText_Right.text = m_settingInfo.unitInfo.unitData.GetAtk().ToString();
				m_sortTypeText_Right.alpha = 0.0f;
				m_sortTypeText_Right.SetDimensions();
				break;
			}
		}

		if(m_sortTypeText_Center != null){
			switch(m_sortType){
			case AppSort.eUnitSort.Atk:
				break;
			case AppSort.eUnitSort.Level:
				// Message 207 from AppLocalize is put in front of the level number.
				m_sortTypeText_Center.text = AppLocalize.GetInstance().GetMsg(207) + m_settingInfo.unitInfo.unitData.GetLevel().ToString();
				m_sortTypeText_Center.alpha = 0.0f;
				m_sortTypeText_Center.SetDimensions();
				break;
			default:
				m_sortTypeText_Center.text = AppLocalize.GetInstance().GetMsg(207) + m_settingInfo.unitInfo.unitData.GetLevel().ToString();
				m_sortTypeText_Center.alpha = 0.0f;
				m_sortTypeText_Center.SetDimensions();
				break;
			}
		}

		return true;
	}

	//ヘルパー選択画面
	private bool InitHelperIcon()
	{
		// A failed face setup aborts before any overlay is touched.
		if(!this.InitFaceIcon()){
			return false;
		}

		//ユニットデータが無い場合は顔とお気に入りだけしか表示しない
		if(m_settingInfo.unitInfo.unitData != null){
			// InitBaseIcon already ran these two helpers with the same stored data; they are
			// simply run again here.
			this.InitSortTypeText();
			this.InitAddNumLabel();
		}
		else{
			// SetHide(false) keeps the face visible and hides the level text, point sprite, leader
			// mark and ability pips.
			SetHide(false);
		}

		return true;
	}
	
	//キャラクター一覧画面
	private bool InitCharacterListIcon()
	{
		if(!this.InitFaceIcon()){
			return false;
		}

		//ユニットデータが無い場合は顔とお気に入りだけしか表示しない
		if(m_settingInfo.unitInfo.unitData != null)
		{
			// A false result from InitFilter or InitLevelNumSprite ends the setup early, skipping
			// the ATK and add labels, and makes InitItem return false.
			if(!this.InitFilter()){
				return false;
			}

			if(!this.InitLevelNumSprite()){
				return false;
			}
			this.InitAtkNumLabel();
			this.InitAddNumLabel();
		}
		else{
			SetHide(false);
		}

		return true;
	}
	
	//キャラクター詳細画面
	private bool InitCharacterDetailIcon()
	{
		// Only the face is set; InitFaceIcon picks the detail sprite for this type.
		if(!this.InitFaceIcon()){
			return false;
		}
		
		return true;
	}
	
	//デッキ編集画面
	private bool InitDeckEditIcon()
	{
		if(!this.InitFaceIcon()){
			return false;
		}
		
		// Only the missing-unit case changes anything beyond the face.
		if(m_settingInfo.unitInfo.unitData != null){

		}
		else{
			SetHide(false);
		}
		
		return true;
	}
	
	//デッキ編集用キャラクター一覧
	private bool InitDeckEditCharacterListIcon()
	{
		if(!this.InitFaceIcon()){
			return false;
		}
		
		// InitMarker returns false when m_markerParentObj is not assigned, which makes InitItem
		// return false for this screen.
		if(m_settingInfo.unitInfo.unitData != null){
			if(!this.InitLevelNumSprite()){
				return false;
			}
			this.InitAtkNumLabel();

			if(!this.InitFilter()){
				return false;
			}
			
			if(!this.InitMarker()){
				return false;
			}
		}
		else{
			SetHide(false);
		}
		
		return true;
	}

	//デッキメンバー表示用
	private bool InitDeckMember()
	{
		if(!this.InitFaceIcon()){
			return false;
		}
		
		// InitFilter hides the filter for this type, so a real member is drawn plain while an
		// empty slot with no unit data gets the filter switched on below.
		if(m_settingInfo.unitInfo.unitData != null){
			if(!this.InitFilter()){
				return false;
			}
		}
		else{
			SetHide(false);

			if(m_filterObj != null){
				m_filterObj.SetActive(true);
			}
		}

		return true;
	}
	
	//限界突破
	private bool InitLimitBreak()
	{
		if(!this.InitFaceIcon()){
			return false;
		}
		
		// For this type InitFilter returns false when m_secondFilterObj is missing, which stops
		// the setup before the level digits and ATK label.
		if(m_settingInfo.unitInfo.unitData != null){
			if(!this.InitFilter()){
				return false;
			}

			if(!this.InitLevelNumSprite()){
				return false;
			}
			this.InitAtkNumLabel();
		}
		else{
			SetHide(false);
		}
		
		return true;
	}
	
	//キャラクター強化
	private bool InitCharacterUpgrade()
	{
		if(!this.InitFaceIcon()){
			return false;
		}
		
		if(m_settingInfo.unitInfo.unitData != null){
			if(!this.InitFilter()){
				return false;
			}

			if(!this.InitLevelNumSprite()){
				return false;
			}
			this.InitAtkNumLabel();
		}
		else{
			SetHide(false);
		}
		
		return true;
	}
	
	//ユニットをアビリティに変換
	private bool InitChangeToAbility()
	{
		if(!this.InitFaceIcon()){
			return false;
		}
		
		// Also writes the level text label, on top of the level digits that the other list screens
		// use.
		if(m_settingInfo.unitInfo.unitData != null){
			if(!this.InitFilter()){
				return false;
			}

			if(!this.InitLevelNumSprite()){
				return false;
			}
			this.InitAtkNumLabel();

			if(!this.InitLevelNumText()){
				return false;
			}
		}
		else{
			SetHide(false);
		}
		
		return true;
	}

	//キャラクター売却
	private bool InitCharacterSell()
	{
		if(!this.InitFaceIcon()){
			return false;
		}
		
		// InitType always returns true. The selection frame is hidden after the filters are set,
		// and the caller can show it again with ShowSelectFrameObj.
		if(m_settingInfo.unitInfo.unitData != null){
			if(!this.InitFilter()){
				return false;
			}
			
			if(!this.InitLevelNumSprite()){
				return false;
			}
			this.InitAtkNumLabel();

			if(!this.InitType()){
				return false;
			}

			m_selectFrameObj.SetActive(false);
		}
		else{
			SetHide(false);
		}
		
		return true;
	}
	
	//ユニット絵画面
	private bool InitUnitPicture()
	{
		if(!this.InitFaceIcon()){
			return false;
		}

		//選択枠は非表示
		HideSelectFrameObj();
		
		return true;
	}

	//ユニットカットイン画面
	private bool InitUnitCutin()
	{
		if(!this.InitFaceIcon()){
			return false;
		}

		//選択枠は非表示
		HideSelectFrameObj();
		
		return true;
	}

	//フェイスのみ
	private bool InitFaceOnly()
	{
		if(!this.InitFaceIcon()){
			return false;
		}

		//選択枠は非表示
		HideSelectFrameObj();
		
		return true;
	}

	//アイテムガシャ報酬のユニット初期化
	private bool InitGashaItem()
	{
		// The results of InitFaceIcon and InitFilter are ignored here, so this initializer always
		// returns true.
		this.InitFaceIcon();
		this.InitFilter();

		if(m_newObj != null){
			// m_newObj is reused to show the lock state, and InitFilter's GashaItem case also
			// shows the filter for the same flag.
			m_newObj.SetActive(m_settingInfo.isLock);
		}

		return true;
	}

	//アビリティセット
	private bool InitAbilitySet()
	{
		if(!this.InitFaceIcon()){
			return false;
		}

		// InitFilter has no case for AbilitySet, so the filter stays hidden as InitItem left it.
		if(m_settingInfo.unitInfo.unitData != null){
			if(!this.InitFilter()){
				return false;
			}
			if(!this.InitLevelNumSprite()){
				return false;
			}
			this.InitAddNumLabel();
		}
		else{
			SetHide(false);
		}

		return true;
	}

	//フレンドリスト
	private bool InitFriendList()
	{
		// Hides everything InitBaseIcon may have shown, then re-enables only the face and the
		// ability pips; InitAbilityIcon activates its parent object itself.
		SetHideAll();

		if(!this.InitFaceIcon()){
			return false;
		}

		if(!this.InitAbilityIcon()){
			return false;
		}

		return true;
	}

	//全て表示
	private bool InitAll()
	{
		if(!this.InitFaceIcon()){
			return false;
		}

		// The leader mark follows sSettingInfo.isLeader; InitType changes nothing.
		if(m_settingInfo.unitInfo.unitData != null){
			if(!this.InitLevelNumText()){
				return false;
			}

			if(!this.InitType()){
				return false;
			}

			if(!this.InitLeaderIcon()){
				return false;
			}
		}
		else{
			SetHide(false);
		}

		return true;
	}

	//ユニット顔アイコンの初期化
	private bool InitFaceIcon()
	{
		// Returns false only when m_iconObj exists but has no aeNGUISpriteExtend; with no icon
		// object at all it succeeds without doing anything.
		if(m_iconObj != null){
			aeNGUISpriteExtend sprite = m_iconObj.GetComponent<aeNGUISpriteExtend>();
			if(sprite == null){
				return false;
			}
			m_iconObj.SetActive(true);

			//周囲に合わせるアトラスの指定があった場合は、はじめにスプライト指定アトラスをアイコンアトラスに指定しておく
			if(m_settingInfo.atlas != null){
				// The override atlas is applied before the unit check, so even an empty slot is
				// drawn from the surrounding atlas.
				sprite.atlas = m_settingInfo.atlas;
			}

			//ユニットがダミーの場合は、空アイコンを表示させる
			if(m_settingInfo.unitInfo.unitData != null)
			{
				// Replacing the sprite needs a source atlas: the explicit atlas wins, and
				// otherwise the UIAtlas on the asset-bundle icon object is used. Without either
				// one, or without unit data, control falls to the switch below and the sprite
				// keeps its previous name.
				if(m_settingInfo.atlas != null || (m_settingInfo.iconObj != null)){
					//設定で指定があった場合は、オブジェクトに付属しているアトラスを使用する
					if(m_settingInfo.atlas != null){
						sprite.atlas = m_settingInfo.atlas;
					}
					else if(m_settingInfo.iconObj != null){
						sprite.atlas = aeGameObject.GetComponent<UIAtlas>(m_settingInfo.iconObj);
					}
					else{
						aeDebug.Warning("顔アイコンのアセットバンドルが不正");
						m_iconObj.SetActive(false);
						return true;
					}

					//アイコンの変更
					switch(m_iconType)
					{
					case eIconType.CharacterDetail://キャラクター詳細画面
						sprite.spriteName = AppModuleUnitHelper.GetDetailSpriteName(m_settingInfo.unitInfo.unitData.GetMasterData());
						break;
					case eIconType.UnitPicture://ユニット絵画面
						sprite.spriteName = AppModuleUnitHelper.GetUnitBGSpriteName(m_settingInfo.unitInfo.unitData.GetMasterData());
						// Resizes to the atlas sprite's native size scaled by m_unitPictureRate
						// and truncated to int, so a sprite 301 wide at rate 0.5 becomes 150.
						UISpriteData data = sprite.atlas.GetSprite(sprite.spriteName);
						if(data != null){
							sprite.width	= (int)((float)data.width * m_unitPictureRate);
							sprite.height	= (int)((float)data.height * m_unitPictureRate);
						}
						break;
					case eIconType.UnitCutin://ユニットカットイン画面
						sprite.spriteName = AppModuleUnitHelper.GetCutInSpriteName(m_settingInfo.unitInfo.unitData.GetMasterData());
						break;
					default://ユニット顔アイコン(デフォルト)
						sprite.spriteName = AppModuleUnitHelper.GetIconSpriteName(m_settingInfo.unitInfo.unitData.GetMasterData());
						break;
					}

					//フィルター用の絵を設定
					this.SetFilterSprite(m_iconObj);
					// The filter overlays copy the face sprite just chosen, so these calls must
					// come after the spriteName and size assignments above.
					this.SetSecondFilterSprite(m_iconObj);

					return true;
				}
			}

			switch(m_iconType)
			{
			// Without unit data or a usable atlas, the full-picture and deck member views hide the
			// face entirely; every other type keeps the sprite visible.
			case eIconType.UnitPicture://ユニット絵画面
			case eIconType.DeckMember://デッキメンバー表示用
				m_iconObj.SetActive(false);
				break;
			default://ユニット顔アイコン(デフォルト)
				break;
			}
		}
		return true;
	}
	
	//加算値表示の初期化
	private bool InitPointText()
	{
		// Shown for any non-zero add value, negatives included, whereas InitAddNumLabel shows only
		// positive values.
		if(m_pointSpriteObj != null){
			//値の表示
			if(m_settingInfo.unitInfo.unitData.GetAddNum() == 0){
				m_pointSpriteObj.SetActive(false);
			}
			else{
				m_pointSpriteObj.CreateSprite(m_settingInfo.unitInfo.unitData.GetAddNum());
				m_pointSpriteObj.SetActive(true);
			}
		}
		
		return true;
	}

	//レベル文字列の初期化
	private bool InitLevelNumText()
	{
		if(m_levelNumTextObj != null){
			aeNGUILabelExtend label = m_levelNumTextObj.GetComponent<aeNGUILabelExtend>();
			if(label == null){
				return false;
			}
			//テキスト追加
			label.text = AppLocalize.GetInstance().GetMsg(207) + m_settingInfo.unitInfo.unitData.GetLevel().ToString();
			label.SetDimensions();
			
			//テキストサイズに合わせて表示位置が変わるので、表示にするのは最後
			m_levelNumTextObj.SetActive(true);
		}

		return true;
	}

	//レベル数字の初期化
	private bool InitLevelNumSprite()
	{
		// The digits are always rebuilt from the level, and the sort only changes their alpha:
		// hidden under Atk sort, opaque otherwise. Always returns true.
		if(m_levelNumSpriteCom != null){

			switch(m_sortType)
			{
			case AppSort.eUnitSort.Atk:
				m_levelNumSpriteCom.SetAlpha(0.0f);
				m_levelNumSpriteCom.CreateSprite(m_settingInfo.unitInfo.unitData.GetLevel());
				// At or above the capped maximum level, ChangeSprite is called with the sprite
				// name uco_pl after the digits are created.
				if(m_settingInfo.unitInfo.unitData.GetLevel() >= m_settingInfo.unitInfo.unitData.GetLevelMaxWithCap()) {
					m_levelNumSpriteCom.ChangeSprite("uco_pl");
				}
				break;

			case AppSort.eUnitSort.Level:
				m_levelNumSpriteCom.SetAlpha(1.0f);
				m_levelNumSpriteCom.CreateSprite(m_settingInfo.unitInfo.unitData.GetLevel());
				if(m_settingInfo.unitInfo.unitData.GetLevel() >= m_settingInfo.unitInfo.unitData.GetLevelMaxWithCap()) {
					m_levelNumSpriteCom.ChangeSprite("uco_pl");
				}
				break;

			default:
				m_levelNumSpriteCom.SetAlpha(1.0f);
				m_levelNumSpriteCom.CreateSprite(m_settingInfo.unitInfo.unitData.GetLevel());
				if(m_settingInfo.unitInfo.unitData.GetLevel() >= m_settingInfo.unitInfo.unitData.GetLevelMaxWithCap()) {
					m_levelNumSpriteCom.ChangeSprite("uco_pl");
				}
				break;
			}
		}

		return true;
	}

	//ATK数表示の初期化
	private void InitAtkNumLabel()
	{
		if(m_atkNumLabelCom == null){
			return;
		}

		// The text is always refreshed; only Atk sort makes the label opaque, the inverse of the
		// alpha rule in InitLevelNumSprite.
		switch( m_sortType ){
		case AppSort.eUnitSort.Atk:
			m_atkNumLabelCom.SetAlpha(1.0f,true,true);
			//値の表示
			m_atkNumLabelCom.SetText(m_settingInfo.unitInfo.unitData.GetAtk().ToString());
			break;

		default:
			m_atkNumLabelCom.SetAlpha(0.0f,true,true);
			//値の表示
			m_atkNumLabelCom.SetText(m_settingInfo.unitInfo.unitData.GetAtk().ToString());
			break;
		}
	}

	//レベル増加値の初期化
	private bool InitAddNumLabel()
	{
		if(m_addNumLabelCom == null){
			return false;
		}
		int addNum = m_settingInfo.unitInfo.unitData.GetAddNum();

		//値の表示
		if(addNum > 0){
			m_addNumLabelCom.SetVisible(true);
			m_addNumLabelCom.SetText(addNum.ToString());
			if(m_addNumBg != null){
				m_addNumBg.SetActive(true);
			}
		}
		else{
			m_addNumLabelCom.SetVisible(false);
			if(m_addNumBg != null){
				m_addNumBg.SetActive(false);
			}
		}

		return true;
	}

	//ユニット属性の初期化
	private bool InitType()
	{
		return true;
	}
	
	//リーダー画像の初期化
	private bool InitLeaderIcon()
	{
		if(m_leaderObj != null){
			if(m_settingInfo.isLeader){
				m_leaderObj.SetActive(true);
			}
			else{
				m_leaderObj.SetActive(false);
			}
		}
		return true;
	}
	
	//アビリティ表示の初期化
	private bool InitAbilityIcon()
	{
		// Child 0 has to exist, because its size is used for placement.
		if(m_abilityParentObj != null){
			m_abilityParentObj.SetActive(true);

			Vector2 faceSize = GetFaceIconSize();
			Vector2 abilitySize = GetColliderSize(m_abilityParentObj.transform.GetChild(0).gameObject);

			// Anchors the ability row against the face's bottom-left corner: with a 128x128 face
			// and a 32x32 child, the parent is placed at (-48, -48).
			aeGameObject.SetLocalPosition(m_abilityParentObj,
			  new Vector3( -(faceSize.x / 2) + (abilitySize.x / 2),
			              -(faceSize.y / 2) + (abilitySize.y / 2), 0 ) );

			int abilityNum = m_settingInfo.unitInfo.unitData.GetSetAbilityList().Count;
			int abilityNumMax = m_settingInfo.unitInfo.unitData.GetAbilityNumMax();

			int childObjectCnt = m_abilityParentObj.transform.childCount;
			// Children act as pips. The first abilityNum use uic_abi1, the ones after them up to
			// abilityNumMax use uic_abi0, and the rest are hidden. With 2 set, a maximum of 3 and
			// 5 children, children 0 and 1 get uic_abi1, child 2 gets uic_abi0, and children 3 and
			// 4 are hidden.
			for(int i=0 ; i<childObjectCnt ; ++i){

				if( i < abilityNum ){
					m_abilityParentObj.transform.GetChild(i).gameObject.SetActive(true);
					m_abilityParentObj.transform.GetChild(i).gameObject.GetComponent<aeNGUISpriteExtend>().spriteName = "uic_abi1";
				}
				else if(i < abilityNumMax){
					m_abilityParentObj.transform.GetChild(i).gameObject.SetActive(true);
					m_abilityParentObj.transform.GetChild(i).gameObject.GetComponent<aeNGUISpriteExtend>().spriteName = "uic_abi0";
				}
				else{
					m_abilityParentObj.transform.GetChild(i).gameObject.SetActive(false);
				}
			}
		}
		return true;
	}
	
	//デッキ編集用キャラクター一覧で、編成されているかどうかの確認
	private bool InitMarker()
	{
		// A missing marker parent is reported as failure; for any type other than
		// DeckEditCharacterList the method changes nothing and returns true.
		if(m_markerParentObj == null){
			return false;
		}

		switch(m_iconType)
		{
		case eIconType.DeckEditCharacterList://デッキ編集用キャラクター一覧
			//編成配列からどこを編成していかを確認
			int deckIndex = -1;
			// Scans the whole array, keeps the last matching slot and shows slot + 1, so a unit at
			// index 2 is labelled 3; an unmatched unit leaves -1, which hides the marker.
			for(int i = 0; i < m_settingInfo.selDeckUnit.Length; i++){
				if(m_settingInfo.selDeckUnit[i] == m_settingInfo.unitInfo.unitData.GetUserUnitId()){
					deckIndex = i;
				}
			}

			//指定ユニットが編成されていなければ非表示に
			if(deckIndex != -1){
				AppDeckUnitBatch deckUnitBatch = m_markerParentObj.GetComponent<AppDeckUnitBatch>();
				if(deckUnitBatch == null){
					return false;
				}
				m_markerParentObj.SetActive(true);
				deckUnitBatch.SetCountAndSprite( deckIndex + 1 );
			}
			else{
				m_markerParentObj.SetActive(false);
			}
			break;
		}
			
		return true;
	}
	
	//表示状態にする
	public void ShowMarker(int num)
	{
		if(m_markerParentObj != null){
			// The deck edit list uses AppDeckUnitBatch and every other type uses
			// AppBatchSettingComponent on the same parent. If the expected component is absent,
			// nothing changes, not even visibility.
			switch(m_iconType)
			{
			case eIconType.DeckEditCharacterList://デッキ編集用キャラクター一覧
				AppDeckUnitBatch deckUnitBatch = m_markerParentObj.GetComponent<AppDeckUnitBatch>();
				if(deckUnitBatch == null){
					return;
				}
				m_markerParentObj.SetActive(true);
				deckUnitBatch.SetCountAndSprite(num);
				break;
			default:
				AppBatchSettingComponent deckMemberBatch = m_markerParentObj.GetComponent<AppBatchSettingComponent>();
				if(deckMemberBatch == null){
					return;
				}
				m_markerParentObj.SetActive(true);
				deckMemberBatch.SetCount(num);
				break;
			}
		}
	}

	//値無しの初期情報にする
	public void HideMarker()
	{
		if(m_markerParentObj != null){
			m_markerParentObj.SetActive(false);
		}
	}

	//マーカーのインデックスを取得
	public int GetMarkerIndex()
	{
		//処理飛ばし
		if(m_markerParentObj != null && m_markerParentObj.activeSelf){
			// Reads the count back from the same component that ShowMarker writes to; -1 means the
			// marker is hidden, unassigned or lacks that component.
			switch(m_iconType)
			{
			case eIconType.DeckEditCharacterList://デッキ編集用キャラクター一覧
				AppDeckUnitBatch deckUnitBatch = m_markerParentObj.GetComponent<AppDeckUnitBatch>();
				if(deckUnitBatch == null){
					return -1;
				}
				return deckUnitBatch.GetCount();
			default:
				AppBatchSettingComponent deckMemberBatch = m_markerParentObj.GetComponent<AppBatchSettingComponent>();
				if(deckMemberBatch == null){
					return -1;
				}
				return deckMemberBatch.GetCount();
			}
		}

		return -1;
	}

	//表示状態にする
	public void ShowFilter()
	{
		if(m_filterObj == null){
			return;
		}
		m_filterObj.SetActive(true);
	}

	//非表示状態にする
	public void HideFilter()
	{
		if(m_filterObj == null){
			return;
		}
		m_filterObj.SetActive(false);
	}
	
	//フィルター表示の初期化、変更
	//フィルター有りのユニットが編成してあるユニットだったらバツ付与
	private bool InitFilter()
	{
		if(m_filterObj != null)
		{
			// Each case sets m_filterObj, and LimitBreak and CharacerSell also set
			// m_secondFilterObj; types without a case leave both filters hidden as InitItem reset
			// them.
			switch(m_iconType)
			{
			case eIconType.CharacterList:
				// Until the tutorial key tutorial.renewal_st.afterIg is finished, every unit is
				// filtered except the one whose unit id equals GetFavmemId.
				if (!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg")) {
					if (m_settingInfo.unitInfo.unitData.GetUnitId() != AppModuleTutorialHelper.GetFavmemId()) {
						m_filterObj.SetActive(true);
					}
					else {
						m_filterObj.SetActive(false);
					}
				}
				else {
					m_filterObj.SetActive(false);
				}
				break;
			case eIconType.DeckMember:
				m_filterObj.SetActive(false);
				break;
			case eIconType.DeckEditCharacterList:
				// A unit whose user id appears anywhere in selDeckUnit is filtered.
				int deckIndex = -1;
				for(int i=0 ; i<m_settingInfo.selDeckUnit.Length ; i++)
				{
					if(m_settingInfo.selDeckUnit[i] == m_settingInfo.unitInfo.unitData.GetUserUnitId()){
						deckIndex = i;
					}
				}
				if(deckIndex < 0){
					m_filterObj.SetActive(false);
				}
				else{
					m_filterObj.SetActive(true);
				}
				break;
			case eIconType.CharacterUpgrade:
				//キャラクター強化画面でのフィルターのかけ方
				if (!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg")) {
					if (m_settingInfo.unitInfo.unitData.GetUnitId() != AppModuleTutorialHelper.GetFavmemId()) {
						m_filterObj.SetActive(true);
					}
					else {
						m_filterObj.SetActive(false);
					}
				}
				// レベルMAXはフィルター表示
				else {
					// After the tutorial, units at or above their capped maximum level are
					// filtered.
					if (m_settingInfo.unitInfo.unitData.GetLevelMaxWithCap() <= m_settingInfo.unitInfo.unitData.GetLevel()) {
						m_filterObj.SetActive(true);
					}
					else {
						m_filterObj.SetActive(false);
					}
				}
				break;
			case eIconType.LimitBreak:
				//プレハブ横に追加であるので、グレー顔プレハブがない場合は登録なしで帰る
				if(m_secondFilterObj == null){
					return false;
				}

				//限界突破限界
				if(m_settingInfo.unitInfo.unitData.GetLimitBreakNumMax() <= m_settingInfo.unitInfo.unitData.GetLimitBreakNum()){
					m_secondFilterObj.SetActive(true);
					m_filterObj.SetActive(false);
					return true;
				}
				m_secondFilterObj.SetActive(false);

				//レベルマックスに達していない
				if(m_settingInfo.unitInfo.unitData.GetLevel() < m_settingInfo.unitInfo.unitData.GetLevelMaxWithCap()){
					m_filterObj.SetActive(true);
					return true;
				}

				//アイテム持ち数によるフィルターの編成
				{
					// The cap entry is picked by the current limit break count, and the item ids
					// and required amounts are read as parallel lists with the same index.
					List<int> itemList = m_settingInfo.unitInfo.unitData.GetMasterData().GetCapList()[m_settingInfo.unitInfo.unitData.GetLimitBreakNum()].GetCapItemIds();
					List<int> needList = m_settingInfo.unitInfo.unitData.GetMasterData().GetCapList()[m_settingInfo.unitInfo.unitData.GetLimitBreakNum()].GetCapItemNums();
					List<AppItemUserData> userItemList = AppApplicationManager.GetUserDataInstance().GetItemList();
					for(int i=0 ; i<itemList.Count ; i++){

						//falseは初期化情報で消費するアイテム量が設定されていない、trueは情報が存在している
						//trueの情報に関してはその情報内でアイテムの数が足りているか足りていないか
						//flag変数に1桁フラグ立てていくことで、アイテムが足りないものを1桁1桁立てていく
						//ラストでitemList.Countと比較を行い、足りないものが1こでもあったらフィルター表示
						int flag = 0;
						// For item i, isSet records that the user owns the item at all, and bit i
						// of flag records that the owned count is below the need. Either missing
						// or short filters the unit, for example needing 3 of an item while owning
						// 2. flag starts at 0 for each item, so only that item's bit is ever
						// tested.
						bool isSet = false;
						foreach(AppItemUserData itemData in userItemList){
							//アイテムのidとキャラの限界突破に必要なリストをチェック
							if(itemData.GetItemId() == itemList[i]){
								isSet = true;
								if(itemData.GetItemNum() < needList[i]){
									//必要アイテム数が登録されているものよりも大きかったら登録
									flag |= 1 << (i & 31);
									break;
								}
							}
						}

						//条件を満たしていない場合は表示
						if(!isSet || (flag & (1 << i)) != 0) {
							m_filterObj.SetActive(true);
							return true;
						}
					}

					//どの条件にも当てはまらなかった場合は非表示に
					m_filterObj.SetActive(false);
				}
				break;
			// Filtered when the unit is in a deck, has favourite flag 1, or its master data lists
			// no ability ids to convert into; the null check runs before Count, so a missing list
			// counts as none.
			case eIconType.ChangeToAbility:
				//装備中か、役職持ちはフィルター
				if(m_settingInfo.unitInfo.unitData.GetIsAttachedDeck() == true ||
				   m_settingInfo.unitInfo.unitData.GetFavFlg() == 1 ||
				   m_settingInfo.unitInfo.unitData.GetMasterData().GetToAbilityIds() == null ||  
				   m_settingInfo.unitInfo.unitData.GetMasterData().GetToAbilityIds().Count <= 0) {
					m_filterObj.SetActive(true);
				}
				else{
					m_filterObj.SetActive(false);
				}
				break;
			// After the tutorial, for filterType Lock or UseDeck the second filter is shown
			// exactly when isLock is true; any other filterType leaves both filters hidden as
			// InitItem left them.
			case eIconType.CharacerSell:
				// Before the tutorial ends, only the unit whose id equals 5143 is left unfiltered.
				if (!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg")) {
					if (m_settingInfo.unitInfo.unitData.GetUnitId() != 5143) { // 5143固定　ユニットに対して、売却すると終了
						m_filterObj.SetActive(true);
						m_secondFilterObj.SetActive(false);
					}
					else {
						m_filterObj.SetActive(false);
						m_secondFilterObj.SetActive(false);
					}
				}
				else {
					//装備中か、お気に入り、ロック中はフィルター
					if (m_settingInfo.filterType == (int)eFilterType.UseDeck || m_settingInfo.filterType == (int)eFilterType.Lock) {
						//ロック中か、否かでフィルター調整
						if (m_settingInfo.isLock == true) {
							m_filterObj.SetActive(false);
							m_secondFilterObj.SetActive(true);
						}
						else {
							m_filterObj.SetActive(false);		//ロックしていない場合はそもそも非表示
							m_secondFilterObj.SetActive(false);
						}
					}
				}
				break;
			case eIconType.GashaItem:
				// The filter mirrors isLock, the same flag that InitGashaItem uses for m_newObj.
				if (m_settingInfo.isLock == true) {
					m_filterObj.SetActive(true);
				}
				else {
					m_filterObj.SetActive(false);
				}
				break;
			}
		}
		
		return true;
	}

	//フィルターの絵の変更
	private void SetFilterSprite(GameObject obj)
	{
		// Copies the atlas, sprite name and pixel size from the face so the overlay covers it
		// exactly; a missing object or sprite component makes the call do nothing.
		if(obj == null){
			return;
		}
		
		if(m_filterObj == null){
			return;
		}

		aeNGUISpriteExtend orgSprite = obj.GetComponent<aeNGUISpriteExtend>();
		aeNGUISpriteExtend filterSprite = m_filterObj.GetComponent<aeNGUISpriteExtend>();
		if(orgSprite == null || filterSprite == null){
			return;
		}
		
		//指定する情報
		//・アトラス
		//・名前
		//・大きさ
		filterSprite.atlas = orgSprite.atlas;
		filterSprite.spriteName = orgSprite.spriteName;
		filterSprite.width = orgSprite.width;
		filterSprite.height = orgSprite.height;
	}

	//フィルターの絵の変更
	private void SetSecondFilterSprite(GameObject obj)
	{
		// Same copy as SetFilterSprite, aimed at m_secondFilterObj.
		if(obj == null){
			return;
		}
		
		if(m_secondFilterObj == null){
			return;
		}

		aeNGUISpriteExtend orgSprite = obj.GetComponent<aeNGUISpriteExtend>();
		aeNGUISpriteExtend filterSprite = m_secondFilterObj.GetComponent<aeNGUISpriteExtend>();
		if(orgSprite == null || filterSprite == null){
			return;
		}
		
		//指定する情報
		//・アトラス
		//・名前
		//・大きさ
		filterSprite.atlas = orgSprite.atlas;
		filterSprite.spriteName = orgSprite.spriteName;
		filterSprite.width = orgSprite.width;
		filterSprite.height = orgSprite.height;
	}
	
	//非表示にする
	private void SetHide(bool isFace)
	{
		// Every call in this class passes false, so the face stays visible while the detail
		// overlays are hidden.
		if(isFace && m_iconObj != null){
			m_iconObj.SetActive(false);
		}
		if(m_levelNumTextObj != null){
			m_levelNumTextObj.SetActive(false);
		}
		if(m_pointSpriteObj != null){
			m_pointSpriteObj.SetActive(false);
		}
		if(m_leaderObj != null){
			m_leaderObj.SetActive(false);
		}
		if(m_abilityParentObj != null){
			m_abilityParentObj.SetActive(false);
		}
	}

	//全て非表示にする
	private void SetHideAll()
	{
		// Unlike SetHide, this also hides the face, collider, filters, markers, labels and
		// selection frame; fields typed as components are hidden through their gameObject.
		if(m_iconObj != null){
			m_iconObj.SetActive(false);
		}
		if(m_iconColliderObj != null){
			m_iconColliderObj.SetActive(false);
		}
		if(m_newObj != null){
			m_newObj.SetActive(false);
		}

		if(m_favoriteObj != null){
			m_favoriteObj.SetActive(false);
		}

		if(m_lockObj != null){
			m_lockObj.SetActive(false);
		}

		if(m_pointSpriteObj != null){
			m_pointSpriteObj.gameObject.SetActive(false);
		}

		if(m_abilityParentObj != null){
			m_abilityParentObj.SetActive(false);
		}

		if(m_levelNumTextObj != null){
			m_levelNumTextObj.SetActive(false);
		}

		if(m_levelNumSpriteCom != null){
			m_levelNumSpriteCom.gameObject.SetActive(false);
		}

		if(m_leaderObj != null){
			m_leaderObj.SetActive(false);
		}

		if(m_markerParentObj != null){
			m_markerParentObj.SetActive(false);
		}

		if(m_filterObj != null){
			m_filterObj.SetActive(false);
		}

		if (m_secondFilterObj != null) {
			m_secondFilterObj.SetActive(false);
		}

		if(m_selectFrameObj != null){
			m_selectFrameObj.SetActive(false);
		}

		if(m_atkNumLabelCom != null){
			m_atkNumLabelCom.gameObject.SetActive(false);
		}

		if(m_sortTypeText_Right != null){
			m_sortTypeText_Right.gameObject.SetActive(false);
		}

		if(m_sortTypeText_Center != null){
			m_sortTypeText_Center.gameObject.SetActive(false);
		}

		if(m_sortTypeTextBg != null){
			m_sortTypeTextBg.SetActive(false);
		}

		if(m_addNumLabelCom != null){
			m_addNumLabelCom.gameObject.SetActive(false);
		}

		if(m_addNumBg != null){
			m_addNumBg.SetActive(false);
		}
	}

	//顔アイコンのオブジェクトを取得
	public GameObject GetFaceIcon()
	{
		return m_iconObj;
	}

	//ユニット情報を取得
	public AppStateInfo.stUnitInfo GetUnitInfo()
	{
		return m_settingInfo.unitInfo;
	}

	//設定情報を取得
	public sSettingInfo GetSettingInfo()
	{
		// Returns a copy of the struct, but its selDeckUnit array is still the one the caller
		// passed in.
		return m_settingInfo;
	}

	//顔アイコンのコライダのサイズを算出
	private Vector2 GetFaceIconSize()
	{
		return GetColliderSize(m_iconObj);
	}

	//アイコンのコライダのサイズを算出
	public Vector2 GetIconSize()
	{
		// Prefers the collider object. A zero result, whether from a missing object, a missing
		// component or a genuinely zero size, falls back to the face icon.
		Vector2 temp = GetColliderSize(m_iconColliderObj);
		if(temp == Vector2.zero){
			temp = GetColliderSize(m_iconObj);
		}
		return temp;
	}

	//コライダのサイズを算出
	private Vector2 GetColliderSize(GameObject obj)
	{
		if(obj == null){
			return Vector2.zero;
		}

		// The lookup order is BoxCollider, then BoxCollider2D, then the sprite's width and height;
		// the z of the 3D size is dropped in the conversion to Vector2.
		BoxCollider boxCollider = obj.GetComponent<BoxCollider>();
		if(boxCollider != null){
			return boxCollider.size;
		}
		
		BoxCollider2D boxCollider2 = obj.GetComponent<BoxCollider2D>();
		if(boxCollider2 != null){
			return boxCollider2.size;
		}

		aeNGUISpriteExtend spriteExtend = obj.GetComponent<aeNGUISpriteExtend>();
		if(spriteExtend != null){
			return new Vector2(spriteExtend.width, spriteExtend.height);
		}
		
		return Vector2.zero;
	}

	//選択枠を表示
	public void ShowSelectFrameObj()
	{
		if(m_selectFrameObj != null){
			m_selectFrameObj.SetActive(true);
		}
	}
	
	//選択枠を非表示
	public void HideSelectFrameObj()
	{
		if(m_selectFrameObj != null){
			m_selectFrameObj.SetActive(false);
		}
	}

	//Level数値のアルファ値変更
	private bool SetLevelNumSpriteAlpha(float alpha)
	{
		if(m_levelNumSpriteCom != null){
			m_levelNumSpriteCom.SetAlpha(alpha);
		}
		return true;
	}

	//ATKラベルのアルファ値変更
	private bool SetAtkLabelAlpha(float alpha)
	{
		if(m_atkNumLabelCom != null){
			m_atkNumLabelCom.SetAlpha(alpha,true,true);
		}
		return true;
	}

	//ソートタイプラベル右表示にアルファ値設定
	private bool SetSortTypeTextRightAlpha(float alpha)
	{
		// Setter that Execution uses for the right label; it skips a missing label and always
		// returns true.
		if(m_sortTypeText_Right != null){
			m_sortTypeText_Right.alpha = alpha;
		}
		return true;
	}

	//ソートタイプラベル中央表示にアルファ値設定
	private bool SetSortTypeTextCenterAlpha(float alpha)
	{
		if(m_sortTypeText_Center != null){
			m_sortTypeText_Center.alpha = alpha;
		}
		return true;
	}
}
