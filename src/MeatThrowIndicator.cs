/*
 * Positions and turns a throw indicator for one of two players, in the mode chosen by currentType.
 * Follow tracks the player's x and z. Rotate aims the indicator from that player's throw stick and
 * shows a power slider. Follow_And_Rotate does both, using smoothed axes. Power comes from how
 * long the player's ThrowMeat component has been waiting to throw.
 */
using UnityEngine;
using UnityEngine.UI;

public class MeatThrowIndicator : MonoBehaviour
{
  float powerScale;
  float currentPower;
  const float MAX_POWER = 100f;
  public Slider powerSlider;
  public enum Types { Follow, Rotate, Follow_And_Rotate };
  public Types currentType;
  public enum Players { P1, P2 };
  public Players currentPlayer;
  public GameObject player;
  string p1Horizontal = "Throw_Horizontal_P1";
  string p1Vertical = "Throw_Vertical_P1";
  string p2Horizontal = "Throw_Horizontal_P2";
  string p2Vertical = "Throw_Vertical_P2";
  ThrowMeat throwMeat;
  int i;
  PauseMenu pause;

  void Start()
  {
    powerScale = 0.01f;
    pause = FindObjectOfType<PauseMenu>();
    throwMeat = player.GetComponent<ThrowMeat>();
  }

  void Update()
  {
    if (!pause.gamePaused)
    {
      if (currentType == Types.Follow)
      {
        gameObject.transform.position = new Vector3(player.transform.position.x, gameObject.transform.position.y, player.transform.position.z);
      }

      else if (currentType == Types.Rotate)
      {
        if (currentPlayer == Players.P1)
        {
          // The z angle is the atan2 of vertical over negated horizontal. Full right (1, 0) gives
          // atan2(0, -1) = 180 degrees, and full left gives 0.
          gameObject.transform.localEulerAngles = new Vector3(0.0f, 0.0f, Mathf.Atan2(Input.GetAxisRaw(p1Vertical), -(Input.GetAxisRaw(p1Horizontal))) * Mathf.Rad2Deg);

          // The slider appears only while either smoothed axis is past 0.4 in magnitude. A smaller
          // tilt hides it and sets the power to zero.
          if (Mathf.Abs(Input.GetAxis(p1Vertical)) > 0.4 || Mathf.Abs(Input.GetAxis(p1Horizontal)) > 0.4)
          {
            if ((Time.time - throwMeat.throwStartTime) > 0 && throwMeat.waitingToThrow)
            {
              // Power grows by MAX_POWER per second since throwStartTime, and powerScale 0.01
              // turns it back into seconds. For example, 0.75 s of charging gives power 75 and a
              // slider value of 0.75.
              currentPower = (Time.time - throwMeat.throwStartTime) * MAX_POWER;
            }
            else
            {
              currentPower = 0;
            }
            powerSlider.gameObject.SetActive(true);
          }
          else
          {
            powerSlider.gameObject.SetActive(false);
            currentPower = 0;
          }

          powerSlider.value = currentPower * powerScale;
        }
        else if (currentPlayer == Players.P2)
        {
          gameObject.transform.localEulerAngles = new Vector3(0.0f, 0.0f, Mathf.Atan2(Input.GetAxisRaw(p2Vertical), -(Input.GetAxisRaw(p2Horizontal))) * Mathf.Rad2Deg);


          if (Mathf.Abs(Input.GetAxis(p2Vertical)) > 0.4 || Mathf.Abs(Input.GetAxis(p2Horizontal)) > 0.4)
          {
            if ((Time.time - throwMeat.throwStartTime) > 0 && throwMeat.waitingToThrow)
            {
              currentPower = (Time.time - throwMeat.throwStartTime) * MAX_POWER;
            }
            else
            {
              currentPower = 0;
            }
            powerSlider.gameObject.SetActive(true);
          }
          else
          {
            powerSlider.gameObject.SetActive(false);
            currentPower = 0;
          }

          powerSlider.value = currentPower * powerScale;
        }
      }
      else if (currentType == Types.Follow_And_Rotate)
      {
        gameObject.transform.position = new Vector3(player.transform.position.x, gameObject.transform.position.y, player.transform.position.z);
        if (currentPlayer == Players.P1)
        {
          // Unlike Rotate, this uses the smoothed axes, does not negate horizontal, and keeps the
          // current x and y angles.
          gameObject.transform.localEulerAngles = new Vector3(gameObject.transform.localEulerAngles.x, gameObject.transform.localEulerAngles.y, Mathf.Atan2(Input.GetAxis(p1Vertical), Input.GetAxis(p1Horizontal)) * Mathf.Rad2Deg);
        }

        else if (currentPlayer == Players.P2)
        {

        }
      }
    }
  }
}
