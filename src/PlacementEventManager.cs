/*
 * PlaceObject spawns the prefab whose id matches the recipe under the cursor and switches the
 * state to Placement. Update then watches that state: the action key calls Place, which uses up
 * the ingredients, starts the placing action and detaches the object. Any other way out of
 * Placement destroys the held object. Start rebuilds saved campfires and traps from the first
 * matching prefab of each type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Placing crafted objects: PlaceObject holds the recipe's object at the cursor (state Placement);
// the action key places it there (its ingredients are used, the player does the placing
// animation and sound), the cancel key drops the placement. Saved campfires and traps are
// re-created on load.
public class PlacementEventManager : MonoBehaviour
{
    [Serializable]
    public class FirecampData
    {
        public string placementId;
        public float lifeTime;
        public float[] position;
    }

    [Serializable]
    public class TrapData
    {
        public string placementId;
        public float fill;
        public bool chatchPrey;
        public int preyId;
        public float[] position;
    }

    public static PlacementEventManager instance;

    public PlacementCursor cursor;
    public PlacementObject[] placementPrefabs;

    private PlacementObject currentObject;
    private LoadCraftXML.CraftItem currentRecipe;
    /// <summary>
    /// Counter that makes each placement id unique ("placement0", "placement1", ...); it is written
    /// back through SaveLoadManager at every increment.
    /// </summary>
    private int placementIdMod;
    /// <summary>
    /// Placement must already have held on the previous frame, so a key pressed on the frame
    /// Placement begins isn't taken as place or cancel.
    /// </summary>
    private bool wasPlacing;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        GameEvents.OnStartCraftingPlacementAnim += PlayCraftingSound;
    }

    void OnDisable()
    {
        GameEvents.OnStartCraftingPlacementAnim -= PlayCraftingSound;
    }

    void Start()
    {
        // A new game has nothing to restore and keeps the counter at 0.
        if (SaveLoadManager.IsCurrentGameNew())
        {
            return;
        }

        placementIdMod = SaveLoadManager.GetPlacementIdMod();

        // The values are copied first, so the loop still works if restoring one changes the saved
        // dictionary.
        foreach (FirecampData data in new List<FirecampData>(SaveLoadManager.GetFirecampsData().Values))
        {
            Firecamp firecamp = (Firecamp)Instantiate(Array.Find(placementPrefabs, p => p is Firecamp));
            firecamp.SetMyData(data);
            firecamp.loaded = true;
            firecamp.PlaceByLoad();
        }

        foreach (TrapData data in new List<TrapData>(SaveLoadManager.GetTrapsData().Values))
        {
            Trap trap = (Trap)Instantiate(Array.Find(placementPrefabs, p => p is Trap));
            trap.SetMyData(data);
            trap.loaded = true;
            trap.PlaceByLoad();
        }
    }

    void Update()
    {
        bool placing = GameManager.instance.GetState() == GameManager.States.Placement;

        if (currentObject != null)
        {
            // Leaving Placement by any route, including the cancel key through cursor.Leave, ends
            // here and destroys the unplaced object.
            if (!placing)
            {
                Destroy(currentObject.gameObject);
                currentObject = null;
            }
            else if (wasPlacing && InputController.GetKeyDown(KeyCode.E, InputController.A_BUTTON))
            {
                Place();
            }
            else if (wasPlacing && InputController.GetKeyDown(KeyCode.Escape, InputController.B_BUTTON))
            {
                cursor.Leave();
            }
        }

        wasPlacing = placing;
    }

    public void PlaceObject(int recipeId)
    {
        currentRecipe = LoadCraftXML.instance.GetCraftItem(recipeId);
        // As a child of the cursor the object follows it each frame, until Placed unparents it.
        currentObject = Instantiate(Array.Find(placementPrefabs, p => p.id == recipeId), cursor.transform);
        // The id is used up even if the placement is cancelled: cancelling placement3 makes the
        // next one placement4.
        currentObject.placementID = "placement" + placementIdMod;
        placementIdMod++;
        SaveLoadManager.SetPlacementIdMod(placementIdMod);

        GameManager.instance.SetState(GameManager.States.Placement);
    }

    void Place()
    {
        // Ingredients are removed only here, so a cancelled placement costs nothing.
        foreach (LoadCraftXML.Ingredient ingredient in currentRecipe.ingredients)
        {
            Inventory.RemoveItem(ingredient.id, ingredient.quantity);
        }

        GameEvents.DoAction(PlayerControls.ActionType.ACTION_PLACEMENT, cursor.transform, GameManager.States.DoingAction);
        cursor.Leave();

        // currentObject is cleared within this call, so the next Update, seeing a state other than
        // Placement, doesn't destroy the placed object.
        currentObject.Placed(cursor.transform.position);
        currentObject = null;
    }

    // The placing animation's sound (its animation event CraftingSFX).
    void PlayCraftingSound()
    {
        SoundManager.instance.PlayRandom(SoundManager.RandomFxIndexes.CRAFTING_PLACEMENT, cursor.transform.position);
    }

    // The campfire is placed: it is no longer the object held at the cursor.
    public void ClearFirecamp(Firecamp firecamp)
    {
        if (currentObject == firecamp)
        {
            currentObject = null;
        }
    }
}
