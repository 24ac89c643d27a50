/*
 * Manages a meat chunk. It is flagged grounded once it touches an object tagged "Field" or falls
 * to y 0.4, and becomes pickupable after pickupDelay seconds. On request it dissolves through the
 * shader's "_customTime" value over one second, then is destroyed or handed to ZombieTargets for
 * removal.
 */
using UnityEngine;
using System.Collections;

public class KillMeatOverTime : MonoBehaviour
{

    //Gib kill
    public bool meatGrounded;
    public bool meatPickupable;
    public float pickupDelay;
    /// <summary>
    /// Shared by both dissolve coroutines and never reset, so after one dissolve completes, another
    /// finishes its loop at once.
    /// </summary>
    float timer;
    /// <summary>
    /// Fed to "_customTime" and grows by elapsed time during a dissolve.
    /// </summary>
    float dissolveTimer;
    private Material meatMat;


    private void Awake()
    {
        timer = 0;
        dissolveTimer = 0;
    }

    void Start()
    {
        // Reading material gives this renderer its own instance, so the dissolve changes only this
        // chunk.
        meatMat = GetComponent<Renderer>().material;
        meatGrounded = false;
        meatPickupable = false;
        StartCoroutine(MeatPickupDelay(pickupDelay));
    }

    public IEnumerator MeatPickupDelay(float pickupDelayAmount)
    {
        yield return new WaitForSeconds(pickupDelayAmount);
        meatPickupable = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (meatGrounded == false)
        {
            if (gameObject.transform.position.y <= 0.4f)
            {
                // Set once and not cleared again, so a chunk bouncing back above 0.4 stays
                // grounded.
                meatGrounded = true;
            }
        }

    }

    public IEnumerator dissolveMeat(ZombieTargets zombieTargs)
    {
        // Au revoir           
        meatMat.SetFloat("_customTime", 0f);


        while (timer < 1f)
        {
            timer += Time.deltaTime;
            dissolveTimer += Time.deltaTime;
            meatMat.SetFloat("_customTime", dissolveTimer);

            if (gameObject != null)
            {
                gameObject.GetComponent<Renderer>().material = meatMat;
            }
            yield return null;
        }

        if (gameObject != null)
        {
            // This overload leaves removal to ZombieTargets.InstantRemove rather than destroying
            // the object itself.
            zombieTargs.InstantRemove(gameObject);
        }
    }


    public IEnumerator dissolveMeat()
    {

        // Au revoir           
        meatMat.SetFloat("_customTime", 0f);


        while (timer < 1f)
        {
            timer += Time.deltaTime;
            dissolveTimer += Time.deltaTime;
            meatMat.SetFloat("_customTime", dissolveTimer);

            if (gameObject != null)
            {
                gameObject.GetComponent<Renderer>().material = meatMat;
            }
            yield return null;
        }

        if (gameObject != null)
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        StopCoroutine(dissolveMeat());
        StopCoroutine(dissolveMeat(null));
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Field")
        {
            meatGrounded = true;
        }
    }
}
