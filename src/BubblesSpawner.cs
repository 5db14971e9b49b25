/*
 * Spawns bubbles on a timer driven by the caller's session time, keeps the live ones in a list,
 * and answers screen-rect queries against them. TryToSpawn must be called repeatedly with a
 * growing session time. Each bubble comes from PrefabsLocator, is placed just below the bottom
 * edge in the right half of the screen, gets a speed that grows with the spawn count, and removes
 * itself from the list through its death callback.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class BubblesSpawner {
	private List<BubbleBehaviour> list = new List<BubbleBehaviour>();

	private int totalSpawned;

	private float SpawnTimeSpan;

	private const float timeSpanMultDefault = 1f;

	private const float timeSpanMultStart = 0.5f;

	private float lastSpawnTime;

	public BubblesSpawner()
	{
		// The first interval is half the global one, so early bubbles come twice as often until
		// the switch in TryToSpawn.
		SpawnTimeSpan = GameGlobalParams.BubblesSpawnTimespan * timeSpanMultStart;
	}

	public void TryToSpawn( float sessionTime )
	{
		if((sessionTime - lastSpawnTime) >= SpawnTimeSpan)
		{
			if(sessionTime >= 23.5f)
			{
				SpawnTimeSpan = GameGlobalParams.BubblesSpawnTimespan * timeSpanMultDefault;
			}
			// Adding the interval, rather than setting lastSpawnTime to sessionTime, keeps spawns
			// on a fixed grid. After a long gap, one bubble spawns per call until the grid catches
			// up.
			lastSpawnTime += SpawnTimeSpan;
			BubbleBehaviour bubble = PrefabsLocator.Instance.GetNewBubble();

			var _pos = new Vector3( Screen.width / 2 + (UnityEngine.Random.value * (Screen.width/2)),
			                        -1,
			                        -Camera.main.transform.position.z);
			var pos = Camera.main.ScreenToWorldPoint(_pos);
			pos.z = 0;
			bubble.SetSpawnPosition( pos );
			// Example: with DefaultHeroSpeed 10, the first bubble moves at 6.5 and each later one
			// 0.05 faster, capped at 9.5 from the 61st bubble on.
			float speed =  (GameGlobalParams.DefaultHeroSpeed * 0.65f) + 
				(0.05f * totalSpawned);

			speed = Mathf.Min( GameGlobalParams.DefaultHeroSpeed*0.95f, speed );
			bubble.SetSpeed( speed );
			bubble.PlayInitEffect();
			list.Add(bubble);
			bubble.SetDeathCallback( delegate() {
				if( list.Contains(bubble) )
				{
					list.Remove(bubble);
				}
			});
			totalSpawned++;
		}
	}

	public void ClearAll()
	{
		// This stops every coroutine on the shared Coroutiner, not only those started for bubbles.
		Coroutiner.Instance.StopAll();
		list.ForEach( delegate(BubbleBehaviour x) {
			if( x != null )
			{
				UnityEngine.Object.Destroy(x.gameObject);
			}
		});
		list.Clear();
	}

	public Vector3? GetBubblePosInScreenRect( Rect rect )
	{
		for( int i = 0; i < list.Count; ++i )
		{
			var pos = Camera.main.WorldToScreenPoint(list[i].transform.position);
			if( MyUtils.PointIsInRect2D( pos, rect) )
			{
				return pos;
			}
		}
		return null;
	}

}
