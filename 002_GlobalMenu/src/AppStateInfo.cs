/*
 * Keeps menu-wide state in one lazily created instance: quest progress, the selected unit ID,
 * helper, party unit and PVP data. Each nested struct pairs its fields with Set and Clear methods.
 * Several structs keep an ID beside the data object so that UpdateInfo can fetch the data again by
 * that ID. Release drops the instance, so the next Instance call starts from default values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/////////////////////////////////////////////////////////////////////////
// 起動中アプリから参照可能な便利情報保管クラス.
/////////////////////////////////////////////////////////////////////////
public class AppStateInfo
{
	static AppStateInfo	m_instance = null;
	
	/// パーティ管理ルーム構造体情報.
	public struct stUnitInfo
	{
		public AppUserData		playerData;			// プレイヤーデータ.
		public int				unitId;				// ユニットID.
		public AppUnitUserData	unitData;			// 軽量ユニットデータ.

		// データの格納.
		public void	Set( stUnitInfo info )
		{
			playerData		= info.playerData;
			unitData		= info.unitData;
			// unitId follows unitData only when unitData is non-null; copying an info whose
			// unitData is null keeps the old ID.
			if(unitData != null){
				unitId		= unitData.GetUnitId();
			}
		}

		/// データの格納.
		public bool	Set( AppUserData plData, AppUnitUserData unit )
		{
			if( plData == null || unit == null ){
				aeDebug.Warning( "不正なユニットデータ" );
				// On failure nothing changes, so the previous player and unit stay in place.
				return	false;
			}
			// プレイヤー情報.
			playerData		= plData;

			// 情報の取得.
			unitId			= unit.GetUnitId();

			// 解析情報.
			unitData	= unit;

			return	true;
		}

		// 情報更新.
		public	bool	UpdateInfo()
		{
			// Fetches the data again by the stored unitId. Clear keeps the ID, so after Clear this
			// can restore both references.
			return	Set( AppApplicationManager.GetUserDataInstance(), AppModuleUnitHelper.GetUnitUserData( unitId ) );
		}

		// クリア.
		public void	Clear()
		{
			playerData		= null;
			unitData		= null;
		}
	};
	
	/// ユニット情報.
	public struct stUnitDispInfo
	{
		public stUnitInfo					unitInfo;			// モデルデータ.
		public AppMenuAssets.sAssetsLoadInfo		assetInfo;		// アセットローディング系.
		
		/// データの格納.
		public void	Set( stUnitDispInfo info )
		{
			unitInfo.Set( info.unitInfo );
			// Copies member by member through the nested Set methods rather than assigning the
			// whole struct.
			assetInfo.Set( info.assetInfo );
		}
		// クリア.
		public void	Clear()
		{
			unitInfo.Clear();
			assetInfo.Clear();
		}
	};

	/// ヘルパー情報.
	public struct stHelperInfo
	{
		public stUnitInfo					unitInfo;			// ユニット情報.
		
		// クリア.
		public void	Clear()
		{
			unitInfo.Clear();
		}
	};
	
	/// ユニットステータス情報.
	public struct stUnitDetailInfo
	{
		public stUnitInfo   unitInfo;				// ユニット情報.
		public List<AppAbilityUserData> abilityList;	// 所持しているアビリティユーザデータ
		
		// クリア.
		public void	Clear()
		{
			unitInfo.Clear();
			// The list is dropped rather than emptied, so readers must expect null.
			abilityList	= null;
		}
	};
	/// アビリティ情報.
	public struct stAbilityInfo
	{
		public int							abilityId;		// アビリティID.
		public AppAbilityUserData			abilityData;	// 軽量アビリティデータ.
		public AppMenuAssets.sAssetsLoadInfo		assetsInfo;		// アセットローディング系.

		// アビリティのデータ取得.
		public void	SetAbilityData( AppAbilityUserData data )
		{
			abilityData	= data;
			if( abilityData != null ){
				abilityId	= abilityData.GetAbilityId();
			}
		}

		// 情報更新.
		public	bool	UpdateInfo()
		{
            // On failure abilityData is still overwritten with null, while abilityId keeps its
            // value.
            abilityData		= AppModuleAbilityHelper.GetAbilityUserData( abilityId );
			if( abilityData == null ){
				aeDebug.Warning( "アビリティ情報更新失敗" );
				return	false;
			}
			return	true;
		}

		// クリア.
		public void	Clear()
		{
			// abilityId is kept, so UpdateInfo can fetch the data again after Clear.
			abilityData	= null;
			assetsInfo.Clear();
		}
	};
	/// PVP情報.
	public struct stPvpInfo
	{
		public AppMenuPvpHomeComponent.eModeID				mode;		// モードID.
		public stUnitDispInfo					playerUnit;		// プレイヤーユニット情報.
		public AppMenuPvpBattlePieceSelComponent.sPiecePartsInfo	pieceParts;		// 駒情報.
		public stUnitDispInfo					enemyUnit;		// エネミーユニット情報.
		public int								tmpCurrentDeckNum;	// 一時保持の現在デッキ番号.
		public int								winPoint;		// 勝利ポイント.

		// 中身コピー.
		public void	Set( stPvpInfo info )
		{
			mode			= info.mode;
			playerUnit.Set( info.playerUnit );
			pieceParts.Set( info.pieceParts );
			enemyUnit.Set( info.enemyUnit );
			tmpCurrentDeckNum	= info.tmpCurrentDeckNum;
			winPoint			= info.winPoint;
		}
		// データを削除.
		public void	Clear()
		{
			mode		= AppMenuPvpHomeComponent.eModeID.Invalid;
			playerUnit.Clear();
			pieceParts.Clear();
			enemyUnit.Clear();
			tmpCurrentDeckNum = 0;
			winPoint			= 0;
		}
		// 駒IDの取得.
		public	int		GetPieceId()
		{
			// Prefers the used piece data, falls back to notUsedData, and returns -1 when neither
			// is set.
			if( pieceParts.data != null ){
				return	pieceParts.data.GetPieceId();
			}else if( pieceParts.notUsedData != null ){
				return	pieceParts.notUsedData.GetId();
			}
			return	-1;
		}
	};

	// フラグ.
	public enum	eFlag
	{
		/// <summary>
		/// These are distinct bit values, so both can be combined with | into one int.
		/// </summary>
		Restore		= 0x00000001,
		NextQuestRestore = 0x00000002,
	};
	/// クエスト情報.
	public struct stQuestInfo
	{
		public int								flagID;		// フラグID.
		public int								chapterID;	// 進行中クエストチャプター.
		public int								chapterType;	// 進行中クエストチャプターのタイプ.
		public int								sectionID;	// 進行中クエストセクション.
		public AppQuestChMasterData				chMaster;	// チャプターマスター.
		public AppQuestMasterData				master;		// クエストマスター.
		public DateTime								dataTime;	// 時間データ.
	};
	

    ///////////////////////////////////////////////////////
	// 情報の格納.

	// アプリから使える便利情報.
	public	stQuestInfo							m_questInfo;		// クエスト関係.
	public	int									m_selectUnitID;		// 選択ユニットID.
    
	public	stHelperInfo						m_selHelperInfo;	// 選択ヘルパー情報.
	/// <summary>
	/// These are struct fields of the singleton. Calling Set or Clear through Instance().m_unitInfo
	/// changes the stored value. Copying the field into a local first creates a separate copy, and
	/// changes to that local are lost.
	/// </summary>
	public	stUnitInfo							m_unitInfo;			// パーティ管理情報.
	public	stPvpInfo							m_pvpInfo;			// PVP情報.

	// コンストラクタ.
	private	AppStateInfo(){}
    // シングルトン
	public	static AppStateInfo	Instance(){
		// Creates the instance on first access, including the first access after Release.
		if( m_instance == null ){
			m_instance	= new AppStateInfo();
		}
		return	m_instance;
	}

	// 解放.
	public	static	void	Release()
	{
		m_instance		= null;
	}
	
};
