/*
 * Fades a mesh gib as the floppy arm does: wait 0.4 s, lower alpha by 0.08 every 0.3 s until it is
 * at most 0.1, then destroy it.
 */
using System.Collections;
using UnityEngine;

public class KillGibScript : MonoBehaviour
{
    Color alphaColour;

    // Use this for initialization
    void Start()
    {
        // The starting alpha sets the duration; 0.6 needs seven steps, about 2.5 s in all.
        alphaColour = gameObject.GetComponent<MeshRenderer>().material.color;
        StartCoroutine(killOverTime());
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator killOverTime()
    {
        yield return new WaitForSeconds(0.4f);
        while (alphaColour.a > 0.1f)
        {
            alphaColour.a -= 0.08f;
            gameObject.GetComponent<MeshRenderer>().material.color = alphaColour;
            yield return new WaitForSeconds(0.3f);
        }
        if (alphaColour.a < 0.12f)
        {
            Destroy(gameObject);
        }
    }
}
