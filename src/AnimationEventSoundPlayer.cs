/*
 * Plays one of the serialized sound effects through SoundManager.instance, chosen by index and
 * defaulting to the first entry.
 */
using UnityEngine;

public class AnimationEventSoundPlayer : MonoBehaviour
{
    #region VARIAVEIS
    [SerializeField]
    private SoundManager.FxIndexes[] m_sounds = new SoundManager.FxIndexes[] { SoundManager.FxIndexes.ORATORY};
    #endregion

    #region METODOS

    public void PlaySound(int index = 0)
    {
        if (m_sounds.Length > 0)
        {
            // index must be below m_sounds.Length; only the empty-array case is checked.
            SoundManager.instance.PlaySFX(m_sounds[index]);

        }
        else
        {
            Debug.Log("VERIY THE M_SOUNDS ARRAY, COULD NOT PLAY THE SOUND");
        }
    }
    #endregion
}
