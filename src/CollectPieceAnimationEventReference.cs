/*
 * Forwards two public calls to a CollectPieceAnimationData on another object, starting its
 * particle or its animation.
 */
using UnityEngine;

public class CollectPieceAnimationEventReference : MonoBehaviour
{
    public CollectPieceAnimationData collectPieceAnimationData;


    public void PlayCollectPieceAnimationDataParticle()
    {
        collectPieceAnimationData.PlayTheParticle();
    }

    public void PlayCollectPieceAnimationDataAnimation()
    {
        collectPieceAnimationData.Execute();
    }
}
