/*
 * Wires each button to show only its matching object: clicking button i activates objsToSwitch[i]
 * and deactivates all the others.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GameObjectsSwitch : MonoBehaviour {

	[SerializeField]
	private Button[] toggleObjButtons;

	[SerializeField]
	private GameObject[] objsToSwitch;

	// Use this for initialization
	void Start () {

		for( int i = 0; i < objsToSwitch.Length; ++i )
		{
			// The copy gives each listener its own index. A for-loop variable is shared, so
			// capturing i directly would give every listener the final value.
			int i_ = i;
			toggleObjButtons[i].onClick.AddListener( 	delegate (){
				for( int j = 0; j < objsToSwitch.Length; ++j ){
					objsToSwitch[j].SetActive( i_ == j );
				}
			});
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
