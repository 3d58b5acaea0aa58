/*
 * Tracks a single-finger drag and turns it into an inertial flick through a three-state machine.
 * Update moves from WaitPress to Drag when touch 0 goes down. While the touch stays down it
 * records the per-frame delta, total delta, direction and accumulated momentum, and it switches to
 * Release when the touch lifts. In Release the momentum decays and keeps moving nowPos until its
 * magnitude drops to the stop threshold, then the machine waits for the next press. LateUpdate
 * decays momentum during a drag, and GetInfo returns a copy of the current state.
 */
using UnityEngine;

public class FlickInput : BehaviourAppBase
{
	public enum eTouchState
	{
		WaitPress, Drag, Release,
	};
	public struct sFlickInfo
	{
		public eTouchState state;
		public Vector3 startPos;
		public Vector3 nowPos;
		public Vector3 delta;
		public Vector3 totalDelta;
		public float radian;
		public Vector3 momentum;
		public void clear()
		{
			this.state = eTouchState.WaitPress;
			this.startPos = this.nowPos = Vector3.zero;
			this.delta = this.totalDelta = Vector3.zero;
			this.radian = 0.0f;
			this.momentum = new Vector3();
		}
	}

	private sFlickInfo m_flickInfo;
	private	bool m_enable;

	/// <summary>
	/// Tuning values for momentum build-up, the stop threshold and release friction. The setters
	/// below change them.
	/// </summary>
	private float m_releaseMomentum		= 35.0f;
	private float m_releaseMomentumStop	= 0.01f;
	private float m_releaseFriction		= 9.0f;

	public FlickInput()
	{
		m_flickInfo.clear();
		m_enable = true;
	}

	public void					Initialize()
	{
		m_flickInfo.clear();
		this.SetRno ( 0, 0, 0 );
	}
	public void					Update()
	{
		if ( !m_enable ){ return; }

		switch ( m_flickInfo.state )
		{
		case eTouchState.WaitPress: { UpdateWaitPress(); } break;
		case eTouchState.Drag: { UpdateDrag(); } break;
		case eTouchState.Release: { UpdateRelease(); } break;
		}

	}

	public void					LateUpdate()
	{
		if ( !m_enable ){ return; }

		switch ( m_flickInfo.state )
		{
		case eTouchState.WaitPress: { } break;
		case eTouchState.Drag: { LateUpdateDrag(); } break;
		case eTouchState.Release: { } break;
		}

	}

	private void UpdateWaitPress(){
		if ( this.IsTouch() ){
			m_flickInfo.clear ();
			m_flickInfo.startPos = m_flickInfo.nowPos = this.GetTouchPosition ();
			m_flickInfo.state = eTouchState.Drag;
		}
	}
	private void UpdateDrag(){
		if ( IsTouch () ){
			m_flickInfo.delta = this.GetTouchPosition () - m_flickInfo.nowPos;
			m_flickInfo.nowPos = this.GetTouchPosition ();
			m_flickInfo.totalDelta += m_flickInfo.delta;
			// Direction in radians of the last frame's movement, not of the whole drag.
			m_flickInfo.radian = Mathf.Atan2 ( m_flickInfo.delta.y, m_flickInfo.delta.x );
			// The Lerp reduces to momentum + 0.67 × 0.01 × m_releaseMomentum × delta. With the
			// default of 35, a 10-unit move adds about 2.35.
			m_flickInfo.momentum = ( Vector3.Lerp ( m_flickInfo.momentum, m_flickInfo.momentum + ( m_flickInfo.delta * ( 0.01f * this.m_releaseMomentum ) ), 0.67f ) );
		}else{
			m_flickInfo.state = eTouchState.Release;
		}
	}
	private void UpdateRelease(){
		if ( m_flickInfo.momentum.magnitude > this.m_releaseMomentumStop ){
			// delta now carries the decayed motion, so readers see movement continue after
			// release.
			m_flickInfo.delta = aeMath.VelocityTimeDecay( ref m_flickInfo.momentum, this.m_releaseFriction, Time.deltaTime, 0.06f );
			m_flickInfo.nowPos += m_flickInfo.delta;
		}else{
			m_flickInfo.state = eTouchState.WaitPress;
		}
	}
	private void LateUpdateDrag(){
		// Uses a fixed friction of 9.0 rather than m_releaseFriction, so SetReleaseFriction only
		// affects the release phase.
		aeMath.VelocityTimeDecay( ref m_flickInfo.momentum, 9.0f, Time.deltaTime, 0.06f );
	}

	//=================================================================
	//	アクセサ
	//=================================================================
	public FlickInput.sFlickInfo GetInfo(){ return m_flickInfo; }
	/// <summary>
	/// Returns the value just set. While disabled, Update and LateUpdate leave the state untouched.
	/// </summary>
	public bool							SetEnable( bool enable )	{ m_enable = enable; return m_enable; }
	public void							SetReleaseMomentum		( float value )	{ this.m_releaseMomentum		= value; }
	public void							SetReleaseMomentumStop	( float value )	{ this.m_releaseMomentumStop	= value; }
	public void							SetReleaseFriction		( float value )	{ this.m_releaseFriction		= value; }

	//=================================================================
	//	非公開メソッド
	//=================================================================
	private bool IsTouch(){
		// Only touch index 0 is followed.
		return AppMenuInput.Instance ().IsTouch ( 0 );
	}
	private Vector3 GetTouchPosition(){
		return AppMenuInput.Instance ().GetPosition ( 0 );
	}
}
