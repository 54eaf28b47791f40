/*
 * Declares the user-interface display kinds as an int-backed enum.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BravoRa.Engine.Utilities;

namespace BravoRa.Engine.UserInterface
{
    /// <summary>
    /// Member order differs from Enums_Engine.DisplayType, so IMAGE is 1 here but 2 there.
    /// </summary>
    public enum DisplayType : int { TEXT = 0, IMAGE, BASE, VALUE };
}
