/*
 * Fades this skinned mesh out and then destroys it.
 */
using System.Collections;
using UnityEngine;

public class KillFloppyArmScript : MonoBehaviour
{
    Color alphaColour;

    // Use this for initialization
    void Start()
    {
        alphaColour = gameObject.GetComponent<SkinnedMeshRenderer>().material.color;
        StartCoroutine(killOverTime());
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator killOverTime()
    {
        yield return new WaitForSeconds(0.4f);
        // After a 0.4 s wait, alpha drops 0.08 every 0.3 s; from 1.0 it takes 12 steps to reach
        // 0.04, so the object goes after about 4 s.
        while (alphaColour.a > 0.1f)
        {
            alphaColour.a -= 0.08f;
            gameObject.GetComponent<SkinnedMeshRenderer>().material.color = alphaColour;
            yield return new WaitForSeconds(0.3f);
        }
        // The loop exits only at 0.1 or less, so this check always passes.
        if (alphaColour.a < 0.12f)
        {
            Destroy(gameObject);
        }
    }
}
