/*
 * Shows a floating "+score" popup built from digit sprites that rises and fades over TIME_MAX
 * seconds and then passes the score to the player score controller. CreateObjectBefore can build
 * the parent and the default sprite set ahead of time and park them off screen. Create lays out
 * the digits right to left from index 0, adds a plus sprite after them and starts play. Execution
 * must then be called each frame until IsPlaying turns false. The digit spacing is static, so
 * every instance shares it; it is measured once from the first two player score digit objects.
 */
using UnityEngine;


public class AppBattleGetScore : aeBase
{
	/// <summary>
	/// Anchor for the rise animation. Create replaces it with the caller's centred position, and
	/// Execution moves the parent from m_start_ofs above it to m_move above it.
	/// </summary>
	private Vector3			m_start_position	= new Vector3( 480.0f, -360.0f - 48.0f, 0.0f );
	/// <summary>
	/// Position reached at the end of the animation, relative to the anchor. The constructor scales
	/// it by the screen-to-default size ratio; for example, a screen 1.5 times the default height
	/// turns +130 into +195.
	/// </summary>
	private Vector3			m_move				= new Vector3( 0, +130, 0.0f );
	private Vector3			m_start_ofs			= new Vector3( 0, +90, 0.0f );
	/// <summary>
	/// Before this time the movement factor is negative and Vector3.Lerp clamps it to 0, so the
	/// popup holds at its starting offset.
	/// </summary>
	private const float		MOVE_START_TIME		= 0.15f;
	/// <summary>
	/// Likewise, the fade angle stays at 90 until this time, because Mathf.Lerp clamps the factor
	/// to 0.
	/// </summary>
	private const float		ALPHA_START_TIME	= 0.12f;

	/// <summary>
	/// Total lifetime in seconds; reaching it ends play and commits the score.
	/// </summary>
	private const float		TIME_MAX			= 0.7f;
	/// <summary>
	/// Digit cap passed to ClipScore and the default sprite count; the plus sign can need one
	/// sprite beyond it.
	/// </summary>
	private const int		MAX_DIGITS			= 7;

	private GameObject		m_parent			= null;
	private Transform		m_parent_transform	= null;
	
	private aeList<aeNGUISprite>
							m_sprites			= null;

	private int				m_score				= 0;
	private float			m_timer				= 0.0f;
	/// <summary>
	/// Horizontal distance between digit slots. It is static, so it is measured once for all
	/// instances; 0 means it has not been measured yet.
	/// </summary>
	private static int		m_desc_width		= 0;
	private bool			m_playing			= false;


	/// <summary>
	/// Scales the rise to the current screen size and shifts the start down by the screen
	/// adjustment.
	/// </summary>
	public AppBattleGetScore()
	{
		m_move.x *= aeViewPort.GetScreenWidth() / aeViewPort.GetDefaultScreenWidth();
		m_move.y *= aeViewPort.GetScreenHeight() / aeViewPort.GetDefaultScreenHeight();

		m_start_position.y -= aeViewPort.GetScreenAdjust().y;
	}

	/// <summary>
	/// 終了処理.
	/// </summary>
	public override void Dispose()
	{  
		base.Dispose();

		// Sprites are disposed before the parent they hang under is deleted.
		if ( m_sprites != null )
		{
			for ( int i = 0; i < m_sprites.GetCount(); ++ i )
			{
				m_sprites[i].Dispose();
				m_sprites[i] = null;
			}
			m_sprites = null;
		}

		if ( m_parent != null )
		{
			// 親を削除、子は削除を掛けた順に連鎖的に削除されている.
			aeGameObject.Delete( m_parent );
			m_parent = null;
		}
		m_parent_transform = null;
	}


	/// <summary>
	/// アクティブ状態操作.
	/// </summary>
	private void SetActiveParent( bool bActive )
	{
		if( m_parent_transform == null )
		{
			return;
		}

		// Only hiding does anything: the parent is parked at the off-screen position, while true
		// leaves placement to Create.
		if( bActive == false )
		{
			m_parent_transform.localPosition = AppBattleRackPhrase.OFF_SCREEN_POS;
		}
	}


