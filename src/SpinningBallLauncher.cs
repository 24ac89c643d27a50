/*
 * Fakes a spinning tire by scrolling its texture offset every frame while spinning is set.
 * StartSpinning starts the engine sound once, and StopSpinning fires the particle effect and steam
 * sound, then StartStoping drains the scroll speed to zero before it clears spinning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SpinningBallLauncher : MonoBehaviour
{
    public GameObject tire;
    Renderer  tireRender;

    Vector2 offsetAmount;

    public bool spinning;
    float spinYSpeed;

    ParticleSystem fireEffect;
    AudioSource fireEffectsound;

    AudioSource engine;
    void Awake()
    {
        fireEffectsound = transform.Find("Steam").GetComponent<AudioSource>();
    }


    void Start()
    {
        tireRender = tire.GetComponent<Renderer>();
        offsetAmount = new Vector2(0, 0);

        spinYSpeed = .5f;

        fireEffect = GetComponentInChildren<ParticleSystem>();


        engine = gameObject.GetComponent<AudioSource>();
        engine.volume = .65f;

    }

    // Update is called once per frame
    void Update()
    {
        if (spinning)
        {
            // The speed is added once per frame, not scaled by time, so the visual spin rate
            // follows the frame rate.
            offsetAmount += new Vector2(0, spinYSpeed);
            tireRender.material.SetTextureOffset("_MainTex", offsetAmount);
        }


    }

    public void StartSpinning()
    {
        spinning = true;
        if (!engine.isPlaying) {
            engine.pitch = .8f;
            engine.PlayOneShot(engine.clip);
        }

    }

    public void StopSpinning()
    {
        fireEffect.Play();
        fireEffectsound.PlayOneShot(fireEffectsound.clip);
        StartCoroutine(StartStoping());
    }

    public IEnumerator StartStoping()
    {
        // Starting from 0.5 the loop takes about 100 frames; the reset to 0.2 below makes later
        // spins scroll slower and stop in about 40.
        float slowdownAmount = .005f;

        while (spinYSpeed > 0f)
        {
            spinYSpeed -= slowdownAmount;
            yield return null;
        }

        spinning = false;
        fireEffect.Stop();

        spinYSpeed = .2f;

    }


}
