/*
 * Forwards each trigger entry on this object to onCollision, passing the GameObject that entered.
 */
using UnityEngine;

public class BackgroundCollider : MonoBehaviour
{
    public delegate void MethodContainer(GameObject go);
    public event MethodContainer onCollision;

    void OnTriggerEnter(Collider other)
    {
        onCollision(other.gameObject); 
    }

}
