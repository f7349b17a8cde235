// Stand-in for the Standard Assets' cross-platform input: it hands on to UnityEngine.Input.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static bool GetButtonDown(string name) => Input.GetButtonDown(name);
    }
}
