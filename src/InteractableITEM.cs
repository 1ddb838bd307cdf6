/*
 * Base component for world objects the player can interact with. It tracks whether the player has
 * selected the object and highlights its renderers through per-renderer property blocks. It also
 * decides whether the configured action is currently possible and shows that on the interaction
 * UI. Trigger runs when the selection changes and calls SetInteractionAction, which runs
 * GetEnabledInteraction to check the tool, item and waiting conditions and records why the action
 * is unavailable so GetFeedbackText can pick a message. Interact, Load, Setup and Init are virtual
 * hooks that subclasses extend, and the interactable and waiting flags are written to the save
 * system only after a change has flagged them.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class InteractableITEM : MonoBehaviour
{
    /// <summary>
    /// Copied from actionType in Setup and returned by GetEnabledInteraction as the action the UI
    /// should show.
    /// </summary>
    protected int actionIndex;
    public InteractableActions.Action actionType;
    public int interactNameID;
    public int id;

    [SerializeField]
    protected bool currentInteracting;

    /// <summary>
    /// Last action passed to Interact.
    /// </summary>
    protected int index;

    public bool waitToBeEnabled;
    protected bool saveInteractableProperty;
    protected bool saveWaitToBeEnabledProperty;

    protected bool triggerred;
    public int priority;

    public const int COLLECT_INDEX = 0;
    public const int TALK_INDEX = 1;
    public const int OBSERVE_INDEX = 2;
    public const int MILK_INDEX = 3;
    public const int FILL_INDEX = 4;
    public const int COOK_INDEX = 5;
    public const int DIG_INDEX = 6;
    public const int ENTER_PLACE = 7;
    public const int OPEN_CHEST = 8;
    public const int FILL_COCHO = 9;
    public const int CUT_INDEX = 10;
    public const int GRIND_INDEX = 11;
    public const int MOVE_INDEX = 12;

    public int total;
    public int maxTotal;

    /// <summary>
    /// Holds one of the TYPE_UNAVAILABILITY values. GetEnabledInteraction sets it and
    /// GetFeedbackText reads it, and it keeps its last value while the object is available.
    /// </summary>
    protected int typeUnavailability;
    protected const int TYPE_UNAVAILABILITY_DEFAULT = 0;
    protected const int TYPE_UNAVAILABILITY_NOINVENTORYSPACE = 1;
    protected const int TYPE_UNAVAILABILITY_NOTEQUIPED = 2;
    protected const int TYPE_UNAVAILABILITY_TOOLISBLUNT = 3;
    protected const int TYPE_UNAVAILABILITY_NOITEM = 4;

    public bool needWaitToInteract;

    //DefaultAnimation
    public PlayerControls.ActionType defaultAnimation;

    //Highlight
    public GameObject renderersParent;
    /// <summary>
    /// Must not change length after Setup, because HighlightRenderer indexes m_propBlock in step
    /// with this list.
    /// </summary>
    public List<Renderer> renderers;

    //Requriement for acting
    public EquipsManager.Equipments requiredTool = EquipsManager.Equipments.NONE;
    public int requiredItem;


    //colliding with player
    private bool collidingWithPlayer;

    //Interactable controll
    public bool interactable = true;

    public int originalTotal=1;
    protected bool available = true;

    //Feedback for UNAVAILABLE INTERATION
    public int feedbackIDDefault = 7;
    public int feedbackIDNoInventorySpace = 10;
    public int feedbackIDNotEquiped = 8;
    public int feedbackIDBluntTool = 22;
    public int feedbackIDNoItem = 22;

    //Particles
    public string particlesOnInteracting=string.Empty;

    /*===================================================*/

    void Awake()
    {
        // Setup runs before Init, so actionIndex and the property blocks already exist when
        // subclass Init code runs.
        Setup();
        Init();
    }

    protected virtual void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps disabled objects from writing save
        // data and avoids duplicate handlers after the object is re-enabled.
        GameEvents.OnSetSaveData += SetThisForSave;
    }
    protected virtual void OnDisable()
    {
        GameEvents.OnSetSaveData -= SetThisForSave;
    }

    protected virtual void Init() { }

    public virtual void ChangeState()
    {

    }
    public virtual void Leave() { }

    protected virtual void Setup()
    {
        actionIndex = (int)actionType;
        InitMaterialPropertyBlock();
    }

    public virtual void Trigger(bool t)
    {
        // Ignores repeat calls with the same value, so the UI is shown or hidden only on an actual
        // change.
        if(triggerred==t)
            return;

        triggerred = t;

        if (!triggerred)
        {
            SetCurrentInteracing(false);
            NewInteractionUI.instance.HideActions();
            HighlightRenderer(false);
        }
        else
        {
            SetCurrentInteracing(true);
            SetInteractionAction();
            HighlightRenderer(true);
        }
    }

    protected virtual void SetThisForSave(bool autoSave = false)
    {
        // Writes only after SetInteractable or WaitToBeEnabled has flagged a change, and uses the
        // GameObject name as the key; untouched objects write nothing.
        if (saveInteractableProperty || saveWaitToBeEnabledProperty)
        {
            SaveLoadManager.SetInteractableProperties(this.gameObject.name, interactable, waitToBeEnabled);
        }
    }
    protected virtual void Load()
    {
        LoadEnabledProperties();
    }
    protected virtual bool HasCreateData()
    {
        return false;
    }
    public virtual void WaitToBeEnabled(bool value)
    {
        waitToBeEnabled = value;
        // Any call marks the flag for saving, even when the value is unchanged.
        saveWaitToBeEnabledProperty = true;
    }
    public virtual void SetInteractable(bool canInteract)
    {
        // Only a real change marks the flag, and once marked it stays set for the rest of this
        // object's life.
        if (interactable != canInteract)
        {
            saveInteractableProperty = true;
        }
        interactable = canInteract;
        
    }
    //MaterialProperty
    [SerializeField]
    public MaterialPropertyBlock[] m_propBlock;
    public void InitMaterialPropertyBlock()
    {
        // Creates one block per renderer, so this must run before HighlightRenderer.
        m_propBlock = new MaterialPropertyBlock[renderers.Count];
        for (int i = 0; i < m_propBlock.Length; i++)
        {
            m_propBlock[i] = new MaterialPropertyBlock();
        }
    }
    protected void SetOption(int ind, int val)
    {
    }

    void LoadEnabledProperties()
    {
        // Current values go in at index 0 (interactable) and index 1 (waitToBeEnabled), and the
        // returned array is read back in the same order.
        bool[] enableds = new bool[2];
        enableds[0] = interactable;
        enableds[1] = waitToBeEnabled;

        bool[] properties = SaveLoadManager.GetInteractableProperties(this.gameObject.name, enableds);
        interactable = properties[0];
        waitToBeEnabled = properties[1];
    }

    public bool IsInteractable ()
    {
        return interactable;
    }

    public bool IsAvailable()
    {
        return available;
    }

    //MaterialProperty
     protected void HighlightRenderer(bool value)
     {
         for (int i = 0; i < renderers.Count; i++)
         {
             // Reads the renderer's existing block first so only the rim values change.
             // Highlighted uses rim power 0.6; unhighlighted uses -1 with the default rim colour.
             renderers[i].GetPropertyBlock(m_propBlock[i]);
             if (value)
             {
                 m_propBlock[i].SetColor("_RimColor", InteractBox.instance.GetHighlightRimColorShader());
                 m_propBlock[i].SetFloat("_RimPower", 0.6f);
             }
             else
             {
                 m_propBlock[i].SetColor("_RimColor", InteractBox.instance.GetDefaultRimColorShader());
                 m_propBlock[i].SetFloat("_RimPower", -1f);
             }
             renderers[i].SetPropertyBlock(m_propBlock[i]);
         }
     }
    void PrintMaterials()
    {
        // Counts every loaded Material grouped by name and logs the totals with and without
        // repeats. For example, three materials named Rock produce one line "Rock: 3".
        Material[] materials = Resources.FindObjectsOfTypeAll(typeof(Material)) as Material[];

        Dictionary<string, int> materialsUsed = new Dictionary<string, int>();

        for (int i = 0; i < materials.Length; i++)
        {
            if (materialsUsed.ContainsKey(materials[i].name))
            {
                materialsUsed[materials[i].name]++;
            }
            else
            {
                materialsUsed.Add(materials[i].name, 1);
            }
        }

        string aux = "Total de materiais no jogo (contando repetidos): "+materials.Length+"\n";
        aux += "Total de materiais no jogo sem repeticao: " + materialsUsed.Count + "\n";

        foreach (KeyValuePair<string, int> material in materialsUsed)
        {
            aux += material.Key+": "+material.Value+"\n";
        }
        
        Debug.Log(aux);
    }

    public void SetCurrentInteracing(bool isTheCurrent)
    {
        currentInteracting = isTheCurrent;
    }
    
    public virtual void SetInteractionAction()
    {
        // The base icon argument is 4; several subclasses override this method only to pass
        // another icon.
        NewInteractionUI.instance.SetAction(GetEnabledInteraction(), 4);
    }

    public virtual int GetEnabledInteraction()
    {
        
        bool isAvailable = true;

        // Checks run in order and each failure overwrites typeUnavailability, so the last failing
        // check names the reason: waiting beats a missing item, which beats a tool problem. For
        // example, an unequipped tool plus no item reports NOITEM.
        if (requiredTool != EquipsManager.Equipments.NONE)
        {
            // A tool that is not equipped is reported as not equipped, even if it is also blunt.
            if (!EquipsManager.instance.IsEquipEnabled((int)requiredTool))
            {
                isAvailable = false;
                typeUnavailability = TYPE_UNAVAILABILITY_NOTEQUIPED;
            }
            else if (EquipsManager.instance.IsEquipBlunt((int)requiredTool))
            {
                isAvailable = false;
                typeUnavailability = TYPE_UNAVAILABILITY_TOOLISBLUNT;
            }
        }

        // A requiredItem of 0 or below means there is no item requirement.
        if (requiredItem > 0)
            if (Inventory.GetItemQuantity(requiredItem) <= 0)
            {
                isAvailable = false;
                typeUnavailability = TYPE_UNAVAILABILITY_NOITEM;
            }

        if (waitToBeEnabled)
        {
            isAvailable = false;
            typeUnavailability = TYPE_UNAVAILABILITY_DEFAULT;
        }

        // available is recomputed on every call and tints the interaction UI; IsAvailable returns
        // the value from the last call.
        available = isAvailable;
        NewInteractionUI.instance.EnableWithColor(available);
        return actionIndex;
    }

    public void SetFeedbackIDDefault(int value)
    {
        feedbackIDDefault = value;
    }

    /*===================================================*/

    public int GetPriority()
    {
        return priority;
    }

    public virtual void Interact(int action)
    {
        index = action;
		
		// Particles play only when a particle name is set, and they play at the object's position.
		if(particlesOnInteracting!=string.Empty)
		{
			ParticlesPlayer.instance.PlayParticle(particlesOnInteracting,transform.position);
		}
    }

    protected string GetFeedbackText()
    {
        string text;
        switch (typeUnavailability)
        {
            case TYPE_UNAVAILABILITY_DEFAULT:
                text = LoadInteractionsXML.instance.GetTranslatedFeedback(feedbackIDDefault);
                break;
            case TYPE_UNAVAILABILITY_NOINVENTORYSPACE:
                text = LoadInteractionsXML.instance.GetTranslatedFeedback(feedbackIDNoInventorySpace);
                break;
            case TYPE_UNAVAILABILITY_NOTEQUIPED:
                text = LoadInteractionsXML.instance.GetTranslatedFeedback(feedbackIDNotEquiped);
                break;
            case TYPE_UNAVAILABILITY_TOOLISBLUNT:
                text = LoadInteractionsXML.instance.GetTranslatedFeedback(feedbackIDBluntTool);
                break;
            case TYPE_UNAVAILABILITY_NOITEM:
                text = LoadInteractionsXML.instance.GetTranslatedFeedback(feedbackIDNoItem);
                break;
            default:
                // Any other value is passed straight through as a feedback id.
                text = LoadInteractionsXML.instance.GetTranslatedFeedback(typeUnavailability);
                break;
        }

       return text;
    }

    //Relative quantity
    public virtual float GetRelativeQuantity()
    {
        // For example, total 3 of maxTotal 4 gives 0.75. With maxTotal 0, float division yields
        // NaN or infinity instead of throwing.
        return ((float)total / (float)maxTotal);
    }

    //Waiting to interact
    public bool NeedToWait()
    {
        return needWaitToInteract;
    }

    //Collision with player
    public void SetCollisionWithPlayer(bool colliding)
    {
        collidingWithPlayer = colliding;
    }
    public bool IsCollidingWithPlayer()
    {
        return collidingWithPlayer;
    }
}
