/*
 * Subclass of GpuVariable that adds no members and passes all six constructor arguments unchanged
 * to the base constructor, which allocates and clears the texture pair.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BravoRa.Stream.PhysicsGpu;

namespace BravoRa.Stream.PhysicsGpu
{
    public class GpuTerrainMap : GpuVariable
    {
        public GpuTerrainMap(string shadeTechnique, EffectParameter gpuParameterPointer, Enums_Stream.GpuProcessorMode ProcessorMode, bool Update, float minValue, float maxValue)
            : base(shadeTechnique, gpuParameterPointer, ProcessorMode, Update, minValue, maxValue)
        {
        }
    }
}
