/*
 * A menu behaviour whose Start and Update are empty, so attaching it has no effect.
 */
using UnityEngine;
using UnityEngine.Video;

public class MenuController : MonoBehaviour
{
    


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {


    }

}
