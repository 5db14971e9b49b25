/*
 * Deflects rockets that touch the shield. A rocket is any object parented under the rocket
 * spawner.
 */
using UnityEngine;

public class RocketShield : MonoBehaviour
{
    public RocketSpawner rocketSpawner;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.transform.parent == rocketSpawner.gameObject.transform)
        {
            Vector3 shieldElementPos = other.gameObject.transform.position - transform.position;
            Vector3 rotation = other.gameObject.transform.eulerAngles;

            // Vector3.Angle is 0–180. Using 360 − angle on the right side gives the z rotation,
            // measured counterclockwise from up, that points toward the contact point.
            float rightCenterAngle = Vector3.Angle(shieldElementPos, Vector3.up);

            if (shieldElementPos.x > 0)
            {
                rightCenterAngle = 360 - rightCenterAngle;
            }

            // Reversed heading, compared below with the outward direction; alfa is their smallest
            // difference, 0–180 degrees.
            float rocketAngle = (rotation.z + 180) % 360;
            float alfa = Mathf.Abs(rightCenterAngle - rocketAngle);

            if (alfa > 180)
            {
                alfa = 360 - alfa;
            }

            if (alfa < 90)
            {
                // Mirrors the heading across the outward direction. Example: contact on the right
                // gives 270. A rocket at z = 60 gives 240 and alfa 30, and 240 − (240 − 270) × 2 =
                // 300 becomes its new z.
                rocketAngle -= (rocketAngle - rightCenterAngle) * 2;
                rotation.z = (360 + rocketAngle) % 360;
                other.gameObject.transform.eulerAngles = rotation;
            }
            else
            {
                // Otherwise the rocket is simply turned to face outward from the shield.
                rotation.z = rightCenterAngle;
                other.gameObject.transform.eulerAngles = rotation;
            }
        }
    }
}
