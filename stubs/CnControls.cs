// Stand-in for the CN Controls asset-store package: on-screen buttons. The host presses a button
// with Press; GetButtonDown is true in the frame that follows, as for a touch in that frame.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, int> pressedInFrame = new Dictionary<string, int>();

        public static bool GetButtonDown(string buttonName)
        {
            return pressedInFrame.TryGetValue(buttonName, out int frame) && frame == Time.frameCount;
        }
        public static void Press(string buttonName)
        {
            pressedInFrame[buttonName] = Time.frameCount + 1;
        }
    }
}
