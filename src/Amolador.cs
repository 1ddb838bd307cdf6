/*
 * Sharpens the player's tools. Action 11 starts a grind action only when equip 0 or equip 1 is
 * enabled and the two are not both at full health. When GameEvents.OnEndAction fires during that
 * interaction, Grind restores tool lifetime through EquipsManager. The "Enxada" and "Faca"
 * interact events are raised both after a grind and when the grind is refused, so their listeners
 * hear of either outcome.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Cinemachine;
using DG.Tweening;
using Tacticsoft;
using UnityEngine.SceneManagement;

public class Amolador : InteractableITEM
{
  //CONTROLS INTERACTION

  public override void Interact(int action)
  {
    if (action != 11)
    {
      return;
    }

    index = action;

    if (IsAvailable())
    {
      if (particlesOnInteracting != string.Empty) ParticlesPlayer.instance.PlayParticle(particlesOnInteracting, transform.position);

      GameManager.instance.StartMachinima(true);

      SetCurrentInteracing(true);

      GameEvents.DoAction(PlayerControls.ActionType.ACTION_GRIND, transform, GameManager.States.DoingAction);
    }
    else
    {
      DialogueSystem.instance.SayFeedback(GetFeedbackText(), string.Empty, false);
      GameEvents.Interact("Enxada");
      GameEvents.Interact("Faca");
    }
  }

  private void Grind(PlayerControls.ActionType act)
  {
    // OnEndAction fires for every action, so this check keeps other objects' actions from
    // restoring tool lifetime.
    if (currentInteracting)
    {
      //RESTORE LIFETIME OF THE EQUIPS
      EquipsManager.instance.IncreaseLifetime();

      GameEvents.Interact("Enxada");
      GameEvents.Interact("Faca");
    }
  }

  public override int GetEnabledInteraction()
  {
    available = true;

    // For example, if both equips are enabled and both are at full health, the grind is
    // unavailable; if only one is enabled and it is worn, the grind is available. Both refusal
    // paths report ToolNotEquipped.
    if (EquipsManager.instance.IsEquipEnabled(0) || EquipsManager.instance.IsEquipEnabled(1))
    {
      if (EquipsManager.instance.IsBothEquipsFullHealth())
      {
        available = false;
        typeUnavailability = UnabilityReason.ToolNotEquipped;
      }
    }
    else
    {
      available = false;
      typeUnavailability = UnabilityReason.ToolNotEquipped;
    }

    return actionIndex;
  }

  //SET ACTIONS ON INTERFACE
  public override void SetInteractionAction()
  {
    if (currentInteracting)
    {
      NewInteractionUI.instance.SetAction(GetEnabledInteraction(), (int)GameHudInteractionCatalog.HudInteractionIndexes.GRIND);
    }
  }

  protected override void OnEnable()
  {
    base.OnEnable();
    GameEvents.OnEndAction += Grind;
  }

  protected override void OnDisable()
  {
    base.OnDisable();
    GameEvents.OnEndAction -= Grind;
  }
}
