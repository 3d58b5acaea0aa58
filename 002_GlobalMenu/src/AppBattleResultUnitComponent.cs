/*
 * Animates one party unit's experience gain on the result screen. SetUnit builds a temporary
 * AppUnitUserData from the resume data at an index and takes the gained exp from the PvP detail
 * data or from the resume data. The animation length is the gained exp divided by 150 seconds.
 * Execution, called each frame by the controller, adds exp along a linear ramp through AddExp,
 * which raises levels, plays one level-up effect per level and refreshes the labels and gauge;
 * Skip adds the remainder at once. Level-up effects are copies of a prefab held in a static field
 * and are deleted when their animation ends.
 */
using UnityEngine;
using System.Collections.Generic;
using aeAnimationEngine;

/// <summary>
/// 各ユニットの詳細コンポーネント.
/// </summary>
public class AppBattleResultUnitComponent : aeMonoBehaviourBase 
{
	/// <summary>
	/// Sets a fixed rate of 150 exp per second; for example, 300 gained exp animates over 2
	/// seconds.
	/// </summary>
	private const float DEFAULT_EXP = 150f;                     // 取得Expを除するデフォルトのExp.
	private const string CACHE_NAME_LV_UP = "cacheLvUp";		// キャッシュ名.
	public  const string LEVEL_UP_PREFAB_PATH = "Prefabs/Battle/Result/LvUP";

	[SerializeField] private aeNGUISpriteExtend UNIT   = null;	    // ユニット.
	[SerializeField] private aeNGUILabelExtend LV   = null;	        // レベル.
	[SerializeField] private aeNGUISpriteExtend EXP    = null;	    // 経験値.
	[SerializeField] private aeNGUILabelExtend REMNANT_TITLE = null;// 残Exp.文言
	[SerializeField] private aeNGUILabelExtend REMNANT_VALUE = null;// 残Exp.
	[SerializeField] private Transform LV_UP = null;				// LV_UPの再生座標
	
	private AppUnitUserData m_user_unit		= null;					// 対象のユニット.
	private int m_exp	            = 0;					    // 経験値.
	/// <summary>
	/// Exp applied so far; the animation ends once it reaches or passes m_exp.
	/// </summary>
	private int m_add_exp		    = 0;						// 実行中.
	private float m_timer		    = 0;						// レベルアップアニメーションを行うタイマー.
	private float m_animation_time  = 0;						// アニメーション時間.
	
	/// <summary>
	/// Static, so it is loaded once and shared by every row.
	/// </summary>
	private static GameObject m_cache_object = null;			// レベルアップオブジェクト.
	private List<GameObject> m_lv_up_obj     = null;			// 再生したレベルアップリスト.

	/// <summary>
	/// 破棄.
	/// </summary>
	public override void OnDestroy() 
	{
		base.OnDestroy();
		m_user_unit = null;
		if( m_cache_object != null )
		{
			m_cache_object = null;
		}
		if( m_lv_up_obj != null )
		{
			// Iterates backwards so that RemoveAt does not skip entries.
			for( int i = m_lv_up_obj.Count-1;i >= 0;--i )
			{
				aeGameObject.Delete(m_lv_up_obj[i]);
				m_lv_up_obj.RemoveAt(i);
			}
			m_lv_up_obj = null;
		}
		if( m_user_unit != null )
		{
			AppDataUtil.DisposeData(m_user_unit);
			m_user_unit		= null;
		}
	}

