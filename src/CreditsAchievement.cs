/*
 * Counts down the length of the first clip in the referenced video list, then unlocks the credits
 * achievement once and removes itself.
 */
using UnityEngine;

public class CreditsAchievement : MonoBehaviour
{
    public StreamVideo streamVideoRef;

    private double counter;

    private void OnEnable()
    {
        counter = streamVideoRef.m_videoToPlay[0].length;
    }

    private void Update()
    {
        counter -= Time.deltaTime;

        if(counter <= 0)
        {
            SteamArida.Instance.TestAchievement(SteamArida.AridaAchievement.CREDITS);
            Destroy(this);
        }
    }
}
