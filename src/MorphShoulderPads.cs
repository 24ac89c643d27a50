/*
 * Sets blend-shape weights on the SkinnedMeshRenderer of the same object: either all four
 * WeightValues fields onto shapes 0 to 3 in field order, or a single shape chosen by index.
 */
using UnityEngine;

[RequireComponent(typeof (SkinnedMeshRenderer))]
public class MorphShoulderPads : MonoBehaviour {

    public void SetMorphFromWeight(WeightValues weight) {
        SkinnedMeshRenderer skin = GetComponent<SkinnedMeshRenderer>();
        skin.SetBlendShapeWeight(0, weight.heavyM);
        skin.SetBlendShapeWeight(1, weight.slimM);
        skin.SetBlendShapeWeight(2, weight.slimF);
        skin.SetBlendShapeWeight(3, weight.heavyF);
    }

    public void SetMorph(int index, float value) {
        SkinnedMeshRenderer skin = GetComponent<SkinnedMeshRenderer>();
        skin.SetBlendShapeWeight(index, value);
    }

}
