/*
 * Two contracts: billboard objects return a Draw for a given player index, and human objects
 * expose map and stack indices with their start textures and screen locations, plus a way to set a
 * spawn point.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using BravoRa.Engine.ObjectLib;

namespace BravoRa.Engine.GameObjects
{
    public interface IBillboard
    {
        Stream.Draw Draw_Billboards(BravoRa.Engine.ObjectLib.ObjectLibrary objectLibrary, int playerIndex);
    }

    public interface IHuman
    {
        int mapIndex { get; set; }
        Texture2D MapStart { get; set; }
        int stackIndex { get; set; }
        Texture2D StackStart { get; set; }
        Vector2 MAP_IMAGE_LOCATION { get; set; }
        Vector2 STACK_IMAGE_LOCATION { get; set; }
        void SetSpawnPoint(Vector3 spawn);
    }
}
