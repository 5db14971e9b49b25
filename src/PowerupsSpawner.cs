/*
 * Spawns powerups on a timer. The first appears 15 s after InitializeCoroutineSpawn. A loop then
 * checks every 6 s and spawns a new one only when none is left, so this class keeps at most one
 * powerup alive. Each spawn refreshes the edge alerts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerupsSpawner : MonoBehaviour
{
    float maxRange = 20;
    float minRange = 7;
    public GameObject[] prefabs;
    public GameObject ship;
    public PowerupsController controller;
    public List<GameObject> ObjPowerups;

    void Start()
    {
        ObjPowerups = new List<GameObject>();
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Calling this again starts another independent spawn chain.
    /// </summary>
    public void InitializeCoroutineSpawn()
    {
        StartCoroutine(coroutineSpawner());
    }

    IEnumerator coroutineSpawner()
    {
        yield return new WaitForSeconds(15);
        RandomSpawn();
        StartCoroutine(coroutineRespawner());
        controller.render.UpdateAlerts();
    }

    IEnumerator coroutineRespawner()
    {
        while (true)
        {
            yield return new WaitForSeconds(6f);

            if (ObjPowerups.Count == 0)
            {
                RandomSpawn();
                controller.render.UpdateAlerts();
            }
        }
    }

    void RandomSpawn()
    {
        float angle = Random.value * 360f;
        Vector3 onCircle = new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0);
        // Random.Range with ints excludes the upper bound, so any prefab index from 0 to Length −
        // 1 can be picked; the distance from the ship is 7 to 20 units.
        GameObject obj = Instantiate(prefabs[Random.Range(0, prefabs.Length)], ship.transform.position + onCircle * Random.Range(minRange, maxRange), Quaternion.identity);
        obj.transform.parent = controller.transform;
        obj.GetComponent<PowerupsBehavior>().ship = ship;
        obj.GetComponent<PowerupsBehavior>().controller = controller;
        ObjPowerups.Add(obj);
    }
}
