/*
 * Runs a seated dialogue on a bench. Interact records the bench for stats, as before or after the
 * "Enabled_Veil" flag. It then turns off the highlight and the player collider and starts the
 * "banquinho" dialogue. OnExitDialogue restores both colliders and the highlight and runs an
 * optional positioning script. The bench light state is saved per GameObject name, so
 * LoadShiningState can restore it.
 */
using UnityEngine;

public class Bench : InteractableITEM
{
  [SerializeField] private string m_benchName;
  [SerializeField] private GameObject m_light;
  [SerializeField] private BenchsActivator m_benchsActivator;
  [SerializeField] private Collider m_collider;
  [SerializeField] private string m_playerPositionScript;

  protected override void OnEnable()
  {
    base.OnEnable();
    GameEvents.OnEndAction += StartDialogue;
    GameEvents.OnExitDialogue += EnableCollider;
  }

  protected override void OnDisable()
  {
    base.OnDisable();
    GameEvents.OnEndAction -= StartDialogue;
    GameEvents.OnExitDialogue -= EnableCollider;
  }

  public override void Interact(int index)
  {
    if (SaveLoadManager.GetBool("Enabled_Veil"))
      SteamArida.AddBenchesAfter(name);
    else
      SteamArida.AddBenchBefore(name);

    HighlightRenderer(false);

    PlayerControls.instance.DisableCollider();

    if (!m_benchsActivator.AreBenchsActivated())
    {
      m_collider.enabled = false;

      LoadDialoguesXML.instance.DoAction(m_benchName, "banquinho");
    }
    else
    {
      // Once the benches are activated, interacting turns this light off and saves that state, and
      // the bench collider is left enabled.
      LoadDialoguesXML.instance.DoAction(m_benchName, "banquinho");

      ActivateLight(false);
    }
  }

  public override void SetInteractionAction()
  {
    NewInteractionUI.instance.SetAction(GetEnabledInteraction(), (int)GameHudInteractionCatalog.HudInteractionIndexes.SEARCH);
  }

  private void DoAction()
  {
    GameEvents.DoAction(PlayerControls.ActionType.ACTION_DIG, transform, GameManager.States.DoingAction);
  }

  public void LoadShiningState()
  {
    bool t_state = SaveLoadManager.IsBenchShining(gameObject.name);

    m_light.SetActive(t_state);
  }

  public void ActivateLight(bool activate = true)
  {
    m_light.SetActive(activate);

    SaveLoadManager.SetBenchShiningState(gameObject.name, activate);
  }

  private void StartDialogue(PlayerControls.ActionType act)
  {
    // OnEndAction starts the same dialogue again, but only for the bench that is currently being
    // interacted with.
    if (currentInteracting) LoadDialoguesXML.instance.DoAction(m_benchName, "banquinho");
  }

  private void EnableCollider()
  {
    if (currentInteracting)
    {
      // An empty m_playerPositionScript skips repositioning; the colliders and highlight are
      // restored either way.
      if (m_playerPositionScript != string.Empty) LoadScriptXML.instance.DoActions(m_playerPositionScript);

      m_collider.enabled = true;

      HighlightRenderer(true);

      PlayerControls.instance.EnableCollider();
    }
  }
}
