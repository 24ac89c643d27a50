/*
 * Blinks the attached Light: each state lasts until at least half a second of frame time has
 * accumulated, then the light toggles and the timer restarts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LightFlasher : MonoBehaviour {

    private float timer;
    private Light thisLight;

    void Start () {
        timer = 0;
        thisLight = GetComponent<Light>();
    }
	
	void Update () {
        if (timer < 0.5f)
        {
            timer += Time.deltaTime;
        }
        else if (thisLight.enabled == true)
        {
            thisLight.enabled = false;
            timer = 0;
        }
        else
        {
            thisLight.enabled = true;
            timer = 0;
        }
    }
}
