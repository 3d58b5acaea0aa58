/*
 * Shows a skill cut-in for one unit. SetupData sets the portrait, shows one panel per skill, plays
 * an activation sound, activates the object and starts the entry clip. Update waits one frame,
 * then waits for the entry clip. It then plays an idling clip chosen by skill count and plays each
 * panel's sound when its animation flag turns on. When that clip ends, it applies the skills and
 * hides itself. Skip applies the skills at once if the cut-in is past its first step, and
 * IsComplete reports an inactive object as finished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using aeAnimationEngine;

/// <summary>
/// ユニットスキル発動時のカットイン.
/// </summary>
public class AppBattleUnitSkillCutIn : aeMonoBehaviourBase
{
	// 2Dアニメーションの名前
	private const string ANIMATOR_SKILL_PANEL_IN  = "SkillPanelIn";
	/// <summary>
	/// Formatted with the skill count, so 3 skills play the clip named SkillCount3In.
	/// </summary>
	private const string ANIMATOR_SKILL_COUNT     = "SkillCount{0:d}In";
	private const string ANIMATOR_SKILL_PANEL_OUT = "SkillPanelOut";
	// 同時に発動可能なスキルの最大数
	private const int MAX_INVOKE_SKILL = 6;

	[SerializeField]
	private aeNGUISpriteExtend UNIT_IMAGE_SPRITE;	// ユニット画像
	[SerializeField]
	private AppBattleUnitSkillCount[] SKILL_COUNT;	// スキル数

	// スキルの発動数
	private int m_skill_count;

	//--------------
	// モード共通変数
	//--------------
	// 2Dアニメーション
	private ae2DAnimatorComponent m_animator;
	// 所有ユニット.
	private AppBattleUnit m_owner;
	// 遷移用の番号.
	private int m_rno = 0;

	// SE情報
	private struct stSeInfo
	{
		public bool bMainSkill;
		public bool bPassed;
	}
	/// <summary>
	/// One entry per panel slot, up to MAX_INVOKE_SKILL. bPassed records that the panel's sound has
	/// already played, so it plays once per cut-in.
	/// </summary>
	private stSeInfo[] m_skill_info;


	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		//------------------------
		// 2Dアニメーションの取得
		//------------------------
		m_animator = GetComponentObject<ae2DAnimatorComponent>();
		m_animator.SetSpeedType(aeSpeedRate.eType.BATTLE);

		// SE情報生成.
		CreateSeInfo();

		// 非表示
		SetActive(false);
	}

	/// <summary>
	/// SE情報生成.
	/// </summary>
	void CreateSeInfo()
	{
		// Allocated once; later calls keep the existing array, and SetupData overwrites the
		// entries for the skills in use.
		if(m_skill_info == null)
		{
			var se_info = new stSeInfo();
			se_info.bMainSkill = false;
			se_info.bPassed = false;
			m_skill_info = new stSeInfo[ MAX_INVOKE_SKILL ]; 
			for(int i=0; i<m_skill_info.Length; i++)
			{
				m_skill_info[ i ] = se_info; 
			}
		}
	}

	/// <summary>
	/// 削除.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();

		// 2Dアニメーションの削除
		if(m_animator != null)
		{
			m_animator.OnDestroy();
			m_animator = null;
		}
	}

	/// <summary>
	/// データのセットアップ.
	/// </summary>
	public void SetupData( AppBattleUnit unit, List<AppSkillBehaviorBase> skills )
	{
		// ユニット画像設定.
		if(unit != null)
		{
			UNIT_IMAGE_SPRITE.atlas = unit.GetAtlas();
			UNIT_IMAGE_SPRITE.spriteName = AppModuleUnitHelper.GetDetailSpriteName(unit.GetUnitUserData().GetMasterData());
		}

		// SE情報生成.
		CreateSeInfo();

		// スキル数別設定
		for(int i=0;i<SKILL_COUNT.Length;i++)
		{
			// Panels beyond the skill count are hidden. If skills has more entries than
			// SKILL_COUNT, the extras get no panel, but m_skill_count still records the full
			// count.
			if(i >= skills.Count)
			{
				// 非表示にする
				SKILL_COUNT[i].SetActive(false);
			}
			else
			{
				SKILL_COUNT[i].SetActive(true);
				var se_info = new stSeInfo();
				se_info.bMainSkill = skills[i].IsMainSkill();
				se_info.bPassed = false;
				m_skill_info[ i ] = se_info;
			}
		}
		m_skill_count = skills.Count;
		// 自分のオーナーを設定.
		m_owner = unit;

		// 遷移を初期化
		m_rno = 0;

		// 吹き出しSE
		if(m_owner != null)
		{
			if(!m_owner.IsEnemyUnit())
			{
				aeSoundManager.GetSE().Play( aeSoundFileName.eList.SeSkillAct );
			}
			else
			{
				aeSoundManager.GetSE().Play( aeSoundFileName.eList.SeSkillEnemAct );
			}
		}

		//--------------------
		// 各装置の表示
		//--------------------
		SetActive(true);

		// The entry clip starts before the panels receive their data; Update waits for it in step
		// 1.
		PlayAppear();

		for(int i=0;i<SKILL_COUNT.Length;i++)
		{
			if(i >= skills.Count)
			{
				continue;
			}
			SKILL_COUNT[i].SetupData( unit, skills[i] );
		}
	}

	/// <summary>
	/// アクティブ設定.
	/// </summary>
	public void SetActiveComponent( bool bActive )
	{
		aeGameObject.SetActive( this.GetGameObject(), bActive );
	}

	//------------------------------------
	// ステートマシンによる再生用.
	//------------------------------------
	/// <summary>
	/// 登場アニメーション再生開始
	/// </summary>
	void PlayAppear()
	{
		m_animator.RePlay( ANIMATOR_SKILL_PANEL_IN, false );
	}

	/// <summary>
	/// 常駐アニメーション再生開始
	/// </summary>
	public void PlayIdling()
	{
		// 登場スキル数によってアニメーションを変える.
		string anim = string.Format(ANIMATOR_SKILL_COUNT, m_skill_count);
		m_animator.RePlay( anim, false );
	}

	/// <summary>
	/// 退場アニメーション再生開始
	/// </summary>
	public void PlayDisappear()
	{
		m_animator.RePlay( ANIMATOR_SKILL_PANEL_OUT, false );
	}

	/// <summary>
	/// スキルを強制的に終わらせる.
	/// </summary>
	public void Skip()
	{
		if(!IsActive() ){
			return;
		}

		// どのフェーズかで強制的に終わらせるアニメーションが違う.
		switch(m_rno) {
		// Step 0 means Update has not run since SetupData, so the cut-in is hidden without
		// applying skills.
		case 0:
			break;
		case 1:
		case 2:
			// Skills are always applied here; the animation is skipped only while it is still running.
			AffectSkill();
			if(!m_animator.IsPlayEnd())
			{
				m_animator.Skip ();
			}
			break;
		}
		SetActive(false);
	}

	/// <summary>
	/// 再生が完了しているかどうか.
	/// </summary>
	public bool IsComplete()
	{
		return !IsActive();
	}

	/// <summary>
	/// 再生中かどうかの確認.
	/// </summary>
	public bool IsPlaying()
	{
		bool bRet = true;
		if(m_animator != null)
		{
			bRet = !m_animator.IsPlayEnd();
		}
		return bRet;
	}

	/// <summary>
	/// スキルを発動する（演出との兼ね合いで分離）
	/// </summary>
	private void AffectSkill()
	{
		// リスト分回す
		for(int i=0;i<SKILL_COUNT.Length;i++)
		{
			if( SKILL_COUNT[ i ] == null || i >= m_skill_count )
			{
				continue;
			}

			SKILL_COUNT[ i ].AffectSkill();
		}
	}

	/// <summary>
	/// 毎フレーム呼ばれる更新
	/// </summary>
	void Update()
	{
		// 2Dアニメーションに反映
		AppBattleObject.ExecuteAnimator( m_animator );

		switch(m_rno) {
		case 0:
			m_rno++;
			break;
		case 1:
			// 2Dアニメーション終了待ち
			if(!IsPlaying())
			{
				// 常駐アニメーション開始
				PlayIdling();
				m_rno++;
			}
			break;
		case 2:
		    // 各スキルのSE再生
			for(int i=0;i<SKILL_COUNT.Length;i++)
			{
				if( SKILL_COUNT[ i ] == null )
				{
					continue;
				}
				// Only even panel slots (0, 2, 4) are checked for the sound cue.
				if( (i&0x01) == 0 )
				{
					if(!m_skill_info[ i ].bPassed)
		    		{
						aeAnimationEngine.ae2DAnimationComponent anim = aeGameObject.GetComponent<ae2DAnimationComponent>( SKILL_COUNT[i].GetGameObject() );
						// The sound plays on the first frame that animation flag 0 is on for this
						// panel; setting bPassed stops it repeating.
						if( anim != null && anim.IsFlagOn(0) )
						{
							if(!m_skill_info[ i ].bMainSkill)
							{
								aeSoundManager.GetSE().Play( aeSoundFileName.eList.SeSkillSupportOn );
							}
							else
							{
								aeSoundManager.GetSE().Play( aeSoundFileName.eList.SeSkillMainOn );
							}
							var se_info = m_skill_info[ i ];
							se_info.bPassed = true;
							m_skill_info[ i ] = se_info;
						}
					}
				}
			}
			// 2Dアニメーション終了待ち
			if(!IsPlaying())
			{
				// スキル発動
				AffectSkill();
				// ===========退場処理================
				PlayDisappear(); // 退場アニメーション開始
				// Hiding right after starting the exit clip ends the cut-in in the same frame, so
				// IsComplete turns true at once.
				SetActive(false);
				m_rno++;
			}
			break;
		}
	}
}
