/*
 * Wraps an NGUI UISlider whose value is a 0–1 rate, clamping it to a sub-range and optionally
 * snapping it to steps. Initialize must be called to hook the slider's change and drag-finished
 * callbacks. Each change is then clamped or snapped according to TYPE before ON_CHANGE runs. Drag
 * finish repeats this, with step snapping turned on for FinishStep, then calls ON_FINISHED.
 * SetValueToRange, SetValueToRate and GetRateToValue convert between a caller's min–max scale and
 * the slider's rate.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// カスタムスライダー 
/// </summary>
public class AppUISlider : MonoBehaviour
{
	public enum eSliderType
	{
		Normal = 0,
		StepRate,
		FinishStep,
	};


	/* public variable members */
	public eSliderType TYPE;
	/// <summary>
	/// HIGHT_RANGE and LOW_RANGE bound the 0–1 rate, not the caller's scale.
	/// </summary>
	public float HIGHT_RANGE = 1.0f;
	public float LOW_RANGE;
	public List<EventDelegate> ON_CHANGE;
	public UIProgressBar.OnDragFinished ON_FINISHED;
	public int SLIDER_STEP;

	/* private variable members */
	[SerializeField]
	private UISlider SLIDER;
	private bool m_is_finish = false;

	/* public function members */
	public bool Initialize()
	{
		if ( SLIDER == null ){
			aeDebug.Warning( "初期化失敗" );
			return false;
		}

		// Replaces any handler that is not bound to this component, so repeated calls do not
		// register it again.
		if (
			SLIDER.onDragFinished == null
			|| !SLIDER.onDragFinished.Target.Equals(this)
			){
			SLIDER.onDragFinished = this.OnDrFinished;
		}

		// Keeps a single OnChangeValue delegate in the list when Initialize is called again.
		if (
			!SLIDER.onChange.Contains( new EventDelegate( this.OnChangeValue ) )
			){
			SLIDER.onChange.Add( new EventDelegate( this.OnChangeValue ) );
		}
		
		return true;
	}
	public bool SetValueToRange( float min, float max, float low, float hight )
	{
		if ( SLIDER == null ){ return false; }
		if ( min > max ){ return false; }
		if ( min > low ){ return false; }
		if ( max < hight ){ return false; }

		// For example, min 0, max 200, low 50 and hight 150 give LOW_RANGE 0.25 and HIGHT_RANGE
		// 0.75.
		float range = max - min;
		this.LOW_RANGE = ( low - min ) / range;
		this.HIGHT_RANGE = ( hight - min ) / range;

		return true;
	}
	public bool SetValueToRate( float min, float max, float now )
	{
		if ( SLIDER == null ){ return false; }
		if ( min > max ){ return false; }

		float range = max - min;
		float val = (now - min) / range;
		// A now value outside min..max is pinned to the slider's ends.
		if (val < 0.0f) { val = 0.0f; }
		else if (val > 1.0f) { val = 1.0f; }
		SLIDER.value = val;

		return true;
	}
	public bool GetRateToValue( float min, float max, ref float value )
	{
		if ( SLIDER == null ){ return false; }
		if ( min > max ){ return false; }

		float range = max - min;
		// Inverse of SetValueToRate: a rate of 0.25 on a 0–200 scale returns 50.
		value = range * SLIDER.value + min;

		return true;
	}
	
	private void OnChangeValue()
	{
		switch( TYPE ){
		case eSliderType.Normal:		this.ChangeValueNormal();		break;
		case eSliderType.StepRate:		this.ChangeValueStepRate();		break;
		case eSliderType.FinishStep:	this.ChangeValueFinishStep();	break;
		}
		EventDelegate.Execute( ON_CHANGE );
	}
	private void ChangeValueNormal()
	{
		if (SLIDER.value > this.HIGHT_RANGE) { SLIDER.value = this.HIGHT_RANGE; }
		else if (SLIDER.value < this.LOW_RANGE) { SLIDER.value = this.LOW_RANGE; }
	}
	private void ChangeValueStepRate()
	{
		if ( this.SLIDER_STEP > 0 ){
			// With SLIDER_STEP 4, a value of 0.6 becomes Round(2.4)/4 = 0.5. Values outside the
			// range are clamped instead of snapped.
			float step = Mathf.Round(SLIDER.value * this.SLIDER_STEP) / this.SLIDER_STEP;
			if (SLIDER.value > this.HIGHT_RANGE) { SLIDER.value = this.HIGHT_RANGE; }
			else if (SLIDER.value < this.LOW_RANGE) { SLIDER.value = this.LOW_RANGE; }
			else { SLIDER.value = step; }
		}else{
			this.ChangeValueNormal();
		}
	}
	private void ChangeValueFinishStep()
	{
		// While dragging only the clamp applies; snapping happens on the drag-finish pass.
		if ( !m_is_finish ){
			this.ChangeValueNormal();
		}else{
			this.ChangeValueStepRate();
		}
	}
	private void OnDrFinished(){
		m_is_finish = true;
		
		switch( TYPE ){
		case eSliderType.Normal:		this.ChangeValueNormal();		break;
		case eSliderType.StepRate:		this.ChangeValueStepRate();		break;
		case eSliderType.FinishStep:	this.ChangeValueFinishStep();	break;
		}
		
		if ( ON_FINISHED != null ){ ON_FINISHED(); }
		
		// Reset so that change events during the next drag skip snapping.
		m_is_finish = false;
	}
}
