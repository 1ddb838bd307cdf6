/*
 * Holds two inspector-editable tuning sets, one for keyboard and one for joystick, each with
 * player movement and camera values.
 */
using UnityEngine;
using System;

public class PlayerBalance : MonoBehaviour {

	public Settings KeyboardSettings;

	public Settings JoystickSettings;

	[Serializable]
	public struct Settings
	{
		[Header("Player")]
		public float accelerationSpeed;
		public float decelerationRate;

		public float directionLerpSpeed;

		public float igniteSpeed;

		public float rotateTorwardSpeed;
		[Header("Camera")]
		public float cameraSmoothMaxSpeed;

		public float fieldOfView;
	}
}
