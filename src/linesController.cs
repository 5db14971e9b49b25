/*
 * Draws two line renderers over one segment: setLines writes the same start and end into positions
 * 0 and 1 of both, so each renderer needs at least two positions.
 */
using UnityEngine;

public class linesController : MonoBehaviour {
	public LineRenderer mainLine;
	public LineRenderer secondaryLine;

	void Start () {
	
	}

	void Update () {
	
	}

	public void setLines(Vector3 start,Vector3 end) {
		// setting main line
		mainLine.SetPosition (0,start);
		mainLine.SetPosition (1,end);

		// setting secondary line
		secondaryLine.SetPosition (0,start);
		secondaryLine.SetPosition (1,end);
	}
}
