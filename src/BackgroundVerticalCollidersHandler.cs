/*
 * Keeps a background tile ahead of the ship by jumping it two tile heights up or down when the
 * ship touches its upper or lower collider.
 */
using UnityEngine;

public class BackgroundVerticalCollidersHandler : MonoBehaviour {
	public GameObject Ship;
	public GameObject upCollider;
	public GameObject downCollider;

	/// <summary>
	/// Each jump moves the tile 2 × 192 = 384 units, so a tile at y = 0 goes to y = 384 or y =
	/// −384.
	/// </summary>
	const float HeightValue = 192f;

	void Start () {
		upCollider.GetComponent<BackgroundCollider>().onCollision += (GameObject go)=> {
			if(go == Ship) {
				Vector3 pos = transform.position;
				pos.y+=HeightValue*2;
				transform.position = pos;
			}	
		};

		downCollider.GetComponent<BackgroundCollider>().onCollision += (GameObject go)=> {
			if(go == Ship) {
				Vector3 pos = transform.position;
				pos.y-=HeightValue*2;
				transform.position = pos;
			}	
		};
	}

	void Update () {
	
	}
}
