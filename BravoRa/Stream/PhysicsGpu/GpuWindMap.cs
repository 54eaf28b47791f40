/*
 * Loads one texture through the ContentManager and binds it to a given effect parameter. Load must
 * run before SetWindMap so that the field holds a texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace BravoRa.Stream.PhysicsGpu
{
    public class GpuWindMap
    {
        Texture2D WindMap;
        public GpuWindMap() { }

        public void Load(string windMapLocation, ContentManager content)
        {
            WindMap = content.Load<Texture2D>(windMapLocation);
        }

        public void SetWindMap(EffectParameter windMap)
        {
            windMap.SetValue(WindMap);
        }
    }
}
