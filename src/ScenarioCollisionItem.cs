/*
 * Plays the feedback of a struck scenario object: a random translated thought line, a random sound
 * from a group by chance, and a random SoundManager effect, each skipped when unset.
 */
using System;
using UnityEngine;

public class ScenarioCollisionItem : MonoBehaviour
{
    public int[] feedBackID;
    public string sfxGroupToPlay;
    public SoundManager.FxIndexes[] sfxes;
    [Range(0, 100)]
    public float sfxProbability = 100;

    public void SayCollisionFeedback() {
        if (feedBackID.Length > 0) {
            DialogueSystem.instance.ThinkLoud(LoadInteractionsXML.instance.GetTranslatedFeedback(feedBackID[UnityEngine.Random.Range(0, feedBackID.Length)]));
        }
        // The roll is an integer from 0 to 99, so 50 passes on 51 of 100 rolls and 100 always
        // passes.
        if (sfxGroupToPlay != String.Empty && UnityEngine.Random.Range(0, 100) <= sfxProbability) {    
            AudioController.PlayRandomSfx(sfxGroupToPlay);
        }
        if (sfxes.Length > 0) {
            var sfx = sfxes[UnityEngine.Random.Range(0, sfxes.Length)];
            SoundManager.instance.PlaySFX(sfx);
        }
    }

}
