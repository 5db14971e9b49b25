/*
 * Moves an object in a straight line toward a target Transform at a set speed, after an optional
 * delay, and calls back on arrival. Nothing moves until Init is called; Update then interpolates
 * in local space from the recorded start point.
 */
using System;
using UnityEngine;

public class MovingTargetableBehaviour : MonoBehaviour 
{
	private float startTime;
	private bool inited = false;
	private float delay;

	private Transform target;
	private Action<GameObject> onArrival;

	private Vector3 startPoint;
	private float speed;

	private float timeToDest;

	private Vector3 prevPos;
	// Use this for initialization
	private void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (inited && Time.time - startTime > delay)
		{
			var path = target.position - transform.position;
			// Arrival is checked in world space with a 0.07-unit tolerance. The callback runs on
			// every frame within it; GoldLinesController's callback destroys the object, which
			// ends the calls.
			if (path.magnitude < 0.07f)
			{
				onArrival(gameObject);
			}
			else
			{
				// Lerp clamps t at 1, so after timeToDest the object sits on the target's current
				// local position. This matches the target in world space only when both objects
				// share a parent.
				transform.localPosition = Vector3.Lerp
				(
					a : startPoint,
					b : target.localPosition,
					t : (Time.time - startTime - delay) / timeToDest
				);
			}
		}
	}
	public MovingTargetableBehaviour Init(Vector3 pos, Transform target, float speed, Action<GameObject> onArrival, float delay)
	{
		// Later calls are ignored, so an object cannot be re-aimed once started.
		if (inited)
		{
			return this;
		}
		inited = true;
		startTime = Time.time;
		this.delay = delay;
		this.target = target;
		this.onArrival = onArrival;
		transform.position = pos;
		startPoint = transform.localPosition;
		this.speed = speed;
		// Travel time is local distance divided by speed; for example, 4.5 units at speed 9 takes
		// 0.5 s.
		timeToDest = (target.localPosition - startPoint).magnitude / speed;
		return this;
	}

	public MovingTargetableBehaviour Init(Vector3 pos, Transform target, float speed, Action<GameObject> onArrival)
	{
		return Init(pos, target, speed, onArrival, 0);
	}
	
}
