/*
 * Tracks which interactable items overlap the player's trigger volume and picks one as the
 * selected item, which gets highlight, name display and action calls. While the game state is
 * Playing, trigger enter and exit go straight to SelectItem. In other states they are buffered in
 * collisionsList and replayed by ProcessCollisions once the state becomes Playing again.
 * interactableObjects holds the candidates and is pruned of non-colliding items during selection.
 * Trigger(false) runs on the old selection before each change, and Trigger(true) runs on the new
 * pick.
 */
using System.Collections.Generic;
using UnityEngine;

public class InteractBox : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake; any later copy destroys its own GameObject.
	/// </summary>
	public static InteractBox instance = null;
	private InteractionParticleSetter _internalCurrentInteractionParticleSetter;
	/// <summary>
	/// While this is null, Update hides the action and name UI and prunes destroyed entries every
	/// frame.
	/// </summary>
	public InteractableITEM selectedItem;
	public List<InteractableITEM> interactableObjects;
	/// <summary>
	/// Holds the latest enter (true) or exit (false) per item, recorded outside Playing; a later
	/// event for the same item overwrites the earlier one.
	/// </summary>
	public Dictionary<InteractableITEM, bool> collisionsList;

	/// <summary>
	/// Read only by ActionCall, so turning it off blocks actions while selection still works.
	/// </summary>
	private bool canInteract = true;

	public Color defaultRimColorShader = new Color(1f, 1f, 1f, 0);

	public Color highlightedRimColorShader = new Color(1f, 1f, 1f, 0.25f);

	public Color GetDefaultRimColorShader()
	{
		return defaultRimColorShader;
	}

	public Color GetHighlightRimColorShader()
	{
		return highlightedRimColorShader;
	}

	public void SetInteract(bool value)
	{
		canInteract = value;
	}

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			Destroy(gameObject);
		}
		interactableObjects = new List<InteractableITEM>();
		collisionsList = new Dictionary<InteractableITEM, bool>();
	}

	void Update()
	{
		if (selectedItem == null)
		{
			NewInteractionUI.instance.HideActions();
			InteractName.instance.Hide();
			Clear();
		}
	}

	public void Clear(InteractableITEM interactable)
	{
		if (collisionsList.ContainsKey(interactable))
			collisionsList.Remove(interactable);
		SelectItem(false, interactable);
	}

	/// <summary>
	/// The setter disables the previous component and enables the new one, so this property leaves
	/// only the current one enabled.
	/// </summary>
	protected InteractionParticleSetter _currentInteractionParticleSetter
	{
		get
		{
			return _internalCurrentInteractionParticleSetter;
		}
		set
		{
			if (_internalCurrentInteractionParticleSetter != null)
			{
				_internalCurrentInteractionParticleSetter.enabled = false;
			}

			_internalCurrentInteractionParticleSetter = value;

			if (_internalCurrentInteractionParticleSetter != null)
			{
				_internalCurrentInteractionParticleSetter.enabled = true;
			}
		}
	}

	/// <summary>
	/// Returns string.Empty when no particle setter is current.
	/// </summary>
	public string GetCurrentInteractableParticle()
	{
		if(_currentInteractionParticleSetter != null)
        {
			return _currentInteractionParticleSetter.Particle;
        }
		else
		{
			return string.Empty;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		InteractableITEM interactable = other.GetComponent<InteractableITEM>();

		if (interactable != null)
		{
			// The flag is set first because SelectItem drops any candidate whose
			// IsCollidingWithPlayer is false, which would discard the item just added.
			interactable.SetCollisionWithPlayer(true);

			if (GameManager.instance.GetState() == GameManager.States.Playing)
			{
				VerifyCollision(true, interactable);
			}
			else
			{
				SaveCollision(interactable, true);
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		InteractableITEM interactable = other.GetComponent<InteractableITEM>();

		if (interactable != null)
		{
			interactable.SetCollisionWithPlayer(false);

			if (GameManager.instance.GetState() == GameManager.States.Playing)
			{
				VerifyCollision(false, interactable);
			}
			else
			{
				SaveCollision(interactable, false);
			}
		}
	}

	/// <summary>
	/// Skips the game-state check and the collision flag update, so the item must already report it
	/// is colliding or SelectItem removes it.
	/// </summary>
	public void ForceTriggerInteractable(Collider coll)
    {
		InteractableITEM interactable = coll.GetComponent<InteractableITEM>();

		if (interactable != null)
		{
			VerifyCollision(true, interactable);
		}
	}

	void SaveCollision(InteractableITEM interactable, bool enteredCollision)
	{
		if (collisionsList.ContainsKey(interactable))
		{
			collisionsList[interactable] = enteredCollision;
		}
		else
		{
			collisionsList.Add(interactable, enteredCollision);
		}
	}

	void VerifyCollision(bool add, InteractableITEM interactable)
	{
		SelectItem(add, interactable);
	}

	/// <summary>
	/// Adding an item that is not interactable takes the remove branch. Example: with list [A not
	/// colliding, B colliding], A is removed, i goes back to 0, and B is selected.
	/// </summary>
	public void SelectItem(bool add, InteractableITEM interactable)
	{
		Trigger(false);
		if (add && interactable.IsInteractable())
		{
			interactableObjects.Add(interactable);
		}
		else
		{
			interactableObjects.Remove(interactable);
		}
		for (int i = 0; i < interactableObjects.Count; i++)
		{
			if (interactableObjects[i].IsCollidingWithPlayer())
			{
				selectedItem = interactableObjects[i];
				Trigger(true);
				return;
			}
			else
			{
				interactableObjects.RemoveAt(i);
				// Steps back so the element shifted into slot i is not skipped.
				i--;
			}
		}
		selectedItem = null;
	}

	void Trigger(bool value)
	{
		if (selectedItem != null)
		{
			selectedItem.Trigger(value);

			// For this id, the cooking menu is switched on or off along with the trigger state.
			if(selectedItem.id == 2005)
            {
				MenusManagerUI.instance.EnableCooking(value);
            }

			if (value)
			{
				InteractName.instance.ShowName(selectedItem.interactNameID);
			}
			else
			{
				selectedItem.Leave();
			}

			InteractionParticleSetter particleSetter = selectedItem.GetComponent<InteractionParticleSetter>();
			if (particleSetter != null)
			{
				_currentInteractionParticleSetter = particleSetter;
			}
			else
			{
				_currentInteractionParticleSetter = null;
			}
		}
	}

	/// <summary>
	/// Destroyed Unity objects compare equal to null; they are collected first because removing
	/// inside the foreach would throw.
	/// </summary>
	public void Clear()
	{
		List<InteractableITEM> interactToRemove = new List<InteractableITEM>();

		foreach (InteractableITEM item in interactableObjects)
		{
			if (item == null)
			{
				interactToRemove.Add(item);
			}
				
		}

		for (int i = 0; i < interactToRemove.Count; i++)
		{
			interactableObjects.Remove(interactToRemove[i]);
		}
	}

	/// <summary>
	/// Untriggers and drops the first candidate and its buffered record without changing
	/// selectedItem.
	/// </summary>
	public void RemoveZero()
	{
		if (interactableObjects.Count > 0)
		{
			interactableObjects[0].Trigger(false);

			if (collisionsList.ContainsKey(interactableObjects[0])) {
				collisionsList.Remove(interactableObjects[0]);
			}
				
			interactableObjects.RemoveAt(0);
		}
	}

	/// <summary>
	/// Does nothing when the list is empty, and it leaves the item in interactableObjects.
	/// </summary>
	public void DeselectCurrent()
	{
		if (interactableObjects.Count > 0)
		{
			if (selectedItem != null && collisionsList.ContainsKey(selectedItem))
            {
				collisionsList.Remove(selectedItem);
			}
				
			Trigger(false);
			selectedItem = null;
		}
	}

	/// <summary>
	/// Same pruning walk as SelectItem, but it also requires IsInteractable and does not untrigger
	/// the previous selection.
	/// </summary>
	public void SelectNextInteractable()
	{
		for (int i = 0; i < interactableObjects.Count; i++)
		{
			if (interactableObjects[i].IsCollidingWithPlayer() && interactableObjects[i].IsInteractable())
			{
				selectedItem = interactableObjects[i];
				Trigger(true);
				return;
			}
			else
			{
				interactableObjects.RemoveAt(i);
				i--;
			}
		}
		selectedItem = null;
	}

	public void ActionCall(int action)
	{
		if (selectedItem != null && canInteract)
			selectedItem.Interact(action);
	}

	void SortInteractables()
	{
		for (int i = 0; i < interactableObjects.Count; i++)
		{
			for (int j = 0; j < interactableObjects.Count; j++)
			{
				if (interactableObjects[i].GetPriority() > interactableObjects[j].GetPriority())
				{
					InteractableITEM aux = interactableObjects[i];
					interactableObjects[i] = interactableObjects[j];
					interactableObjects[j] = aux;
				}
			}
		}
	}

	/// <summary>
	/// Throws when interactableObjects is empty.
	/// </summary>
	public float GetRelativeFillInteractable()
	{
		return interactableObjects[0].GetRelativeQuantity();
	}

	public InteractableITEM GetCurrentInteractable()
	{
		if (interactableObjects.Count > 0)
		{
			return interactableObjects[0];
		}
		return null;
	}

	public bool HasInteractable()
	{
		if (interactableObjects.Count > 0)
		{
			return true;
		}
		return false;
	}

	public void RefreshInteractionUI(int id = 0, int quantity = 0, bool notify = false)
	{
		Refresh();
	}

	public void Refresh()
	{
		// Only refreshes actions while the interaction UI is visible.
		if (selectedItem != null && NewInteractionUI.instance.IsShowing())
			selectedItem.SetInteractionAction();
	}

	void OnEnable()
	{
		// Each subscription is removed in OnDisable.
		GameEvents.OnGetItem += RefreshInteractionUI;
		GameEvents.OnRemoveItem += Refresh;
		GameEvents.OnStateChanged += ProcessCollisions;
	}

	/// <summary>
	/// Example: if an item entered and then exited while paused, its record is false, so it is
	/// untriggered and removed. The buffer is then replaced, and SelectNextInteractable picks from
	/// the result.
	/// </summary>
	void ProcessCollisions(GameManager.States state)
	{
		if (state == GameManager.States.Playing)
		{
			foreach (KeyValuePair<InteractableITEM, bool> pair in collisionsList)
			{
				if (pair.Value)
				{
					interactableObjects.Add(pair.Key);
				}
				else
				{
					pair.Key.Trigger(false);
					interactableObjects.Remove(pair.Key);
				}
			}

			if (interactableObjects.Count <= 0)
			{
				selectedItem = null;
			}

			collisionsList = new Dictionary<InteractableITEM, bool>();

			SelectNextInteractable();
		}
	}

	void OnDisable()
	{
		GameEvents.OnGetItem -= RefreshInteractionUI;
		GameEvents.OnRemoveItem -= Refresh;
		GameEvents.OnStateChanged -= ProcessCollisions;
	}

	public InteractableITEM GetSelectedItem()
	{
		return selectedItem;
	}
}
