/*
 * Sits on a goal's net. FadeSootIn raises the alpha of the net's soot material by 0.1 every 0.1 s
 * until it reaches 1, so the soot appears over about a second after the net fires.
 */
using System.Collections;
using UnityEngine;

public class sootGenerator : MonoBehaviour
{
    public IEnumerator FadeSootIn()
    {
        Renderer sootRenderer = GetComponent<Renderer>();
        Color alphaColour = sootRenderer.material.color;
        while (alphaColour.a < 1f)
        {
            alphaColour.a = Mathf.Min(alphaColour.a + 0.1f, 1f);
            sootRenderer.material.color = alphaColour;
            yield return new WaitForSeconds(0.1f);
        }
    }
}
