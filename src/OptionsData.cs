/*
 * A MonoBehaviour whose Start and Update bodies are empty.
 */
using UnityEngine;

public class OptionsData : MonoBehaviour
{
	void Start ()
    {
	
	}

	void Update ()
    {
	
	}
}
