/*
 * A position-only vertex; sequential layout keeps its one Vector3 in declared order.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Runtime.InteropServices;

namespace BravoRa.Stream.PhysicsGpu
{
    #region Vertex Elements

    [StructLayout(LayoutKind.Sequential)]
    public struct VertexPosition
    {
        public Vector3 position;
    };

    #endregion Vertex Elements
}
