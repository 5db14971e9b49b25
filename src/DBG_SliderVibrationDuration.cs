/*
 * A debug slider for DebuggingState.VibrationDurationMsec. Slider values are rounded to whole
 * milliseconds, so 250.6 becomes 251.
 */
using UnityEngine;

public class DBG_SliderVibrationDuration : DBG_Slider {

	// Use this for initialization
	protected override void Start () {
		base.Start();
	}
	
	protected override void onValueChanged( float value ){
		DebuggingState.VibrationDurationMsec = Mathf.RoundToInt(value);
	}

	protected override float getValue() {
		return DebuggingState.VibrationDurationMsec;
	}
}
