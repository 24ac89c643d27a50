/*
 * Stores a team colour name, defaulting to "Red". Awake caches the AudioSource and starts chunks
 * empty, replacing any list set in the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerColour : MonoBehaviour
{

    //bloodying SFX
    AudioSource audioSource;

    public string playerColour = "Red";

    public List<GameObject> chunksPool;
    public List<GameObject> chunks;
    int i;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        chunks = new List<GameObject>();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {


    }


}//end
