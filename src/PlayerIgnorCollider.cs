/*
 * Every frame, tells physics to skip collisions between this object's collider and the colliders
 * of the two assigned players.
 */
using UnityEngine;

public class PlayerIgnorCollider : MonoBehaviour
{
    public GameObject playerRed;
    public GameObject playerBlue;

    void Start()
    {
        
    }

    void Update()
    {
        Physics.IgnoreCollision(playerRed.GetComponent<Collider>(), gameObject.GetComponent<Collider>());
        Physics.IgnoreCollision(playerBlue.GetComponent<Collider>(), gameObject.GetComponent<Collider>());
    }
}
