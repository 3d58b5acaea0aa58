/*
 * Turns the raw touch list into per-finger gesture events: start, ongoing touch, end, tap, flick
 * and long tap. PreExecution runs once per frame and routes each enabled finger to OnTouchDown,
 * OnTouching or OnTouchUp by its phase. Each finger has a TouchContext holding flags, the press
 * time and position, and a short position log. On release, OnTouchUp reads that log to choose
 * between flick, tap and a late long tap, and at most one of the three fires. Callers subscribe by
 * assigning the public delegate fields.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 入力管理クラス.
/// </summary>
public class AppInput : aeObjectTask {
	// タップの上限時間(これ以下ならタップ).
	private const float TAP_TIME = 0.3f;		// (単位:秒)
	
	// フリック判定の上限時間(これ未満なら押下位置からの移動量でフリック判定).
	public const float FLICK_TIME = 0.3f;		// (単位:秒)
	/// <summary>
	/// Trail-based flick threshold; the time-based check uses the same 22 pixels in squared form,
	/// 484.
	/// </summary>
	private const float FLICK_LEN = 22;		// (単位:ピクセル)

	// 長押しの下限時間(これ以上ならロングタップ開始).
	private const float LONG_TAP_TIME = 0.3f;	// (単位:秒)

	// タッチ開始時のハンドラ.
	public delegate void TouchStartHandler( int touch_id, Vector2 position );
	public TouchStartHandler OnTouchStart;

	// タッチ開始後、終了までに定期実行されるハンドラ.
	public delegate void TouchHandler( int touch_id, Vector2 position );
	public TouchHandler OnTouch;

	// タッチ終了時のハンドラ.
	public delegate void TouchEndHandler( int touch_id, Vector2 position );
	public TouchEndHandler OnTouchEnd;

	// タップ終了時のハンドラ.
	public delegate void TapEndHandler( int touch_id, float tap_time, Vector2 position );
	public TapEndHandler OnTap;

	// フリック終了時のハンドラ.
	public delegate void FlickHandler( int touch_id, float flick_time, Vector2 position, Vector2 dir, float len );
	public FlickHandler OnFlick;

	// ロングタップ開始時のハンドラ(開始はタップ中に1度だけ実行).
	public delegate void LongTapStartEndHandler( int touch_id, float long_tap_time, Vector2 position );
	public LongTapStartEndHandler OnLongTapStart;

	//==================================================

	// マウス位置(引き継ぎ用).
	private Vector2 m_current_mouse_position;

	// タッチ情報(ログ記録用).
	private class LogPos {
		public Vector2	pos;	// 画面座標.
		public float	time;	// 記録した時刻.
		public TouchPhase	phase;	// 指の移動状態.
	};

	// タッチ制御情報.
	private class TouchContext {
		/// <summary>
		/// Holds the eFlag bits for this finger; OnTouchDown clears them on every new press.
		/// </summary>
		public aeFlag		m_flag;
		public float		m_down_time;
		public Vector2		m_down_pos;
		/// <summary>
		/// Bounded by its initial capacity: AddLogPos drops the oldest entry once Count reaches
		/// Capacity, so the log keeps about the last TAP_TIME seconds of frames.
		/// </summary>
		public List<LogPos>	m_log_drag_pos;	// (タッチ中の座標の履歴を記録しているところ).
	};
	/// <summary>
	/// Indexed directly by fingerId, so its length caps which fingers PreExecution can accept.
	/// </summary>
	private TouchContext[]	m_touch_context;

	private enum eFlag {
		On,			// 押している.

		Drag,			// ドラッグしてる疑いがある.
		DragStop,		// ドラッグが止まってる疑いがある.

		LongTapStart,	// 長押しハンドラを実行した.
	};

	//==================================================

	private int	m_enable_touch_count = 1;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public AppInput( int priority, int pause_level = 0 ) {
		// Registers this task under the given priority with the task manager, which drives the
		// PreExecution override.
		aeObjectTaskManager.GetInstance().RegistTask( this, priority, false, "input" );
		base.SetPauseLv( pause_level );

		// とりあえずマルチタッチでスクロール.
		SetEnableTouchCount( 2 );

		// SetEnableTouchCount(2) runs first, so two contexts are allocated. The array is never
		// resized, so a higher count set after construction would let PreExecution index past its
		// end.
		m_touch_context = new TouchContext[ m_enable_touch_count ];
		for( int i = 0; i < m_touch_context.Length; i++ ) {
			m_touch_context[ i ] = new TouchContext();
			m_touch_context[ i ].m_down_time = 0;
			m_touch_context[ i ].m_down_pos = Vector2.zero;
			m_touch_context[ i ].m_flag = new aeFlag();
			// Capacity is the number of frames in TAP_TIME, e.g. 60 fps × 0.3 s = 18 log entries.
			m_touch_context[ i ].m_log_drag_pos = new List<LogPos>( (int)(aeUnityEngine.aeApplication.GetTargetFrameRate() * TAP_TIME) );
		}
	}

	/// <summary>
	/// 登録をやめる.
	/// </summary>
	public void UnRegist() {
		aeObjectTaskManager.GetInstance().UnRegist( GetTaskId() );
	}

	/// <summary>
	/// 破棄.
	/// </summary>
	public override void Dispose() {
		base.Dispose();

		// Drops the per-finger contexts and every subscribed handler, so no handler is called
		// after disposal.
		if( m_touch_context != null ) {
			for( int i = 0; i < m_touch_context.Length; i++ ) {
				m_touch_context[ i ].m_flag = null;
				m_touch_context[ i ].m_log_drag_pos.Clear();
				m_touch_context[ i ].m_log_drag_pos = null;
				m_touch_context[ i ] = null;
			}
			m_touch_context = null;
		}

		OnTouchStart	= null;
		OnTouch		= null;
		OnTouchEnd	= null;
		OnFlick		= null;
		OnTap		= null;
		OnLongTapStart	= null;
	}

	/// <summary>
	/// タッチ可能数を設定.
	/// </summary>
	public void SetEnableTouchCount( int count ) {
		m_enable_touch_count = count;
	}

	/// <summary>
	/// マウスの位置を取得する.
	/// </summary>
	public Vector2 GetCurrentMousePosition() {
		return m_current_mouse_position;
	}

	/// <summary>
	/// 呼び出し前処理.
	/// </summary>
	public override void PreExecution() {
		//----------
		// 入力イベント生成.
		for( int i = 0; i < aeInput.aeTouch.GetCount(); i++ ) {
			int		touch_id = aeInput.aeTouch.GetTouches()[ i ].fingerId;
			TouchPhase	phase = aeInput.aeTouch.GetTouches()[ i ].phase;
			Vector2		position = aeInput.aeTouch.GetTouches()[ i ].position;

			// Finger IDs at or above the limit are skipped; touches listed after them are still
			// processed this frame.
			if( touch_id >= m_enable_touch_count ) {
				continue;
			}

			// マルチタッチだとマウスは1点のみ.
			if( touch_id == 0 ) {
				// Only finger 0 feeds GetCurrentMousePosition, so a second finger never moves it.
				m_current_mouse_position = position;
			}
			switch( phase ) {
			case TouchPhase.Began:
				OnTouchDown( touch_id, position );
				break;

			case TouchPhase.Ended:
			// Canceled is handled like Ended, so a cancelled touch can still produce a tap, flick
			// or long tap.
			case TouchPhase.Canceled:
				OnTouchUp( touch_id, position );
				break;

			case TouchPhase.Moved:
			// Stationary frames are logged too; their zero movement is what lets UpdateDrag set
			// DragStop and lets the trail flick check stop early.
			case TouchPhase.Stationary:
				OnTouching( touch_id, position, phase );
				break;
			}
		}
	}

	//----------

	/// <summary>
	/// ドラッグしてる疑いのあるタッチ状態を更新.
	/// </summary>
	private void UpdateDrag( int touch_id, Vector2 position ) {
		// OnTouching turns Drag on only after 0.18 s of holding, so no stop detection happens
		// before that.
		if( m_touch_context[ touch_id ].m_flag.Check( (int)eFlag.Drag ) == false ) {
			return;
		}
		// 履歴の最後のデータと、現在の座標を比べて移動量を取る.
		Vector2 delta = position - m_touch_context[ touch_id ].m_log_drag_pos[ m_touch_context[ touch_id ].m_log_drag_pos.Count - 1 ].pos;

		// 移動量が1ピクセル未満ならドラッグが止まっているとみなす.
		float len = delta.magnitude;
		// The comparison point is the previous logged position, read before OnTouching appends the
		// current one, so this measures movement since the last frame; e.g. 0.5 px sets DragStop
		// and 3 px clears it.
		if( len < 1.0f ) {
			m_touch_context[ touch_id ].m_flag.On( (int)eFlag.DragStop );
		}
		else {
			m_touch_context[ touch_id ].m_flag.Off( (int)eFlag.DragStop );
		}
	}

	//----------
	
	/// <summary>
	/// 現在時間を取得.
	/// </summary>
	private float GetCurrentTime() {
		return aeUnityEngine.aeTime.GetTime();
	}

	/// <summary>
	/// タッチ開始.
	/// </summary>
	private void OnTouchDown( int touch_id, Vector2 position ) {
		LogPos accel = new LogPos();
		accel.pos = position;
		accel.time = GetCurrentTime();
		accel.phase = TouchPhase.Began;

		// Clearing all flags resets Drag, DragStop and LongTapStart left over from this finger's
		// previous press.
		m_touch_context[ touch_id ].m_flag.Clear();
		m_touch_context[ touch_id ].m_flag.On( (int)eFlag.On );

		// 押した位置を保存.
		m_touch_context[ touch_id ].m_down_time = GetCurrentTime();
		m_touch_context[ touch_id ].m_down_pos = position;

		// 記録リストの初期化.
		m_touch_context[ touch_id ].m_log_drag_pos.Clear();

		// 押したときの画面座標を記録しておく.
		m_touch_context[ touch_id ].m_log_drag_pos.Add( accel );

		// タッチ開始時に実行.
		if( OnTouchStart != null ) {
			// Runs after the context is reset, so a handler that calls IsPassedTapTime sees the
			// new press.
			OnTouchStart( touch_id, position );
		}

		accel = null;
	}

	/// <summary>
	/// 座標記録を追加.
	/// </summary>
	private void AddLogPos( int touch_id, Vector2 position, TouchPhase phase ) {
		LogPos accel = new LogPos();
		accel.pos = position;
		accel.time = GetCurrentTime();
		accel.phase = phase;

		// 上限に達していたら最も古いデータを削除.
		if( m_touch_context[ touch_id ].m_log_drag_pos.Count >= m_touch_context[ touch_id ].m_log_drag_pos.Capacity ) {
			// Removing before adding keeps Count within Capacity, so the log stays a fixed-size
			// window instead of growing.
			m_touch_context[ touch_id ].m_log_drag_pos.RemoveAt( 0 );
		}

		// 現在のデータを追記.
		m_touch_context[ touch_id ].m_log_drag_pos.Add( accel );
	}

	/// <summary>
	/// タッチ中.
	/// </summary>
	private void OnTouching( int touch_id, Vector2 position, TouchPhase phase ) {
		// Ignores move events for a finger whose press was not seen or has already ended.
		if( m_touch_context[ touch_id ].m_flag.Check( (int)eFlag.On ) == false ) {
			return;
		}

		// タップの制限時間より少し短い時間以上タッチしていたら、
		if( GetCurrentTime() - m_touch_context[ touch_id ].m_down_time > 0.18f ) {
			// ドラッグか、ドラッグの行動が停止したか否かを監視し始める.
			if( m_touch_context[ touch_id ].m_flag.Check( (int)eFlag.Drag ) == false ) {
				// ドラッグの監視を有効化.
				m_touch_context[ touch_id ].m_flag.On( (int)eFlag.Drag );
			}
			else {
				// ドラッグ中の状態を更新.
				UpdateDrag( touch_id, position );
			}
		}

		//----------

		// 軌跡を更新.
		AddLogPos( touch_id, position, phase );

		// タッチ中に実行.
		if( OnTouch != null ) {
			OnTouch( touch_id, position );
		}
		// 長押しイベントの登録があるなら、
		if( m_touch_context[ touch_id ].m_flag.Check( (int)eFlag.LongTapStart ) == false ) {
			// Long tap fires at most once per press here; the LongTapStart flag set below also
			// stops OnTouchUp from firing it again at release.
			if( OnLongTapStart != null ) {
				// 押してる時間を計測開始.
				float tap_time = GetCurrentTime() - m_touch_context[ touch_id ].m_down_time;
				if( tap_time >= LONG_TAP_TIME ) {
					// ロングタップ開始時のイベントを実行.
					OnLongTapStart( touch_id, tap_time, position );
					m_touch_context[ touch_id ].m_flag.On( (int)eFlag.LongTapStart );
				}
			}
		}
	}

	/// <summary>
	/// タッチ終了.
	/// </summary>
	private void OnTouchUp( int touch_id, Vector2 position ) {
		// A release without a matching press is ignored.
		if( m_touch_context[ touch_id ].m_flag.Check( (int)eFlag.On ) == false ) {
			return;
		}

		//----------
		// タッチの終了座標が最後の座標と違うときだけ追加する.
		if( m_touch_context[ touch_id ].m_log_drag_pos.Count > 0 ) {
			float delta_len = Vector2.Distance( m_touch_context[ touch_id ].m_log_drag_pos[ m_touch_context[ touch_id ].m_log_drag_pos.Count - 1 ].pos, position );
			// Logs the end point only if it moved more than 1 px, so a still release adds no
			// zero-length segment that would end the trail check at once.
			if( delta_len > 1.0f ) {
				AddLogPos( touch_id, position, TouchPhase.Ended );
			}
		}
		//----------

		m_touch_context[ touch_id ].m_flag.Off(  (int)eFlag.On );
		
		// Set by either flick branch; when it is true, both OnTap and the release-time long tap
		// are skipped.
		bool is_flick = false;
		
		// フリック終了時. 終了と同時に実行する.
		if( OnFlick != null ) {
			// 時間基準のフリック動作確認.
			float tap_time = GetCurrentTime() - m_touch_context[ touch_id ].m_down_time;
			// Gestures shorter than 0.3 s are judged by straight displacement from the press
			// point; slower ones are judged by the recent trail in the else branch.
			if( tap_time < FLICK_TIME ) {
				// 画面押下開始から現在座標までを見る.
				Vector2 flick_pos = position - m_touch_context[ touch_id ].m_down_pos;
				// 下の距離比較は2乗比べに(平方根を解かない).
				float length = flick_pos.sqrMagnitude;
				// E.g. a move of (30, 40) gives 2500 > 484, so it flicks with length 50 and
				// direction (0.6, 0.8), reported from the press position.
				if( length > 484 ) { // 22 * 22 = 484
					// コールバック実行.
					if( OnFlick != null ) {
						// 平方根を取って方向を正規化.
						length = Mathf.Sqrt( length );
						flick_pos = flick_pos / length;
		
						is_flick = true;
		
						OnFlick( touch_id, tap_time, m_touch_context[ touch_id ].m_down_pos, flick_pos, length );
					}
				}
			}
			else {
				// 軌跡ベースのフリック動作確認.
				float total_length = 0;
				// Walks the log from newest to oldest, summing segment lengths until a segment of
				// 4 px or less ends the run. E.g. newest segments of 10, 8 and 6 px reach 24 > 22
				// on the third, and that 6 px segment supplies the direction, the length, the
				// start point and the time since its start.
				for( int i = m_touch_context[ touch_id ].m_log_drag_pos.Count - 1; i >= 1; i-- ) {
					// 2点間の距離を求める.
					float len = Vector2.Distance( m_touch_context[ touch_id ].m_log_drag_pos[ i - 1 ].pos, m_touch_context[ touch_id ].m_log_drag_pos[ i ].pos );
					// 動かなかったと判定したタイミングで終了する.
					// 多少動かしても無かったことにしたいので、4ピクセル以下の場合は終了.
					if( len <= 4 ) {
						break;
					}
					total_length += len;
					// フリック有効判定.
					if( total_length > FLICK_LEN ) {
						// 1つ前の座標データから現在の座標データへの移動量.
						Vector2 accel = m_touch_context[ touch_id ].m_log_drag_pos[ i ].pos - m_touch_context[ touch_id ].m_log_drag_pos[ i - 1 ].pos;
						// フリック距離.
						float flick_length = accel.magnitude;
						// フリック方向.
						accel = accel / flick_length;
		
						is_flick = true;
		
						// コールバック実行.
						// 滑った開始地点はフリックが有効化された直線状のいずれかの地点ともいえるので、
						// 1つ前のデータの経過時間を出す.
						tap_time = GetCurrentTime() - m_touch_context[ touch_id ].m_log_drag_pos[ i - 1 ].time;
						OnFlick(
							touch_id,
							tap_time,
							m_touch_context[ touch_id ].m_log_drag_pos[ i - 1 ].pos,
							accel,
							flick_length
							);
		
						// フリック動作をしたので、フリックの動作確認を終了する.
						break;
					}
				}
			}
		}

		//----------

		bool is_executed_ontap = false;
		// A release counts as a tap only when no flick fired and the hold was under 0.3 s; e.g.
		// 0.25 s fires OnTap and 0.35 s does not.
		if( is_flick == false ) {
			// タップイベントの登録があるなら、
			if( OnTap != null ) {
				// 押してる時間を計測開始.
				float tap_time = GetCurrentTime() - m_touch_context[ touch_id ].m_down_time;
				if( tap_time < TAP_TIME ) {
					// タップ動作の終了するときのイベントを実行.
					OnTap( touch_id, tap_time, position );
					is_executed_ontap = true;
				}
			}
		}
		// The release-time long tap below sits inside this check, so it runs only when OnTouchEnd
		// is subscribed.
		if( OnTouchEnd != null ) {
			// ロングタップ開始時のイベントを実行していないなら.
			if( is_executed_ontap == false && is_flick == false && m_touch_context[ touch_id ].m_flag.Check( (int)eFlag.LongTapStart ) == false ) {
				// 押してる時間を計測開始.
				float tap_time = GetCurrentTime() - m_touch_context[ touch_id ].m_down_time;
				// Catches holds of 0.3 s or more whose long tap did not fire in OnTouching, e.g.
				// when no move or stationary frame arrived after the threshold.
				if( tap_time >= LONG_TAP_TIME ) {
					if( OnLongTapStart != null ) {
						// ロングタップ開始時のイベントを実行.
						OnLongTapStart( touch_id, tap_time, position );
					}
				}
			}
			// タッチが終わったときにコールバックを実行する.
			OnTouchEnd( touch_id, position );
		}
	}

	/// <summary>
	/// タップが終了する時間を経過しているか.
	/// </summary>
	public bool IsPassedTapTime( int touch_id ) {
		bool result = false;

		// Out-of-range finger ids return false instead of throwing.
		if( touch_id < 0 || touch_id >= m_touch_context.Length ) {
			return (result);
		}

		// True only while the finger is still down; once OnTouchUp clears On, this returns false
		// whatever the elapsed time.
		if( m_touch_context[ touch_id ].m_flag.Check( (int)eFlag.On ) == true ) {
			float nowTime = GetCurrentTime();
			float difTime = nowTime - m_touch_context[ touch_id ].m_down_time;
			result = (difTime > TAP_TIME);
		}
		return (result);
	}

	/// <summary>
	/// フリックが有効になる時間を経過しているか.
	/// </summary>
	public bool IsPassedFlickTime( int touch_id ) {
		bool result = false;

		if( touch_id < 0 || touch_id >= m_touch_context.Length ) {
			return (result);
		}

		if( m_touch_context[ touch_id ].m_flag.Check( (int)eFlag.On ) == true ) {
			float nowTime = GetCurrentTime();
			float difTime = nowTime - m_touch_context[ touch_id ].m_down_time;
			// Both limits are 0.3 s, so this gives the same answer as IsPassedTapTime for the same
			// finger.
			result = (difTime > FLICK_TIME);
		}
		return (result);
	}
}
