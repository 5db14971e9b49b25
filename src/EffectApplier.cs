/*
 * Turns a powerup type into an effect on the ship: an instant laser burst against nearby rockets,
 * or a timed speed boost, points magnet or rocket shield. Each timed effect is a coroutine that
 * switches the effect on, waits and switches it off. resetAllEffects cancels them all and relies
 * on Start having cached ShipMoving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectApplier : MonoBehaviour
{
    public EffectApplierInterface globalInterface;
    public GameObject pointsMagnet;
    public GameObject rocketShield;
    public SoundManager soundManager;
    public GameObject laserPrefab;
    public GameObject laserHaloPrefab;
    ShipMoving moving;

    /// <summary>
    /// Number of magnet and shield timers still running; the object is switched off only when its
    /// count reaches zero.
    /// </summary>
    int magnetStacks = 0;
    int shieldStacks = 0;

    /// <summary>
    /// Durations are in seconds; lasersRadius is in world units.
    /// </summary>
    float magnetDuration = 10;
    float shieldDuration = 6.5f;
    float speedDuration = 6.5f;
    float lasersRadius = 6.5f;

    void Start()
    {
        moving = globalInterface.Ship.GetComponent<ShipMoving>();
    }

    void Update()
    {
        
    }

    public void resetAllEffects()
    {
        // Stopping the coroutines first keeps a pending timer from decrementing a stack or
        // dividing the speed after the values below are restored.
        StopAllCoroutines();
        magnetStacks = 0;
        shieldStacks = 0;
        globalInterface.shipEngineSound.pitch = 1f;
        globalInterface.Ship.GetComponent<changePsystColor>().SwitchToNormal();
        moving.speed = GameGlobalParams.DefaultHeroSpeed;
        pointsMagnet.SetActive(false);
        rocketShield.SetActive(false);
    }

    public void ApplyByType(int type)
    {
        // Types other than 0 to 3 do nothing.
        if (type == 0)
        {
            soundManager.playLasers();
            lasersShot();
        }
        else if (type == 1)
        { // boost
            soundManager.playBooster();
            StartCoroutine(increaseSpeed());
        }
        else if (type == 2)
        { // magnet
            magnetStacks += 1;
            soundManager.playMagnet();
            StartCoroutine(activatePointsMagnet());
        }
        else if (type == 3)
        { // shield
            shieldStacks += 1;

            soundManager.playShield();
            StartCoroutine(activateShield());
        }
    }

    IEnumerator increaseSpeed()
    {
        globalInterface.shipEngineSound.pitch = 1.5f;
        globalInterface.Ship.GetComponent<changePsystColor>().SwitchToOther();

        ShipMoving moving = globalInterface.Ship.GetComponent<ShipMoving>();
        float mult = 1.5f;
        // Overlapping boosts compound: two active boosts give 1.5 × 1.5 = 2.25 times the speed,
        // and each one divides by 1.5 when its own timer ends.
        moving.speed = moving.speed * mult;
        yield return new WaitForSeconds(speedDuration);
        globalInterface.shipEngineSound.pitch = 1f;
        globalInterface.Ship.GetComponent<changePsystColor>().SwitchToNormal();

        moving.speed = moving.speed / mult;

        // Snaps to the default speed when the multiplications and divisions leave only a small
        // floating-point drift.
        if (Mathf.Abs(moving.speed - GameGlobalParams.DefaultHeroSpeed) < 0.1f)
        {
            moving.speed = GameGlobalParams.DefaultHeroSpeed;
        }
    }

    IEnumerator activatePointsMagnet()
    {
        pointsMagnet.SetActive(true);

        yield return new WaitForSeconds(magnetDuration);

        // Example: pickups at 0 s and 4 s raise the count to 2; at 10 s it drops to 1 and the
        // magnet stays on, and at 14 s it reaches 0 and turns off.
        magnetStacks -= 1;
        if (magnetStacks <= 0)
        {
            pointsMagnet.SetActive(false);
            magnetStacks = 0;
        }
    }

    IEnumerator activateShield()
    {
        rocketShield.SetActive(true);

        yield return new WaitForSeconds(shieldDuration);

        shieldStacks -= 1;
        if (shieldStacks <= 0)
        {
            rocketShield.SetActive(false);
            shieldStacks = 0;
        }
    }

    public void lasersShot()
    {
        GameObject halo = Instantiate(laserHaloPrefab);
        halo.transform.position = globalInterface.Ship.transform.position;

        bool repeat = true;

        // Passes repeat until one finds no rocket within lasersRadius of the ship. Each pass walks
        // a copy of rocketList, so the walk is not disturbed if detonation changes the list.
        while (repeat)
        {
            repeat = false;

            new List<GameObject>(globalInterface.rocketSpawner.rocketList).ForEach((rocket) =>
            {
                float dist = (rocket.transform.position - globalInterface.Ship.transform.position).magnitude;
                if (dist < lasersRadius)
                {
                    repeat = true;
                    rocket.GetComponent<RocketBehavior>().Detonate();
                    GameObject lasers = Instantiate(laserPrefab);
                    lasers.GetComponent<linesController>().setLines(globalInterface.Ship.transform.position, rocket.transform.position);
                }
            });
        }
    }
}
