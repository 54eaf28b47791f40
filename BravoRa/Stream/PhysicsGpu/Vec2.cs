/*
 * Adds no members to GpuVariable. Its constructor forwards the technique name, effect parameter,
 * processor mode, update flag and minimum and maximum values unchanged to the base.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

using static BravoRa.Stream.Enums_Stream;

namespace BravoRa.Stream.PhysicsGpu
{
    public class Vec2 : GpuVariable
    {
        public Vec2(string shadeTechnique, EffectParameter gpuParameterPointer, GpuProcessorMode ProcessorMode, bool Update, float minValue, float maxValue)
            : base(shadeTechnique, gpuParameterPointer, ProcessorMode, Update, minValue, maxValue)
        {

        }
    }
}
