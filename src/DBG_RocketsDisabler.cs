/*
 * Exposes a setter for DebuggingState.RocketsEnabled, so a bool UI event can switch rockets on or
 * off.
 */
using UnityEngine;

public class DBG_RocketsDisabler : MonoBehaviour {

	public void EnableRockets( bool v )
	{
		DebuggingState.RocketsEnabled = v;
	}
}
