/*
 * Spawns one falling coin each time the session time passes the front entry of a schedule list,
 * placing it just above the top edge in the left half of the screen. The schedule is consumed from
 * the front and is extended in groups of five when it is down to its last entry, so it never
 * empties.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class CoinsSpawner {
	private List<CoinBehaviour> coinsList = new List<CoinBehaviour>();

	private List<float> coinsSpawnTimes;

	public CoinsSpawner()
	{
		coinsSpawnTimes = new List<float>(new float[]{21f, 23f, 26f,
													  30f, 31f, 
													  40f, 41f,	
													  50f, 51f, 
													  60f, 61f, 62f,
													  70f, 71f, 72f,
													  80f, 81f, 82f,
													  90f, 91f, 92f,
													  100f, 101f, 102f,
													  110f, 111f, 112f,
													  120f, 121f, 122f,
													  130f, 131f, 132f,133f,
													  140f, 141f, 142f,143f,
													  150f, 151f, 152f,153f,
													  160f, 161f, 162f,163f,
													  170f, 171f, 172f,173f});

	}

	public void TryToSpawn( float sessionTime )
	{
		if( sessionTime >= coinsSpawnTimes[0] ){
			// Example: when only 173 is left, last becomes 173 - 3 + 10 = 180, so 180 to 184 are
			// appended before 173 is removed.
			if( coinsSpawnTimes.Count == 1 )
			{
				float last = coinsSpawnTimes[ coinsSpawnTimes.Count - 1 ];
				last = last - (last%10) + 10f;
				coinsSpawnTimes.AddRange(new float[]{last, last+1f, last+2f, last+3f, last+4f});
			}

			coinsSpawnTimes.RemoveAt(0);

			var coin = PrefabsLocator.Instance.GetNewCoin();

			// The square root of a uniform value biases x toward the middle of the screen rather
			// than toward the left edge.
			var _pos = Camera.main.ScreenToWorldPoint(
				new Vector3( Mathf.Sqrt(UnityEngine.Random.value) * Screen.width / 2f,
                         	Screen.height + 1,
                         	-Camera.main.transform.position.z));

			_pos.z = 0;
			coin.transform.position = _pos;
			coin.SetSpeed(GameGlobalParams.DefaultHeroSpeed * 0.8f);
			coinsList.Add(coin);
		}
	}

	public void ClearAll()
	{
		coinsList.ForEach( delegate(CoinBehaviour coin) {
			if( coin != null )
			{
				UnityEngine.Object.Destroy(coin.gameObject);
			}
		});
	}

}
