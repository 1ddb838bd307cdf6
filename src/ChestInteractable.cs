/*
 * Holds a chest's list of drops, saved by GameObject name, and moves them into recipes and the
 * inventory. Action 8 hands the chest to NewChestUI and starts a search action.
 * GameEvents.OnOpenChest then opens the chest UI, where CollectSingle and CollectAll remove drops.
 * Once the list is empty, ChangeState makes the chest non-interactable.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChestInteractable : InteractableITEM
{
  public string chestName = string.Empty;
  public List<DropInfo> drops;

  [System.Serializable]
  public class DropInfo
  {
    public int id;
    public int quant;
    public bool isRecipe; //If its a recipe, has to Enable recipe
  }

  private void Start()
  {
    // With total at 1, GetRelativeQuantity returns 1 and the total <= 0 check in
    // GetEnabledInteraction passes.
    total = 1;

    if (HasCreateData()) Load();
    else SetThisForSave();
  }

  protected override bool HasCreateData()
  {
    return SaveLoadManager.CheckCacuaDataWasCreated(gameObject.name);
  }

  protected override void SetThisForSave(bool autoSave = false)
  {
    base.SetThisForSave(autoSave);
    SaveLoadManager.SetCacuaData(gameObject.name, drops);
  }

  protected override void Load()
  {
    base.Load();
    drops = SaveLoadManager.GetCacuaData(gameObject.name);

    // Calling ChangeState after loading disables a chest whose saved drops are already empty.
    ChangeState();
  }

  public void CollectSingle(int index)
  {
    bool changedContent = true;

    // index must be valid for drops. A recipe is always taken; a normal item stays in place, and
    // the UI is not refreshed, when the inventory is full.
    DropInfo info = drops[index];

    if (info.isRecipe)
    {
      LoadCraftXML.instance.EnableRecipe(info.id, true, true);

      drops.RemoveAt(index);
    }
    else
    {
      if (!Inventory.IsFull()) //SE AINDA TEM ESPAÇO
      {
        Inventory.AddItem(info.id, info.quant, true, true, true);

        drops.RemoveAt(index);
      }
      else   //NÃO TEM MAIS ESPAÇO
      {
        changedContent = false;
      }
    }

    if (drops.Count > 0)  //SE AINDA TEM ITEM
    {
      if (changedContent)
        NewChestUI.instance.Refresh();
    }
    else //SE NÃO TEM MAIS NADA
    {
      // The UI closes as soon as the last drop is taken, and ChangeState then disables the chest.
      NewChestUI.instance.Close(false);
    }

    ChangeState();
  }

  public void CollectAll()
  {
    bool changedContent = false;

    int count = drops.Count;
    for (int i = 0; i < count; i++)
    {
      // Each pass reads index 0 because taken drops are removed. An item blocked by a full
      // inventory stays at the front, so the later passes stop at it: drops of [recipe, itemA,
      // recipe] end as [itemA, recipe].
      DropInfo info = drops[0]; //SEMPRE PEGA O PRIMEIRO

      if (info.isRecipe)//SE É RECEITA PEGA E ELIMINA
      {
        LoadCraftXML.instance.EnableRecipe(info.id, true, true);

        drops.RemoveAt(0);

        changedContent = true;
      }
      else //SE NÃO É RECEITA, PEGUE ATÉ ENCHER O inventario
      {
        if (!Inventory.IsFull()) //SE AINDA TEM ESPAÇO
        {
          Inventory.AddItem(info.id, info.quant, true, true, true);

          drops.RemoveAt(0);

          changedContent = true;
        }
      }
    }

    if (drops.Count > 0)  //SE AINDA TEM ITEM
    {
      if (changedContent)
        NewChestUI.instance.Refresh();
    }
    else //SE NÃO TEM MAIS NADA
    {
      NewChestUI.instance.Close(false);
    }

    ChangeState();
  }

  //CONTROLS INTERACTION
  public override void Interact(int action)
  {
    if (action != 8)
    {
      return;
    }

    if (IsAvailable())
    {
      if (particlesOnInteracting != string.Empty)
        ParticlesPlayer.instance.PlayParticle(particlesOnInteracting, transform.position);

      NewChestUI.instance.SetChest(this);

      GameEvents.DoAction(PlayerControls.ActionType.ACTION_SEARCH, transform, GameManager.States.DoingAction);
    }
  }

  public override int GetEnabledInteraction()
  {
    int sampleIndex = base.GetEnabledInteraction();

    if (available)
    {
      if (total <= 0)
      {
        available = false;
        typeUnavailability = UnabilityReason.Unititled;
      }
    }

    // EnableWithColor runs on every query, available or not, so the prompt colour follows the
    // latest availability.
    NewInteractionUI.instance.EnableWithColor(available);

    return sampleIndex;
  }

  public override float GetRelativeQuantity()
  {
    return Mathf.Clamp01(total);
  }

  public override void ChangeState()
  {
    if (drops.Count == 0) SetInteractable(false);
  }

  //SET ACTIONS ON INTERFACE
  public override void SetInteractionAction()
  {
    NewInteractionUI.instance.SetAction(GetEnabledInteraction(), (int)GameHudInteractionCatalog.HudInteractionIndexes.SEARCH);
  }

  protected override void OnEnable()
  {
    base.OnEnable();
    GameEvents.OnOpenChest += DoOpenChest;
  }

  protected override void OnDisable()
  {
    base.OnDisable();
    GameEvents.OnOpenChest -= DoOpenChest;
  }

  private void DoOpenChest()
  {
    if (currentInteracting)
    {
      AudioController.PlayRandomSfx("cacua", default(Vector3), 1f);

      ChangeState();

      InteractBox.instance.DeselectCurrent();

      NewChestUI.instance.OpenChest(true);
    }
  }
}
