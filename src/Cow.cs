using UnityEngine;

// The cow at the trough (Cocho): once fed it eats and makes milk for milkProductionMinutes of game
// time, then it is hungry again and the trough can be filled anew.
public class Cow : MonoBehaviour
{
    public int milkProductionMinutes = 60;

    private Animator animator;
    private bool feeding;
    private int minutesFeeding;

    void Awake()
    {
        animator = GetComponentInChildren<Animator>();
    }

    void OnEnable()
    {
        GameEvents.OnMinutePass += PassMinute;
    }

    void OnDisable()
    {
        GameEvents.OnMinutePass -= PassMinute;
    }

    public void PlayEatingAnim()
    {
        animator.SetBool("eating", true);
    }

    public void PlayIdleAnim()
    {
        animator.SetBool("eating", false);
    }

    public void StartFeeding()
    {
        feeding = true;
        minutesFeeding = 0;
    }

    //TEM APETITE
    public bool TemManicoba()
    {
        return !feeding;
    }

    void PassMinute()
    {
        if (feeding)
        {
            minutesFeeding++;
            if (minutesFeeding >= milkProductionMinutes)
            {
                feeding = false;
                SteamArida.GotMilk();
                GameEvents.EndMilkProduction(this);
            }
        }
    }
}
