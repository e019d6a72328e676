// Replacement for the Standard Assets' CrossPlatformInputManager, called members only: button presses
// forward to Input as on the standalone platform; axis values are kept.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool GetButtonDown(string name) => Input.GetButtonDown(name);
		public static void SetAxis(string name, float value) => axes[name] = value;
	}
}
