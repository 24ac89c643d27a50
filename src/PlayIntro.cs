/*
 * Draws a full-screen texture whose alpha fades from opaque to clear, then after 4.2 seconds
 * reverses the fade and loads the MainMenu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayIntro : MonoBehaviour
{
    public Texture2D fadeTex;

    private const float FADE_SPEED = 0.8f;

    private int drawDepth = -1000;
    private float alpha = 1.0f;
    private int fadeDir = -1;


    private void Start()
    {
        StartCoroutine(loadGame());
    }

   private bool GuiOn = true;
    private void Update()
    {
      
    }


    private void OnGUI()
    {
        if (GuiOn == true)
        {
            // Alpha moves once a frame, on the repaint, though Unity calls OnGUI for several
            // events a frame; Clamp01 keeps it within 0 to 1.
            if (Event.current.type == EventType.Repaint)
                alpha += fadeDir * FADE_SPEED * Time.deltaTime;
            alpha = Mathf.Clamp01(alpha);

            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
            GUI.depth = drawDepth;
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTex);

        }
    }

    public float beginFade(int dir)
    {
        fadeDir = dir;
        // The fade speed doubles as the wait in seconds before the scene load.
        return (FADE_SPEED);
    }


    IEnumerator loadGame()
    {
        yield return new WaitForSeconds(4.2f);
        float fadeTime = beginFade(1);
        yield return new WaitForSeconds(fadeTime);
        SceneManager.LoadScene("MainMenu");

    }

}
