/*
 * Sequential-layout vertex structs whose fields stay in declared order.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Runtime.InteropServices;

namespace BravoRa.Stream
{
     #region Vertices

    [StructLayout(LayoutKind.Sequential)]
    public struct VertexFogBinormalTangentDepth
    {
        /// <summary>
        /// Four Vector4 fields of 16 bytes each make 64 bytes per vertex.
        /// </summary>
        public Vector4 Fog, Binormal, Tangent, Depth;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct VertexPositionNormal
    {
        /// <summary>
        /// Two Vector3 fields of 12 bytes each make 24 bytes.
        /// </summary>
        public Vector3 Position, Normal;
    }
    #endregion
}
