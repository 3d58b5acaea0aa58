/*
 * Shows one dropped item on the battle result screen and plays its reveal. SetItemImage stores the
 * item and its new flag and picks the item's atlas and sprite by item type. Play then runs either
 * the normal "ItemOpen" animation or, for a new unit or ability, a new-item gimmick loaded from a
 * prefab. The caller polls IsAnimationEnd or IsGimmickPlayEnd each frame, and Update advances the
 * animator every frame. The gimmick sits in a static field, so every instance shares one object
 * and the first instance destroyed deletes it.
 */
using UnityEngine;
using aeAnimationEngine;

/// <summary>
/// バトルリザルトのアイテム獲得演出コンポーネント.
/// </summary>
public class AppBattleResultItemOpenComponent : aeMonoBehaviourBase 
{
	[SerializeField] private aeNGUISpriteExtend HIDE_OBJECT	= null;	        // 隠されているオブジェクト
	[SerializeField] private aeNGUISpriteExtend ITEM_OBJECT	= null;	        // アイテムのオブジェクト
	/// <summary>
	/// Kept hidden during playback; the end-of-playback checks later set it active to match
	/// m_is_new.
	/// </summary>
	[SerializeField] private GameObject NEW_OBJECT			= null;	        // NEWアイコンのオブジェクト
	
	private ae2DAnimatorComponent m_animator			    = null;	        // 演出のアニメーター
	/// <summary>
	/// Created lazily by CreateGimmick and shared by every instance; OnDestroy deletes it and
	/// clears the field, so the next CreateGimmick loads a fresh one.
	/// </summary>
	private static AppModuleGimmickNewItemComponent m_gimmick = null;	        // 新規取得演出コンポーネント(static=使いまわし).
	
	private stBattleResultData.stItem m_item;	    // アイテム情報
	/// <summary>
	/// Play clears this for types other than Unit and Ability, so after Play it is true only when
	/// the gimmick path is in use.
	/// </summary>
	private bool m_is_new;	                        // NEWアイテムかどうか

	/// <summary>
	/// 破棄.
	/// </summary>
	public override void OnDestroy () 
	{
		base.OnDestroy ();
		if (m_animator != null)
		{
			m_animator.OnDestroy();
			m_animator = null;
		}
		if (m_gimmick != null)
		{
			// Deletes the gimmick's whole game object, not just the component, before the shared
			// field is cleared.
			aeGameObject.Delete(m_gimmick.GetGameObject());
			m_gimmick = null;
		}
	}

	/// <summary>
	/// アイテムの画像を設定する.
	/// </summary>
	public void SetItemImage(stBattleResultData.stItem item, bool is_new)
	{
		m_item = item;
		m_is_new = is_new;
		
		
		// 先にヒドゥンの設定
		HIDE_OBJECT.spriteName = stWaveDropItem.stDropItem.GetSpriteName(item);
		// 後にNEWスプライトの設定
		aeGameObject.GetComponent<aeNGUISpriteExtend>(NEW_OBJECT).SetDimensions(1f);
		
		
		// A type not listed here leaves ITEM_OBJECT's atlas and sprite as they were.
		switch(item.type)
		{
		case stWaveDropItem.eItemType.Item:
			// アイテム
			AppItemMasterData item_master = AppBattleData.GetItemMasterData(item.item_id);
			ITEM_OBJECT.atlas		 = AppBattleObject.GetBattleResource().GetResource<UIAtlas>(item_master);
			ITEM_OBJECT.spriteName	 = AppModuleItemHelper.GetSpriteName(item_master);
			break;
		case stWaveDropItem.eItemType.Unit:
			// ユニット
			AppUnitMasterData unit_master 	= AppBattleData.GetUnitMasterData(item.item_id);
			ITEM_OBJECT.atlas		  		= AppBattleObject.GetIconAtlas(unit_master);
			ITEM_OBJECT.spriteName	  		= AppModuleUnitHelper.GetIconSpriteName(unit_master);
			break;
		case stWaveDropItem.eItemType.Ability:
			// アビリティ
			AppAbilityMasterData ability_master = AppBattleData.GetAbilityMasterData(item.item_id);
			ITEM_OBJECT.atlas		 		= AppBattleObject.GetIconAtlas(ability_master);
			ITEM_OBJECT.spriteName	 		= AppModuleAbilityHelper.GetIconSpriteName(ability_master);
			break;
		case stWaveDropItem.eItemType.Piece:
			// ピース
			AppPieceMasterData piece_master 	= AppBattleData.GetPieceMasterData(item.item_id);
			ITEM_OBJECT.atlas		  		= AppBattleObject.GetPieceAtlas(piece_master);
			ITEM_OBJECT.spriteName	  		= AppModulePieceHelper.GetSpriteName(piece_master);
			break;
		}
		
	}
	
