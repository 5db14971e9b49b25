/*
 * Moves a destroyed rocket along its launch velocity while that velocity decays to zero, and turns
 * its up axis toward the launch direction over time. It destroys itself once it is found off
 * screen at one of its whole-second checks.
 */
using UnityEngine;

public class DeadRocketBehaviour : MonoBehaviour {

	private Vector3 speedVector;
	private float initTime = 0f;

	Vector3 initUp;
	Vector3 initSpeedVector;

	int destroyTicker = 1;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.position += speedVector * Time.deltaTime;
		// With a factor of 2 per second, the up axis reaches the launch direction after half a
		// second. SlerpUnclamped keeps rotating past it afterwards.
		transform.up = Vector3.SlerpUnclamped( initUp, initSpeedVector, 2f * (Time.time - initTime ) );
		if(speedVector.magnitude > 0.01f)
		{
			// The velocity loses 40% of its initial value per second, so it stops after about 2.5
			// seconds. The dot-product test snaps it to zero instead of letting it reverse.
			speedVector -= initSpeedVector * Time.deltaTime * 0.4f;
			if( Vector3.Dot( speedVector, initSpeedVector ) <= 0f )
			{
				speedVector = Vector3.zero;
			}
		}

		// Visibility is checked once per second rather than every frame, and never during the
		// first second.
		if( (Time.time - initTime) > destroyTicker ){
			destroyTicker+=1;
			Vector3 pos = Camera.main.WorldToViewportPoint( transform.position );
			if( !(	pos.z > 0 &&
					pos.x > 0 &&
					pos.y > 0 &&
					pos.x < 1 &&
					pos.y < 1 )){
				Destroy(gameObject);
			}
		}
	}

	public void Init(Vector3 speedVector)
	{
		initTime = Time.time;
		this.speedVector = speedVector;
		initUp = transform.up;
		initSpeedVector = speedVector;
	}
}
