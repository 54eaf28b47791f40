/*
 * Adds no members of its own to GpuVariable. The constructor forwards every argument, including
 * technique, parameter, mode, update flag and range, to the base constructor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

using static BravoRa.Stream.Enums_Stream;

namespace BravoRa.Stream.PhysicsGpu
{
    public class Vec4 : GpuVariable
    {
        public Vec4(string shadeTechnique, EffectParameter gpuParameterPointer, GpuProcessorMode ProcessorMode, bool Update, float minValue, float maxValue)
            : base(shadeTechnique, gpuParameterPointer, ProcessorMode, Update, minValue, maxValue)
        {

        }
    }
}
