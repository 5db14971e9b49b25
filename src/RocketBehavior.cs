/*
 * Drives one homing rocket: each frame it turns toward the ship at a capped rate and moves
 * forward, or, when NormalBeh is off, flies straight and faster, mirroring its sprite as its nose
 * crosses vertical. Init must run before Update or any collision, because it fetches the shared
 * RocketSpawner and sets speed. Every death path removes the rocket from the spawner's rocketList,
 * reparents the trail particle system so it outlives the rocket, and destroys the object. Hitting
 * the ship ends the game; hitting a sibling rocket kills both and chains to nearby rockets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.UI;
using System;

public class RocketBehavior : MonoBehaviour {
    public bool NormalBeh;

    public ShipMoving ship;

    public GameStates statesController;

    public ParticleSystem psyst;
    private RocketSpawner spawner;

    public Quaternion targetRotation;
    private float speed;

    private bool isDead;
    private float previousAngle;

    void Start () {
	}

    public void Init (float speed) {
        spawner = statesController.RocketsSpawner.GetComponent<RocketSpawner>();
        this.speed = speed;
        previousAngle = Vector3.Angle(transform.up, Vector3.left);
    }
	
    void Update () {
        if (NormalBeh)
        {
            Vector3 shiprot = (ship.transform.position - transform.position).normalized;
            // The angle is unsigned, 0 to 180, so the sign of x picks the side: with the ship
            // straight left the direction is (-1,0,0) and the angle is 90, so the target z is 90,
            // which turns up to face left; straight right gives a target z of 270.
            float rotAngle = Vector3.Angle(shiprot, Vector3.up);
            if (shiprot.x < 0)
            {
                targetRotation.eulerAngles = new Vector3(0, 0, rotAngle);
            }
            else
            {
                targetRotation.eulerAngles = new Vector3(0, 0, 360 - rotAngle);
            }
            
            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, Time.deltaTime * GameGlobalParams.DefaultRocketTurnSpeed);
            
            transform.position += transform.up * Time.deltaTime * speed;
        }
        else
        {
            // Straight flight keeps its heading and runs 18 percent faster than homing.
            transform.position += transform.up * Time.deltaTime * speed*1.18f;
        }

        var angle = Vector3.Angle(transform.up, Vector3.left);
        // Flips the x scale only when the nose crosses vertical: a previous angle of 80 and a new
        // one of 100 means it now points right, so x becomes -1, while staying on one side leaves
        // the scale alone.
        if (angle > 90 && previousAngle < 90)
        {
            transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
        }
        else if (angle < 90 && previousAngle > 90) 
        {
            transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
        }
            previousAngle = angle;
    }
    void OnTriggerEnter(Collider other) {
        var meanUp = (transform.up + other.transform.up) / 2;
        var ownDeathDirection = transform.up;
        var otherDeathDirection = other.transform.up;
        // A t of 2 extrapolates past the averaged heading, so each rocket's debris swings beyond
        // the mean instead of stopping on it; the length is dropped later by normalizing.
        ownDeathDirection = Vector3.SlerpUnclamped(ownDeathDirection, meanUp, 2);
        otherDeathDirection = Vector3.SlerpUnclamped(otherDeathDirection, meanUp, 2);
        if (other.gameObject == ship.gameObject)
        {
            spawner.rocketList.Remove(gameObject);
            Destroy(gameObject);
            var explo = spawner.DrawExplosion(ship.transform.position);
            psyst.gameObject.transform.parent = explo.transform;
            psyst.gameObject.transform.localScale = new Vector3(1, 1, 1);

            foreach (var shipPsyst in ship.GetComponent<ShipMoving>().psysts)
            {
                shipPsyst.gameObject.transform.parent = statesController.gameObject.transform;
                shipPsyst.gameObject.transform.localScale = new Vector3(1, 1, 1);
                shipPsyst.gameObject.transform.localPosition = Vector3.zero;
            }

            statesController.defeat();
        }
        else if (other.gameObject.transform.parent == gameObject.transform.parent)
        {
            var pos = transform.position;
            TrySetDeathState(ownDeathDirection);
            other.gameObject.GetComponent<RocketBehavior>().TrySetDeathState(otherDeathDirection);
            // Iterates over a copy because TrySetDeathState removes entries from rocketList;
            // rockets within 0.5 units die too and are pushed away from this rocket's position.
            new List<GameObject>(spawner.rocketList).ForEach(rocket =>
            {
                if ((rocket.transform.position - pos).magnitude < 0.5f)
                {
                    var newDirection = rocket.transform.position - pos;
                    rocket.GetComponent<RocketBehavior>().TrySetDeathState(newDirection);
                }
            });
        }
        spawner.render.UpdateAlerts();
    }

    public void Detonate ()
    {
        var explo = spawner.DrawExplosion(transform.position);
        psyst.gameObject.transform.parent = explo.transform;
        psyst.gameObject.transform.localScale = new Vector3(1, 1, 1);
        spawner.rocketList.Remove(gameObject);
        gameObject.SetActive(false);
        Destroy(gameObject);
        spawner.render.UpdateAlerts();
    }

    public void DelayedDetonate(float delay)
    {
        // Detonate runs after the delay in seconds; the coroutine stops if this object is
        // deactivated or destroyed first.
        StartCoroutine(DelayedDetonate_(delay));
    }

    IEnumerator DelayedDetonate_ (float delay)
    {
        yield return new WaitForSeconds(delay);
        Detonate();
    }

    public void TrySetDeathState(Vector3 newDirection)
    {
        // This guard stops a second death when both colliding rockets handle the same contact or
        // the chain reaches an already dead rocket.
        if (isDead)
            return;
        isDead = true;
        spawner.SpawnDeathEffect(transform.position);
        var deadRocket = spawner.SpawnDeadRocket(transform.position, transform.rotation);
        deadRocket.transform.localScale = transform.localScale;
        // Moving the trail under the debris keeps it past Destroy; with emission off, the existing
        // particles linger until it is removed after 3 seconds.
        psyst.gameObject.transform.parent = deadRocket.transform;
        psyst.gameObject.transform.localScale = new Vector3(1, 1, 1);
        var emission = psyst.emission;
        emission.enabled = false;
        Destroy(psyst, 3f);
        spawner.rocketList.Remove(gameObject);
        gameObject.SetActive(false);
        Destroy(gameObject);
        newDirection = newDirection.normalized;
        // The debris travels along the unit direction at this rocket's own speed.
        deadRocket.Init(newDirection * speed);
    }
}
