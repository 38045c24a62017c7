// Stands in for the touch-input asset's on-screen stick (a device): an axis gives what the host set.
using System.Collections.Generic;

namespace ControlFreak2
{
    public static class CF2Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string name) => axes.TryGetValue(name, out float value) ? value : 0;

        /// <summary>Host-facing: where the player holds the stick.</summary>
        public static void SetAxis(string name, float value) => axes[name] = value;
    }
}
