/*
 * Vec1 declares no members of its own; its constructor passes the technique name, effect
 * parameter, processor mode, update flag and min/max range unchanged to GpuVariable.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BravoRa.Stream;

namespace BravoRa.Stream.PhysicsGpu
{
    public class Vec1 : GpuVariable
    {
        public Vec1(string shadeTechnique, EffectParameter gpuParameterPointer, Enums_Stream.GpuProcessorMode ProcessorMode, bool Update,  
            float minValue, float maxValue) : base(shadeTechnique, gpuParameterPointer, ProcessorMode, Update, minValue, maxValue)
        {
        }
   }
}
