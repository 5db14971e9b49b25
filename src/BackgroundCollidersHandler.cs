/*
 * Makes a background tile follow the ship in both directions. Four edge triggers each report
 * entries, and when the ship enters one, this object moves one tile step toward that edge. Objects
 * other than the ship are ignored.
 */
using UnityEngine;

public class BackgroundCollidersHandler : MonoBehaviour
{
    public GameObject Ship;
    public GameObject upCollider;
    public GameObject downCollider;
    public GameObject leftCollider;
    public GameObject rightCollider;

    /// <summary>
    /// These are the tile step sizes in world units: 54 horizontally and 192 vertically.
    /// </summary>
    private const float WidthValue = 54;
    private const float HeightValue = 192;


    // Use this for initialization
    void Start ()
    {
        upCollider.GetComponent<BackgroundCollider>().onCollision += delegate(GameObject go) 
        {
            if (go == Ship)
            {
                // Example: a tile at y = 0 whose top trigger the ship enters moves to y = 192.
                Vector3 pos = transform.position;
                pos.y += HeightValue;
                transform.position = pos;
            }
        };
        downCollider.GetComponent<BackgroundCollider>().onCollision += delegate(GameObject go)
        {
            if (go == Ship)
            {
                Vector3 pos = transform.position;
                pos.y -= HeightValue;
                transform.position = pos;
            }
        };
        leftCollider.GetComponent<BackgroundCollider>().onCollision += delegate(GameObject go)
        {
            if (go == Ship)
            {
                Vector3 pos = transform.position;
                // Example: the left trigger moves a tile at x = 54 to x = 0.
                pos.x -= WidthValue;
                transform.position = pos;
            }
        };
        rightCollider.GetComponent<BackgroundCollider>().onCollision += delegate(GameObject go)
        {
            if (go == Ship)
            {
                Vector3 pos = transform.position;
                pos.x += WidthValue;
                transform.position = pos;
            }
        };
    }
    	
	// Update is called once per frame
	void Update ()
    {
	    
	}
}
