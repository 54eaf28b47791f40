using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using System.Diagnostics;

namespace BravoRa.Engine.UserInterface
{
    /// <summary>
    /// Base for every on-screen element; the public fields and the underscore properties read and
    /// write the same storage.
    /// </summary>
    public class ScreenObject
    {
        public string text="";
        public Vector2 position = new Vector2();
        public int width; public int height;
        public Color color;
        public DisplayType type = DisplayType.BASE;
        public bool visible = true;
        /// <summary>
        /// Each element gets its own stopwatch, created here but not started, so timing against
        /// timeLimit begins only when a caller starts it.
        /// </summary>
        public Stopwatch stopWatch = new Stopwatch();
        /// <summary>
        /// Measured in milliseconds, matching Stopwatch.ElapsedMilliseconds.
        /// </summary>
        public float timeLimit;
        public float rotation;

        /// <summary>
        /// Text to display
        /// </summary>
        public string _text { get { return text; } set { text = value; } }

        /// <summary>
        /// The position on the screen where object should be placed
        /// </summary>
        public Vector2 _position { get { return position; } set { position = value; } }

        /// <summary>
        /// Width of object to be displayed
        /// </summary>
        public int _width { get { return width; } set { width = value; } }

        /// <summary>
        /// Height of object to be displayed
        /// </summary>
        public int _height { get { return height; } set { height = value; } }

        /// <summary>
        /// Color of object to be displayed
        /// </summary>
        public Color _color { get { return color; } set { color = value; } }

        /// <summary>
        /// Type of display to render
        /// </summary>
        public DisplayType _type { get { return type; } set{type = value;}}
        
        /// <summary>
        /// Whether to draw or not
        /// </summary>
        public bool _visible {get{return visible;}set{visible = value;}}

        /// <summary>
        /// Amount of time in milliseconds to display
        /// </summary>
        public float _timeLimit {get{return timeLimit;}set{timeLimit = value;}}

        /// <summary>
        /// timeing functionality for this object
        /// </summary>
        public Stopwatch _stopWatch {get{return stopWatch;}set{stopWatch = value;}}

        /// <summary>
        /// Amount in radians to rotate object
        /// </summary>
        public float _rotation { get { return rotation; } set { rotation = value; } }
    }
}
