/*
 * A base class for debug sliders. On Start it shows the subclass's current value in a label. On
 * each slider change it updates the label and passes the new value to onValueChanged. Subclasses
 * override getValue and onValueChanged; the base versions show 0 and do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DBG_Slider : MonoBehaviour {

	Slider slider;

	[SerializeField]
	private Text valueLabel;

	// Use this for initialization
	protected virtual void Start () {
		slider = GetComponent<Slider>();
		valueLabel.text = getValue().ToString();
		slider.onValueChanged.AddListener( delegate( float value ) {
			valueLabel.text = value.ToString();
			onValueChanged(value);
		});
	}
	
	// Update is called once per frame
	protected virtual void Update () {
	
	}

	protected virtual void onValueChanged( float value ){
	}	

	protected virtual float getValue() { 
		return 0;
	}

}