	/// <summary>
	/// アクティブ状態操作.
	/// </summary>
	private void SetActiveSprite( aeNGUISprite sprite, int index, bool bActive )
	{
		if( sprite == null )
		{
			return;
		}

		// Inactive digits are parked off screen rather than disabled, and active ones return to
		// their slot; for example, index 3 with a spacing of 40 sits at x = -120.
		Vector3 pos = AppBattleRackPhrase.OFF_SCREEN_POS;
		if( bActive == true )
		{
			pos = new Vector3( -m_desc_width * index, 0.0f, 0.0f );
		}

		sprite.SetLocalPosition( pos );
	}

	/// <summary>
	/// 余分に生成する.
	/// </summary>
	public void CreateObjectBefore()
	{
		// Builds the default MAX_DIGITS sprites, turns them and the parent on, then parks the
		// parent off screen so a later Create only needs to reposition them.
		this.CreateObject();
		for( int i = 0; i < m_sprites.GetCount(); ++i )
		{
			m_sprites[i].SetActive( true );
		}
		aeGameObject.SetActive( m_parent, true );
		this.SetActiveParent( false );
		m_playing = false;
	}


	/// <summary>
	/// オブジェクトを生成する.
	/// </summary>
	private void CreateObject( int need_count = -1 )
	{
		// 親、初回のみ.
		if( m_parent == null )
		{
			m_parent = aeGameObject.Create( "parent" );
			// The parent hangs under the rack object, so all digit sprites move with it.
			aeGameObject.AddChild( AppBattleObject.GetRackObject(), m_parent );
			aeGameObject.SetLocalScale( m_parent, Vector3.one );
			m_parent_transform = m_parent.transform;
		}

		// 桁数、初回のみ.
		if( m_desc_width <= 0 )
		{
			Vector3	base0 = AppBattleObject.GetPlayerScoreObjects()[0].transform.localPosition;
			// Spacing is the absolute x distance between the first two player score digits,
			// truncated to int; for example, x = 0 and x = -40.5 give 40.
			m_desc_width = (int)Mathf.Abs( base0.x - AppBattleObject.GetPlayerScoreObjects()[1].transform.localPosition.x );
		}

		// 静的な生成物、初回のみ.
		if( m_sprites == null )
		{
			m_sprites = new aeList<aeNGUISprite>(32);
			aeNGUISpriteExtend desc0 = aeGameObject.GetComponent<aeNGUISpriteExtend>( AppBattleObject.GetPlayerScoreObjects()[0] );
			// need_count matters only on the first build; later calls find the list already made
			// and leave growth to Create. A negative value means MAX_DIGITS, and larger requests
			// are capped at it.
			int need_loop = (need_count >= 0) ? need_count : MAX_DIGITS;
			if( need_loop > MAX_DIGITS )
			{
				need_loop = MAX_DIGITS;
			}
			// 桁数.
			for( int i = 0; i < need_loop; ++i )
			{
				aeNGUISprite sprite = this.CreateSprite( desc0 );
				m_sprites.Add( sprite );
			}
		}
	}

	private aeNGUISprite CreateSprite( aeNGUISpriteExtend desc )
	{
		// スコア 数字.
		aeNGUISprite sprite_i = new aeNGUISprite();
		sprite_i.Create( "score" );
		aeGameObject.AddChild( m_parent, sprite_i.GetGameObject() );
		sprite_i.SetDepth( 510 );
		sprite_i.SetAtlas( desc.atlas );
		sprite_i.SetDimensions( desc.width, desc.height );
		// Placed at the slot of the index it is about to receive, since the caller adds it after
		// this returns; it must be added before the next one is created.
		sprite_i.SetLocalPosition( new Vector3(-m_desc_width * m_sprites.GetCount(), 0.0f, 0.0f ) );
		sprite_i.SetLocalScale( Vector3.one );
		return sprite_i;
	}
	

