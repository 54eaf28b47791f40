/*
 * Holds a fixed-size array of images and an active index that next and prev step through, wrapping
 * at both ends. With size 3, next goes 0→1→2→0 and prev goes 0→2. Slots stay null until addImage
 * fills them.
 */
namespace BravoRa.Engine.UserInterface
{
    public class ImageSpinner : ScreenObject
    {
        public ImageDisplay[] images;
        public int activeIndex;

        public ImageSpinner(int size)
        {
            activeIndex = 0;
            images = new ImageDisplay[size];
        }

        public void addImage(ImageDisplay val, int slot)
        {
            images[slot] = val;
        }

        public void next()
        {
            if (images.Length <= (activeIndex + 1))
                activeIndex = 0;
            else
                activeIndex++;
        }
        public void prev()
        {
            if (activeIndex == 0)
                activeIndex = images.Length - 1;
            else
                activeIndex--;
        }

      

    }
}
