/*
 * Drives a guide marker for the battle rack: an object registered with the task manager that can
 * show a background sprite and runs a small state machine of Wait, FirstAppear, Appear, Idling and
 * Action. Create must follow construction. It records the enemy-mode and draw flags, builds
 * sprites only when drawing is enabled, then hides everything and enters Wait. SetActive shows or
 * hides the sprites and, when showing, moves to FirstAppear or Appear, while SetSuccess moves to
 * Action. Execution advances m_animation only while active, and the timed states move on once that
 * animation has ended or when none exists.
 */
using UnityEngine;

public class AppBattleRackGuide : aeObjectTaskExtend
{
	protected enum eState {
		Wait,
		Appear,
		Idling,
		Action,
		FirstAppear,
	}
	enum eFlag {
		Setup,
		//
		EnemyMode,
		HasDraw,
		Active,
		Invalid,
	}
	enum eImage {
		Back, // 背景
		Max,
	}
	const float DRAW_SCALE = 1.0f;
	
	private aeNGUISprite[]				m_sprite;
	private aeAnimationEngine.ae2DAnimationSystem	m_animation;
	private AppBattleRackPhrase			m_phrase;
	
	protected int						m_rno1;
	protected float						m_fro1;
	protected eState					m_state;
	private  aeFlag					m_flag;
	private Vector3					m_position;
	
	/**
	 *	コンストラクタ
	 **/
	public AppBattleRackGuide()
		:base()
	{
		// Registration happens at construction, and UnRegist removes the task again using the id
		// held by the base class.
		aeObjectTaskManager.GetInstance().RegistTask( this, 19, false, "RackGuide");
		m_flag = new aeFlag();
		m_state = eState.Wait;
	}
	/**
	 * 生成
	 **/
	public void Create( AppBattleRackPhrase phrase, bool bEnemyMode, bool bHasDraw)
	{
		// The layer id returned here is used to attach each sprite to the in-game panel and to set
		// its panel layer.
		long nid = aeLayerManager.Regist("__aeUIRoot", "__aeCamera2D", AppBattleObject.INGAME_PANEL_NAME);
		
		m_phrase = phrase;
		m_flag.Set( (int)eFlag.EnemyMode, bEnemyMode);
		m_flag.Set( (int)eFlag.HasDraw, bHasDraw);
		m_flag.On( (int)eFlag.Active);
		
		// Without the draw flag m_sprite stays null, so SetPosition and SetActive then only update
		// the stored position and flags.
		if( HasDraw() )
		{
			// eImage.Max is 1, so the array holds just the Back sprite, created from guide0 with
			// the GuideBG depth.
			m_sprite = new aeNGUISprite[(int)eImage.Max];
			for( int ii = 0; ii < m_sprite.Length; ii++)
			{
				m_sprite[ii] = new aeNGUISprite();
				m_sprite[ii].Create( (ii == (int)eImage.Back ? "guide0": "guide1"), "NGUI/Battle/Console/CookItem", "uic_gasp");
				aeLayerManager.SetGameObjectToPanel( nid, m_sprite[ii].GetGameObject());
				m_sprite[ii].SetPanelLayer( nid);
				aeGameObject.AddChild( AppBattleObject.GetRackObject(), m_sprite[ii].GetGameObject());
				m_sprite[ii].SetDepth( (ii == 0 ? (int)AppBattleRackPhrase.eSpriteDepth.GuideBG: (int)AppBattleRackPhrase.eSpriteDepth.GuideInput));
				m_sprite[ii].SetActive( false);
				aeGameObject.SetLocalScale( m_sprite[ii].GetGameObject(), new Vector3(DRAW_SCALE, DRAW_SCALE, DRAW_SCALE));
			}
		}
		
		// Active was switched on just above, so this call passes SetActive's unchanged-state
		// check, hides the sprites and leaves Active off.
		SetActive( false, false, false);
		SetState( (int)eState.Wait);
	}
	/**
	 * 描画有無
	 **/
	private bool HasDraw()
	{
		return m_flag.Check( (int)eFlag.HasDraw);
	}
	/**
	 * 調理種類を設定する
	 **/
	public void SetCookingType( AppBattleRackPoint.eCookingType cook_type)
	{
		// The cooking type is not read; the only effect is clearing Invalid, so a guide disabled
		// by SetInvalid counts as valid again.
		m_flag.Off( (int)eFlag.Invalid);
	}
	/**
	 * 成功を設定する
	 **/
	public void SetSuccess()
	{
		SetState( (int)eState.Action);
	}
	/**
	 * パラメータ初期化
	 **/
	protected override void ParamInitialize()
	{
		m_rno1 = 0;
		m_fro1 = 0.0f;
	}
	/**
	 * ステート初期化
	 **/
	protected override void StateInitialize()
	{
		base.StateInitialize();
	}
	/**
	 * 登録解除
	 **/
	public void UnRegist()
	{
		aeObjectTaskManager.GetInstance().UnRegist( base.GetTaskId());
	}
	/**
	 * 破棄
	 **/
	public override void Dispose()
	{
		base.Dispose();
		
		if( m_animation != null)
		{
			m_animation.Dispose();
			m_animation = null;
		}
		if( m_sprite != null)
		{
			for(int ii = 0; ii < m_sprite.Length; ii++)
			{
				if(  m_sprite[ii] != null)
				{
					m_sprite[ii].Dispose();
					m_sprite[ii] = null;
				}
			}
			m_sprite = null;
		}
		if( m_flag != null)
		{
			m_flag.Clear();
			m_flag = null;
		}
		
	}
	/**
	 * 座標設定
	 **/
	public void SetPosition(Vector3 pos)
	{
		m_position = pos;
		if( m_sprite != null)
		{
			for(int ii = 0; ii < m_sprite.Length; ii++)
			{
				m_sprite[ii].SetLocalPosition( pos);
			}
		}
	}
	/**
	 * 動作中か
	 **/
	public bool IsActive()
	{
		return m_flag.Check( (int)eFlag.Active);
	}
	/**
	 * 動作状態を設定する
	 **/
	public void SetActive(bool bActive, bool bOnlyBG=false, bool bFirstAppear = false)
	{
		// Repeating the current active state is ignored, except when bFirstAppear is set, which
		// forces the sprites and the FirstAppear state to be applied again.
		if( !bFirstAppear && m_flag.Check( (int)eFlag.Active) == bActive)
		{
			return;
		}
		if( m_sprite != null)
		{
			for(int ii = 0; ii < m_sprite.Length; ii++)
			{
				// With bOnlyBG only the Back sprite is toggled; any other sprite keeps its current
				// visibility.
				if( bOnlyBG && ii != (int)eImage.Back)
				{
					continue;
				}
				m_sprite[ii].SetActive( bActive);
			}
		}
		
		// Only activation changes state; deactivating leaves the state machine where it was.
		if( bActive)
		{
			SetState( bFirstAppear ? (int)eState.FirstAppear : (int)eState.Appear);
		}
		m_flag.Set( (int)eFlag.Active, bActive);
	}
	/**
	 * ガイドを無効化されてるか
	 **/
	public bool IsInvalid()
	{
		return m_flag.Check( (int)eFlag.Invalid);
	}
	/**
	 * 初期状態で無効化する
	 **/
	public void SetInvalid()
	{
		m_flag.On( (int)eFlag.Invalid);
		
		SetActive(false, false, false);
	}
	/**
	 * 待機中か
	 **/
	public bool IsIdling()
	{
		return (m_state == eState.Idling);
	}
	/**
	 * デルタタイムを取得
	 **/
	private float GetDeltaTime()
	{
		return aeSpeedRate.GetDeltaTime( aeSpeedRate.eType.System);
	}
	/**
	 * 座標を取得
	 **/
	public Vector3 GetPosition()
	{
		return m_position;
	}
	
