/*
 * Collectible point: when the ship's collider touches it, it is scored, hidden and destroyed, and
 * a replacement is spawned.
 */
using UnityEngine;

public class PointsBehavior : MonoBehaviour
{
    public GameObject ship;
    public PointsController controller;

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
            // RewardFrom removes this object from the spawner list before Respawn adds the new
            // point and refreshes the alerts.
            controller.RewardFrom(gameObject);
            gameObject.SetActive(false);
            Destroy(gameObject, 0);
            controller.Respawn();
        }

    }
}
