/*
 * Holds one battle unit's skill behaviors in two lazily created lists, main and support, and
 * passes each battle event to every behavior, main list first and then support list. SetMainSkill
 * and AddSupportSkill turn skill data into behaviors and give each one the owning unit, a byte UID
 * and a main or support flag. Invocation uses two shared lists. OnTriggerCheck or
 * CreateProspectsInvokeList fill the pre-invoke list, ReqInvoke rebuilds the invoke list from
 * scratch and empties the pre-invoke list, and OnTriggerCheckPass2 and ResumeSkill add to the
 * invoke list. The filtering queries build a new list on each call, while GetMainSkill,
 * GetPreInvokeList and GetInvokeList return the live lists.
 */
using System.Collections.Generic;

/// <summary>
/// スキルマネージャ
/// </summary>
public class AppSkillManager : aeBase
{
	/// <summary>
	/// スキルの最大数
	/// </summary>
	private const int PERSONAL_SKILL_MAX = 1;		// 固有スキル数上限
	/// <summary>
	/// Passed to the aeList constructor when the main list is first created; SetMainSkill does not
	/// compare the number of added skills against it.
	/// </summary>
	private const int MAIN_SKILL_MAX	 = 3;		// 戦闘時に装着されるスキル数上限
	/// <summary>
	/// Passed to the aeList constructor when the support list is first created; AddSupportSkill
	/// does not compare the count against it.
	/// </summary>
	private const int SUPPORT_SKILL_MAX  = 5;		// 自動発動する援護スキル数上限

	/// <summary>
	/// Null until the first SetMainSkill call. Every loop over it is guarded by a null check, so a
	/// manager with no main skills skips that part, and GetMainSkill returns null.
	/// </summary>
	private aeList<AppSkillBehaviorBase> m_main_skill;					// 戦闘時に装着されるスキルクラス
	/// <summary>
	/// Created by AddSupportSkill on first use and always walked after m_main_skill, so combined
	/// results list main skills first.
	/// </summary>
	private aeList<AppSkillBehaviorBase> m_support_skills;				// 自動発動するスキルクラスリスト
	/// <summary>
	/// Filled by OnTriggerCheck and CreateProspectsInvokeList, which each clear it first, and
	/// emptied again by ReqInvoke.
	/// </summary>
	private List<AppSkillBehaviorBase> 	 m_pre_invoke_list;				// スキルが発動する候補
	/// <summary>
	/// Rebuilt by ReqInvoke, added to without clearing by OnTriggerCheckPass2, and cleared and then
	/// refilled with resumed skills by ResumeSkill.
	/// </summary>
	private aeList<AppSkillBehaviorBase> m_invoke_list;					// スキルが発動要求を取ったスキルの一覧
	/// <summary>
	/// Given to each behavior through SetOwner when the behavior is created; SetUnit does not call
	/// SetOwner on behaviors added earlier.
	/// </summary>
	private AppBattleUnit				 m_unit;							// 戦闘ユニットへの逆参照

	/// <summary>
	/// Within this class it is assigned only by the constructor, SetStateOnTrigger and
	/// SetStateDefault; IsInvokeEnd reads it.
	/// </summary>
	private	eState m_state;		// ステート
	private enum eState
	{
		Default = 0,
		OnTrigger,
		Invoke,
		EndTrigger,
	};
	

	/// <summary>
	/// Initializes a new instance of the 
	/// <see cref="AppSkillManager"/> class.
	/// </summary>
	public AppSkillManager() : base()
	{
		// Unlike the skill lists, these two lists exist from construction, so the trigger and
		// invoke methods use them without null checks.
		m_invoke_list = new aeList<AppSkillBehaviorBase>( 8 );
		m_pre_invoke_list = new List<AppSkillBehaviorBase>( 8 );
		m_state = eState.Default;
	}
	
	/// <summary>
	/// 終了時の処理
	/// </summary>
	public override void Dispose()
	{
		// Base cleanup runs first. Then each owned behavior is disposed and its slot nulled before
		// the list reference is dropped.
		base.Dispose();
	
		// スキルクラスを解放
		if (m_main_skill != null)
		{
			for( int i=0; i<m_main_skill.GetCount(); i++ )
			{
				m_main_skill[i].Dispose();
				m_main_skill[i] = null;
			}
			m_main_skill = null;
		}
		
		// 発動候補リストを解放
		if (m_pre_invoke_list != null)
		{
			// This list holds the same behavior objects as the skill lists, which dispose them in
			// the loops around this block, so here it is only cleared.
			m_pre_invoke_list.Clear();
			m_pre_invoke_list = null;
		}

		// 発動リストを解放
		if (m_invoke_list != null)
		{
			m_invoke_list.Dispose();
			m_invoke_list = null;
		}
		
		// サポートスキルクラスを解放
		if (m_support_skills != null)
		{
			for( int i=0; i<m_support_skills.GetCount(); i++ )
			{
				m_support_skills[i].Dispose();
				m_support_skills[i] = null;
			}
			m_support_skills = null;
		}
		
		// unit参照が切れていなかったら切る
		if (m_unit != null)
		{
			m_unit = null;
		}
	}
	
