/*
 * Each frame pulls every spawned point within 6.5 units toward this object, faster the closer it
 * is.
 */
using UnityEngine;

public class PointsMagnet : MonoBehaviour
{
    public PointsSpawn pointsSpawn;
    float magnetDistance = 6.5f;

    void Start()
    {
        
    }

    void Update()
    {
        pointsSpawn.ObjPoints.ForEach((point) =>
        { 
          
            float dist = (point.transform.position - transform.position).magnitude;

            if (dist < magnetDistance)
            {
                // Speed is (1 − dist / 6.5) × 7 units per second: 7 at the center, 3.5 at 3.25
                // units, near 0 at the edge. MoveTowards never overshoots the center.
                float coef = (1 - dist / magnetDistance) * 7;
                point.transform.position = Vector3.MoveTowards(point.transform.position, transform.position, Time.deltaTime * coef);
               
            }
        });
    }
}
