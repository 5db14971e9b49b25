/*
 * Keeps one fish school and one whale drifting near the hero. Each is placed ahead of the hero
 * along its forward vector and moved to a fresh spot once it drifts too far away: 35 units for the
 * fishes, 86 for the whale. respawnDecoration creates the object on first use and reuses it
 * afterwards, keeping it mirrored while it lands to the hero's left.
 */
using UnityEngine;
using UnityEngine.UI;

public class DecorationsController : MonoBehaviour {

	[SerializeField]
	private GameObject fishesPrefab;

	[SerializeField]
	private GameObject whalePrefab;

	ShipMoving hero;

	DecorativeFishesBehaviour fishes;	
	DecorativeFishesBehaviour whale;

	// Use this for initialization
	void Start () {
		hero = FindObjectOfType<ShipMoving>();
		


		fishes = respawnDecoration( fishes, fishesPrefab, getNewDecorPosition() );

		// Doubling and taking the hero's position away once doubles only the offset from the hero,
		// and the whale is then shifted 5 to 11 units up or down.
		whale = respawnDecoration( whale, whalePrefab, getNewDecorPosition() * 2f - hero.transform.position );
		whale.transform.position += Vector3.up * ((UnityEngine.Random.value*6f)+5f) * (UnityEngine.Random.value > 0.5f ? 1 : -1);
	}

	private Vector3 getNewDecorPosition(){
		// Example: with the hero at the origin and a forward vector of (1,0,0), the spot is 15 to
		// 30 units along +x and up to 3 units above or below.
		return hero.GetForwardVector() * (15f + UnityEngine.Random.value*15 ) + hero.transform.position + new Vector3( 0,UnityEngine.Random.value*6f - 3f, 0 );
	}

	// Update is called once per frame
	void Update () {
		if( Vector3.Distance( fishes.transform.position, hero.transform.position ) > 35f ){
			fishes = respawnDecoration( fishes, fishesPrefab, getNewDecorPosition() );
		}

		if( Vector3.Distance( whale.transform.position, hero.transform.position ) > 86f ){
			whale = respawnDecoration( whale, whalePrefab, getNewDecorPosition () * 2f - hero.transform.position );
			whale.transform.position += Vector3.up * ((UnityEngine.Random.value*6f)+5f) * (UnityEngine.Random.value > 0.5f ? 1 : -1);
		}
	}

	private DecorativeFishesBehaviour respawnDecoration( DecorativeFishesBehaviour beh, GameObject prefab, Vector3 pos ){
		if(beh == null)
		{
			beh = UnityEngine.Object.Instantiate<GameObject>( prefab, pos, transform.rotation ).GetComponent<DecorativeFishesBehaviour>();
			beh.transform.SetParent(transform, true);
		}else{
			beh.transform.position = pos ;
		}
		
		// Turning 180 degrees about z reverses the -right direction that DecorativeFishesBehaviour
		// moves along. Negating the y scale keeps the turned object from appearing upside down. A
		// negative y scale marks a mirrored object, so it turns only when it changes side.
		if( (pos.x < hero.transform.position.x) != (beh.transform.localScale.y < 0) )
		{
			var s = beh.transform.localScale;
			s.y *= -1;
			beh.transform.localScale = s;
			beh.transform.localEulerAngles += new Vector3( 0,0,180 );
		}

		return beh;
	}
}
