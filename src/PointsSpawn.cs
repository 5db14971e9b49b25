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
        ObjPoints = new List<GameObject>();
    }

    void Update()
    {
        
    }

    public void RandomSpawn()
    {
    }
}
