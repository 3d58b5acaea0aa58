/*
 * Animated number display built from digit sprites and registered as a task; its Execution counts
 * the shown value from the previous value to the target over a set time. Create must run first to
 * wrap the given objects. SetVal or AddScore then set the target, either immediately or animated,
 * and Skip jumps straight to it. SetSprite draws the value with index 0 as the rightmost digit,
 * optionally with commas, or draws random digits in random mode, and plays a gain sound while the
 * shown value differs from the target.
 */
using UnityEngine;

/// <summary>
/// スコア管理.
/// </summary>
public class AppBattleScore : aeObjectTask
{
	protected aeNGUISprite[]	m_sprites;				// スプライト.

	protected int				m_current_score;		// 現在のスコア.
	protected int				m_before_score;			// 前のスコア.
	protected int				m_after_score;			// 後のスコア.

	protected float				m_timer;
	protected float				m_time_max;
	protected bool				m_use_comma;

	protected string			m_sprite_name;			// スプライト名.

	protected aeSpeedRate.eType	m_speed_type;			// 速度.
	/// <summary>
	/// Stays false until the end of the first Create, so the initial draw there makes no sound.
	/// </summary>
	protected bool				m_se_play;				// SE.
	protected bool				m_random_draw;			// ランダム表示モード.

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public AppBattleScore()
	{
		aeObjectTaskManager.GetInstance().RegistTask( this, 1000, false,"score" );

		m_speed_type = aeSpeedRate.eType.NORMAL;
	}

	public void UnRegist()
	{
		aeObjectTaskManager.GetInstance().UnRegist( this.GetTaskId() );
	}

	/// <summary>
	/// 生成.
	/// </summary>
	/// <param name="objs"> 表示領域のオブジェクト. </param>
	/// <param name="time"> 全体にかかる時間. </param>
	/// <param name="use_comma"> カンマを挿入するかどうか. </param>
	/// <param name="sprite_name"> スプライト名. </param>
	/// <param name="spped_type"> 経過時間を更新する速度タイプ. </param>
	public virtual void Create( GameObject [] objs, float time, bool use_comma, string sprite_name, aeSpeedRate.eType spped_type )
	{
		// スプライトの生成.
		m_sprites = new aeNGUISprite[objs.Length];
		for( int i = 0; i < objs.Length; ++ i )
		{
			m_sprites[i] = new aeNGUISprite();
			m_sprites[i].Create( objs[i] );
		}

		m_random_draw	= false;
		// All values start at 0, so the first SetSprite finds a one-digit value and shows only
		// sprite 0.
		m_current_score = m_before_score = m_after_score = 0;
		m_time_max		= time;
		m_use_comma		= use_comma;
		m_sprite_name	= sprite_name;
		m_speed_type	= spped_type;
		this.SetSprite();
		m_se_play = true;
	}


	/// <summary>
	/// 破棄.
	/// </summary>
	public override void Dispose()
	{
		base.Dispose();

		if( m_sprites != null )
		{
			for( int i = 0; i < m_sprites.Length; ++i )
			{
				m_sprites[i].Dispose();
				m_sprites[i] = null;
			}

			m_sprites = null;
		}
	}


	/// <summary>
	/// ランダム表示モードのON/OFF
	/// </summary>
	/// <param name="bRandom"> 表示モード. </param>
	public void SetRandomMode( bool bRandom )
	{
		m_random_draw = bRandom;
	}


	/// <summary>
	/// 後のスコアを取得する.
	/// </summary>
	public int GetVal()
	{
		return m_after_score;
	}


	/// <summary>
	/// 値を設定する.
	/// </summary>
	public virtual void SetVal( int val )
	{
		this.SetVal( val, true );
	}

	/// <summary>
	/// 値を設定する.
	/// </summary>
	protected void SetVal( int val, bool immediate )
	{
		// The animation starts from whatever is shown now, so a new target set mid-count continues
		// from the current value.
		m_before_score	= m_current_score;
		m_after_score	= val;
		m_timer			= 0.0f;

		if( immediate )
		{
			m_current_score = m_before_score = m_after_score = val;
			m_timer			= m_time_max;
			this.SetSprite();
		}
	}

