/*
 * Four event-argument types that differ only in the type of the input value (a bool, a Vector2, an
 * int or a float), each bundled with the object library and the menu system the handler may act
 * on. KeyboardControl builds the bool kind, always with value true, each time its key fires.
 */
using System;
using Microsoft.Xna.Framework;
using BravoRa.Engine.ObjectLib;
using BravoRa.Engine.Menus;

namespace BravoRa.Engine.Controllers
{
    /// <summary>
    /// What a control hands its handler: the input value, the object library and the menu system.
    /// </summary>
    public class ControllerBoolEventArgs : EventArgs
    {
        public bool value;
        public ObjectLibrary objectLibrary;
        public MenuSystem menuSystem;

        /// <summary>
        /// The ref parameters are only read. Each field keeps what the caller's variable held when
        /// the args were built, so reassigning that variable later does not reach these args.
        /// </summary>
        public ControllerBoolEventArgs(bool value, ref ObjectLibrary objectLibrary, ref MenuSystem menuSystem)
        {
            this.value = value;
            this.objectLibrary = objectLibrary;
            this.menuSystem = menuSystem;
        }
    }

    public class ControllerVec2EventArgs : EventArgs
    {
        public Vector2 value;
        public ObjectLibrary objectLibrary;
        public MenuSystem menuSystem;

        /// <summary>
        /// The same pattern as the bool args: only the type of value differs.
        /// </summary>
        public ControllerVec2EventArgs(Vector2 value, ref ObjectLibrary objectLibrary, ref MenuSystem menuSystem)
        {
            this.value = value;
            this.objectLibrary = objectLibrary;
            this.menuSystem = menuSystem;
        }
    }

    public class ControllerIntEventArgs : EventArgs
    {
        public int value;
        public ObjectLibrary objectLibrary;
        public MenuSystem menuSystem;

        public ControllerIntEventArgs(int value, ref ObjectLibrary objectLibrary, ref MenuSystem menuSystem)
        {
            this.value = value;
            this.objectLibrary = objectLibrary;
            this.menuSystem = menuSystem;
        }
    }

    public class ControllerFloatEventArgs : EventArgs
    {
        public float value;
        public ObjectLibrary objectLibrary;
        public MenuSystem menuSystem;

        public ControllerFloatEventArgs(float value, ref ObjectLibrary objectLibrary, ref MenuSystem menuSystem)
        {
            this.value = value;
            this.objectLibrary = objectLibrary;
            this.menuSystem = menuSystem;
        }
    }
}
