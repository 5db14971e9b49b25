/*
 * Static debug settings shared across the game: the current bath type with its engines, whether
 * rockets are enabled, and the vibration length in milliseconds. It also has a helper that appends
 * a line to a UI Text.
 */
using UnityEngine;
using UnityEngine.UI;

public static class DebuggingState {

	public enum BathType{ t1, t2, t3, t4 };
	public static BathType CurrentBathType;
	public static GameObject[] Engines;

	public static void WriteText( string t ){
		// Requires an active object named DEBUG_TEXT_00 with a Text component.
		var go = GameObject.Find("DEBUG_TEXT_00");
		var text = go.GetComponent<Text>();
		text.text = text.text +t+ "\n";
	}

	public static bool RocketsEnabled = true;
	public static int VibrationDurationMsec = 1000;

}
