// Stand-in for XNA Framework 3.x input (Microsoft.Xna.Framework.Input). Not the real XNA:
// Keyboard and Mouse report what the host control (the Nuclex.GameControl stand-in) feeds them from its
// Windows Forms key and mouse events; Keyboard.SetKey and Mouse.SetState let other code do the same.
// GamePad reports no pad connected.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>XNA key codes; they share their values with System.Windows.Forms.Keys.</summary>
    public enum Keys
    {
        None = 0, Back = 8, Tab = 9, Enter = 13, Pause = 19, CapsLock = 20, Kana = 21, Kanji = 25, Escape = 27, ImeConvert = 28, ImeNoConvert = 29,
        Space = 32, PageUp = 33, PageDown = 34, End = 35, Home = 36, Left = 37, Up = 38, Right = 39, Down = 40, Select = 41, Print = 42, Execute = 43,
        PrintScreen = 44, Insert = 45, Delete = 46, Help = 47,
        D0 = 48, D1, D2, D3, D4, D5, D6, D7, D8, D9,
        A = 65, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftWindows = 91, RightWindows = 92, Apps = 93, Sleep = 95,
        NumPad0 = 96, NumPad1, NumPad2, NumPad3, NumPad4, NumPad5, NumPad6, NumPad7, NumPad8, NumPad9,
        Multiply = 106, Add = 107, Separator = 108, Subtract = 109, Decimal = 110, Divide = 111,
        F1 = 112, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15, F16, F17, F18, F19, F20, F21, F22, F23, F24,
        NumLock = 144, Scroll = 145, LeftShift = 160, RightShift = 161, LeftControl = 162, RightControl = 163, LeftAlt = 164, RightAlt = 165,
        BrowserBack = 166, BrowserForward, BrowserRefresh, BrowserStop, BrowserSearch, BrowserFavorites, BrowserHome,
        VolumeMute = 173, VolumeDown, VolumeUp, MediaNextTrack, MediaPreviousTrack, MediaStop, MediaPlayPause, LaunchMail, SelectMedia, LaunchApplication1, LaunchApplication2,
        OemSemicolon = 186, OemPlus = 187, OemComma = 188, OemMinus = 189, OemPeriod = 190, OemQuestion = 191, OemTilde = 192,
        ChatPadGreen = 202, ChatPadOrange = 203, OemOpenBrackets = 219, OemPipe = 220, OemCloseBrackets = 221, OemQuotes = 222, Oem8 = 223,
        OemBackslash = 226, ProcessKey = 229, Attn = 246, Crsel = 247, Exsel = 248, EraseEof = 249, Play = 250, Zoom = 251, Pa1 = 253, OemClear = 254
    }

    public enum ButtonState { Released, Pressed }

    public struct KeyboardState
    {
        readonly Keys[] pressed;
        public KeyboardState(Keys[] keys) { pressed = keys; }
        public bool IsKeyDown(Keys key) => pressed != null && Array.IndexOf(pressed, key) >= 0;
    }

    public static class Keyboard
    {
        static readonly List<Keys> down = new List<Keys>();
        public static KeyboardState GetState() { lock (down) return new KeyboardState(down.ToArray()); }
        /// <summary>Stand-in: presses or releases a key (the host control calls this from its key events).</summary>
        public static void SetKey(Keys key, bool isDown)
        {
            lock (down) { down.Remove(key); if (isDown) down.Add(key); }
        }
        /// <summary>Stand-in: maps a Windows Forms key code to the XNA key (same values; generic modifiers to the left ones).</summary>
        public static Keys FromWinForms(System.Windows.Forms.Keys keyCode)
        {
            switch (keyCode & System.Windows.Forms.Keys.KeyCode)
            {
                case System.Windows.Forms.Keys.ShiftKey: return Keys.LeftShift;
                case System.Windows.Forms.Keys.ControlKey: return Keys.LeftControl;
                case System.Windows.Forms.Keys.Menu: return Keys.LeftAlt;
                default: return (Keys)(int)(keyCode & System.Windows.Forms.Keys.KeyCode);
            }
        }
        /// <summary>Stand-in: releases every key.</summary>
        public static void Reset() { lock (down) down.Clear(); }
    }

    public struct MouseState
    {
        public MouseState(int x, int y, int scrollWheel, ButtonState leftButton, ButtonState middleButton, ButtonState rightButton)
        {
            X = x; Y = y; ScrollWheelValue = scrollWheel; LeftButton = leftButton; MiddleButton = middleButton; RightButton = rightButton;
        }
        public int X { get; internal set; }
        public int Y { get; internal set; }
        public int ScrollWheelValue { get; }
        public ButtonState LeftButton { get; }
        public ButtonState MiddleButton { get; }
        public ButtonState RightButton { get; }
    }

    public static class Mouse
    {
        static MouseState state;
        public static MouseState GetState() => state;
        /// <summary>
        /// Only the reported X and Y change, where XNA moves the system cursor.
        /// </summary>
        public static void SetPosition(int x, int y) { state.X = x; state.Y = y; }
        /// <summary>Stand-in: sets the whole state (the host control calls this from its mouse events).</summary>
        public static void SetState(MouseState mouseState) { state = mouseState; }
    }

    [Flags]
    public enum Buttons
    {
        DPadUp = 1, DPadDown = 2, DPadLeft = 4, DPadRight = 8, Start = 16, Back = 32, LeftStick = 64, RightStick = 128,
        LeftShoulder = 256, RightShoulder = 512, BigButton = 2048, A = 4096, B = 8192, X = 16384, Y = 32768,
        LeftThumbstickLeft = 2097152, RightTrigger = 4194304, LeftTrigger = 8388608, RightThumbstickUp = 16777216, RightThumbstickDown = 33554432,
        RightThumbstickRight = 67108864, RightThumbstickLeft = 134217728, LeftThumbstickUp = 268435456, LeftThumbstickDown = 536870912, LeftThumbstickRight = 1073741824
    }

    public struct GamePadThumbSticks { public Vector2 Left, Right; }
    public struct GamePadTriggers { public float Left, Right; }

    public struct GamePadState
    {
        public bool IsConnected { get; }
        public GamePadThumbSticks ThumbSticks { get; }
        public GamePadTriggers Triggers { get; }
        public bool IsButtonDown(Buttons button) => false;
    }

    public static class GamePad
    {
        public static GamePadState GetState(PlayerIndex playerIndex) => new GamePadState();
        public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor) => false;
    }
}
