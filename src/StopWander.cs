/*
 * Zeroes the Forward animator value of a zombie that enters this trigger;
 * AICharacterControl.LateUpdate sets Forward back to 1 on every frame the zombie is unfrozen and
 * has a target.
 */
using UnityEngine;

public class StopWander : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Zombie" || other.tag == "PlayerChaseZombie")
        {
            if(other.gameObject.GetComponent<AICharacterControl>() != null)
            {
                AICharacterControl zombie = other.gameObject.GetComponent<AICharacterControl>();
                zombie.m_Animator.SetFloat("Forward", 0);
            }

        }
    }
}
