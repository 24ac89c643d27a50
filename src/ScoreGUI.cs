/*
 * Holds both team scores, resets them to 0 at Start and writes them to the ScoreBoard every frame.
 * CountDownClock reads them from the same GameObject.
 */
using UnityEngine;

public class ScoreGUI : MonoBehaviour
{
  public int rdScore;
  public int bluScore;

  public ScoreBoard theScoreboard;

  void Start()
  {
    rdScore = 0;
    bluScore = 0;
  }

  void Update()
  {
    theScoreboard.SetScoreRedString(rdScore.ToString());
    theScoreboard.SetScoreBlueString(bluScore.ToString());
  }
}
