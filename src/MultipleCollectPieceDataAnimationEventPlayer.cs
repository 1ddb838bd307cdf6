/*
 * Runs, or plays the particle of, one CollectPieceAnimationData entry chosen by index; a missing
 * array or an out-of-range index does nothing.
 */
using UnityEngine;

public class MultipleCollectPieceDataAnimationEventPlayer : MonoBehaviour
{
    public CollectPieceAnimationData[] Animations_data;

    public void ExecuteAnimationData(int index = 0) {
        if (Animations_data != null && index >= 0 && index < Animations_data.Length) {
            Animations_data[index].Execute();
        }
    }

    public void PlayParticleOfAnimationData(int index = 0) {
        if (Animations_data != null && index >= 0 && index < Animations_data.Length) {
            Animations_data[index].PlayTheParticle();
        }
    }
}