	/// <summary>
	/// クラスを返す汎用関数
	/// </summary>
	static private AppSkillBehaviorBase GetBehavior(AppSkillUserData skill)
	{
		// Ignores its argument and returns a new base behavior for every skill; the caller then
		// configures it with the skill data.
		return new AppSkillBehaviorBase();
	}

	/// <summary>
	/// このスキルマネージャを所持しているユーザーを登録する
	/// </summary>
	/// <param name='unit'>
	/// ユニット
	/// </param>
	public void SetUnit( AppBattleUnit unit )
	{
		// Only stores the reference; behaviors added before this call keep the owner they were
		// given.
		m_unit = unit;
	}

	/// <summary>
	/// スキルの個数を返す
	/// </summary>
	/// <returns>
	/// スキルの個数
	/// </returns>
	public int GetSetSkillCount()
	{
		// Sums both list counts and counts a list that was never created as zero; for example, 3
		// main and 2 support skills give 5.
		int skill_count = 0;
		
		if (m_main_skill != null)
		{
			skill_count += m_main_skill.GetCount();
		}
		
		if (m_support_skills != null)
		{
			skill_count += m_support_skills.GetCount();
		}
		
		return skill_count;
	}
	
	/// <summary>
	/// 戦闘用のスキルを登録する
	/// </summary>
	/// <param name='skill_user_data'>
	/// スキル用ユーザーデータ
	/// </param>
	/// <param name='uid'>
	/// スキルのユーザーデータでの番号：注意しないとバグが発生する
	/// </param>
	public void SetMainSkill( AppSkillUserData skill_user_data, byte uid )
	{
		if ( m_main_skill == null )
		{
			m_main_skill = new aeList<AppSkillBehaviorBase>( MAIN_SKILL_MAX );
		}
		
		// Each call appends a new behavior, so adding the same skill data twice gives two separate
		// behavior objects.
		AppSkillBehaviorBase behavior = GetBehavior(skill_user_data);
		behavior.SetSkillUserData(skill_user_data);
		// Uses m_unit as it is at this moment; if SetUnit has not been called yet, the owner is
		// null.
		behavior.SetOwner(m_unit);
		// ResumeSkill matches suspend records against this UID, so behaviors sharing a UID are all
		// resumed by a single record; as a byte it ranges from 0 to 255.
		behavior.SetUID(uid);
		behavior.SetMainSkill(true);
		m_main_skill.Add(behavior);
	}

	/// <summary>
	/// 戦闘用のスキルを削除する
	/// </summary>
	public bool RemoveMainSkill()
	{
		// All or nothing: if any main skill is running, the method returns false and leaves the
		// list untouched. Otherwise it nulls the slots and clears the list without calling Dispose
		// on the behaviors. A list that was never created counts as removed.
		if (m_main_skill != null)
		{
			for( int i=0; i<m_main_skill.GetCount(); i++ )
			{
				if (m_main_skill[i].IsRunning())
				{
					return false;
				}
			}
			
			for( int i=0; i<m_main_skill.GetCount(); i++ )
			{
				m_main_skill[i] = null;
			}
			
			m_main_skill.Clear();
		}
		
		return true;
	}

	/// <summary>
	/// 戦闘用のスキルを削除する
	/// </summary>
	public bool RemoveSupportSkill()
	{
		// Same all-or-nothing rule as RemoveMainSkill, applied only to the support list.
		if (m_support_skills != null)
		{
			for( int i=0; i<m_support_skills.GetCount(); i++ )
			{
				if (m_support_skills[i].IsRunning())
				{
					return false;
				}
			}
			
			for( int i=0; i<m_support_skills.GetCount(); i++ )
			{
				m_support_skills[i] = null;
			}
			
			m_support_skills.Clear();
		}
		
		return true;
	}
	
	/// <summary>
	/// メインスキルリストを返す
	/// </summary>
	public aeList<AppSkillBehaviorBase> GetMainSkill()
	{
		// Returns the live list, so changes made by the caller change the manager's own skill set.
		return m_main_skill;
	}