	/// <summary>
	/// ユニットの設定.
	/// </summary>
	public void SetUnit( int index )
	{
		stBattleResultData.stUnit info	= AppBattleData.GetBattleResultResumeData().unit_data[index];
		
		m_user_unit = new AppUnitUserData ();
		
		m_user_unit.SetUnitId(info.unit_id);
		m_user_unit.SetLevel(info.level);
		m_user_unit.SetLimitBreakNum(info.limit_break);
		m_user_unit.SetExp(info.exp);
		m_user_unit.SetAddNum(info.add_num);
		m_user_unit.ReflectFromMasterData();
		// PvPなら取得経験値の取得先を変更する
		if(AppBattleData.IsPVP()){
			// A missing array, or one shorter than index + 1, gives 0 gained exp.
			m_exp = 
				(AppBattleObject.GetResultComponent().GetPvPDetailData().unit_exp != null)
					? (AppBattleObject.GetResultComponent().GetPvPDetailData().unit_exp.Length > index)
						? AppBattleObject.GetResultComponent().GetPvPDetailData().unit_exp[index]
						: 0
					: 0;
			
		} else {
			m_exp			= info.add_exp;
		}
		m_add_exp	    = 0;
		m_timer         = 0;
		// With 0 gained exp this is 0, but Execution returns before it ever divides by it.
		m_animation_time= m_exp/DEFAULT_EXP;
		
		// ピースのアトラスが使われているので、バトル対応が必要
		UNIT.atlas	    = AppBattleObject.GetIconAtlas(m_user_unit.GetMasterData());
		UNIT.spriteName = AppModuleUnitHelper.GetIconSpriteName(m_user_unit.GetMasterData());
		
		UpdateParam();
		// Only the first row to reach this loads the prefab.
		if( m_cache_object == null )
		{
			m_cache_object = AppBattleObject.GetBattleResource().GetResource<GameObject>(LEVEL_UP_PREFAB_PATH);
		}
	}
	
	/// <summary>
	/// 実行.
	/// </summary>
	public void Execution()
	{
		ChkPlayEndLvUp();
		// Also returns at once when m_exp is 0.
		if( m_add_exp >= m_exp ) return;

		// Trace with m_exp 300 and a time of 2 s: at 0.5 s, Lerp gives 75, and 75 minus 0 already
		// added means 75 is added. Lerp clamps its fraction to 1, so the total never exceeds
		// m_exp.
		m_timer += aeSpeedRate.GetDeltaTime(aeSpeedRate.eType.Ingame, true);
		int update_exp = Mathf.FloorToInt(Mathf.Lerp(0,m_exp,m_timer/m_animation_time)) - m_add_exp;
		AddExp(update_exp,false);
		m_add_exp += update_exp;
	}
	
	/// <summary>
	/// パラメータのアップデート.
	/// </summary>
	private void UpdateParam()
	{
		// Both labels are required; without them nothing is updated.
		if( LV == null || REMNANT_VALUE == null ) return;
		// レベル
		if( LV != null )
		{
			LV.text = m_user_unit.GetLevel().ToString();
			LV.SetDimensions();
		}
		// Exp残
		if( REMNANT_VALUE != null )
		{
			// 現在のレベルが上限に達していたら
			if(m_user_unit.GetLevel() >= m_user_unit.GetLevelMaxWithCap()) {
				// 残Expの文言と残Expを非表示にする
				aeGameObject.SetActive(REMNANT_TITLE.gameObject, false);
				aeGameObject.SetActive(REMNANT_VALUE.gameObject, false);
			} else {
				// 残Expを表示
				REMNANT_VALUE.text = (m_user_unit.GetExpNext() - m_user_unit.GetExp()).ToString();
				REMNANT_VALUE.SetDimensions();
			}
		}
		
		// Exp
		AppModuleSpriteHelper.SetGauge(EXP, m_user_unit.GetExp(), m_user_unit.GetExpNext(), 180);
	}
	
