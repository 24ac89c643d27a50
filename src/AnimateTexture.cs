using UnityEngine;

public class AnimateTexture : MonoBehaviour
{

    public GameObject ball;

    private Renderer ballRender;
    private Vector2 offsetAmount;

    // Use this for initialization
    void Start()
    {
        ballRender = ball.GetComponent<Renderer>();
        offsetAmount = new Vector2(0.0f, 0.0f);
    }

    // Update is called once per frame
    void Update()
    {
        offsetAmount += new Vector2(0.05f, 0.05f);
        ballRender.material.SetTextureOffset("_DetailAlbedoMap", offsetAmount);
    }
}
