/*
 * Powerup pickup: on contact with the ship, it applies its numbered effect and destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerupsBehavior : MonoBehaviour
{
    public GameObject ship;
    public PowerupsController controller;
    public int type;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == ship)
        {
            // Removed from the list before the alert refresh, so no alert stays bound to this
            // object.
            controller.spawner.ObjPowerups.Remove(gameObject);
            controller.render.UpdateAlerts();
            gameObject.SetActive(false);
            controller.effectApplier.ApplyByType(type);
            Destroy(gameObject, 0);
        }
    }
}
