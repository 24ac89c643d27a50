/*
 * Moves the canvas object to the player's position every frame, raised 0.01 on y, so it tracks the
 * player.
 */
using UnityEngine;

public class PlayerCanvasFollow : MonoBehaviour {

    public GameObject player;
    public GameObject canvas;

    Vector3 canvasIntendedPos;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        canvasIntendedPos = new Vector3(player.transform.position.x, player.transform.position.y + 0.01f, player.transform.position.z);
        canvas.transform.position = canvasIntendedPos;
        
	}
}
