/*
 * Drives the ball launcher's lights for CountDownClock: all off at the start, flashing in a given
 * colour, switching every half second, until StopFlashing, and steady red once time runs out.
 */
using System.Collections;
using UnityEngine;

public class FuckenStupidGoalLght : MonoBehaviour
{
    public Light[] lights;
    Coroutine flashing;

    public void TurnOffLights()
    {
        foreach (Light light in lights)
        {
            light.enabled = false;
        }
    }

    public void FlashingLight(Color colour)
    {
        foreach (Light light in lights)
        {
            light.color = colour;
        }
        flashing = StartCoroutine(Flash());
    }

    IEnumerator Flash()
    {
        bool lit = true;
        while (true)
        {
            foreach (Light light in lights)
            {
                light.enabled = lit;
            }
            lit = !lit;
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void StopFlashing()
    {
        if (flashing != null)
        {
            StopCoroutine(flashing);
            flashing = null;
        }
    }

    public void TurnLightRed()
    {
        foreach (Light light in lights)
        {
            light.color = Color.red;
            light.enabled = true;
        }
    }
}
