/*
 * Keeps a dodge cooldown image under the player and fills it as the cooldown runs out. onCooldown
 * is public, and this class only ever clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DodgeIndicator : MonoBehaviour
{
  public float currentTime;
  float cooldown = 2f;
  public GameObject player;
  public Image imgDodgeCooldown;
  [HideInInspector]
  public bool onCooldown;
  public enum Players { P1, P2 };
  public Players currentPlayer;

  float cooldownFillRatio;
  PauseMenu pause;

  void Start()
  {
    // With the 2 s cooldown the ratio is 0.5, so the fill is half the remaining seconds: 1 when a
    // cooldown starts and 0 when it ends. While idle, 1 - 0.5 * 2 keeps the fill at 0.
    cooldownFillRatio = 1f / cooldown;
    imgDodgeCooldown.fillAmount = 0.0f;
    pause = FindObjectOfType<PauseMenu>();
    onCooldown = false;
  }

  void Update()
  {
    if (!pause.gamePaused)
    {
      gameObject.transform.position = new Vector3(player.transform.position.x, gameObject.transform.position.y, player.transform.position.z);

      if (!onCooldown)
      {
        currentTime = cooldown;
        imgDodgeCooldown.fillAmount = 1 - cooldownFillRatio * currentTime;
      }

      if (onCooldown)
      {
        currentTime -= Time.deltaTime;

        if (currentTime <= 0f)
        {
          currentTime = 0f;
          onCooldown = false;
        }
        imgDodgeCooldown.fillAmount = cooldownFillRatio * currentTime;
      }
    }
  }
}