	/// <summary>
	/// 援護用スキルクラスを登録する
	/// </summary>
	/// <param name='skill_user_data'>
	/// スキル用ユーザーデータ
	/// </param>
	/// <param name='uid'>
	/// スキルのユーザーデータでの番号：注意しないとバグが発生する
	/// </param>
	public void AddSupportSkill( AppSkillUserData skill_user_data, byte uid )
	{
		if ( m_support_skills == null )
		{
			m_support_skills = new aeList<AppSkillBehaviorBase>( SUPPORT_SKILL_MAX );
		}
		
		AppSkillBehaviorBase behavior = GetBehavior(skill_user_data);
		behavior.SetSkillUserData(skill_user_data);
		behavior.SetOwner(m_unit);
		behavior.SetUID(uid);
		// The false flag is the only setup difference from SetMainSkill.
		behavior.SetMainSkill(false);
		m_support_skills.Add(behavior);
	}

	#region 標準処理
	/// <summary>
	/// 中断されたスキルの再開もここ！
	/// </summary>
	/// <param name="uid_list"> 	発動を保存していたスキルのリスト												</param>
	/// <param name="passed_count">	経過していたときにパフォーマンスカウントをスキップするための過去のパフォーマンスカウント	</param>
	public void ResumeSkill(aeList<AppSkillBehaviorBase.stSuspendData> uid_list, int passed_count)
	{
		// すべてのスキルを停止
		StopAllSkill();

		// パッシブスキルを進行状態にすることはできないので、他の処理とかぶらないならここで再開
		StartPassiveSkill();
		
		// 再開の瞬間なので、過去に発動していたスキルの発動記録は消してしまいます
		m_invoke_list.Clear();
		
		// A null or empty record list still leaves every skill stopped, the passives started and
		// the invoke list cleared, because those steps run above.
		if (uid_list == null || uid_list.GetCount() == 0)
		{
			return;
		}

		// Each record is matched by UID against every non-passive skill in both lists. A repeated
		// record adds the same skill to the invoke list again and calls SetInvoke on it again.
		for (int i=0;i<uid_list.GetCount();i++)
		{
			AppSkillBehaviorBase.stSuspendData p = uid_list[i];

			// 以下スキルのUIDを検査し、同一なら再開させます
			if (m_main_skill != null)
			{
				for (int j=0;j<m_main_skill.GetCount();j++)
				{
					AppSkillBehaviorBase b = m_main_skill[j];
					// Passive skills are skipped because StartPassiveSkill has already invoked
					// them above.
					if (b.IsPassiveSkill() == false)
					{
						if (b.GetUID() == p.uid)
						{
							// 過去に発動済みなので、発動記録に登録してしまいます
							m_invoke_list.Add(b);

							// 殿堂系は再開した段階でダメージ効果対象なので、ここでセットしてしまいます
							if (b.IsAffectDurationSkill() == AppSkillBehaviorBase.eAffectDurationSkillState.Match
							 || b.IsAffectDurationSkill() == AppSkillBehaviorBase.eAffectDurationSkillState.MatchSome)
							{
								// Only the Match and MatchSome states are marked as affecting
								// duration. Any other state is left as it was before the resume.
								b.SetAffectDurationSkill();
							}
	
							// Resumed skills receive passed_count here, whereas StartPassiveSkill
							// and ForceStartActiveSkill pass -1.
							b.SetInvoke(passed_count);
						}
					}
				}
			}
			if (m_support_skills != null)
			{
				for (int j=0;j<m_support_skills.GetCount();j++)
				{
					// Support skills get the same UID match after the main skills, so a record
					// that matches one of each adds the main skill to the invoke list first.
					AppSkillBehaviorBase s = m_support_skills[j];
					if (s.IsPassiveSkill() == false)
					{
						if (s.GetUID() == p.uid)
						{
							// 過去に発動済みなので、発動記録に登録してしまいます
							m_invoke_list.Add(s);
							
							// 殿堂系は再開した段階でダメージ効果対象なので、ここでセットしてしまいます
							if (s.IsAffectDurationSkill() == AppSkillBehaviorBase.eAffectDurationSkillState.Match
							 || s.IsAffectDurationSkill() == AppSkillBehaviorBase.eAffectDurationSkillState.MatchSome)
							{
								s.SetAffectDurationSkill();
							}
							
							s.SetInvoke(passed_count);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// スキルを使ってもらうのを促す
	/// </summary>
	public void Execution()
	{
		// スキル群を実行
		if (m_main_skill != null)
		{
			// No state or kind filter is applied here, so every behavior's Execution runs on each
			// call.
			for(int i=0; i<m_main_skill.GetCount(); i++)
			{
				m_main_skill[i].Execution();
			}
		}
		
		// スキル群を実行
		if (m_support_skills != null)
		{
			for(int i=0; i<m_support_skills.GetCount(); i++)
			{
				m_support_skills[i].Execution();
			}
		}
	}
	
	/// <summary>
	/// 優先度比較用関数
	/// </summary>
	int CompareFunc( AppSkillMasterData left, AppSkillMasterData right )
	{
		// Sorts by descending priority. Left priority 5 against right priority 3 returns -1, which
		// puts the higher priority first; equal priorities return 0.
		if ( left.GetPriority() < right.GetPriority() )
		{
			return 1;
		}
		else if ( left.GetPriority() > right.GetPriority() )
		{
			return -1;
		}

		return 0;
	}
	#endregion

	/// <summary>
	/// 発動シーケンス終了か？
	/// </summary>
	public bool IsInvokeEnd()
	{
		// True only while m_state is EndTrigger; the setters in this class assign only OnTrigger
		// or Default.
		return (m_state == eState.EndTrigger);
	}

	/// <summary>
	/// ビート予備動作開始
	/// </summary>
	public void SetStateOnTrigger()
	{
		m_state = eState.OnTrigger;
	}
	
	/// <summary>
	/// 終了
	/// </summary>
	public void SetStateDefault()
	{
		m_state = eState.Default;
	}
	
	/// <summary>
	/// すべてのスキルを停止させる
	/// </summary>
	public void StopAllSkill()
	{
		// Terminates every behavior, passive ones included, so a caller that needs passives active
		// must call StartPassiveSkill afterwards, as ResumeSkill does.
		if (m_main_skill != null)
		{
			for (int i=0; i<m_main_skill.GetCount(); i++)
			{
				m_main_skill[i].TerminateBehavior();
			}
		}
		
		if (m_support_skills != null)
		{
			for (int i=0; i<m_support_skills.GetCount(); i++)
			{
				m_support_skills[i].TerminateBehavior();
			}
		}
	}
	
	/// <summary>
	/// パッシブスキルを発動する
	/// </summary>
	public void StartPassiveSkill()
	{
		if (m_main_skill != null)
		{
			for (int i=0; i<m_main_skill.GetCount(); i++)
			{
				// Passive skills are invoked with -1, the same argument ForceStartActiveSkill
				// gives active skills.
				if (m_main_skill[i].IsPassiveSkill() == true)
				{
					m_main_skill[i].SetInvoke(-1);
				}
			}
		}
		
		if (m_support_skills != null)
		{
			for (int i=0; i<m_support_skills.GetCount(); i++)
			{
				if (m_support_skills[i].IsPassiveSkill())
				{
					m_support_skills[i].SetInvoke(-1);
				}
			}
		}
	}

	/// <summary>
	/// パッシブ以外のスキルを強制的に発動する
	/// </summary>
	public void ForceStartActiveSkill()
	{
		if (m_main_skill != null)
		{
			for (int i=0; i<m_main_skill.GetCount(); i++)
			{
				// Selects by IsActiveSkill rather than by a false IsPassiveSkill, so a behavior
				// that reports neither is started by neither method.
				if (m_main_skill[i].IsActiveSkill())
				{
					m_main_skill[i].SetInvoke(-1);
				}
			}
		}
		
		if (m_support_skills != null)
		{
			for (int i=0; i<m_support_skills.GetCount(); i++)
			{
				if (m_support_skills[i].IsActiveSkill())
				{
					m_support_skills[i].SetInvoke(-1);
				}
			}
		}
	}

	/// <summary>
	/// 残す系なのでもここ！
	/// </summary>
	public aeList<AppSkillBehaviorBase> GetSieveSkillList()
	{
		// Builds a new list on each call, with main matches before support matches; changing the
		// result does not touch the skill lists.
		aeList<AppSkillBehaviorBase> list = new aeList<AppSkillBehaviorBase>(32);

		if (m_main_skill != null)
		{
			for (int i=0; i<m_main_skill.GetCount(); i++)
			{
				if (m_main_skill[i].IsSieve())
				{
					list.Add(m_main_skill[i]);
				}
			}
		}

		if (m_support_skills != null)
		{
			for (int i=0; i<m_support_skills.GetCount(); i++)
			{
				if (m_support_skills[i].IsSieve())
				{
					list.Add(m_support_skills[i]);
				}
			}
		}

		return list;
	}

	/// <summary>
	/// 解除残し対象なので、もちろんここ！
	/// </summary>
	public aeList<AppSkillBehaviorBase> GetCounterSieveSkillList()
	{
		// Built the same way as GetSieveSkillList, but filtered by IsCounterSieve.
		aeList<AppSkillBehaviorBase> list = new aeList<AppSkillBehaviorBase>(32);
		
		if (m_main_skill != null)
		{
			for (int i=0; i<m_main_skill.GetCount(); i++)
			{
				if (m_main_skill[i].IsCounterSieve())
				{
					list.Add(m_main_skill[i]);
				}
			}
		}
		
		if (m_support_skills != null)
		{
			for (int i=0; i<m_support_skills.GetCount(); i++)
			{
				if (m_support_skills[i].IsCounterSieve())
				{
					list.Add(m_support_skills[i]);
				}
			}
		}
		
		return list;
	}
	
	/// <summary>
	/// 発動前リストを返す
	/// </summary>
	public List<AppSkillBehaviorBase> GetPreInvokeList()
	{
		// Returns the live list, whose contents change whenever OnTriggerCheck,
		// CreateProspectsInvokeList or ReqInvoke run.
		return m_pre_invoke_list;
	}
	
	/// <summary>
	/// 発動するスキルのリスト
	/// </summary>
	public aeList<AppSkillBehaviorBase> GetInvokeList()
	{
		return m_invoke_list;
	}
	
	/// <summary>
	/// 発動するスキル数を返す
	/// </summary>
	public int GetInvokeCount()
	{
		// Reflects whatever the last ReqInvoke, OnTriggerCheckPass2 or ResumeSkill call left in
		// the invoke list.
		return m_invoke_list.GetCount();
	}
	
	/// <summary>
	/// 発動するスキルのうちアニメーションを再生するスキルの一覧
	/// </summary>
	public aeList<AppSkillBehaviorBase> GetAnimationPlayList()
	{
		// Filters the current invoke list rather than the skill lists, so entries keep invoke
		// order and a skill that is in the list twice appears twice.
		aeList<AppSkillBehaviorBase> list = new aeList<AppSkillBehaviorBase>(32);
		
		if (m_invoke_list != null)
		{
			for( int i=0; i<m_invoke_list.GetCount(); i++ )
			{
				if (m_invoke_list[i].IsAnimationPlaySkill())
				{
					list.Add(m_invoke_list[i]);
				}
			}
		}
		
		return list;
	}
	
	/// <summary>
	/// 発動中のスキル一覧
	/// </summary>
	/// <returns>発動中のスキル一覧</returns>
	public List<AppSkillBehaviorBase> GetRunningList()
	{
		// Returns a List rather than an aeList, unlike the other filtering queries, and rebuilds
		// it on every call.
		List<AppSkillBehaviorBase> list = new List<AppSkillBehaviorBase>(36);
		
		if (m_main_skill != null)
		{
			for (int i=0; i<m_main_skill.GetCount(); i++)
			{
				if (m_main_skill[i].IsRunning())
				{
					list.Add(m_main_skill[i]);
				}
			}
		}
		
		if (m_support_skills != null)
		{
			for(int i=0; i<m_support_skills.GetCount(); i++)
			{
				if (m_support_skills[i].IsRunning())
				{
					list.Add(m_support_skills[i]);
				}
			}
		}
		
		return list;
	}

	/// <summary>
	/// 残し系を発動させる
	/// </summary>
	/// <param name='rule'>
	/// バトルルール
	/// </param>
	public void SieveInvoke(AppBattleRule rule)
	{
		// No IsSieve filter is applied here, so every behavior in both lists receives the rule.
		if (m_main_skill != null)
		{
			for( int i=0; i<m_main_skill.GetCount(); i++ )
			{
				m_main_skill[i].SieveInvoke(rule);
			}
		}
		
		if (m_support_skills != null)
		{
			for( int i=0; i<m_support_skills.GetCount(); i++ )
			{
				m_support_skills[i].SieveInvoke(rule);
			}
		}
	}

	/// <summary>
	/// 解除残し系を発動を発動させる
	/// </summary>
	/// <param name='rule'>
	/// バトルルール
	/// </param>
	public void CounterSieveInvoke(AppBattleRule rule)
	{
		// As in SieveInvoke, every behavior receives the call; no IsCounterSieve filter is
		// applied.
		if (m_main_skill != null)
		{
			for( int i=0; i<m_main_skill.GetCount(); i++ )
			{
				m_main_skill[i].CounterSieveInvoke(rule);
			}
		}
		
		if (m_support_skills != null)
		{
			for( int i=0; i<m_support_skills.GetCount(); i++ )
			{
				m_support_skills[i].CounterSieveInvoke(rule);
			}
		}
	}

	/// <summary>
	/// スキルの発動条件をチェックする
	/// 処理開始時に行うのでターゲットの指定などできない判定
	/// </summary>
	public bool OnTriggerCheck()
	{
		// The list is cleared first and the counter rises with each addition, so the result is
		// true exactly when the pre-invoke list ends up non-empty.
		int on_trigger_count = 0;
	
		// 演算結果を保管スペースのクリア
		m_pre_invoke_list.Clear();
		
		// 指定のスキルデバイスの検査開始
		if (m_main_skill != null)
		{
			for( int i=0; i<m_main_skill.GetCount(); i++ )
			{
				if ( m_main_skill[ i ].OnTriggerCheckAtProcessStart() == true )
				{
					on_trigger_count++;
					m_pre_invoke_list.Add( m_main_skill[ i ] );
				}
			}
		}

		// 指定のスキルデバイスの検査開始
		if (m_support_skills != null)
		{
			for( int i=0; i<m_support_skills.GetCount(); i++ )
			{
				if ( m_support_skills[ i ].OnTriggerCheckAtProcessStart() == true )
				{
					on_trigger_count++;
					m_pre_invoke_list.Add( m_support_skills[ i ] );
				}
			}
		}
		
		// 判定結果を返す
		return on_trigger_count > 0;
	}
	
	/// <summary>
	/// スキルの発動条件をチェックする
	/// 処理開始時に行うのでターゲットの指定などできない判定
	/// </summary>
	/// <returns>
	/// 第二世代：要求結果
	/// </returns>
	public bool OnTriggerCheckPass2(AppBattleRule rule)
	{
		// Unlike OnTriggerCheck, this adds to the invoke list without clearing it, so earlier
		// entries stay and the result counts only the skills accepted in this call.
		int on_trigger_count = 0;

		// 指定のスキルデバイスの検査開始
		if (m_main_skill != null)
		{
			for( int i=0; i<m_main_skill.GetCount(); i++ )
			{
				if ( m_main_skill[ i ].OnTriggerCheckAtProcessStartPass2(rule) == true )
				{
					on_trigger_count++;
					m_invoke_list.Add( m_main_skill[ i ] );
				}
			}
		}

		// 指定のスキルデバイスの検査開始
		if (m_support_skills != null)
		{
			for( int i=0; i<m_support_skills.GetCount(); i++ )
			{
				if ( m_support_skills[ i ].OnTriggerCheckAtProcessStartPass2(rule) == true )
				{
					on_trigger_count++;
					m_invoke_list.Add( m_support_skills[ i ] );
				}
			}
		}
		
		// 判定結果を返す
		return on_trigger_count > 0;
	}

	/// <summary>
	/// スキルの発動要件
	/// 演算結果の保存も兼用
	/// </summary>
	/// <returns>
	/// 何かしらの発動要求を確認できたらtrue,できなかったらfalse
	/// </returns>
	public bool ReqInvoke()
	{
		// Rebuilds the invoke list from scratch, which drops entries added by OnTriggerCheckPass2
		// or ResumeSkill. Every skill is asked, not only those in the pre-invoke list.
		int req_invoke_count = 0;

		// 発動要求をクリアする
		m_invoke_list.Clear();
		
		// 発動演算の実行
		if (m_main_skill != null)
		{
			for(int i=0; i<m_main_skill.GetCount(); i++)
			{
				if ( m_main_skill[ i ].ReqInvoke() == true )
				{
					req_invoke_count++;
					m_invoke_list.Add( m_main_skill[ i ] );
				}
			}
		}

		// 発動演算の実行
		if (m_support_skills != null)
		{
			for(int i=0; i<m_support_skills.GetCount(); i++)
			{
				if ( m_support_skills[ i ].ReqInvoke() == true )
				{
					req_invoke_count++;
					m_invoke_list.Add( m_support_skills[ i ] );
				}
			}
		}

		// 発動前リストはもう用済みなのでここで不要
		m_pre_invoke_list.Clear();
		
		// The pre-invoke list is empty on return, whatever the result.
		return (req_invoke_count > 0);
	}

	/// <summary>
	/// エネミー用専用の発動シーケンス
	/// </summary>
	/// <returns>生成結果true:生成成功 false:特に対象がゼロだから採用リストがなし</returns>
	public bool CreateProspectsInvokeList()
	{
		// Results go to the pre-invoke list, which is cleared first, and not to the invoke list; a
		// later ReqInvoke empties it again.
		int req_invoke_count = 0;
		
		m_pre_invoke_list.Clear();

		// 発動予定リストの作成
		if (m_main_skill != null)
		{
			for(int i=0; i<m_main_skill.GetCount(); i++)
			{
				if ( m_main_skill[ i ].IsProspectsInvoke() == true )
				{
					req_invoke_count++;
					m_pre_invoke_list.Add( m_main_skill[ i ] );
				}
			}
		}
		if (m_support_skills != null)
		{
			for(int i=0; i<m_support_skills.GetCount(); i++)
			{
				if ( m_support_skills[ i ].IsProspectsInvoke() == true )
				{
					req_invoke_count++;
					m_pre_invoke_list.Add( m_support_skills[ i ] );
				}
			}
		}
		
		return req_invoke_count > 0;
	}

	/// <summary>
	/// 想定したスキルIDがすでに発動しているかどうかを返す
	/// </summary>
	/// <returns>
	/// 発動している:true
	/// 発動していない:false
	/// </returns>
	/// <param name='skill_id'>想定しているスキルID.</param>
	public bool IsRunning(int skill_id)
	{
		// Stops at the first behavior that reports the id, and searches the support list only when
		// no main skill matched.
		bool is_run = false;
		
		// メインスキルを検査
		if (m_main_skill != null)
		{
			for (int i=0; i<m_main_skill.GetCount(); i++)
			{
				if (m_main_skill[i].IsRunning(skill_id))
				{
					is_run = true;
					break;
				}
			}
		}

		// サポートスキルを検査
		if (!is_run && m_support_skills != null)
		{
			for (int i=0; i<m_support_skills.GetCount(); i++)
			{
				if (m_support_skills[i].IsRunning(skill_id))
				{
					is_run = true;
					break;
				}
			}
		}
		
		return is_run;
	}
	
	/// <summary>
	/// 攻撃スキルの禁止状態を設定する
	/// </summary>
	/// <param name='bDisable'>想定する状態（禁止済み:true 禁止解除:false）</param>
	public void SetDisableAttackSkill(bool bDisable)
	{
		// Passes the flag to every behavior in both lists; this method does not filter by skill
		// kind.
		if (m_main_skill != null)
		{
			for (int i=0; i<m_main_skill.GetCount(); i++)
			{
				m_main_skill[i].SetDisableAttackSkill(bDisable);
			}
		}
		
		if (m_support_skills != null)
		{
			for (int i=0; i<m_support_skills.GetCount(); i++)
			{
				m_support_skills[i].SetDisableAttackSkill(bDisable);
			}
		}
	}

	/// <summary>
	/// バトルの開始前で発動するスキルがあれば、すべて起動させます
	/// </summary>
	public bool OnAffectPassiveSkill(AppBattleRule rule)
	{
		// Every behavior is called even after one returns true, so all of them get the call; the
		// result is true when at least one returned true.
		int result_count = 0;

		if (m_main_skill != null)
		{
			for (int i=0; i<m_main_skill.GetCount(); i++)
			{
				if (m_main_skill[ i ].OnAffectPassiveSkill(rule) == true)
				{
					result_count++;
				}
			}
		}

		if (m_support_skills != null)
		{
			for (int i=0; i<m_support_skills.GetCount(); i++)
			{
				if (m_support_skills[ i ].OnAffectPassiveSkill(rule) == true)
				{
					result_count++;
				}
			}
		}

		return result_count > 0;
	}

	/// <summary>
	/// バトルの開始前で発動するスキルがあれば、すべて起動させます
	/// </summary>
	public bool OnAffectStartSkill(AppBattleRule rule)
	{
		// Same call-all-and-count pattern as OnAffectPassiveSkill, using each behavior's
		// OnAffectStartSkill.
		int result_count = 0;
	
		if (m_main_skill != null)
		{
			for (int i=0; i<m_main_skill.GetCount(); i++)
			{
				if (m_main_skill[ i ].OnAffectStartSkill(rule) == true)
				{
					result_count++;
				}
			}
		}
		
		if (m_support_skills != null)
		{
			for (int i=0; i<m_support_skills.GetCount(); i++)
			{
				if (m_support_skills[ i ].OnAffectStartSkill(rule) == true)
				{
					result_count++;
				}
			}
		}
		
		return result_count > 0;
	}

	/// <summary>
	/// ウェーブが終わった後に発動するスキルがあれば、すべて起動させます
	/// </summary>
	public bool OnAffectWaveResultSkill(AppBattleRule rule)
	{
		// Same pattern again, using each behavior's wave-result hook.
		int result_count = 0;
		
		if (m_main_skill != null)
		{
			for (int i=0; i<m_main_skill.GetCount(); i++)
			{
				if (m_main_skill[ i ].OnAffectWaveResultSkill(rule) == true)
				{
					result_count++;
				}
			}
		}
		
		if (m_support_skills != null)
		{
			for (int i=0; i<m_support_skills.GetCount(); i++)
			{
				if (m_support_skills[ i ].OnAffectWaveResultSkill(rule) == true)
				{
					result_count++;
				}
			}
		}
		
		return result_count > 0;
	}

	/// <summary>
	/// バトルの後で発動するスキルがあれば、すべて起動させます
	/// </summary>
	public bool OnAffectResultSkill(AppBattleRule rule)
	{
		// Same pattern, using each behavior's result hook.
		int result_count = 0;
		
		if (m_main_skill != null)
		{
			for (int i=0; i<m_main_skill.GetCount(); i++)
			{
				if (m_main_skill[ i ].OnAffectResultSkill(rule) == true)
				{
					result_count++;
				}
			}
		}
		
		if (m_support_skills != null)
		{
			for (int i=0; i<m_support_skills.GetCount(); i++)
			{
				if (m_support_skills[ i ].OnAffectResultSkill(rule) == true)
				{
					result_count++;
				}
			}
		}
		
		return result_count > 0;
	}

	/// <summary>
	/// 定期処理に起動するスキルがあれば、すべて起動させます
	/// </summary>
	public bool OnAffectRegularSkill(AppBattleRule rule)
	{
		// Same pattern, using each behavior's regular-timing hook.
		int result_count = 0;
		
		if (m_main_skill != null)
		{
			for (int i=0; i<m_main_skill.GetCount(); i++)
			{
				if (m_main_skill[ i ].OnAffectRegularSkill(rule) == true)
				{
					result_count++;
				}
			}
		}
		
		if (m_support_skills != null)
		{
			for (int i=0; i<m_support_skills.GetCount(); i++)
			{
				if (m_support_skills[ i ].OnAffectRegularSkill(rule) == true)
				{
					result_count++;
				}
			}
		}
		
		return result_count > 0;
	}

	/// <summary>
	/// 想定したスキルタイミングで起動されるスキルをすべて起動させます
	/// </summary>
	/// <param name='result'>結果</param>
	public bool OnAffectAtJudgeTiming(AppBattleRule.InputResult result, AppBattleRule rule)
	{
		// Same pattern, with the input result and the rule passed to every behavior.
		int result_count = 0;
		
		if (m_main_skill != null)
		{
			for (int i=0; i<m_main_skill.GetCount(); i++)
			{
				if (m_main_skill[ i ].OnAffectAtJudgeTiming(result, rule) == true)
				{
					result_count++;
				}
			}
		}
		
		if (m_support_skills != null)
		{
			for (int i=0; i<m_support_skills.GetCount(); i++)
			{
				if (m_support_skills[ i ].OnAffectAtJudgeTiming(result, rule) == true)
				{
					result_count++;
				}
			}
		}
		
		return result_count > 0;
	}

	/// <summary>
	/// マーカー通過後の様々処理
	/// </summary>
	public void OnPassedMarker()
	{
		// Every behavior's marker count goes down on each call, so calling this twice for one
		// marker counts that marker twice.
		if (m_main_skill != null)
		{
			for (int i=0; i<m_main_skill.GetCount(); i++)
			{
				m_main_skill[ i ].DecreaseMarkerCount();
			}
		}
		
		if (m_support_skills != null)
		{
			for (int i=0; i<m_support_skills.GetCount(); i++)
			{
				m_support_skills[ i ].DecreaseMarkerCount();
			}
		}
	}

	/// <summary>
	/// 効果中のフラグを解除します
	/// </summary>
	public void ClearAffectDurationFlag()
	{
		// Clears the flag on all behaviors, including those that ResumeSkill marked through
		// SetAffectDurationSkill.
		if (m_main_skill != null)
		{
			for (int i=0; i<m_main_skill.GetCount(); i++)
			{
				m_main_skill[ i ].ClearAffectDurationFlag();
			}
		}
		
		if (m_support_skills != null)
		{
			for (int i=0; i<m_support_skills.GetCount(); i++)
			{
				m_support_skills[ i ].ClearAffectDurationFlag();
			}
		}
	}
}
