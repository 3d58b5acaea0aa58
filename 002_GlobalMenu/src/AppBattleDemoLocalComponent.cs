using UnityEngine;
using System.Collections.Generic;
using aeNGUI;
using aeUnityEngine;
using aeAnimationEngine;
using aeInput;

public class AppBattleDemoLocalComponent : aeMonoBehaviourBase {

	/*##########################################################################
	##	パブリック定数宣言
	##########################################################################*/
	public enum eMode {
		None,			//なし
		Camera2D,		//2Dカメラ
		Camera3D,		//3Dカメラ
	}


	/*##########################################################################
	##	プライベート定数宣言
	##########################################################################*/
	//スキップ
	private const float CURSOR_TIME = 0.95f;


	/*##########################################################################
	##	プロパティ宣言
	##########################################################################*/
	private AppBattleDemoComponent.Info[] m_data;						//情報
	private Dictionary<int,PlayData> m_play_data;						//再生情報
	private ae2DAnimatorComponent m_animator;							//アニメーター
	private aeNGUILabelExtend[] m_labels;								//ラベル

	private int m_play_index;											//再生番号
	private bool m_play_end;											//再生終了

	//スキップ
	private aeNGUISprite m_skip_sprite;									//ボタン
	private aeNGUILabel m_skip_label;									//ラベル
	private Vector3 m_cursor_position = new Vector3 (414f, -660f);		//座標
	private aeNGUISprite m_cursor_sprite;								//カーソル
	private aeNGUISprite m_next_sprite;									//次へ
	private float m_cursor_timer;										//カーソルタイマー

	private eMode m_mode		= eMode.None;							//モード
	private Camera m_camera;											//カメラ


	/*##########################################################################
	##	プライベートメソッド宣言
	##########################################################################*/
	/*
		再生情報クラス
	*/
	public class PlayData
	{
		public aeNGUILabelExtend obj;
		public float timer;
		public int page;
		public bool play_end;
	}


	/*##########################################################################
	##	パブリックメソッド宣言
	##########################################################################*/
	/*
		初期化
	*/
	public void Setup( eMode mode, aeList<UIAtlas> atlas_list ) {
		if( m_mode != eMode.None ) {
			return;
		}
		m_mode = mode;


		//アニメーター
		AppAnimatorComponent animator = GetComponent<AppAnimatorComponent>();
		animator.SetData( atlas_list );


		m_labels = aeGameObject.GetComponents<aeNGUILabelExtend>( GetGameObject() );
		//スキップ
		m_skip_sprite = new aeNGUISprite();
		m_skip_sprite.Create( "skip", "NGUI/UI/Common/ComButton", "9s_btn4", GetGameObject() );
		m_skip_sprite.SetSpriteType( UIBasicSprite.Type.Sliced );
		m_skip_sprite.SetDimensions( 339f, 132f );
		m_skip_sprite.SetAspectCorrectionUp();
		m_skip_sprite.SetAspectCorrectionRight();
		m_skip_sprite.SetLocalPosition( new Vector3( 360, -790 ) );
		m_skip_sprite.SetLocalScale( Vector3.one );
		m_skip_sprite.SetDepth( 400 );
		if( m_mode == eMode.Camera2D ) {
			m_skip_sprite.SetBoxCollider2D( Vector3.zero, new Vector3( 339, 132, 0 ) );
		} else {
			m_skip_sprite.SetBoxCollider( Vector3.zero, new Vector3( 339, 132, 0 ) );
		}

		m_skip_label = new aeNGUILabel();
		m_skip_label.Create( "skip_lbl", "NGUI/Font/Default", AppLocalize.GetInstance().GetMsg( 3323 ), GetGameObject() );
		m_skip_label.SetDimensions( m_skip_label.GetPrintSize() );
		m_skip_label.SetLocalPosition( new Vector3( 360, -795 ) );
		m_skip_label.SetFontSize( 42 );
		m_skip_label.SetLocalScale( Vector3.one );
		m_skip_label.SetDepth( 401 );

		//カーソル
		m_cursor_sprite = new aeNGUISprite();
		m_cursor_sprite.Create( "cursor", "NGUI/UI/Common/ComButton1", "uic_dene", GetGameObject() );
		m_cursor_sprite.SetDimensions( 1f );
		m_cursor_sprite.SetAspectCorrectionRight();
		m_cursor_sprite.SetLocalPosition( m_cursor_position );
		m_cursor_sprite.SetEulerAngle( new Vector3(0f,0f,0f) );
		m_cursor_sprite.SetLocalScale( Vector3.one );
		m_cursor_sprite.SetDepth( 300 );
		m_cursor_sprite.SetActive( false );

		m_next_sprite = new aeNGUISprite();
		m_next_sprite.Create( "skip", "NGUI/UI/Common/ComButton1", "ubt_dene", GetGameObject() );
		m_next_sprite.SetDimensions( 1f );
		m_next_sprite.SetAspectCorrectionDown();
		m_next_sprite.SetLocalPosition( new Vector3(0, -800f) );
		m_next_sprite.SetEulerAngle( new Vector3(0f,0f,0f) );
		m_next_sprite.SetLocalScale( Vector3.one );
		m_next_sprite.SetDepth( 300 );
		m_next_sprite.SetActive( false );

		m_cursor_timer = 0;

		//プロパティ
		m_data = GetComponent<AppBattleDemoComponent>().DATA;
		m_animator = GetComponent<ae2DAnimatorComponent>();
		m_play_data = new Dictionary<int, PlayData>();

		//再生
		m_animator.Play( m_animator.GetAnimatorName( m_play_index ) );
		aeSoundManager.GetBGM().ChangePlay(aeSoundFileName.eList.BGMDemo,0.33f);
		//次へ
		m_play_index++;
	}



