/*
 * Shows a combo bonus animation on demand. While idle, the object sits at the off-screen position.
 * SetupData moves it to the rack origin and replays the "ComboBonus" clip, and Update advances
 * that clip each frame until it ends, then parks the object off screen again. IsUsed reports
 * whether it is in that playing state.
 */
using UnityEngine;
using aeAnimationEngine;

//コンボボーナス文字
public class AppBattleComboBonusComponent : aeMonoBehaviourBase
{
	//コンボボーナスのアニメーター名
	const string ANIMATOR_COMBO_BONUS = "ComboBonus";
	
	[SerializeField]
	private GameObject SUCCESS = null;
	private ae2DAnimationComponent m_success_animation = null;

	private ae2DAnimatorComponent m_animator = null;
	private int m_combo_count;
	private bool m_bDeacvite;

	private void Awake( )
	{
		m_animator = GetComponentObject< ae2DAnimatorComponent >();
		// IsNextCombo reads this animation; if SUCCESS has none, IsNextCombo returns false.
		m_success_animation = aeGameObject.GetComponent<ae2DAnimationComponent>( SUCCESS );

		SetDeactive( );
	}

	public override void OnDestroy( )
	{
		base.OnDestroy( );
		if( m_animator != null )
		{
			m_animator.OnDestroy( );
			m_animator = null;
		}
	}
	// 開始前の設定
	private void SetDeactive( )
	{
		transform.localPosition = AppBattleRackPhrase.OFF_SCREEN_POS;
		m_bDeacvite = true;
	}

	// 前の設定
	public void Setup( )
	{
		// The object is reparented under the rack object before it is parked off screen.
		aeGameObject.AddChild( AppBattleObject.GetRackObject( ), gameObject );
		SetLocalScale( Vector3.one );
		SetDeactive( );
	}

	//データ代入
	public void SetupData( AppBattleUnit unit, int combo_count )
	{
		m_combo_count = combo_count;

		transform.localPosition = Vector3.zero;
		m_bDeacvite = false;
		if( m_animator != null )
		{
			m_animator.RePlay( ANIMATOR_COMBO_BONUS, false );
		}
	}


	//表示状態変更
	public void SetActiveComponent( bool bActive )
	{
		aeGameObject.SetActive( gameObject, bActive );
	}

	// 使われていますか
	public bool IsUsed( )
	{
		return !m_bDeacvite;
	}

	// 次のコンボの再生指示が出ている
	public bool IsNextCombo( )
	{
		bool is_force_return = false;
		if( m_success_animation != null )
		{
			is_force_return = m_success_animation.IsFlagOn( 0 );//NextComboFlag
		}

		return is_force_return;
	}

	// Update is called once per frame
	void Update( )
	{
		if( m_bDeacvite )
		{
			return;
		}

		// Checking IsPlayEnd again after advancing parks the object on the same frame the clip
		// finishes.
		if( m_animator != null && !m_animator.IsPlayEnd( ) )
		{
			AppBattleObject.ExecuteAnimator( m_animator );
			if( m_animator.IsPlayEnd( ) )
			{
				SetDeactive();
			}
		}
	}
}
