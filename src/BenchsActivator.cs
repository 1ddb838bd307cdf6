using UnityEngine;

// Switches on the light of every bench when a script raises ActivateBenchs (kept in the save);
// a bench sat on afterwards switches its own light off.
public class BenchsActivator : MonoBehaviour
{
    const string ACTIVATED_KEY = "BenchsActivated";

    public Bench[] benchs;

    private bool activated;

    void Start()
    {
        if (!SaveLoadManager.IsCurrentGameNew())
        {
            activated = SaveLoadManager.GetBool(ACTIVATED_KEY);
            foreach (Bench bench in benchs)
            {
                bench.LoadShiningState();
            }
        }
    }

    void OnEnable()
    {
        GameEvents.OnActivateBenchs += ActivateBenchs;
    }

    void OnDisable()
    {
        GameEvents.OnActivateBenchs -= ActivateBenchs;
    }

    void ActivateBenchs()
    {
        activated = true;
        SaveLoadManager.SetBool(ACTIVATED_KEY, true);
        foreach (Bench bench in benchs)
        {
            bench.ActivateLight();
        }
    }

    public bool AreBenchsActivated()
    {
        return activated;
    }
}
