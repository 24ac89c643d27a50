/*
 * Holds four public float fields that can be edited in the inspector.
 */
using UnityEngine;

public class WeightValues : MonoBehaviour
{
    public float heavyM;
    public float slimM;
    public float slimF;
    public float heavyF;
}
