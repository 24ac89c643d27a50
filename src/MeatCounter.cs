/*
 * Tracks two players' meat counts between 0 and MAX_MEAT and mirrors them onto two rows of images.
 * The Increase and Decrease methods change a count by one within those bounds. A decrease at zero
 * instead raises that player's out-of-meat flag, which any increase clears.
 */
using UnityEngine;
using UnityEngine.UI;

public class MeatCounter : MonoBehaviour
{
  const int MAX_MEAT = 5;
  int player1CurrentMeat;
  int player2CurrentMeat;

  public Image[] player1Meat = new Image[MAX_MEAT];
  public Image[] player2Meat = new Image[MAX_MEAT];


  bool player1OutOfMeat;
  bool player2OutOfMeat;
  public bool Player1OutOfMeat
  {
    get { return player1OutOfMeat; }
  }

  public bool Player2OutOfMeat
  {
    get { return player2OutOfMeat; }
  }

  void Start()
  {
    player1CurrentMeat = MAX_MEAT;
    player2CurrentMeat = MAX_MEAT;
  }

  void Update()
  {
    // Images whose index is below the current count are hidden and the rest are shown. With 3
    // meat, images 0 to 2 are disabled and images 3 and 4 are enabled. Both arrays need MAX_MEAT
    // entries assigned.
    for (int i = 0; i < MAX_MEAT; i++)
    {
      if (i < player1CurrentMeat)
      {
        player1Meat[i].enabled = false;
      }
      else
      {
        player1Meat[i].enabled = true;
      }

      if (i < player2CurrentMeat)
      {
        player2Meat[i].enabled = false;
      }
      else
      {
        player2Meat[i].enabled = true;
      }
    }
  }

  public void IncreaseP1Meat()
  {
    if (player1CurrentMeat != MAX_MEAT)
    {
      player1CurrentMeat++;
    }

    player1OutOfMeat = false;
  }

  public void IncreaseP2Meat()
  {
    if (player2CurrentMeat != MAX_MEAT)
    {
      player2CurrentMeat++;
    }

    player2OutOfMeat = false;
  }

  public void DecreaseP1Meat()
  {
    if (player1CurrentMeat != 0)
    {
      player1CurrentMeat--;
    }
    else
    {
      player1OutOfMeat = true;
    }
  }

  public void DecreaseP2Meat()
  {
    if (player2CurrentMeat != 0)
    {
      player2CurrentMeat--;
    }
    else
    {
      player2OutOfMeat = true;
    }
  }


}
