/*
 * Replacement for CrossPlatformInputManager of Unity's Standard Assets: an axis that an on-screen
 * control has set wins over the keyboard's Input.GetAxis until the control clears it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		private static Dictionary<string, float> virtualAxes = new Dictionary<string, float>();

		public static float GetAxis(string name) => virtualAxes.TryGetValue(name, out float v) ? v : Input.GetAxis(name);
		public static void SetAxis(string name, float value) { virtualAxes[name] = value; }
		public static void ClearAxis(string name) { virtualAxes.Remove(name); }
	}
}