	/**
	 * 実行一時停止前の大道具初期化処理
	 *
	 * ゲームオブジェクトの破棄設定や透明度設定、初期チャンネル設定など
	 * 実行一時停止前の大道具初期化操作以外は行わないこと
	 **/
	public override void PauseInitializeProcess()
	{
		base.PauseInitializeProcess();
		
		// Only an animation still playing is paused, and PauseTerminateProcess restarts it only if
		// it is paused, so the two calls pair up.
		if( m_animation != null && m_animation.IsPlayEnd() == false)
		{
			m_animation.Pause();
		}
	}
	/**
	 * 実行一時停止後の大道具初期化処理
	 *
	 * ゲームオブジェクトの破棄設定や透明度設定、初期チャンネル設定など
	 * 実行一時停止前の大道具初期化操作以外は行わないこと
	 **/
	public override void PauseTerminateProcess()
	{
		base.PauseTerminateProcess();
		
		if( m_animation != null && m_animation.IsPause() == true)
		{
			m_animation.ReStart();
		}
	}
	
	/**
	 * 実行
	 **/
	public override void Execution()
	{
		base.Execution();
		
		if( IsActive() == false)
		{
			return;
		}
		if( m_animation != null)
		{
			m_animation.Execution();
		}
	}
	/**
	 * 関数テーブル設定
	 **/
	override protected void SetFunc(int state)
	{
		StateFunc func = null;
		switch(state)
		{
		case (int)eState.Wait:			func = StateWait;			break;
		case (int)eState.Appear:		func = StateAppear;			break;
		// Idling has no handler, so m_func is null and the state holds until SetActive or
		// SetSuccess changes it.
		case (int)eState.Idling:		break;
		case (int)eState.Action:		func = StateAction;			break;
		case (int)eState.FirstAppear:   func = StateFirstAppear; 	break;
		}
		
		m_state = (eState)state;
		m_func = func;
	}
	
	/**
	 * 待機
	 **/
	protected virtual void StateWait(eStateMsg msg)
	{
		switch(msg)
		{
		case eStateMsg.Initialize:	break;
		case eStateMsg.Execution:	break;
		}
	}
	/**
	 * 出現
	 **/
	protected virtual void StateAppear(eStateMsg msg)
	{
		switch(msg)
		{
		case eStateMsg.Initialize:
			break;
		case eStateMsg.Execution:
			if( m_animation == null || m_animation.IsPlayEnd() == true)
			{
				SetState( (int)eState.Idling);
			}
			break;
		}
	}
	/**
	 * 初回出現
	 **/
	protected virtual void StateFirstAppear(eStateMsg msg)
	{
		switch(msg)
		{
		case eStateMsg.Initialize:
			break;
		case eStateMsg.Execution:
			// FirstAppear hands over to Appear rather than to Idling, so a first appearance passes
			// through both states before idling; m_rno1 is zeroed by ParamInitialize.
			if( m_rno1 == 0)
			{
				if( m_animation == null || m_animation.IsPlayEnd() == true)
				{
					SetState( (int)eState.Appear);
				}
			}
			break;
		}
	}
	/**
	 * 行動
	 **/
	protected virtual void StateAction(eStateMsg msg)
	{
		switch(msg)
		{
		case eStateMsg.Initialize:
			break;
		case eStateMsg.Execution:
			if( m_animation == null || m_animation.IsPlayEnd() == true)
			{
				SetState( (int)eState.Idling);
			}
			break;
		}
	}
}
