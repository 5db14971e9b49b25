/*
 * Moves the ship forward every frame along the up axis of the rotated child at speed units per
 * second; Awake starts speed at DefaultHeroSpeed. Start records the world euler angles of each
 * particle system. returnPsystsToContainer uses them to re-parent any particle system moved
 * elsewhere and restore its pose. The accessors expose the rotated child's facing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShipMoving : MonoBehaviour
{
    public GameObject rotated;
    public ParticleSystem[] psysts;
    public GameObject[] psystsContainers;
    [HideInInspector]
    public float speed;
    /// <summary>
    /// Index-aligned with psysts, and psystsContainers is aligned with it too.
    /// </summary>
    private List<Vector3> psystsDefaultEulers;

    void Awake()
    {
        speed = GameGlobalParams.DefaultHeroSpeed;
    }

    // Start is called before the first frame update
    void Start()
    {
        psystsDefaultEulers = new List<Vector3>();
        for (int i = 0; i < psysts.Length; i++)
        {
            psystsDefaultEulers.Add(psysts[i].gameObject.transform.eulerAngles);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Scaling by Time.deltaTime keeps the speed the same at any frame rate.
        transform.position = transform.position + rotated.transform.up * Time.deltaTime * speed;
    }

    public void returnPsystsToContainer()
    {
        for (int i = 0; i < psysts.Length; i++)
        {
            // Only particle systems moved to another parent are reset: scale back to 1, centred in
            // the container, original world rotation.
            if (psysts[i].gameObject.transform.parent != psystsContainers[i].transform)
            {
                psysts[i].gameObject.transform.parent = psystsContainers[i].transform;
                psysts[i].gameObject.transform.localScale = new Vector3(1, 1, 1);
                psysts[i].gameObject.transform.localPosition = Vector3.zero;
                psysts[i].gameObject.transform.eulerAngles = psystsDefaultEulers[i];
            }
        }
    }
    public Vector3 GetEulerAngles()
    {
        return rotated.transform.localEulerAngles;
    }
    public Vector3 GetForwardVector()
    {
        return rotated.transform.up;
    }

    public void EnableRotationYAxis()
    {
        // Enables only the first Rotation found on rotated or its children.
        if (rotated.transform.GetComponentInChildren<Rotation>() != null)
        {
            rotated.transform.GetComponentInChildren<Rotation>().enabled = true;
        }
    }
}
