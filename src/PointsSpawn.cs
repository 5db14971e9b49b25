/*
 * Spawns a point prefab 7 to 20 units from the ship in the XY plane. It parents the point under
 * the controller so Clear can find it, wires the ship and controller into it and tracks it in
 * ObjPoints.
 */
using System.Collections.Generic;
using UnityEngine;

public class PointsSpawn : MonoBehaviour
{
    float maxRange = 20;
    float minRange = 7;
    public GameObject prefab;
    public GameObject ship;
    public PointsController controller;
    public List<GameObject> ObjPoints;

    void Start()
    {
        // The list exists only after Start, so RandomSpawn needs Start to have run.
        ObjPoints = new List<GameObject>();
    }

    void Update()
    {
        
    }

    public void RandomSpawn()
    {
        float angle = Random.value * 360f;
        Vector3 onCircle = new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0);
        GameObject obj = Instantiate(prefab, ship.transform.position + onCircle * Random.Range(minRange, maxRange), Quaternion.identity);
        obj.transform.parent = controller.transform;
        obj.GetComponent<PointsBehavior>().ship = ship;
        obj.GetComponent<PointsBehavior>().controller = controller;
        ObjPoints.Add(obj);
    }
}
