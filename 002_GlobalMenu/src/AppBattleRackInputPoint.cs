/*
 * Judges player input for one timing point on a battle rack, comparing touch, tap, flick and
 * long-tap times against a just time with allowed windows before and after it. Setup fills a point
 * for reuse. The touch callbacks return 1 for a hit, -1 for a miss and 0 for no decision, and a
 * touch must first be recorded by OnTouchStart before OnTap, OnFlick or OnLongTapStart will judge
 * it. Once SetSucceeded or IncMissCount marks the point, OnTouchStart, OnTap, OnFlick and
 * OnLongTapStart return 0. Execution calls ChkPassed each update, which runs the timing effect
 * inside the window, reports the decision to the owner once, and marks an unanswered point as
 * passed.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppBattleRackInputPoint : aeBase
{
	public const string			CACHE_NAME = "InputTiming";
	private const int		CACHE_MAX = 3;
	
	enum eFlag {
		Succeeded,
		LongTapBegin,
		Passed,
		Determined,
		Flying,
		ValidTouchStart,
	}
	
	private AppBattleInputTimingEffectComponent m_effect_object;
	
	private AppBattleRackPoint		m_owner;
	private aeFlag					m_flag;
	private int						m_index;
	private float					m_input_just_time;
	private int						m_miss_count;
	private float					m_value;
	int								m_long_tap_id;
	private float					m_long_tap_end_time;
	private Vector3					m_position;
	private AppBattleRackGuide		m_guide;
	private AppBattleRackPoint.eGesture m_miss_input;
	private float					m_input_segment;
	
	float							m_allow_time;
	float							m_allow_post_time;
	float							m_flying_time;
	private	List<int>				m_touch_id_list;	// 反応されたタッチIDリスト
	
	/**
	 * コンストラクタ
	 **/
	public AppBattleRackInputPoint()
	{
		m_touch_id_list = new List<int>(8);
		m_flag = new aeFlag();
		
		// Window lengths are read once here and Setup does not refresh them, so every point this
		// instance judges uses the values current at construction.
		m_allow_time = AppBattleObject.GetBaseInputTime();
		m_allow_post_time = AppBattleObject.GetBaseInputPostTime();
		m_flying_time = AppBattleObject.GetBaseFlyingTime();
	}
	/**
	 * 破棄
	 **/
	public override void Dispose()
	{
		base.Dispose();
		
		if( m_touch_id_list != null)
		{
			m_touch_id_list.Clear();
			m_touch_id_list = null;
		}
		
		// 演出オブジェクト
		if( m_effect_object != null)
		{
			// Only the reference is dropped here; ending the effect is left to EndTimingEffect.
			m_effect_object = null;
		}
		
		m_flag = null;
		m_guide = null;
	}
	
	/**
	 * セットアップ
	 **/
	public void Setup(AppBattleRackPoint owner, int  index, float input_time, float long_tap_time, Vector3 position, AppBattleRackGuide guide)
	{
		m_owner = owner;
		m_guide = guide;
		m_index = index;
		m_input_just_time = input_time;
		// The long-tap release is judged around this end time, e.g. input_time 2.0 and
		// long_tap_time 1.5 give 3.5.
		m_long_tap_end_time = input_time + long_tap_time;
		m_position = position;
		
		m_miss_count = 0;
		m_value = 0.0f;
		
		// Clearing the flags and cancelling leftover touches lets a reused instance start with no
		// result, no long tap and no tracked touch ids.
		m_flag.Clear();
		
		if( m_touch_id_list.Count > 0)
		{
			OnTouchCancel();
		}
	}
	/**
	 * タッチID追加
	 **/
	private void AddTouchId(int touch_id)
	{
		// Duplicate ids are ignored, so a repeated start for the same finger is tracked once.
		if( m_touch_id_list.Contains(touch_id))
		{
			return;
		}
		m_touch_id_list.Add( touch_id);
	}
	/**
	 * タッチID削除
	 **/
	public void RemoveTouchId(int touch_id)
	{
		if( m_touch_id_list.Contains(touch_id))
		{
			m_touch_id_list.Remove( touch_id);
		}
	}
	/**
	 * 入力誤差取得
	 **/
	public AppBattleRackPoint.eGesture GetMissIuput()
	{
		return m_miss_input;
	}
	public float GetInputSegment()
	{
		return m_input_segment;
	}
	/**
	 * 判定タイミング取得
	 **/
	public float GetInputTime()
	{
		return m_input_just_time;
	}
	/**
	 * ミスカウント取得
	 **/
	private int GetMissCount()
	{
		return m_miss_count;
	}
	/**
	 * 値を取得
	 **/
	public float GetValue()
	{
		return m_value;
	}
	
	/**
	 * 成功か失敗状態か
	 **/
	public bool IsSucceededOrFailed()
	{
		// Success is the Succeeded flag; failure is any nonzero miss count, so a single
		// IncMissCount call ends judging.
		bool bstat = m_flag.Check( (int)eFlag.Succeeded);
		
		if( bstat == false)
		{
			bstat = GetMissCount() > 0;
		}
		
		return bstat;
	}
	/**
	 * 成功を設定する
	 **/
	public void SetSucceeded()
	{
		// The item effect fires only on the first success and never in enemy mode; its result
		// grade comes from m_value, which the judging callback sets before this is called.
		if( m_flag.Check( (int)eFlag.Succeeded) == false && m_owner.IsEnemyMode() == false)
		{
			// 成功を含める
			AppBattleRule.InputResult success = AppBattleRackPoint.GetSuccessResultFromValue( this.m_value);
			m_owner.OnItemGetEffect( success, m_position);
		}
		
		m_flag.On( (int)eFlag.Succeeded);
	}
	/**
	 * ミスをインクリメント
	 **/
	public void IncMissCount()
	{
		++m_miss_count;
	}
	/**
	 * 長押し開始か
	 **/
	public bool IsLongTapBegin()
	{
		return m_flag.Check( (int)eFlag.LongTapBegin);
	}
	/**
	 * タッチ開始可能か
	 **/
	public bool IsValidTouchStart()
	{
		return m_flag.Check( (int)eFlag.ValidTouchStart);
	}
	/**
	 * 反応したタッチIDか
	 **/
	private bool IsValidTouchId(int touch_id)
	{
		return m_touch_id_list.Contains( touch_id);
	}
	/**
	 * タイミング許容前時間を取得
	 **/
	private float GetInputAllowTime()
	{
		return m_allow_time;
	}
	/**
	 * タイミング許容後時間を取得
	 **/
	private float GetInputAllowPostTime()
	{
		return m_allow_post_time;
	}
	/**
	 * タイミング許容飛翔時間を取得
	 **/
	private float GetInputFlyingTime()
	{
		return m_flying_time;
	}
	/**
	 * 入力タイミングか
	 **/
	public bool IsInputTiming(float input_time)
	{
		float allow = GetInputAllowTime();
		float allow_post = GetInputAllowPostTime();
		float just = m_input_just_time;

		// The window is inclusive at both ends: with just 2.0, allow 0.1 and allow_post 0.2, times
		// from 1.9 to 2.2 count.
		if( input_time < just - allow || input_time > just + allow_post)
		{
			return false;
		}
		return true;
	}
	/**
	 * エクセレントタイミングか
	 **/
	public bool IsExcellentTiming( float input_time)
	{
		float allow = GetInputAllowTime();
		float just = m_input_just_time;
		
		float value = CalcValue( just, input_time, allow, GetInputAllowPostTime());
		return (value >= AppBattleObject.GetExcellentValue());
	}
	/**
	 * リリースのタイミングか
	 **/
	public bool	IsReleaseTiming(float input_time)
	{
		bool bstat = false;
		
		float allow = this.GetInputAllowTime();
		float allow_post = this.GetInputAllowPostTime();
		
		// The release window mirrors IsInputTiming but centres on m_long_tap_end_time instead of
		// the press time.
		float pre_just = m_long_tap_end_time - allow;
		float post_just = m_long_tap_end_time + allow_post;
		
		if( input_time >= pre_just && input_time <= post_just)
		{
			bstat = true;
		}
		
		return bstat;
	}
	/**
	 * リリースがエクセレントタイミングか
	 **/
	public bool IsReleaseExcellentTiming( float input_time)
	{
		float allow_pre = this.GetInputAllowTime();
		float just = m_long_tap_end_time;
		
		float value = CalcValue( just, input_time, allow_pre, GetInputAllowPostTime());
		return (value >= AppBattleObject.GetExcellentValue());
	}
	/**
	 * 飛翔しているタイミングか
	 **/
    private bool IsFlyingTiming(float input_time)
    {
		// 飛翔タイミングをＴＰの許容と共に考えない
        float just = m_input_just_time;
        float allow = this.GetInputAllowTime();
        float flying = this.GetInputFlyingTime();

		// Flying covers the span just before the input window opens, half-open on the right: with
		// just 2.0, allow 0.1 and flying 0.5 it runs from 1.4 up to but not including 1.9.
		if( input_time >= just - allow)
		{
			return false;
		}
		if( input_time < just - allow - flying)
		{
			return false;
		}
		return true;
    }
	/**
	 * 飛翔状態か
	 **/
	public bool IsFlying()
	{
		return m_flag.Check( (int)eFlag.Flying);
	}
	
	/**
	 * 値を計算
	 **/
	private static float CalcValue(float just_time, float input_time, float allow_time, float allow_post_time)
	{
		float value = -1.0f;
		
		// A negative just time yields -1, the same value as an input outside the window.
		if( just_time < 0.0f)
			return value;
		
		value = CalcValue( input_time - just_time, allow_time, allow_post_time);
		return value;
	}
	
	/// <summary>
	/// The score falls linearly from 1 at the just time to 0 at either window edge, each side
	/// scaled by its own width: allow 0.1 and post 0.2 give 0.5 for an offset of -0.05 and also for
	/// +0.1, and -1 for +0.25.
	/// </summary>
	public static float CalcValue(float segment_time, float allow_time, float allow_post_time)
	{
		float value = -1.0f;
		
		if(segment_time < -allow_time || segment_time > allow_post_time)
			return value;
	
		value = Mathf.Abs( segment_time);
	
		if( segment_time <= 0.0f)
		{
			value = 1.0f - value / allow_time;
		}
		else
		{
			value = 1.0f - value / allow_post_time;
		}
		
		return value;
	}

	/**
	 * タッチキャンセル時のコールバック
	 **/
	public void OnTouchCancel()
	{
		// Cancelling forgets all tracked touches, so later tap, flick or long-tap callbacks for
		// those ids return 0.
		m_flag.Off( (int)eFlag.LongTapBegin);
		m_long_tap_id = -1;
		m_touch_id_list.Clear();
	}
	/**
	 * 長押し入力キャンセル
	 **/
	public void CancelLongTap( int touch_id)
	{
		if( IsLongTapBegin() && touch_id == m_long_tap_id)
		{
			this.OnTouchCancel();
		}
	}
	/**
	 * タッチ開始のコールバック
	 **/
	public int OnTouchStart(int touch_id, Vector2 position)
	{
		int iret = 0;
		
		if( IsSucceededOrFailed())
		{
			return iret;
		}
		
		float cur_time = m_owner.GetCurrentPlayTime();
		// Flying is recomputed on every start, and it later turns an out-of-window tap, flick or
		// long tap into a miss instead of ignoring it.
		m_flag.Off( (int)eFlag.Flying);
		m_flag.Off( (int)eFlag.ValidTouchStart);
		
		// 飛んでくるタイミングか
		if( IsFlyingTiming( cur_time))
		{
			m_flag.On( (int)eFlag.Flying);
		}
		
		// ＴＰ範囲でタッチを記録
		AddTouchId( touch_id);
		
		// A start inside the window returns 1; for a long tap this happens only before the hold
		// has begun, and it also stores the press score and signed offset that OnTouchStartPermit
		// passes to the owner.
		switch(m_owner.GetGestureType())
		{
		case AppBattleRackPoint.eGesture.FlickUp:
		case AppBattleRackPoint.eGesture.FlickDown:
		case AppBattleRackPoint.eGesture.FlickRight:
		case AppBattleRackPoint.eGesture.FlickLeft:
		case AppBattleRackPoint.eGesture.Tap:
			if( IsInputTiming( cur_time))
			{
				iret = 1;
			}
			break;
		case AppBattleRackPoint.eGesture.LongTap:
			// 長押し
			if( IsLongTapBegin() == false && IsInputTiming( cur_time))
			{
				iret = 1;
				float input = m_owner.GetCurrentPlayTime();
				float value = CalcValue( m_input_just_time, input, GetInputAllowTime(), GetInputAllowPostTime());
				m_value = value;
				
				m_input_segment = input - m_input_just_time;
			}
			break;
		}
		
		return iret;
	}
	/**
	 * タッチ開始を許可する
	 **/
	public void OnTouchStartPermit(int touch_id, Vector2 position)
	{
		// Only a long tap keeps state here: its touch id becomes the one OnTouch and OnTouchEnd
		// will judge, and LongTapBegin is raised.
		m_long_tap_id = -1;
		
		switch(m_owner.GetGestureType())
		{
		// フリックは、次の移動で成功判定
		case AppBattleRackPoint.eGesture.FlickUp:
		case AppBattleRackPoint.eGesture.FlickDown:
		case AppBattleRackPoint.eGesture.FlickRight:
		case AppBattleRackPoint.eGesture.FlickLeft:
			break; 
		// タップは、即時成功判定
		case AppBattleRackPoint.eGesture.Tap:
			break;
		// 長押し
		case AppBattleRackPoint.eGesture.LongTap:
			// 長押し
			m_long_tap_id = touch_id;
			m_flag.On( (int)eFlag.LongTapBegin);
			
			if( m_owner != null)
			{
				m_owner.OnBeginLongTap(touch_id, m_value, m_input_segment);
			}
			break;
		}	
	}
	/**
	 * タッチ中のコールバック
	 **/
	public int OnTouch(int touch_id, Vector2 position)
	{
		int iret = 0;
		
		// While the held finger is still down after m_long_tap_end_time plus the post allowance,
		// this returns -1 once and clears LongTapBegin so the miss is not repeated.
		if( m_owner.GetGestureType() == AppBattleRackPoint.eGesture.LongTap && IsLongTapBegin())
		{
			// 処理対象ＩＤか
			if( m_long_tap_id == touch_id)
			{
				// 機会を逃したか判定
				float input_time = GetInputAllowPostTime();
				// 許容時間を過ぎた箇所
				float jod_time = m_long_tap_end_time + input_time;
				if( m_owner.GetCurrentPlayTime() > jod_time)
				{
					iret = -1;
					m_flag.Off( (int)eFlag.LongTapBegin);
				}
			}
		}
		
		return iret;
	}
	
	/**
	 * タッチ終了のコールバック
	 **/
	public int OnTouchEnd(int touch_id, Vector2 position)
	{
		int iret = 0;

		switch(m_owner.GetGestureType())
		{
		case AppBattleRackPoint.eGesture.FlickUp:
		case AppBattleRackPoint.eGesture.FlickDown:
		case AppBattleRackPoint.eGesture.FlickRight:
		case AppBattleRackPoint.eGesture.FlickLeft:
		case AppBattleRackPoint.eGesture.Tap:
			break;
		case AppBattleRackPoint.eGesture.LongTap:
			if( IsLongTapBegin() == false)
			{
				break;
			}
			// 処理対象ＩＤか
			if( m_long_tap_id == touch_id)
			{
				// 終了位置が条件にあうか
				if( GetMissCount() == 0)
				{
					// 機会を逃したか判定
					float input = m_owner.GetCurrentPlayTime();
					float input_time = GetInputAllowTime();
					float post_time = GetInputAllowPostTime();
					// 許容時間前の箇所
					float pre_time = m_long_tap_end_time - input_time;
					// 許容時間後の箇所
					float post_just_time = m_long_tap_end_time + post_time;
					
					// The offset is measured from the release target: releasing at 3.45 with end
					// time 3.5 gives -0.05.
					m_input_segment = input - m_long_tap_end_time;
					
					if( input >= pre_time && input <= post_just_time)
					{
						iret = 1;
					}
					else
					{
						iret = -1;
					}
				}
				
				AppBattleLongTapComponent.AddReleaseTouchList( m_long_tap_id);
				
				m_flag.Off( (int)eFlag.LongTapBegin);
			}
			break;
		}
		
		// The touch id is dropped for every gesture, so a lifted finger can no longer be judged by
		// OnTap, OnFlick or OnLongTapStart.
		RemoveTouchId( touch_id);
		return iret;
	}
	/**
	 * タップのコールバック
	 **/
	public int OnTap(int touch_id, float tap_time, Vector2 position)
	{
		int iret = 0;
		
		if( IsSucceededOrFailed())
		{
			return iret;
		}
		if( IsValidTouchId( touch_id) == false)
		{
			return iret;
		}
		
		float input = m_owner.GetCurrentPlayTime() - tap_time;
		bool bnot_tap = (m_owner.GetGestureType() != AppBattleRackPoint.eGesture.Tap);
		m_miss_input = AppBattleRackPoint.eGesture.Tap;
		
		// The signed offset from the just time is kept for GetInputSegment whether or not the tap
		// is then judged a hit.
		m_input_segment = input - m_input_just_time;
		
		// ＴＰ範囲外か判定
		if( IsInputTiming( input) == false)
		{
			// ギーミック時に飛翔中だったら、ミスにする
			if( IsFlying())
			{
				iret = -1;
			}
		}
		else
		{
			if( bnot_tap == false)
			{
				float value = CalcValue( m_input_just_time, input, GetInputAllowTime(), GetInputAllowPostTime());
				iret = (value >= 0.0f) ? 1 : -1;
				if( iret == 1)
				{
					m_value = value;
				}
			}
			else
			{
				iret = -1;
			}
		}
		
		return iret;
	}
	/**
	 * 入力方向を取得
	 **/
	private AppBattleRackPoint.eGesture GetInputDir( Vector2 dir)
	{
		AppBattleRackPoint.eGesture gesture = AppBattleRackPoint.eGesture.Tap;
		// Each axis is tested with a dot product above 0.8 and its index is cast to eGesture, so
		// the first four eGesture values must be in the order up, down, right, left; a direction
		// near no axis yields Tap.
		Vector2[] test_pos = { new Vector2(0.0f,1.0f), new Vector2(0.0f, -1.0f), new Vector2(1.0f, 0.0f), new Vector2(-1.0f, 0.0f)};
		for (int i = 0; i < test_pos.Length; i++)
		{
			float dot = Vector2.Dot(test_pos[i], dir);
			if (dot > 0.8f)
			{
				gesture = (AppBattleRackPoint.eGesture)i;
				break;
			}
		}
		return gesture;
	}
	/**
	 * フリックのコールバック
	 **/
	public int OnFlick(int touch_id, float flick_time, Vector2 position, Vector2 dir, float length)
	{
		int iret = 0;
		
		if( IsSucceededOrFailed())
		{
			return iret;
		}
		if( IsValidTouchId( touch_id) == false)
		{
			return iret;
		}
		
		float input = m_owner.GetCurrentPlayTime() - flick_time;
		bool bflick = false;
		AppBattleRackPoint.eGesture gesture = m_owner.GetGestureType();
		
		switch(m_owner.GetGestureType())
		{
		case AppBattleRackPoint.eGesture.FlickUp:
		case AppBattleRackPoint.eGesture.FlickDown:
		case AppBattleRackPoint.eGesture.FlickRight:
		case AppBattleRackPoint.eGesture.FlickLeft:
			bflick = true;
			break;
		}
		
		// The detected direction is stored as m_miss_input even on success; a Tap result never
		// equals a flick gesture, so a near-diagonal flick inside the window is a miss.
		AppBattleRackPoint.eGesture get_dir = GetInputDir( dir);
		m_miss_input = get_dir;
		m_input_segment = input - m_input_just_time;
		
		// ＴＰ範囲か判定
		if( IsInputTiming( input) == false)
		{
			if( IsFlying())
			{
				iret = -1;
			}
		}
		else
		{
			if( bflick)
			{
				if( get_dir == gesture)
				{
					float value = CalcValue( m_input_just_time, input, GetInputAllowTime(), GetInputAllowPostTime());
					iret = (value >= 0.0f) ? 1 : -1;
					if( iret == 1)
					{
						m_value = value;
					}
				}
				else
				{
					iret = -1;
				}
			}
			else
			{
				iret = -1;
			}
		}
		
		return iret;
	}
	
	/**
	 * 長押し開始のコールバック
	 **/
	public int OnLongTapStart(int touch_id, float long_tap_time, Vector2 position)
	{
		int iret = 0;
		
		if( IsSucceededOrFailed())
		{
			return iret;
		}
		if( IsValidTouchId( touch_id) == false)
		{
			return iret;
		}
		
		float input = m_owner.GetCurrentPlayTime() - long_tap_time;
		bool bnot_long_tap = (m_owner.GetGestureType() != AppBattleRackPoint.eGesture.LongTap);
		m_miss_input = AppBattleRackPoint.eGesture.LongTap;
		m_input_segment = input - m_input_just_time;
		
		// ＴＰ範囲外か判定
		if( IsInputTiming( input) == false)
		{
			// Out of the window and not flying, the touch is only dropped, so this long tap counts
			// as neither hit nor miss.
			if( IsFlying())
			{
				iret = -1;
			}
			else
			{
				// ギミック時に飛翔中だったら、ミスにしない
				// 無効化だけするが、範囲外には何もしない
				RemoveTouchId( touch_id);
			}
		}
		else
		{
			// Inside the window a matching long tap returns 0 here, since the hit is scored in
			// OnTouchStart; the id is dropped unless OnTouchStartPermit has already begun the
			// hold.
			if( bnot_long_tap == false)
			{
				if( IsLongTapBegin() == false)
				{
					RemoveTouchId( touch_id);
				}
			}
			else
			{
				iret = -1;
			}
		}
		// Any miss also clears the long-tap state and drops the id, so OnTouch and OnTouchEnd
		// ignore this finger afterwards.
		if( iret == -1)
		{
			m_long_tap_id = -1;
			// 長押し中
			m_flag.Off( (int)eFlag.LongTapBegin);
			
			RemoveTouchId( touch_id);
		}
		
		return iret;
	}

	/**
	 * チップ中断しているか
	 **/
	public bool IsNeedSusped()
	{
		bool bstat = true;
		
		// Suspension is needed only while an owner exists and the point is neither determined nor
		// passed.
		if( m_owner == null || IsDetermined() || IsPassed())
		{
			bstat = false;
		}
		
		return bstat;
	}
	/**
	 * 機会を逃しているか
	 **/
	public bool IsPassed()
	{
		return m_flag.Check( (int)eFlag.Passed);		
	}
	/**
	 * 機会を逃した状態を設定する
	 **/
	public void SetPassed()
	{
		if( IsPassed())
		{
			return;
		}
		
		m_flag.On( (int)eFlag.Passed);
	}
		
	/**
	 * 判定タイミング終了しているか
	 **/
	public bool IsDetermined()
	{
		return m_flag.Check( (int)eFlag.Determined);		
	}
	/**
	 * 判定タイミング終了状態を設定する
	 **/
	private void SetDetermined()
	{
		if( IsDetermined())
		{
			return;
		}
		m_flag.On( (int)eFlag.Determined);
		
		// Determined is set at most once, so the owner hears OnPassedMarker once per point;
		// OnEndLogTap is skipped in enemy mode.
		if( m_owner != null)
		{
			m_owner.OnPassedMarker( this);
			if( this.m_owner.IsEnemyMode() == false)
			{
				this.m_owner.OnEndLogTap();
			}
		}
	}
	/**
	 * 機会を逃しているかの調査
	 **/
	private void ChkPassed()
	{
		if( m_owner == null)
		{
			return;
		}
		if( IsPassed())
		{
			return;
		}
		float input = m_owner.GetCurrentPlayTime();
		float just = m_input_just_time;
		float post = GetInputAllowPostTime();
		
		// While no effect object is held, one is fetched and the contact sound played on an update
		// inside the window; the effect is then driven with the time since the window opened, e.g.
		// just 2.0, allow 0.1 and play time 1.95 pass 0.05.
		if( IsInputTiming( input) && this.m_owner.IsEnemyMode() == false)
		{
			// 演出オブジェクトが作られていなかったら作る
			if( m_effect_object == null)
			{
				
				m_effect_object = AppBattleObject.GetRackPhraseController().GetInputTimingEffect();
				aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeMkrConttact);
				if( m_effect_object != null)
				{
					m_effect_object.Setup( m_guide.GetPosition());
				}
			}
			
			if( m_effect_object != null)
			{
				m_effect_object.Execution( input - (GetInputTime() - GetInputAllowTime()));
			}
		}
		
		// 成功、失敗、ミスが決まっているかのチェック
		if( IsDetermined() == false && this.IsSucceededOrFailed())
		{
			// 無い場合は、決着したタイミングを記録
			this.SetDetermined();
		}
		
		if( input > just + post)
		{
			// 経過している
			// 成功状態でないか
			if( IsSucceededOrFailed())
			{
				// 成功状態
				// 機会を逃していないはずだが、一応判定
				SetPassed();
				this.EndTimingEffect();
			}
			else
			{
				// ミスカウントが発生しているか
				bool missed = (m_touch_id_list.Count == 0);
				if( missed == false)
				{
					// 時間が長く経過しているかを判定
					float time = post + 0.4f;
					if( IsLongTapBegin() == false)
					{
						time += just;
					}
					else
					{
						time += m_long_tap_end_time;
					}
					if( input > time)
					{
						OnTouchCancel();
						missed = true;
					}
				}
				if( missed)
				{
					// ミスカウントで失敗してない
					// 無反応の状態を設定する
					EndTimingEffect();
					// The owner is told by index that nothing was input, then Passed and
					// Determined are set, and SetDetermined reports OnPassedMarker.
					this.m_owner.OnPassedNoInput( m_index);
					SetPassed( );
					SetDetermined();
				}
			}
		}
	}
	/**
	 * タイミング演出の終了処理
	 **/
	public void EndTimingEffect()
	{
		if( m_effect_object == null)
		{
			return;
		}
		// The effect is ended only if it is still running, and the reference is always dropped so
		// ChkPassed fetches no second one.
		if( m_effect_object.IsDeactive() == false)
		{
			m_effect_object.EndExecution();
		}
		
		m_effect_object = null;
	}
	/**
	 * 実行更新
	 **/
	public void Execution()
	{
		ChkPassed();
	}
}
