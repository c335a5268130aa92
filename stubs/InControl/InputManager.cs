// Stands in for InControl's InputManager: no controller is attached and the native library is absent, so Devices stays empty and ActiveDevice is InputDevice.Null; Update still ticks the action sets.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl
{
	public static class InputManager
	{
		public static readonly ReadOnlyCollection<InputDevice> Devices = new ReadOnlyCollection<InputDevice>(new List<InputDevice>());

		/// <summary>
		/// Fires on every Update with the tick number and the time since the last one; the player
		/// action sets update their actions from it.
		/// </summary>
		public static event Action<ulong, float> OnUpdate;

		static ulong tick;
		static float lastTime;

		public static InputDevice ActiveDevice
		{
			get { return InputDevice.Null; }
		}

		public static void Setup()
		{
			tick = 0;
			lastTime = Time.realtimeSinceStartup;
		}

		public static void Update()
		{
			tick++;
			float now = Time.realtimeSinceStartup;
			float deltaTime = now - lastTime;
			lastTime = now;
			OnUpdate?.Invoke(tick, deltaTime);
		}

		public static void Reset()
		{
			Setup();
		}
	}
}
