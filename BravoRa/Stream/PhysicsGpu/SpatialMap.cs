/*
 * Adds nothing to GpuVariable: the constructor forwards the technique name, effect parameter,
 * processor mode, update flag and value range unchanged to the base.
 */
#region Using Directives

using System.IO;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;


#endregion

namespace BravoRa.Stream.PhysicsGpu
{
    public class SpatialMap : GpuVariable
    {
        public SpatialMap(string shadeTechnique, EffectParameter gpuParameterPointer,
                Enums_Stream.GpuProcessorMode ProcessorMode, bool Update, float minValue, float maxValue) :
            base(shadeTechnique, gpuParameterPointer, ProcessorMode, Update, minValue, maxValue)
        {
        }
    }
}
