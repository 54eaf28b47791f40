/*
 * Holds an image for screen display, with a source rectangle and a size scaled from it. It also
 * provides a spinner that moves an index through a fixed array of such images, wrapping at both
 * ends.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace BravoRa.Engine.UserInterface
{
    public class ImageDisplay : ScreenObject
    {
        private string mName;
        private Texture2D mImage;
        private Rectangle mSource;
        public float xScale;
        public float yScale;
        public Rectangle Size;

        public string name { get { return mName; } set { mName = value; } }
        /// <summary>
        /// Set the scales before the image. This setter computes Source, and through it Size, from
        /// the scale at that moment, and later scale changes do not update Size. The texture must
        /// not be null.
        /// </summary>
        public Texture2D image {get{return mImage;} set{mImage = value; 
            Source = new Rectangle(0, 0, image.Width, image.Height); }}

        
        public Rectangle Source { get { return mSource; } set { mSource = value;
            // The casts truncate: a 33 by 20 source with xScale 0.5 and yScale 1 gives a Size of
            // 16 by 20.
            Size = new Rectangle(0, 0, (int)(mSource.Width * xScale), (int)(mSource.Height * yScale));
        } }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageDisplay"/> class.
        /// </summary>
        public ImageDisplay()
        {
            xScale = 1.0f;
            yScale = 1.0f;
            type = DisplayType.IMAGE;
        }
    }

    public class ImageSpinner_old : ScreenObject
    {
        public ImageDisplay[] images;
        public int activeIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageSpinner_old"/> class.
        /// </summary>
        public ImageSpinner_old(int size)
        {
            activeIndex = 0;
            images = new ImageDisplay[size];
        }

        /// <summary>
        /// Adds the image.
        /// </summary>
        /// <param name="val">The val.</param>
        public void addImage(ImageDisplay val, int slot)
        {
            // The slot must lie within the size given to the constructor, and any existing entry
            // there is overwritten.
            images[slot] = val;
        }

        /// <summary>
        /// Nexts the image
        /// </summary>
        public void next()
        {
            // With three slots, next wraps index 2 to 0, and prev below wraps 0 back to 2.
            if (images.Length <= activeIndex + 1)
            {
                activeIndex = 0;
            }
            else
            {
                activeIndex++;
            }
        }

        /// <summary>
        /// Prevs the image.
        /// </summary>
        public void prev()
        {
            if (activeIndex == 0)
            {
                activeIndex = images.Length - 1;
            }
            else
            {
                activeIndex--;
            }
        }
    }
}
