// Stand-in for CrossPlatformInput, which no registry here serves: named virtual axes that a
// script registers and writes, and that a game reads through GetAxis.
using System;
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput {
	public static class CrossPlatformInputManager {
		static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();

		/// <summary>Refuses a name that is already registered.</summary>
		public static void RegisterVirtualAxis(VirtualAxis axis) {
			if (axes.ContainsKey(axis.name))
				throw new InvalidOperationException("There is already a virtual axis named " + axis.name + " registered.");
			axes.Add(axis.name, axis);
		}

		/// <summary>The value last written to the registered axis; 0 where none is registered.</summary>
		public static float GetAxis(string name) {
			VirtualAxis axis;
			return axes.TryGetValue(name, out axis) ? axis.value : 0;
		}

		public class VirtualAxis {
			public string name;
			internal float value;

			public VirtualAxis(string name) { this.name = name; }
			public void Update(float value) { this.value = value; }
			public void Remove() { axes.Remove(name); }
		}
	}
}
