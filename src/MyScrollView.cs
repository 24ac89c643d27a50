/*
 * Hands event system focus to a set button when its scrollbar reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyScrollView : MonoBehaviour
{
  public Scrollbar scrollbar;
  public GameObject button;
  public UnityEngine.EventSystems.EventSystem eventSystem;

  void Start()
  {

  }

  void Update()
  {

  }

  /// <summary>
  /// Focus moves only when the scrollbar value is exactly 0 and the given player's vertical axis
  /// reads below 0.3. A player value other than 1 or 2 does nothing.
  /// </summary>
  public void ValueChanged(int player)
  {
    if (scrollbar.value == 0)
    {
      if (player == 1 && Input.GetAxis("Vertical_P1") < 0.3)
      {
        eventSystem.SetSelectedGameObject(button);
      }
      else
      if (player == 2 && Input.GetAxis("Vertical_P2") < 0.3)
      {
        eventSystem.SetSelectedGameObject(button);
      }
    }
  }
}
