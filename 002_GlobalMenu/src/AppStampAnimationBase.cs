/*
 * Plays a stamp animation that flies a GameObject into its resting local position and scale and
 * then gives a short bounce. Prepare records the stamp's current transform as the rest pose, moves
 * it to a start offset, stores an end callback and enters MoveIn. Play is then called with a
 * growing elapsed time. It eases through an approach phase and two bounce half-phases, then snaps
 * to the rest pose, enters End and fires the callback. Skip jumps straight to that end state, and
 * IsEnd lets callers poll for it.
 */
using UnityEngine;
using System;

//==============================================================
//!	@file	AppStampAnimationBase.cs
//!	@brief	スタンプアニメーション
/*!	@date   2014/10/19
 */
//==============================================================
public class
AppStampAnimationBase :
    aeMonoBehaviourBaseExtend
{

//--------------------------------------------------------------
// プロパティ.
//--------------------------------------------------------------
/**
  構造体：座標、回転、スケール記録用.
*/
public struct
stRecord
{
    public Vector3 position;
    public Vector3 rotate;
    public Vector3 scale;

    /// <summary>
    /// Copies the local position, local Euler angles and local scale of the object's transform into
    /// this record.
    /// </summary>
    public void
    Set( GameObject go )
    {
        Transform trm = go.transform;

        this.position = new Vector3( trm.localPosition.x, trm.localPosition.y, trm.localPosition.z );
        this.rotate = new Vector3( trm.localEulerAngles.x, trm.localEulerAngles.y, trm.localEulerAngles.z );
        this.scale = new Vector3( trm.localScale.x, trm.localScale.y, trm.localScale.z );
    }
};
/**
  アニメーション終了コールバック用デリゲート.
*/
public delegate
void
OnAnimationEnd();
/**
  状態ID.
*/
public enum
eStampState
{
    Idling,
    MoveIn,
    End,
};
/**
  始点ずらし座標構造体.
*/
[Serializable]
public struct
stStartDifTransform
{
    public Vector3 position;
    public Vector3 scale;
};
/**
  バウンド時ずらし座標構造体.
*/
[Serializable]
public struct
stBoundDifTransform
{
    public Vector3 position;
    public Vector3 scale;
};
//--------------------------------------------------------------
//--- define -------------------------------------------------
//--------------------------------------------------------------
[SerializeField]
protected GameObject            STAMP;                  // スタンプオブジェクト.
[SerializeField]
protected float                 ANIMATION_TIME;         // スタンプアニメーション開始から終わりまで.
[SerializeField]
protected float                 BOUND_TIME;             // バウンド時間.
[SerializeField]
protected stStartDifTransform   START_DIF_TRANSFORM;    // 回転演出のアニメーション始点をずらす.
[SerializeField]
protected stBoundDifTransform   BOUND_DIF_TRANSFORM;    // バウンドのアニメーション始点をずらす.

/// <summary>
/// The rest pose captured by Initialize; every phase of Play eases to or from it, and Skip and the
/// final step restore it.
/// </summary>
protected stRecord              m_record;               // オブジェクト座標・回転・スケール.
protected OnAnimationEnd        m_call_back;            // アニメーションアニメーション終了後ｺｰﾙﾊﾞｯｸ

public
AppStampAnimationBase(
    )
{
}
public override
void
OnDestroy(
    )
{
    base.OnDestroy();

    // Returns the state to Idling so that Play does nothing if it is called later.
    SetRno( (int)eStampState.Idling );

    m_call_back = null;
}
//------------------------------------
//! @brief	スタンプアニメーション初期化
/**	
  */
//------------------------------------
protected virtual
void
Initialize(
)
{
    m_call_back = null;
    // The stamp stays hidden until the first MoveIn frame of Play activates it.
    aeGameObject.SetActive( STAMP, false );
    SetRno( (int)eStampState.Idling );

    // Records whatever transform the stamp has right now, so this must run before the offset below
    // is applied.
    m_record.Set( STAMP );

    //--- 始点ずらし ---------------------
    // 座標.
    Vector3 position = m_record.position + START_DIF_TRANSFORM.position;
    // スケール.
    Vector3 scale = m_record.scale + START_DIF_TRANSFORM.scale;

    aeGameObject.SetLocalPosition( STAMP, position );
    aeGameObject.SetLocalScale( STAMP, scale );
}
//------------------------------------
//! @brief	スタンプアニメーション再生.
//! @param	base_time : 基準時間(比率時間)
//! @return	none
/**	
  */
//------------------------------------
public virtual
void
Play(
    float base_time
)
{
    // The state ids passed to SetRno are compared against m_rno0; only MoveIn moves the stamp, and
    // Idling and End are no-ops.
    switch (m_rno0)
    {
    case (int)eStampState.Idling:
        break;
    case (int)eStampState.MoveIn:

        // Example with ANIMATION_TIME 1.0 and BOUND_TIME 0.4: the approach runs over 0 to 0.6, the
        // bounce outward over 0.6 to 0.8, the return over 0.8 to 1.0, and any time of 1.0 or more
        // finishes.
        if( base_time < ANIMATION_TIME - BOUND_TIME )
        {
            aeGameObject.SetActive( STAMP, true );

            //--- 始点ずらし ---------------------
            // 座標.
            Vector3 position = m_record.position + START_DIF_TRANSFORM.position;
            // スケール.
            Vector3 scale = m_record.scale + START_DIF_TRANSFORM.scale;

            // The Vector3 helpers ease only x and y; z is forced to 0 for position and to the
            // passed 1 for scale.
            aeGameObject.SetLocalPosition( STAMP, Quartic_Ease_Out( base_time, position, m_record.position, (ANIMATION_TIME - BOUND_TIME) ) );
            aeGameObject.SetLocalScale( STAMP, Quartic_Ease_Out( base_time, scale, m_record.scale, (ANIMATION_TIME - BOUND_TIME) , 1f ) );
        }
        else if( base_time < ANIMATION_TIME - BOUND_TIME/2 )
        {
            aeGameObject.SetActive( STAMP, true );

            //--- バウンド用---------------------
            // 座標.
            Vector3 position = m_record.position + BOUND_DIF_TRANSFORM.position;
            // スケール.
            Vector3 scale = m_record.scale + BOUND_DIF_TRANSFORM.scale;
            // 開始地点を0に戻す
            float time = base_time - ( ANIMATION_TIME - BOUND_TIME );

            // The time is shifted so the bounce-out starts at 0; it eases in from the rest pose
            // toward the bound offset over half of BOUND_TIME.
            aeGameObject.SetLocalPosition( STAMP, Quadratic_Ease_In( time, m_record.position, position, (BOUND_TIME/2) ) );
            aeGameObject.SetLocalScale( STAMP, Quadratic_Ease_In( time, m_record.scale, scale, (BOUND_TIME/2) ,1f ) );
        }
        else if( base_time < ANIMATION_TIME )
        {
            aeGameObject.SetActive( STAMP, true );

            //--- バウンド用---------------------
            // 座標.
            Vector3 position = m_record.position + BOUND_DIF_TRANSFORM.position;
            // スケール.
            Vector3 scale = m_record.scale + BOUND_DIF_TRANSFORM.scale;

            // 開始地点を0に戻す
            float time = base_time - ( ANIMATION_TIME - BOUND_TIME/2);

            // Eases in from the bound offset back to the rest pose over the second half of
            // BOUND_TIME.
            aeGameObject.SetLocalPosition( STAMP, Quadratic_Ease_In( time, position, m_record.position, (BOUND_TIME/2) ) );
            aeGameObject.SetLocalScale( STAMP, Quadratic_Ease_In( time, scale, m_record.scale, (BOUND_TIME/2) ,1f ) );
        }
        else
        {
            aeGameObject.SetActive( STAMP, true );

            // Entering End makes later Play calls no-ops, so the callback runs once per Prepare
            // through this path.
            SetRno( (int)eStampState.End );

            aeGameObject.SetLocalPosition( STAMP, m_record.position );
            aeGameObject.SetLocalScale( STAMP, m_record.scale );
            if (m_call_back != null)
            {
                m_call_back();
            }
        }
            break;
    case (int)eStampState.End:
        break;
    }
}

public virtual
void
Prepare(
    OnAnimationEnd call_back
)
{
    this.Initialize();

    m_call_back = call_back;

    // MoveIn is set after Initialize because Initialize resets the state to Idling and clears the
    // callback.
    SetRno( (int)eStampState.MoveIn );
}
public void
Skip(
)
{
    // Returns early once the state is End, so Skip never fires the callback a second time.
    if (m_rno0 == (int)eStampState.End)
        return;

    aeGameObject.SetActive( STAMP, true );
    
    SetRno( (int)eStampState.End );

    aeGameObject.SetLocalPosition( STAMP, m_record.position );
    aeGameObject.SetLocalScale( STAMP, m_record.scale );
    if (m_call_back != null)
    {
        m_call_back();
    }
}
public
bool
IsEnd(
)
{
    return (m_rno0 == (int)eStampState.End);
}
private
Vector3
Quartic_Ease_Out(
    float t,
    Vector3 start,
    Vector3 end,
    float d,
    float z = 0
)
{
    Vector3 ret = new Vector3(
        Quartic_Ease_Out( t, start.x, end.x - start.x, d ),
        Quartic_Ease_Out( t, start.y, end.y - start.y, d ),
        z
    );
    return ret;
}
private
float
Quartic_Ease_Out(
    float t,
    float b,
    float c,
    float d
)
{
    // With t normalised and decremented, the result is b at t = 0 and b + c at t = d: for example
    // 1 - (-1)^4 gives 0, then 1 - 0^4 gives 1. Movement is fast at first and slows toward the
    // end.
    t /= d;
    t--;
    return -c * ( t*t*t*t - 1 ) + b;
}
private
Vector3
Quadratic_Ease_In(
    float t,
    Vector3 start,
    Vector3 end,
    float d,
    float z = 0
)
{
    Vector3 ret = new Vector3(
        Quadratic_Ease_In( t, start.x, end.x - start.x, d ),
        Quadratic_Ease_In( t, start.y, end.y - start.y, d ),
        z
    );
    return ret;
}
private
float
Quadratic_Ease_In(
    float t,
    float b,
    float c,
    float d
)
{
    // Returns b + c·(t/d)²: b at t = 0, b + c at t = d and a quarter of c at the midpoint,
    // starting slowly and speeding up.
    t /= d;
    return c * t * t + b;
}
private
Vector3
Quadratic_Ease_Out(
    float t,
    Vector3 start,
    Vector3 end,
    float d,
    float z = 0
)
{
    Vector3 ret = new Vector3(
        Quadratic_Ease_Out( t, start.x, end.x - start.x, d ),
        Quadratic_Ease_Out( t, start.y, end.y - start.y, d ),
        z
    );
    return ret;
}
private
float
Quadratic_Ease_Out(
    float t,
    float b,
    float c,
    float d
)
{
    // Returns b at t = 0 and b + c at t = d, with three quarters of c already covered at the
    // midpoint.
    t /= d;
    return -c * t * ( t - 2 ) + b;
}
}
