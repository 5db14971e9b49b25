/*
 * Moves a background strip left or right when the ship enters its left or right trigger. Each move
 * is two tile widths, so the strip jumps over the neighbouring tile. Objects other than the ship
 * are ignored.
 */
using UnityEngine;

public class BackgroundHorizontalCollidersHandler : MonoBehaviour
{

    public GameObject Ship;
    public GameObject leftCollider;
    public GameObject rightCollider;

    /// <summary>
    /// The step is applied doubled: one trigger hit moves the strip 2 × 162 = 324 units.
    /// </summary>
    private const float WidthValue = 162;


    // Use this for initialization
    void Start()
    {
        leftCollider.GetComponent<BackgroundCollider>().onCollision += delegate(GameObject go)
        {
            if (go == Ship)
            {
                Vector3 pos = transform.position;
                // Example: a strip at x = 0 moves to x = -324 when the ship enters the left
                // trigger.
                pos.x -= WidthValue * 2;
                transform.position = pos;
            }
        };
        rightCollider.GetComponent<BackgroundCollider>().onCollision += delegate(GameObject go)
        {
            if (go == Ship)
            {
                Vector3 pos = transform.position;
                pos.x += WidthValue * 2;
                transform.position = pos;
            }
        };
        
    }

    // Update is called once per frame
    void Update()
    {

    }
}
