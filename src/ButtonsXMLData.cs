/*
 * Stores a button layout table keyed by controller type and answers lookups of a button's space
 * count and offset by image index. SetButtons must run before either lookup, since buttons starts
 * null.
 */
using System.Collections.Generic;
using UnityEngine;

public class ButtonsXMLData : MonoBehaviour
{
	private Dictionary<int, List<ButtonData>> buttons;

	public struct ButtonData
	{
		public int imageIndex;
		public int amountSpaces;
		public int xOffset;
		public int yOffset;
	}

	public void SetButtons(Dictionary<int, List<ButtonData>> b)
	{
		buttons = b;
	}

	public int GetButtonSpace(int controllerType, int imageIndex)
	{
		// An unknown controller type or an index past the end of its list gives 0 instead of an
		// error.
		if(buttons.ContainsKey(controllerType))
		{
			if(imageIndex < buttons[controllerType].Count)
			{
				return buttons[controllerType][imageIndex].amountSpaces;
			}
			
			return 0;
		}

		return 0;
	}

	public Vector2 GetButtonOffset(int controllerType, int imageIndex)
	{
		if(buttons.ContainsKey(controllerType))
		{
			if(imageIndex < buttons[controllerType].Count)
			{
				return new Vector2(buttons[controllerType][imageIndex].xOffset, buttons[controllerType][imageIndex].yOffset);
			}
			
			// Same fallback as GetButtonSpace: a missing entry yields a zero offset.
			return new Vector2(0,0);
			
		}

		return new Vector2(0,0);
	}
}