	/*
		破棄
	*/
	public override void OnDestroy() {
		//情報
		if( m_data != null ) {
			m_data = null;
		}


		//ラベル
		if( m_labels != null ) {
			m_labels = null;
		}


		//アニメーター
		if( m_animator != null ) {
			m_animator.OnDestroy();
			m_animator = null;
		}


		//再生情報
		if( m_play_data != null ) {
			m_play_data.Clear();
			m_play_data = null;
		}


		//スキップ
		if( m_skip_sprite != null ) {
			m_skip_sprite.Dispose();
			m_skip_sprite = null;
		}
		if( m_skip_label != null ) {
			m_skip_label.Dispose();
			m_skip_label = null;
		}
		if( m_cursor_sprite != null ) {
			m_cursor_sprite.Dispose();
			m_cursor_sprite = null;
		}
		if( m_next_sprite != null ) {
			m_next_sprite.Dispose();
			m_next_sprite = null;
		}


		//カメラ
		if( m_camera != null ) {
			m_camera = null;
		}
	}



	/*
		更新
	*/
	private void Update() {
		//再生終了
		if( m_play_end ) {
			return;
		}


		//スキップ
		if (IsSkip()) {
			//再生終了
			m_play_end = true;

			//非アクティブ
			m_skip_sprite.SetActive( false );
			m_skip_label.SetActive( false );
			OffCursor();

			//アニメーション再生
			while( true ) {
				if( m_animator.GetAnimatorNames().Length > m_play_index ) {
					m_animator.Skip();

					//次へ
					m_play_index++;
				} else {
					break;
				}
			}

			return;
		}


		//再生
		m_animator.Execution();


		//フラグチェック
		for( int ii=0; ii<m_labels.Length; ii++ )
		{
			ae2DAnimationComponent anim = aeGameObject.GetComponent<ae2DAnimationComponent>( m_labels[ii].gameObject );
			if( anim == null ) {
				continue;
			}
			for( int jj=0; jj<m_data.Length; jj++ ) {
				//既にある
				if( m_play_data.ContainsKey( m_data[jj].FLAG_INDEX ) ) {
					continue;
				}
				//フラグオン
				if( !anim.IsFlagOn( m_data[jj].FLAG_INDEX ) ) {
					continue;
				}

				//再生情報セット
				PlayData data = new PlayData();
				data.obj = m_labels[ii];
				m_play_data.Add( m_data[jj].FLAG_INDEX, data );
			}
		}


		//アニメーション終了取得
		bool animator_end = m_animator.IsPlayEnd();
		//タップチェック
		bool touch_up = AppInputHelper.IsTapUp(true);


		//再生制御
		foreach( var playdata in m_play_data ) {
			//再生終了
			if( playdata.Value.play_end ) {
				continue;
			}


			//タイマーを進める
			playdata.Value.timer += aeSpeedRate.GetDeltaTime( aeSpeedRate.eType.Demo );


			//改ページ
			int data_index = GetDataIndex( playdata.Key );
			string[] text = m_data[data_index].TEXT.Split( new string[]{ "\n[Next]\n", "\r\n[Next]\r\n" }, System.StringSplitOptions.RemoveEmptyEntries );


			//表示数取得
			int length = GetTextLength( text[playdata.Value.page] );	//文字数取得
			int timer = ( m_data[data_index].SPEED == 0f ) ? length : (int)Mathf.Floor( playdata.Value.timer / m_data[data_index].SPEED );	//全表示数算出
			if( timer > length ) {
				timer = length;
			}


			//タッチ
			if( touch_up &&
				length > timer ) {
				//全表示に補正する
				timer = length;
				touch_up = false;

				//タイマーを修正する
				playdata.Value.timer = (length * m_data[data_index].SPEED);
			}

			
			//表示
			SetText( playdata.Value.obj, text[playdata.Value.page], timer );


			//改ページ
			if( timer >= length &&
				text.Length - 1 >= playdata.Value.page ) {
				if( touch_up ) {
					//改ページ
					playdata.Value.page++;
					playdata.Value.timer = 0;

					OffCursor();
				} else {
					CursorAnimation();
				}
			} else {
				OffCursor();
			}


			//全表示チェック
			if( playdata.Value.page <= ( text.Length - 1 ) ||
				( text.Length > playdata.Value.page &&
				  timer < length ) ) {
				//再生終了チェック
				animator_end = false;
			} else {
				//再生終了
				playdata.Value.play_end = true;
			}
		}


		//次の再生物チェック
		if( animator_end ) {
			//次の再生物
			if( m_animator.GetAnimatorNames().Length > m_play_index ) {
				m_animator.Play( m_animator.GetAnimatorName( m_play_index ) );

				//次へ
				m_play_index++;


				//次がなければ非アクティブ
				if( m_animator.GetAnimatorNames().Length <= m_play_index ) {
					m_skip_sprite.SetActive( false );
					m_skip_label.SetActive( false );
					OffCursor();
				}
			} else {
				//終端
				m_play_end = true;
			}
		}
	}



