/*
 * Declares a serializable struct of four blend-shape weights, which MorphShoulderPads reads;
 * MorphController itself holds no behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public struct WeightValues {
  public float heavyM;
  public float slimM;
  public float slimF;
  public float heavyF;

  public WeightValues(float hm = 0, float sm = 0, float sf = 0, float hf = 0) {
    this.heavyM = hm;
    this.slimM = sm;
    this.slimF = sf;
    this.heavyF = hf;
  }
}

public class MorphController : MonoBehaviour {

}
