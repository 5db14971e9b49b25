/*
 * Destroys its object time seconds after Start.
 */
using UnityEngine;

public class selfDestroy : MonoBehaviour
{
    public float time;

    void Start()
    {
        Destroy(gameObject, time);
    }

    void Update()
    {

    }
}