	/*
		カーソルアニメーション
	*/
	private void CursorAnimation() {
		m_cursor_timer += aeTime.GetDeltaTime();
		m_cursor_timer = m_cursor_timer % CURSOR_TIME;

		//アクティブ
		m_cursor_sprite.SetActive( true );
		m_next_sprite.SetActive( true );

		//ラープ
		m_cursor_sprite.SetColorA( Mathf.Lerp( 1f, 0f, m_cursor_timer / CURSOR_TIME ) );
		m_next_sprite.SetColorA( Mathf.Lerp( 1f, 0f, m_cursor_timer / CURSOR_TIME ) );
	}



	/*
		カーソル非アクティブ
	*/
	private void OffCursor() {
		m_cursor_timer = 0;
		m_cursor_sprite.SetActive( false );
		m_next_sprite.SetActive( false );
	}



	/*
	スキップ判定
	@return trueでスキップした判定
	*/
	private bool IsSkip() {
		int touch_index = -1;

		for (int ii=0; ii<aeTouch.GetCount(); ++ii) {
			if (touch_index != -1) {
				break;
			}

			switch (aeTouch.GetTouches()[ii].phase) {
			case TouchPhase.Ended:			//指が画面から離れた
			case TouchPhase.Canceled:		//タッチがキャンセルされた
				break;
			default:
				continue;
			}
			touch_index = ii;
		}

		if (touch_index == -1) {
			return false;
		}


		Vector2 worldTouch = (Vector2)GetCamera().ScreenToWorldPoint( aeTouch.GetTouches()[touch_index].position );
		if (m_mode == eMode.Camera2D) {
			Collider2D[] col = Physics2D.OverlapPointAll( worldTouch );
			if (col != null) {
				for (int ii=0; ii<col.Length; ++ii) {
					if (col[ii].gameObject == m_skip_sprite.GetGameObject()) {
						return true;
					}
				}
			}
		} else {
			Collider[] col = Physics.OverlapSphere( worldTouch, 0 );
			if (col != null) {
				for (int ii=0; ii<col.Length; ++ii) {
					if (col[ii].gameObject == m_skip_sprite.GetGameObject()) {
						return true;
					}
				}
			}
		}

		return false;
	}



