namespace CyteTor.CutSceneObjects
{
    /// <summary>
    /// Base of the cut-scene objects (Prop): a named object, optionally with an image at a position.
    /// </summary>
    public class CSObjects
    {
        public string name;
        public System.Drawing.Bitmap image;
        public float X, Y;

        public CSObjects(string name)
        {
            this.name = name;
        }

        public CSObjects(System.Drawing.Bitmap bmps, float X, float Y, string name)
        {
            this.image = bmps;
            this.X = X;
            this.Y = Y;
            this.name = name;
        }
    }
}
