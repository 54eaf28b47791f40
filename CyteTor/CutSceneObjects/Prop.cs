/*
 * Cut-scene prop that forwards either a name, or a bitmap, X, Y and name, to CSObjects.
 */
namespace CyteTor.CutSceneObjects
{
    public class Prop : CSObjects
    {
        public Prop(string name)
            : base(name)
        {

        }
        public Prop(System.Drawing.Bitmap bmps, float X, float Y, string name)
            : base(bmps, X, Y,name)
        {
            
        }
    }
}
