/*
 * Holds the puddle prefabs and the shared queue of spawned puddles that AICharacterControl fills
 * and trims; GetBloodPuddle returns a random prefab, not an instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class BloodPuddle : MonoBehaviour
{


    [SerializeField] GameObject[] bloodPuddle;
    public Queue<GameObject> Bloodpuddles;
  

    void Start()
    {
        Bloodpuddles = new Queue<GameObject>();
    }

    public GameObject GetBloodPuddle()
    {
        // The int overload excludes the upper bound, so every index is valid; an empty array makes
        // the lookup throw.
        return bloodPuddle[Random.Range(0, bloodPuddle.Length)];

    }


}