	/// <summary>
	/// Expを上げる.
	/// </summary>
	private void AddExp(int add_exp,bool skip)
	{
		// With this early return the caller still adds its amount to m_add_exp, so the ramp
		// finishes without changing the unit.
		if( LV == null || REMNANT_VALUE == null ) return;

		while( add_exp > 0 )
		{
			// 最大レベルでGUIの更新を終了させる
			if(m_user_unit.GetLevel() >= m_user_unit.GetLevelMaxWithCap()) {
				// m_add_expにm_expと同じ値を代入して、レベルアップ時に、PlayLvUpでCreateObjが複数回おこなわれないようにしている
				m_add_exp = m_exp;
				break;
			}
            // Trace: exp 90, exp-next 100 and add 25 give next_lv true and work_exp 10. The level
            // rises, exp resets to 0, and the loop continues with 15 against the new level's
            // threshold.
            bool next_lv		= (m_user_unit.GetExpNext() - (m_user_unit.GetExp()+add_exp) <= 0);
			int work_exp        = (next_lv) ? m_user_unit.GetExpNext() - m_user_unit.GetExp() : add_exp;
			m_user_unit.SetExp(m_user_unit.GetExp() + work_exp);
			if( next_lv )
			{
				m_user_unit.SetLevel(m_user_unit.GetLevel()+1);
				m_user_unit.ReflectFromMasterData();
 				m_user_unit.SetExp(0);
 				PlayLvUp();
			}
			add_exp -= work_exp;
		}
 		// The gain sound plays once per call and is suppressed during a skip.
 		if( skip == false ) aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeGain);
		UpdateParam();
	}
	
	/// <summary>
	/// アニメーション終了をチェックする.
	/// </summary>
	public bool IsAnimationEnd()
	{
		if( LV == null || REMNANT_VALUE == null ) return true;
		return m_add_exp >= m_exp;
	}
	
	/// <summary>
	/// スキップする.
	/// </summary>
	public void Skip()
	{
		// Applies whatever the ramp has not yet added, in a single AddExp call.
		int skip_exp        = m_exp - m_add_exp;
		if( skip_exp > 0 )
		{
			AddExp(skip_exp,true );
			m_add_exp        += skip_exp;
		}
	}
	
	/// <summary>
	/// LevelUp.
	/// </summary>
	private void PlayLvUp()
	{
		if( m_lv_up_obj == null )
		{
			m_lv_up_obj = new List<GameObject>();
		}
		// No effect is created if the prefab failed to load.
		if( m_cache_object != null )
		{
			GameObject obj = aeGameObject.Copy<GameObject>(m_cache_object);
			aeGameObject.AddChild(this.GetGameObject(),obj);
			aeGameObject.SetLocalScale(obj,Vector3.one);
			// Placed at the LV_UP marker's local position under this row.
			aeGameObject.SetLocalPosition(obj,LV_UP.localPosition);
			aeGameObject.GetComponent<AppBattleResultUnitLevelUpComponent>(obj).Play();
			aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeLvUp);
			m_lv_up_obj.Add(obj);
		}
	}
	
	/// <summary>
	/// LvUpの再生終了チェック.
	/// </summary>
	private void ChkPlayEndLvUp()
	{
		if( m_lv_up_obj == null ) return;
		// Effects whose animation has ended are deleted and dropped from the list.
		for( int i = m_lv_up_obj.Count-1;i >= 0;--i )
		{
			if( aeGameObject.GetComponent<AppBattleResultUnitLevelUpComponent>(m_lv_up_obj[i]).IsPlayEnd() )
			{
				aeGameObject.SetActive(m_lv_up_obj[i],false);
				aeGameObject.Delete(m_lv_up_obj[i]);
				m_lv_up_obj.RemoveAt(i);
			}
		}
	}
	
	/// <summary>
	/// LvUPオブジェクトをキャッシュに入れる.
	/// </summary>
	private void ReleaseLvUpObj(GameObject obj)
	{
		if( obj == null ) return;
		aeGameObject.SetActive(obj,false);
		// Hides the object and registers it under the UIAnimation tag and the "cacheLvUp" name.
		aeGameObjectCache.Regist((int)aeGameObjectCache.eTag.UIAnimation,CACHE_NAME_LV_UP,obj);
	}
	
	/// <summary>
	/// レベルアップのスキップ再生.
	/// </summary>
	public void PlaySkipLvUp()
	{
		// Forces every effect to finish, including running ones, then deletes them all.
		if( m_lv_up_obj == null ) return;
		for( int i = m_lv_up_obj.Count-1;i >= 0;--i )
		{
			if( aeGameObject.GetComponent<AppBattleResultUnitLevelUpComponent>(m_lv_up_obj[i]).IsPlayEnd() == false )
			{
				aeGameObject.GetComponent<AppBattleResultUnitLevelUpComponent>(m_lv_up_obj[i]).PlaySkip();
			}
			aeGameObject.SetActive(m_lv_up_obj[i],false);
			aeGameObject.Delete(m_lv_up_obj[i]);
			m_lv_up_obj.RemoveAt(i);
		}
	}
}
