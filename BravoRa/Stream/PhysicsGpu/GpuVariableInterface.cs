/*
 * Contract for a GPU-held variable: a read and a write texture with matching render targets, an
 * effect parameter, property appending, texture data setting, file writing and buffer swapping.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BravoRa.Stream;

namespace BravoRa.Stream.PhysicsGpu
{
    public interface GpuVariableInterface
    {
        #region required

        Texture2D _read { get; set; }
        Texture2D _write { get; set; }
        EffectParameter _gpuPointer { get; set; }
        /// <summary>
        /// The overloads take one to four float components.
        /// </summary>
        void AddProperty(float property);
        void AddProperty(Vector2 property);
        void AddProperty(Vector3 property);
        void AddProperty(Vector4 property);
        RenderTarget2D _writeRenderTarget { get; set; }
        RenderTarget2D _readRenderTarget { get; set; }
        void WriteToFile();
        void SetTexData();
        void SwapBuffers();

        #endregion
    }
}