	/// <summary>
	/// スコアを加算する.
	/// </summary>
	/// <param name="val"> 値. </param>
	public void AddScore( int val, bool immediate )
	{
		// Adds to the target rather than to the shown value; for example, while counting from 200
		// toward 500, AddScore(100) aims at 600.
		val += m_after_score;
		this.SetVal( val, immediate );
	}


	/// <summary>
	/// 即時反映.
	/// </summary>
	public void Skip()
	{
		this.SetVal( m_after_score, true );
	}


	/// <summary>
	/// 再生中かどうか.
	/// </summary>
	public bool IsPlaying()
	{
		return m_current_score != m_after_score;
	}


	/// <summary>
	/// 更新処理.
	/// </summary>
	public override void Execution()
	{
		base.Execution();
		// Once finished there is no counting, but random mode still redraws every frame.
		if ( m_timer >= m_time_max && m_current_score == m_after_score )
		{
			if( m_random_draw )
			{
				this.SetSprite();
			}
			return;
		}

		m_timer += aeSpeedRate.GetDeltaTime( m_speed_type );
		// Mathf.Lerp clamps, so once the timer passes m_time_max the value lands on the target;
		// for example, from 200 to 500 over 1 s it shows 350 at 0.5 s. The int cast truncates
		// intermediate values.
		if ( m_before_score > m_after_score )
		{
			m_current_score = (int)Mathf.Lerp( (float)m_after_score , (float)m_before_score, 1.0f - ( m_timer / m_time_max ) );
		}
		else
		{
			m_current_score = (int)Mathf.Lerp( (float)m_before_score , (float)m_after_score, m_timer / m_time_max );
		}
		this.SetSprite();

	}
	/// <summary>
	/// スプライト更新処理.
	/// </summary>
	protected void SetSprite()
	{
		if( m_random_draw )
		{
			int num = 0;
			for( int i = 0; i < m_sprites.Length; i++ )
			{
				if( !m_sprites[i].GetActive() )
				{
					m_sprites[i].SetActive(true);
				}
				// Every sprite is shown with a random digit, and the last one is limited to 1 to 9
				// so the leftmost digit is never 0.
				if( i < m_sprites.Length - 1 )
				{
					num = Random.Range( 0, 10 );
				}
				else
				{
					num = Random.Range( 1, 10 );
				}
				m_sprites[i].SetSpriteName( m_sprite_name + num.ToString() );
			}
		}
		else
		{
			// place counts the digits of the unclipped value, while the drawn digits come from the
			// value clipped to the sprite count.
			int place = m_current_score.ToString().Length;
			int limit = AppModuleScoreHelper.ClipScore( m_current_score, m_sprites.Length );

			string score = limit.ToString();

			int place_n = 0;//スプライト表示位置最大値 カンマは含めない
			int c_count = 0;//カンマの出現位置判定用

			for( int i = 0; i < m_sprites.Length; i++ )
			{
				if( place > place_n )
				{
					//カンマ出現を制御
					if( m_use_comma )
					{

						// c_count cycles through three digits and then a comma, so 1234567 on nine
						// sprites reads 7, 6, 5, comma, 4, 3, 2, comma, 1 from index 0 leftward.
						// place_n counts only digits, so no slot is drawn after the last digit.
						if( ( c_count & 3 ) != 3 )
						{
							m_sprites[i].SetSpriteName( m_sprite_name + score.Substring( score.Length - place_n - 1, 1 ) );
							c_count++;
							place_n++;
						}
						else//カンマ
						{
							m_sprites[i].SetSpriteName( m_sprite_name + "c" );
							//これでカンマがスコアの右端に表示されなくなる
							c_count = 0;
						}
					}
					else
					{
						// Without commas, sprite i shows the i-th digit from the right.
						m_sprites[i].SetSpriteName( m_sprite_name + score.Substring( score.Length - i - 1, 1 ) );
						place_n++;
					}

					m_sprites[i].SetActive( true );
				}
				else
				{
					// Slots beyond the value's digits are hidden.
					m_sprites[i].SetActive( false );
				}
			}
		}

		//スコア変わった時にSE再生
		if ( m_se_play && m_current_score != m_after_score )
		{
			// SetSprite runs every frame while counting, so the sound plays each frame until the
			// value reaches the target.
			aeSoundManager.GetSE().Play( aeSoundFileName.eList.SeGain );
		}
	}
}
