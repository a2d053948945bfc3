// Stand-in of the InControl input library: the active device with the controls the scripts read.
// The host sets the device's state; edges are counted against the previous frame.
using UnityEngine;

namespace InControl
{
    public class InputControl
    {
        public float Value;
        public bool IsPressed => Value > 0.5f || Value < -0.5f;
        public static implicit operator float(InputControl control) => control.Value;
    }

    public class TwoAxisInputControl
    {
        public float X, Y;
        public bool IsPressed => X * X + Y * Y > 0.04f;
        public static implicit operator bool(TwoAxisInputControl control) => control.IsPressed;
    }

    public class InputDevice
    {
        public readonly InputControl LeftStickX = new InputControl(), LeftStickY = new InputControl();
        public readonly InputControl RightStickX = new InputControl(), RightStickY = new InputControl();
        public readonly InputControl Action1 = new InputControl(), Command = new InputControl();
        public readonly TwoAxisInputControl LeftStick = new TwoAxisInputControl(), RightStick = new TwoAxisInputControl();
        int commandPressedFrame = -1, commandReleasedFrame = -1;

        public bool CommandWasPressed => Time.frameCount == commandPressedFrame;
        public bool CommandWasReleased => Time.frameCount == commandReleasedFrame;

        /// <summary>The host's controller state, seen from the next frame on.</summary>
        public void Set(float lx, float ly, float rx, float ry, bool action1, bool command)
        {
            LeftStickX.Value = lx; LeftStickY.Value = ly; RightStickX.Value = rx; RightStickY.Value = ry;
            LeftStick.X = lx; LeftStick.Y = ly; RightStick.X = rx; RightStick.Y = ry;
            Action1.Value = action1 ? 1 : 0;
            if (command != Command.IsPressed)
            {
                if (command) commandPressedFrame = Time.frameCount + 1;
                else commandReleasedFrame = Time.frameCount + 1;
            }
            Command.Value = command ? 1 : 0;
        }
    }

    public static class InputManager
    {
        public static InputDevice ActiveDevice { get; private set; } = new InputDevice();

        /// <summary>A fresh device with nothing pressed (the host clears input with the world).</summary>
        public static void Reset() => ActiveDevice = new InputDevice();
    }
}