	/*
		テキスト表示
	*/
	private void SetText( aeNGUILabelExtend label, string text, int length ) {
		string new_text = string.Empty;

		//nullチェック
		if( !string.IsNullOrEmpty( text ) ) {
			
			//文字数取得
			int text_length = text.Length;
			int glyph;
			int offset = 0;


			//全表示
			for ( int ii = 0; ii < text_length; ++ii ) {
				if( length < 0 ) {
					break;
				}

				//代入
				glyph = text[ii];
				new_text += text[ii];

				//非表示チェック
				if( glyph == 10 ) continue;
				if( glyph < 32 ) continue;


				//シンボルチェック
				offset = ii;
				if (NGUIText.encoding && NGUIText.ParseSymbol( text, ref ii )) {
					for (int ff = 1 + offset; ff < ii; ++ff) {
						new_text += text[ff];
					}

					//戻す
					ii--;
					length++;
					continue;
				}
				length -= 1;
			}
		}


		//指定数のテキストを表示
		label.text = new_text;
	}



	/*
		テキスト数取得
	*/
	private int GetTextLength( string text ) {
		int total_length = 0;
		int line_length = 0;


		//nullチェック
		if( !string.IsNullOrEmpty( text ) ) {
			//文字数取得
			int text_length = text.Length;
			int glyph;


			//渡された文字数の数を返す
			for ( int ii = 0; ii < text_length; ++ii ) {
				//代入
				glyph = text[ii];

				//改行なら足して次の行
				if( glyph == '\n' ) {
					total_length += line_length;
					line_length = 0;
					continue;
				}

				//非表示チェック
				if( glyph < 32 ) continue;

				//シンボルチェック
				if( NGUIText.encoding && NGUIText.ParseSymbol( text, ref ii ) ) {
					//戻す
					ii--;
					continue;
				}

				line_length++;
			}
		}

		total_length += line_length;

		return total_length;
	}



	/*
		フラグ番号から情報番号取得
	*/
	private int GetDataIndex( int flag_index ) {
		for( int ii=0; ii<m_data.Length; ii++ ) {
			if( m_data[ii].FLAG_INDEX == flag_index ) {
				return ii;
			}
		}
		return -1;
	}



	/*
		再生終了判定
	*/
	public bool IsPlayEnd() {
		return m_play_end;
	}



	/*
		カメラセット
	*/
	public void SetCamera( Camera camera ) { 
		m_camera = camera;
	}
	/*
		カメラ取得
	*/
	private Camera GetCamera() { 
		return m_camera;
	}
}
