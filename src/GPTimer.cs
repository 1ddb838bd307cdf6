/*
 * Counts whole minutes of play; at m_maxMinutes it starts a screen fade, and the next fade-ended
 * event ends the game and removes this component. waitingFadeout makes only that fade trigger
 * EndGame, and only once.
 */
using UnityEngine;

public class GPTimer : MonoBehaviour
{ 
    #region VARIAVEIS
    private bool waitingFadeout = false;
    [SerializeField]
    private int m_minutes = 0;
    private float m_seconds = 0;
    [SerializeField]
    private int m_maxMinutes = 15;

    [SerializeField]
    private float fadeOutTime = 1f;

    #endregion

    #region METODOS
    void Update()
    {
        m_seconds += Time.deltaTime;

        if (m_seconds >= 60)
        {
            m_minutes++;
            m_seconds = 0;
            VerifyEndGame();
        }

    }

    void VerifyEndGame()
    {
        if (!waitingFadeout)
        {
            if (m_minutes >= m_maxMinutes)
            {
                waitingFadeout = true;
                EffectsManager.instance.FadeScreen(1f, fadeOutTime);
            }
        }
    }

    #region EVENTS
    private void OnEnable()
    {
        GameEvents.OnFadeEnded += CallEndGame;
    }

    private void OnDisable()
    {
        GameEvents.OnFadeEnded -= CallEndGame;
    }


    void CallEndGame(int value)
    {
        if (waitingFadeout)
        {
            waitingFadeout = false;
            GameEvents.EndGame();
            // Removes only this component; OnDisable then unsubscribes.
            Destroy(this);
        }
    }
    #endregion

    #endregion
}
