/*
 * Counts elapsed time and, once it passes three seconds, loads the scene at build index 2 in the
 * Build Settings order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;




public class LoadGame : MonoBehaviour
{
    float timer;
    // Start is called before the first frame update
    void Start()
    {
        timer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if(timer > 3)
        {
            SceneManager.LoadScene(2);
        }

    }
}
