/*
 * Relays touch-control input as static events. A caller, such as Host's press, release and tap
 * commands, wraps a BFKInputKey in a TouchInput and calls Press, Release or Click. Each of these
 * invokes the matching delegate only when a handler is attached, and otherwise does nothing.
 */
using System;

namespace Midelio
{
    public enum BFKInputKey
    {
        SHOOT,
        MISSILE,
        BREAK,
        SPRINT
    }

    public class TouchInput
    {
        public BFKInputKey Key;
    }

    /// <summary>
    /// Presses, releases and clicks of the on-screen touch controls.
    /// </summary>
    public static class BFEventsTouchInput
    {
        public static Action<TouchInput> OnPress;
        public static Action<TouchInput> OnRelease;
        public static Action<TouchInput> OnClick;

        public static void Press(TouchInput input)
        {
            if (OnPress != null)
                OnPress(input);
        }

        public static void Release(TouchInput input)
        {
            if (OnRelease != null)
                OnRelease(input);
        }

        public static void Click(TouchInput input)
        {
            if (OnClick != null)
                OnClick(input);
        }
    }
}
