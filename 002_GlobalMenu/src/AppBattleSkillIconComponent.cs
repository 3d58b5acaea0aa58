/*
 * Shows battle skill icons from a fixed pool of sprites, where each eIconType holds at most one
 * slot, and pulses an icon's scale when its skill takes effect. Awake wraps every sprite in a
 * SkillIcon and fills a stack of free slots. RegistSkillIcon pops a slot, sets its sprite name and
 * starts its pulse. UnregistSkillIcon and ClearRegistList hide slots and push them back onto the
 * stack. Update steps each registered icon's pulse every frame, so registering or affecting an
 * icon only sets state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AppBattleSkillIconComponent : aeMonoBehaviourBase
{
	public enum eIconType
	{
		None = 0,
		AtkUp, // 攻撃UP。
		TensionUp, //気持ち上昇UP。
		PointUp, // ポイントUP。
		TensionGuard,  // 気持ちゲージ守備力UP。
		UnitExpUP, // 配置キャラExpアップ。
		PlayerExpUP, // プレイヤーExpアップ。
	};

	/// <summary>
	/// Pairs one pool sprite with the icon type it shows and a spring value that drives its pulse;
	/// m_rno is the pulse step, where 0 is idle, 16 starts a pulse and 17 runs it.
	/// </summary>
	class SkillIcon : aeBase
	{
		eIconType m_type;
		aeNGUISpriteExtend m_sprite;

		int m_rno;
		float m_timer;

		Transform m_transform;

		AppModuleValueCalcSpring	m_calc_spring;
		
		public SkillIcon()
		{
			m_calc_spring = new AppModuleValueCalcSpring();
		}
		
		public override void Dispose()
		{
			base.Dispose();

			if( m_calc_spring != null )
			{
				m_calc_spring = null;
			}
		}

		public aeNGUISpriteExtend GetSprite()
		{
			return m_sprite;
		}

		public eIconType GetIconType()
		{
			return m_type;
		}

		public void SetSprite( aeNGUISpriteExtend sprite )
		{
			m_sprite = sprite;
		}

		public void SetIconType( eIconType type )
		{
			m_type = type;
		}

		/// <summary>
		/// Caches the sprite's transform on first use, so SetSprite must have been called before
		/// any pulse runs.
		/// </summary>
		Transform GetSpriteTrasform()
		{
			if( m_transform == null )
			{
				m_transform = m_sprite.transform;
			}
			return m_transform ;
		}

		/// <summary>
		/// Setting step 16 makes the next Execution reset the spring, so calling this again in the
		/// middle of a pulse starts the pulse over.
		/// </summary>
		public void SetAffect()
		{
			m_rno = 16;
		}
		
		public void Execution()
		{
			switch( m_rno )
			{
				// Resets the spring on the BATTLE speed rate, then moves to the running step,
				// which takes effect on the following frame.
				case 0+16:
					m_calc_spring.Reset( 0.13f, 0.35f, aeSpeedRate.eType.BATTLE );
					m_rno = (0+16+1);
					break;
				case 1+16:
						m_calc_spring.Execution();

						Vector3 temp = Vector3.one;
						
						float c = 0.0f;
						// When the spring completes, the scale is set back to exactly 1 and the
						// icon goes idle; otherwise x and y are 1 plus half the spring rate, so a
						// rate of 0.4 gives 1.2.
						if( m_calc_spring.IsComplete() )
						{
							m_rno = 0;
						}
						else
						{
							c = m_calc_spring.GetRate() * 0.5f;
						}
						
						temp.x = 1.0f+c;
						temp.y = temp.x;
						
						GetSpriteTrasform().localScale = temp;
					break;
			}
		}
	};
	
	
	const string	ANIMATOR_APPEAR	= "Appear";


	[SerializeField]
	aeNGUISpriteExtend[] SKILL_ICON_SPRITE;

	Stack<SkillIcon> m_usage_icon;
	List<SkillIcon> m_regist_list ;

	SkillIcon[] m_skill_icons;

	Vector3[]	m_init_position ;

	aeAnimationEngine.ae2DAnimatorComponent m_animator;

	AppBattleUnitController		m_unit_ctrl;

	void Awake()
	{
		m_animator		= null ;
		// Every container is sized to the number of inspector sprites, which caps how many
		// different icons can be shown at once.
		m_regist_list	= new List<SkillIcon>(SKILL_ICON_SPRITE.Length);
		m_usage_icon	= new Stack<SkillIcon>(SKILL_ICON_SPRITE.Length);
		
		m_init_position = new Vector3[SKILL_ICON_SPRITE.Length];
		m_skill_icons	= new SkillIcon[SKILL_ICON_SPRITE.Length];
		
		for( int i =0; i<m_init_position.Length;i++ )
		{
			ref Vector3 v = ref m_init_position[i];
			
			v = SKILL_ICON_SPRITE[i].transform.localPosition;
			
			m_skill_icons[i] = new SkillIcon();
			m_skill_icons[i].SetSprite( SKILL_ICON_SPRITE[i] );
		}

		// Hides every sprite and fills the free stack, so the component starts with no icons
		// shown.
		ClearRegistList();
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy ();

		if(m_animator != null) {
			m_animator.OnDestroy();
			m_animator = null;
		}

		if( m_init_position != null ) {
			m_init_position = null;
		}
		
		if( m_regist_list != null ) {
			m_regist_list.Clear();
			m_regist_list = null;
		}
		
		if( m_usage_icon != null ) {
			m_usage_icon.Clear();
			m_usage_icon=null;
		}

		if( m_skill_icons != null ) {
			for( int i=0;i<m_skill_icons.Length;i++ ) {
				m_skill_icons[i].Dispose();
				m_skill_icons[i]=null;
			}
			m_skill_icons=null;
		}
	}
	
	void ClearRegistList()
	{
		if( m_regist_list == null )
		{
			return;
		}

		m_usage_icon.Clear();
		m_regist_list.Clear();
		
		// 全部のアイコンを非アクティブにする。
		for( int i=0; i<SKILL_ICON_SPRITE.Length;i++ )
		{
			aeGameObject.SetActive( SKILL_ICON_SPRITE[i].gameObject , false );
		}
		
		// スキルアイコンを、利用可能な状態にする。
		for( int i=m_init_position.Length-1;i>=0;i-- )
		{
			// Pushing from the last index down leaves index 0 on top, so slots are handed out in
			// inspector order; with three sprites, Pop yields 0, then 1, then 2.
			m_usage_icon.Push( m_skill_icons[i] );
		}
	}

	public void SetupData( AppBattleUnitController unit_ctrl )
	{
		if (unit_ctrl != null) {
			m_unit_ctrl = unit_ctrl;
			if (m_unit_ctrl != null) {
			}
		}
	}

	public void DeleteAllIcon()
	{
		ClearRegistList();
	}

	/// <summary>
	/// Hides the slot for the given type and returns it to the free stack; the result is false when
	/// the type is not registered or the lists have been dropped.
	/// </summary>
	bool UnregistSkillIcon( eIconType type )
	{
		bool bUnregist = false;
		
		if( m_regist_list == null )
		{
			return bUnregist;
		}
		
		for( int i= m_regist_list.Count-1; i>=0; --i )
		{
			if( m_regist_list[i].GetIconType() == type )
			{
				aeGameObject.SetActive( m_regist_list[i].GetSprite().gameObject, false );
				
				m_usage_icon.Push( m_regist_list[i] );
				
				m_regist_list.RemoveAt(i);
				
				bUnregist = true;
				
				break;
				
			}
		}

		return bUnregist;
	}
	
	public bool RegistSkillIcon( eIconType type )
	{
		if( type == eIconType.None )
		{
			return false;
		}

		if( !aeGameObject.IsActive(this.gameObject) )
		{
			// 非アクティブだったら、アクティブにする。
			SetActiveComponent(true);
		}

		// A type that is already shown keeps its slot, and no new pulse starts here;
		// AffectSkillIcon does that.
		foreach( SkillIcon si in m_regist_list )
		{
			if( si.GetIconType() == type )
			{
				// 登録済み。
				return true;
			}
		}
		
		bool bRegist = false;
		
		// When every slot is in use, the request is dropped and nothing new is shown.
		if( m_usage_icon.Count > 0 )
		{
			SkillIcon si = m_usage_icon.Pop();
			
			if( si != null )
			{
				si.SetIconType( type );
				
				string icon = string.Empty;
				switch( type )
				{
					case eIconType.AtkUp: icon = "uic_s001"; break;
					// UnitExpUP and PlayerExpUP share one sprite.
					case eIconType.UnitExpUP:
					case eIconType.PlayerExpUP: icon = "uic_s003"; break;
					case eIconType.TensionGuard: icon = "uic_s006"; break;
					case eIconType.TensionUp: icon = "uic_s004"; break;
					case eIconType.PointUp: icon = "uic_s005"; break;
				}
				if( ! string.IsNullOrEmpty( icon ) )
				{
					// スプライトを設定
					si.GetSprite().spriteName =  icon;
				}
				
				aeGameObject.SetActive( si.GetSprite().gameObject, true );
				
				// 発動エフェクト。
				si.SetAffect();
				
				m_regist_list.Add(si);
			}
		}
		
		return bRegist;
	}
	
	/// <summary>
	/// Restarts the pulse of the registered icon of this type; an unregistered type does nothing.
	/// </summary>
	public void AffectSkillIcon( eIconType type )
	{
		if( m_regist_list == null )
		{
			return;
		}
		 
		foreach (SkillIcon si in m_regist_list) {
			if (si.GetIconType() == type) {
				si.SetAffect ();
				break;	
			}
		}		
	}

	public void SetActiveComponent( bool bActive )
	{
		aeGameObject.SetActive( base.GetGameObject(), bActive );	
	}

	public void PlayAppear()
	{
		if( m_animator != null )
		{
			m_animator.Play( ANIMATOR_APPEAR , false );
		}
	}

	/// <summary>
	/// Reports true when no animator is set; otherwise it is true until the Appear animation ends.
	/// </summary>
	public bool IsPlaying()
	{
		bool ret = true;
		if( m_animator != null )
		{
			ret = ! m_animator.IsPlayEnd();
		}
		return ret;
	}

	void Update()
	{
	
		if( IsPlaying() && m_animator != null )
		{
			m_animator.Execution();
		}

		if( m_regist_list.Count > 0 ) // スキル発動してたら。
		{
			for (int i = 0; i < m_regist_list.Count; i++) {
				m_regist_list [i].Execution ();
			}
		}
	}
}
