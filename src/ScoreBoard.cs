/*
 * Shows team scores and a match clock on an in-world board by swapping each digit object's
 * material for one of ten digit materials. The score and timer setters pick characters out of
 * strings and hand them one by one to SetClockDigValue.
 */
using UnityEngine;

public class ScoreBoard : MonoBehaviour
{

    public GameObject redScore;
    public GameObject blueScore;
    public GameObject clockMins;
    public GameObject clockTensOfSecs;
    public GameObject clockSecs;

    /// <summary>
    /// Must hold at least ten materials ordered so that index n shows digit n.
    /// </summary>
    public Material[] numberMats;




    void Start()
    {

    }


    void Update()
    {

    }

    public void SetScoreRedString(string redScoreString)
    {
        // Only the first character is read, so the string must not be empty.
        SetClockDigValue(redScoreString[0], redScore);
    }

    public void SetScoreBlueString(string blueScoreString)
    {
        SetClockDigValue(blueScoreString[0], blueScore);

    }

    public void SetTimerString(string timerString)
    {
        // Reads from the end of the string, e.g. "2:35" gives '5' for seconds, '3' for tens and
        // '2' at index 0 for minutes; a string shorter than four characters throws.
        char firstChar = timerString[timerString.Length - 1];
        char secondChar = timerString[timerString.Length - 2];
        char thirdChar = timerString[timerString.Length - 4];


        SetClockDigValue(firstChar, clockSecs);
        SetClockDigValue(secondChar, clockTensOfSecs);
        SetClockDigValue(thirdChar, clockMins);
    }






    public void SetClockDigValue(char dig, GameObject digGameObject)
    {
        // Any character other than 0 to 9 matches no case and leaves the current material
        // unchanged.
        switch (dig)
        {
            case '0':
                digGameObject.GetComponent<Renderer>().material = numberMats[0];
                break;
            case '1':
                digGameObject.GetComponent<Renderer>().material = numberMats[1];

                break;
            case '2':
                digGameObject.GetComponent<Renderer>().material = numberMats[2];

                break;
            case '3':
                digGameObject.GetComponent<Renderer>().material = numberMats[3];

                break;
            case '4':
                digGameObject.GetComponent<Renderer>().material = numberMats[4];

                break;
            case '5':
                digGameObject.GetComponent<Renderer>().material = numberMats[5];

                break;
            case '6':
                digGameObject.GetComponent<Renderer>().material = numberMats[6];

                break;
            case '7':
                digGameObject.GetComponent<Renderer>().material = numberMats[7];

                break;
            case '8':
                digGameObject.GetComponent<Renderer>().material = numberMats[8];

                break;
            case '9':


                digGameObject.GetComponent<Renderer>().material = numberMats[9];
                break;

        }

    }
}
