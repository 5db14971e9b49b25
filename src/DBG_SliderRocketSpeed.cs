/*
 * A debug slider that shows and sets GameGlobalParams.DefaultRocketSpeed. A change affects
 * anything that reads that value afterwards.
 */
using UnityEngine;

public class DBG_SliderRocketSpeed : DBG_Slider {

	// Use this for initialization
	protected override void Start () {
		base.Start();
	}
	
	protected override void onValueChanged( float value ){
		GameGlobalParams.DefaultRocketSpeed = value;
	}

	protected override float getValue() {
		return GameGlobalParams.DefaultRocketSpeed;
	}
}