	/// <summary>
	/// 作成して再生開始
	/// </summary>
	/// <param name="pos"></param>
	public void Create( int score, float element_bonus, Vector3 pos )
	{
		int clip_score = AppModuleScoreHelper.ClipScore( score, MAX_DIGITS );
		string num_str = clip_score.ToString();

		// プラスのマークの為に、桁数を１足す.
		int length = num_str.Length + 1;
		this.CreateObject( length );

		// 生成されていない桁を消す.
		int clear_i;
		// Sprites left over from a longer earlier score are moved off screen.
		for( clear_i = length; clear_i < m_sprites.GetCount(); ++clear_i )
		{
			this.SetActiveSprite( m_sprites[clear_i], clear_i, false );
		}

		// 必要分の桁を追加する.
		if ( length > m_sprites.GetCount() )
		{
			// The list can be shorter than needed; for example, a 7 digit score needs 8 sprites
			// while CreateObjectBefore builds only 7.
			aeNGUISpriteExtend desc0 = aeGameObject.GetComponent<aeNGUISpriteExtend>( AppBattleObject.GetPlayerScoreObjects()[0] );	// 桁数は共通.
			while ( m_sprites.GetCount() < length )
			{
				aeNGUISprite sprite_i = this.CreateSprite( desc0 );
				m_sprites.Add( sprite_i );
			}
		}

		int i = 0;
		float x_width = 0.0f;

		Color element_color = Color.white;
		// The sign of the element bonus selects the tint: positive is red, negative is blue and
		// zero stays white.
		if ( element_bonus > 0.0f )
		{	// 有利.
			element_color = new Color( 253 / 255.0f, 25 / 255.0f, 25 / 255.0f );	//!< 有利時の色.
		}
		else if ( element_bonus < 0.0f )
		{	// 不利.
			element_color = new Color( 23 / 255.0f, 45 / 255.0f, 255 / 255.0f );
		}

		// スプライト設定.
		for ( i = 0; i < num_str.Length; ++i )
		{
			// Digits are read from the right, so index 0 is the ones digit at x = 0 and higher
			// indices go left; for 1234, sprite 0 gets 4 and sprite 3 gets 1.
			m_sprites[i].SetSpriteName( "uco_nor" + num_str.Substring( num_str.Length - i - 1, 1 ) );
			m_sprites[i].SetColor( element_color );
			m_sprites[i].SetColorA( 1.0f );
			this.SetActiveSprite( m_sprites[i], i, true );
			// x_width sums the scaled widths of the digits only, not the plus sign.
			x_width += m_sprites[i].GetDimensions().x * m_sprites[i].GetLocalScale().x;
		}
		// After the loop, i equals the digit count, so the plus sign takes the leftmost slot.
		m_sprites[i].SetSpriteName( "uco_norp" );
		m_sprites[i].SetColor( element_color );
		m_sprites[i].SetColorA( 1.0f );
		this.SetActiveSprite( m_sprites[i], i, true );

		// 親を移動.
		m_parent_transform.localPosition	= m_start_position;

		pos.x += x_width * 0.5f;	// 横幅の中心にする.

		// From here on, the animation is anchored at the centred position passed in.
		m_start_position					= pos;

		// 加算スコアキープ初期化.
		m_score								= score;
		// Resetting the timer and the playing flag lets the same instance be reused for the next
		// popup.
		m_timer								= 0.0f;
		m_playing							= true;
	}

	/// <summary>
	/// 更新処理.
	/// </summary>
	public void Execution()
	{
		// 実行.
		if ( m_playing == false )
		{
			return;
		}

		// 時間管理.
		m_timer += aeSpeedRate.GetDeltaTime( aeSpeedRate.eType.NORMAL );
		// At 0.7 s the held score is passed to the player score controller with false and the
		// popup is parked off screen; the sprites keep their last alpha until the next Create sets
		// it back to 1.
		if ( m_timer >= TIME_MAX )
		{
			// 終了.
			AppBattleObject.GetPlayerScoreController().AddScore( m_score, false );
			this.SetActiveParent( false );
			m_playing = false;
		}
		else
		{
			// 位置移動.
			m_parent_transform.localPosition = Vector3.Lerp( m_start_ofs + m_start_position, m_move + m_start_position, (m_timer - MOVE_START_TIME) / ( TIME_MAX - MOVE_START_TIME ) );

			// αフェード.
			float alpha = 1.0f;
			// The angle goes from 90 at ALPHA_START_TIME to 180 at TIME_MAX, so alpha follows the
			// sine from 1 down toward 0; halfway, at 0.41 s, the angle is 135.
			alpha = aeMath.Sin( Mathf.Lerp( 90.0f, 180.0f, (m_timer - ALPHA_START_TIME)/( TIME_MAX - ALPHA_START_TIME ) ) );
			for ( int i = 0; i < m_sprites.GetCount(); ++ i )
			{
				m_sprites[i].SetColorA( alpha );
			}
		}
	}


	/// <summary>
	/// 実行中かどうか.
	/// </summary>
	public bool IsPlaying()
	{
		return m_playing;
	}
}