	/// <summary>
	/// ギミックの生成.
	/// </summary>
	private void CreateGimmick()
	{
		// Loads the prefab only once; later calls, from this or any other instance, reuse the same
		// object.
		if( m_gimmick == null )
		{
			m_gimmick = aeGameObject.GetComponent<AppModuleGimmickNewItemComponent>(aeResource.Load<GameObject>(
				"Prefabs/UI/NewItemGet", true)
			);
			// Registers a layer for the UI root, the 2D camera and the in-game panel, then places
			// the gimmick object on that panel using the returned id.
			long id = aeLayerManager.Regist("__aeUIRoot","__aeCamera2D",AppBattleObject.INGAME_PANEL_NAME);
			aeLayerManager.SetGameObjectToPanel(id,m_gimmick.GetGameObject());
		}
	}

	/// <summary>
	/// 再生.
	/// </summary>
	public void Play()
	{
		// Items that are not new skip the gimmick entirely.
		if( m_is_new == false )
		{
			GetComponentObject<ae2DAnimatorComponent>().Play("ItemOpen", false);	// 通常演出.
			return;
		}
		
		// 新規取得演出.
		switch(m_item.type)
		{
		case stWaveDropItem.eItemType.Unit:
			CreateGimmick();
			// The gimmick is made active before Prepare, because the end checks use IsActive to
			// catch the first poll after it finishes.
			m_gimmick.SetActive(true);
			
			AppModuleGimmickNewItemComponent.stUnitInfo unit_info;
			unit_info.unit_master	= AppBattleData.GetUnitMasterData(m_item.item_id);
			unit_info.atlas = AppBattleObject.GetCardAtlas(unit_info.unit_master);
			m_gimmick.Prepare(unit_info);
			break;
		case stWaveDropItem.eItemType.Ability:
			CreateGimmick();
			m_gimmick.SetActive(true);
			
			AppModuleGimmickNewItemComponent.stAbilityInfo ability_info;
			ability_info.ability_master	= AppBattleData.GetAbilityMasterData(m_item.item_id);
			ability_info.atlas = AppBattleObject.GetCardAtlas(ability_info.ability_master);
			
			m_gimmick.Prepare(ability_info);
			break;
		// Other types, such as Item and Piece, never get the gimmick: the flag is cleared so the
		// NEW icon stays hidden and IsAnimationEnd takes the normal path. A gimmick left active by
		// an earlier item is also hidden.
		default:
			m_is_new = false;
			
			if (m_gimmick != null)
			{
				m_gimmick.SetActive(false);
			}
			GetComponentObject<ae2DAnimatorComponent>().Play("ItemOpen", false);	// 通常演出.
			break;
		}
	}

	/// <summary>
	/// スキップする.
	/// </summary>
	public void Skip()
	{
		// Only skips the normal animator; a running gimmick is not affected.
		GetComponentObject<ae2DAnimatorComponent>().Skip();
	}

	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
	{
		GetComponentObject<ae2DAnimatorComponent>().Execution();		// アニメーション更新.
	}
	
	/// <summary>
	/// 再生終了チェック.
	/// </summary>
	public bool IsAnimationEnd()
	{
		// Trace: on the first poll after an active gimmick ends, the method plays "ItemOpen",
		// skips it to its last frame, shows the NEW icon, hides the gimmick and returns false.
		// Later polls return the gimmick's IsPlayEnd.
		if( m_is_new )
		{
			// ギミックが再生終了したら
			if (m_gimmick.IsPlayEnd() && m_gimmick.IsActive()) {
				GetComponentObject<ae2DAnimatorComponent>().Play("ItemOpen", false);	// 通常演出.
				GetComponentObject<ae2DAnimatorComponent>().Skip();
				aeGameObject.SetActive(NEW_OBJECT,m_is_new);
				m_gimmick.SetActive(false);
				return false;
			}
			
			return m_gimmick.IsPlayEnd();						// 新規取得演出の再生終了チェック.
		}
		
		// 再生終了していたらNEWアイコンをつける
		if(GetComponentObject<ae2DAnimatorComponent>().IsPlayEnd()){
			aeGameObject.SetActive(NEW_OBJECT,m_is_new);
		}
		
		return GetComponentObject<ae2DAnimatorComponent>().IsPlayEnd();		// 通常演出の再生終了チェック.
	}

	/// <summary>
	/// 新規取得演出の再生終了チェック.
	/// </summary>
	public bool IsGimmickPlayEnd () 
	{
		// Returns true when no gimmick exists. Because the field is static, the gimmick checked
		// here can be one that another instance created.
		if( m_gimmick != null )
		{
			// ギミックが再生終了したら
			if (m_gimmick.IsPlayEnd() && m_gimmick.IsActive()) {
				GetComponentObject<ae2DAnimatorComponent>().Play("ItemOpen", false);	// 通常演出.
				GetComponentObject<ae2DAnimatorComponent>().Skip();
				aeGameObject.SetActive(NEW_OBJECT,m_is_new);
				m_gimmick.SetActive(false);
				return false;
			}
			return m_gimmick.IsPlayEnd();	// 新規取得演出の再生終了チェック.
		}
		return true;
	}

	/// <summary>
	/// NEWアイコンフラグ.
	/// </summary>
	public bool IsNew()
	{
		// Reflects any clearing done by Play, so it reads false for new items of types without a
		// gimmick.
		return m_is_new;
	}
}
