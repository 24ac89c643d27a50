/*
 * Keeps this object over the player's x and z every frame while keeping its own height.
 */
using UnityEngine;

public class PlayerRing : MonoBehaviour
{
  public GameObject player;

  void Update()
  {
    gameObject.transform.position = new Vector3(player.transform.position.x, gameObject.transform.position.y, player.transform.position.z);
  }
}
