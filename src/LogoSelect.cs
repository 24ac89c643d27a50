/*
 * Lets two players pick logos from a grid of buttons with their controllers. Start gathers the
 * buttons under panelLogoSelect, copies each button's sprite texture into logos and places the red
 * and blue pins. Each Update moves a player's cursor one cell per stick push, shows the hovered
 * logo on that player's banner material, and locks or unlocks the choice. Once both are locked, a
 * fade coroutine loads the Game scene. OnGUI draws the fade overlay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LogoSelect : MonoBehaviour {

	// Use this for initialization
    void Start()
    {
        GUIon = true;
        team = FindObjectOfType<TeamData>();
        // The order returned here defines the grid indices the movement code assumes: row by row,
        // with rowLength buttons per row.
        buttons = panelLogoSelect.GetComponentsInChildren<Button>();
        logos = new Texture[buttons.Length];

        for (int i = 0; i < buttons.Length; i++)
        {
            // Uses the sprite of the first Image found on or under each button, so logos[i] pairs
            // with buttons[i].
            logos[i] = buttons[i].GetComponentInChildren<Image>().sprite.texture;
        }

        bluePin.transform.position = buttons[blueCurrentButton].transform.position + blueOffset;
        redPin.transform.position = buttons[redCurrentButton].transform.position + redOffset;
    }
	
	// Update is called once per frame
	void Update () 
    {
        // While this flag is false, no cursor moves, locks or loads.
        if (buttonsActive)
        {

            // p1Moved latches after one step, so a held stick moves only one cell; it clears once
            // both axes return inside the dead zone. Moving left stops at the row's first index,
            // rowLength * (row - 1), which is 4 for row 2 when rowLength is 4.
            if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal_P1") < -deadZone && p1Moved == false && p1Selected == false)
            {
                p1Moved = true;
                if (redCurrentButton != rowLength * (redCurrentRow - 1))
                {
                    redCurrentButton--;

                }
            }   //move to left if not first
            if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal_P1") > deadZone && p1Moved == false && p1Selected == false)
            {
                p1Moved = true;
                // Moving right stops at the row's last index, rowLength * row - 1, which is 7 for
                // row 2 when rowLength is 4.
                if (redCurrentButton != rowLength * redCurrentRow - 1)
                {
                    redCurrentButton++;

                }
            }   //move to right if not last
            if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical_P1") < -deadZone && p1Moved == false && p1Selected == false)
            {
                p1Moved = true;
                // Moving down happens only if the same column exists in the next row. The row
                // counter is 1-based and changes together with the index.
                if (redCurrentButton + rowLength < buttons.Length)
                {
                    redCurrentButton += rowLength;
                    redCurrentRow++;

                }
            }   //move down a row if not last
            if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical_P1") > deadZone && p1Moved == false && p1Selected == false)
            {
                p1Moved = true;
                // A positive vertical axis moves up, which is blocked on row 1.
                if (redCurrentRow != 1)
                {
                    redCurrentButton -= rowLength;
                    redCurrentRow--;

                }
            }   //move up a row if not first

            if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Jump_P1") && p1Selected == false)
            {
                // A player may lock only a button the other player has not locked. The pin shifts
                // 0.08 on x to show the lock.
                if ((p2Selected == true && blueCurrentButton != redCurrentButton) || (p2Selected == false))
                {
                    p1Selected = true;
                    redPin.transform.position += new Vector3(0.08f, 0f, 0f);
                }
            }   //select if P2 not on same button

            // Back removes the lock and takes the pin's shift off again.
            if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Back_P1") && p1Selected == true)
            {
                p1Selected = false;
                redPin.transform.position -= new Vector3(0.08f, 0f, 0f);
            }   //go back

            // The movement latch resets only when both axes are near centre, so a diagonal release
            // still counts as held.
            if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical_P1") < deadZone &&
                UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical_P1") > -deadZone &&
                UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal_P1") < deadZone &&
                UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal_P1") > -deadZone)
            {
                p1Moved = false;
            }   //set to not moved

            // The banner and pin follow the cursor only while unlocked, so a locked pin keeps its
            // 0.08 shift.
            if (p1Selected == false)
            {
                p1Banner.mainTexture = logos[redCurrentButton];
                redPin.transform.position = buttons[redCurrentButton].transform.position + redOffset;
            }   //update pin position and banner

            // P2 follows the same rules as P1, using its own axes, indices and flags.
            if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal_P2") < -deadZone && p2Moved == false && p2Selected == false)
            {
                p2Moved = true;
                if (blueCurrentButton != rowLength * (blueCurrentRow - 1))
                {
                    blueCurrentButton--;

                }
            }   //move to left if not first
            if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal_P2") > deadZone && p2Moved == false && p2Selected == false)
            {
                p2Moved = true;
                if (blueCurrentButton != rowLength * blueCurrentRow - 1)
                {
                    blueCurrentButton++;

                }
            }   //move to right if not last
            if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical_P2") < -deadZone && p2Moved == false && p2Selected == false)
            {
                p2Moved = true;
                if (blueCurrentButton + rowLength < buttons.Length)
                {
                    blueCurrentButton += rowLength;
                    blueCurrentRow++;

                }
            }   //move down a row if not last
            if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical_P2") > deadZone && p2Moved == false && p2Selected == false)
            {
                p2Moved = true;
                if (blueCurrentRow != 1)
                {
                    blueCurrentButton -= rowLength;
                    blueCurrentRow--;

                }
            }   //move up a row if not first

            if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical_P2") < deadZone &&
                UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical_P2") > -deadZone &&
                UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal_P2") < deadZone &&
                UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal_P2") > -deadZone)
            {
                p2Moved = false;
            }   //set to not moved

            if (p2Selected == false)
            {
                p2Banner.mainTexture = logos[blueCurrentButton];
                bluePin.transform.position = buttons[blueCurrentButton].transform.position + blueOffset;
            }   //update pin position and banner

            if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Jump_P2") && p2Selected == false)
            {
                if ((p1Selected == true && blueCurrentButton != redCurrentButton) || (p1Selected == false))
                {
                    p2Selected = true;
                    bluePin.transform.position += new Vector3(0.08f, 0f, 0f);
                }
            }   //select if P1 not on same button

            if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Back_P2") && p2Selected == true)
            {
                p2Selected = false;
                bluePin.transform.position -= new Vector3(0.08f, 0f, 0f);
            }   //go back

            // When both players are locked in, the fade starts and then the Game scene loads.
            if (p1Selected == true && p2Selected == true)
            {
                StartCoroutine(loadGame());
            }   //start game
        }    //Input and Button logic
    }

    public bool buttonsActive = true;

    public Canvas panelLogoSelect;
    public GameObject bluePin;
    public GameObject redPin;
    public Material p1Banner, p2Banner;
    
    private bool p1Moved, p2Moved;
    public bool p1Selected, p2Selected;
    /// <summary>
    /// rowLength must match the actual button layout for the edge checks above to hold.
    /// </summary>
    public int rowLength, numRows; 
    //button positions in row (1 top left, 2nd etc. Then rows going down)
    private int redCurrentButton = 3, blueCurrentButton;
    /// <summary>
    /// Rows are counted from 1 and must agree with the current indices. Red starts on index 3 and
    /// blue on index 0, both in row 1.
    /// </summary>
    private int redCurrentRow = 1, blueCurrentRow = 1;
    /// <summary>
    /// Stick values within ±0.25 count as centred, both for moving and for releasing the latch.
    /// </summary>
    private const float deadZone = 0.25f;
    /// <summary>
    /// Pins sit above and in front of their button, and the differing z values keep red and blue
    /// apart.
    /// </summary>
    private Vector3 blueOffset = new Vector3(-0.15f, 0.16f, 0.07f), redOffset = new Vector3(-0.15f, 0.16f, -0.1f);
    private Button[] buttons;
    private Texture[] logos;

    private TeamData team;

    public Texture2D fadeTex;
    const float FADE_SPEED = 0.8f;
    int drawDepth = -1000;
    float alpha = 1f;
    int fadeDir = -1;
    /// <summary>
    /// This is set true in Start, so OnGUI draws nothing before then.
    /// </summary>
    private bool GUIon;

    void OnGUI()
    {
        if (GUIon)
        {
            // Advancing only on Repaint moves alpha once per rendered frame rather than once per
            // GUI event.
            if (Event.current.type == EventType.Repaint)
                alpha += fadeDir * FADE_SPEED * Time.deltaTime;
            alpha = Mathf.Clamp01(alpha);

            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
            GUI.depth = drawDepth;
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTex);
        }
    }

    //Dir 1 clear to black
    //Dir -1 black to clear
    public float beginFade(int dir)
    {
        fadeDir = dir;
        // Returns 1 / 0.8 = 1.25 seconds, the time alpha needs to climb from 0 to 1 at 0.8 per
        // second.
        return (1f / FADE_SPEED);
    }

    /// <summary>
    /// Fades toward fadeTex, then replaces this scene with Game.
    /// </summary>
    IEnumerator loadGame()
    {
        float fadeTime = beginFade(1);
        yield return new WaitForSeconds(fadeTime);
        SceneManager.LoadScene("Game", LoadSceneMode.Single);
    }
}
