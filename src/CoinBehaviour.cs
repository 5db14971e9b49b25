/*
 * A coin that falls straight down at its set speed every frame. When it touches an object carrying
 * ShipMoving, it adds one session coin, destroys itself and plays the pickup sound.
 */
using UnityEngine;

public class CoinBehaviour : MonoBehaviour {

	private float speed = GameGlobalParams.CoinDefaultSpeed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.position += speed * Vector3.down * Time.deltaTime;
	}

	public void SetSpeed( float speed ){
		this.speed = speed;
	}
	
	void OnTriggerEnter( Collider other ){
		if (other.GetComponent<ShipMoving>() != null) {
				GameStates.Instance.AddSessionCoins(1);
			Destroy( gameObject );
			SoundManager.Instance.PlayCoinPickUp();
		}
	}
}
