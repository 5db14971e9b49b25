/*
 * Starts powerup spawning and tears down all powerups and their effects when a run is cleared.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerupsController : MonoBehaviour
{
    public PowerupsSpawner spawner;
    public PowerupsRender render;
    public EffectApplier effectApplier;

    void Start()
    {
    }

    void Update()
    {
        
    }

    public void Initialize()
    {
        spawner.InitializeCoroutineSpawn();
    }

    public void Clear()
    {
        // Stops both the delayed first spawn and the respawn loop, so nothing appears after the
        // clear.
        spawner.StopAllCoroutines();
        effectApplier.resetAllEffects();
        
        foreach (Transform child in transform)
        {
            spawner.ObjPowerups.Remove(child.gameObject);
            GameObject.Destroy(child.gameObject);
        }

        render.UpdateAlerts();
    }
}
