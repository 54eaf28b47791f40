/*
 * Defines the element kinds a GameMenu holds: a base class with title, visibility, font, colour
 * and scale, and subclasses for labels, buttons, value sliders, option lists, random image
 * displays and image scrollers. Each subclass constructor sets a type tag, and GameMenu reads that
 * tag to choose how to draw an element and which subclass to cast it to. The subclasses keep their
 * own selection state, such as the slider value, the active option or the active scroller item,
 * and callers change it through their step and set methods.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using BravoRa.Engine.Globals;
using BravoRa.Stream;

namespace BravoRa.Engine.Menus
{
    public class GameMenuElement
    {
        /// <summary>
        /// Type tag read by GameMenu; the base constructor sets NONE and each subclass overwrites
        /// it.
        /// </summary>
        protected Enums_Engine.MenuElementType type;
        protected string title = "Untitled";
        protected bool visible = true;
        /// <summary>
        /// Scale factors that GameMenu.Draw applies only to image displays and image scrollers.
        /// </summary>
        protected float scaleX = 1.0f;
        protected float scaleY = 1.0f;
        /// <summary>
        /// Read when the element is constructed, so the element keeps whatever font ComicSans
        /// referred to at that moment until SetFont is called.
        /// </summary>
        protected SpriteFont font = Statics_Stream.Fonts.ComicSans;
        protected Color color = Color.Red;

        public GameMenuElement()
        {
            this.type = Enums_Engine.MenuElementType.NONE;
        }

        public Enums_Engine.MenuElementType GetElementType() {
            return type;
        }

        public void SetScale(float scaleX, float scaleY){
            this.scaleX = scaleX;
            this.scaleY = scaleY;
        }

        public Color GetColor()
        {
            return color;
        }

        public void SetColor(Color fontColor) 
        {
            color = fontColor;
        }

        public SpriteFont GetFont()
        {
            return font;
        }

        public void SetFont(SpriteFont font) 
        {
            this.font = font;
        }

        public float GetScaleX() {
            return scaleX;
        }

        public float GetScaleY()
        {
            return scaleY;
        }

        public void SetTitle(string title)
        {
            this.title = title;
        }

        public string GetTitle() {
            return title;
        }

        public void Hide() {
            visible = false;
        }

        public void Show()
        {
            visible = true;
        }

        public bool isVisible() {
            return visible;
        }
    }

    public class GameMenuLabel : GameMenuElement
    {
        public GameMenuLabel() {
            type = Enums_Engine.MenuElementType.LABEL;
        }

        public GameMenuLabel(string title) {
            type = Enums_Engine.MenuElementType.LABEL;
            this.title = title;
        }

        public GameMenuLabel(string title, Color textColor) {
            type = Enums_Engine.MenuElementType.LABEL;
            color = textColor;
            this.title = title;
        }
    }

    public class GameMenuRandomImageDisplay : GameMenuElement
    {
        private List<Texture2D> images = new List<Texture2D>();
        private int selectedIndex = 0;
        
        /// <summary>
        /// Indices already shown in the current round, so RandomIndex repeats no image until every
        /// image has been shown.
        /// </summary>
        private List<int> used = new List<int>();
        private Random rand = new Random();

        public GameMenuRandomImageDisplay() {
            type = Enums_Engine.MenuElementType.IMAGE_DISPLAY;
        }

        public GameMenuRandomImageDisplay(string title)
        {
            type = Enums_Engine.MenuElementType.IMAGE_DISPLAY;
            this.title = title;
        }

        public void AddImage(Texture2D img) {
            images.Add(img);
        }

        /// <summary>
        /// Picks a random index not yet used in this round and retries until it finds a free one;
        /// once every index has been used, the list is cleared and a new round begins. Example:
        /// with 3 images and used holding 2 and 0, only 1 can be picked, and the next call clears
        /// the list first.
        /// </summary>
        public void RandomIndex() {
            if (used.Count >= images.Count) {
                used.Clear();
            }

            //Selects a random index
            do{
                selectedIndex = rand.Next(images.Count);
            } while (used.Contains(selectedIndex));
            used.Add(selectedIndex);
        }

        /// <summary>
        /// Returns null when no image exists at the selected index, for example when none were
        /// added; GameMenu then draws nothing for this element and adds no image height.
        /// </summary>
        public Texture2D GetCurrentTexture() {
            if (selectedIndex >= 0 && selectedIndex < images.Count) {
                return images[selectedIndex];
            }
            return null;
        }
    }

    public class GameMenuButton : GameMenuElement
    {
        public GameMenuButton() {
            type = Enums_Engine.MenuElementType.BUTTON;
        }

        public GameMenuButton(string title) {
            this.title = title;
            type = Enums_Engine.MenuElementType.BUTTON;
        }
    }

    public class GameMenuValueInput : GameMenuElement
    {
        private int value = 0;
        private int maxValue = 0;
        private int minValue = 0;
        private int valueIncrement = 1;
        /// <summary>
        /// Cached position of value within the range, 0 at minValue and 1 at maxValue, recomputed
        /// after each change.
        /// </summary>
        private float valueRatio = 0;

        public GameMenuValueInput() {
            type = Enums_Engine.MenuElementType.VALUE;
        }

        public GameMenuValueInput(string title, int minValue, int maxValue, int defaultValue, int increment)
        {
            this.title = title;
            this.minValue = minValue;
            this.maxValue = maxValue;
            this.value = defaultValue;
            this.valueIncrement = increment;
            UpdateValueRatio();
            type = Enums_Engine.MenuElementType.VALUE;
        }

        public int GetValue()
        {
            return value;
        }

        public void SetRange(int min, int max) {
            maxValue = max;
            minValue = min;
            UpdateValueRatio();
        }

        /// <summary>
        /// A value outside minValue..maxValue is ignored, and the current value stays as it is.
        /// </summary>
        public void SetValue(int val) 
        {
            if (val <= maxValue && val >= minValue)
            {
                value = val;
                UpdateValueRatio();
            }
        }

        /// <summary>
        /// Example: a range of 0 to 200 with value 50 gives 50 / 200 = 0.25. When min equals max
        /// the ratio is set to 1, which avoids dividing by zero and draws a full slider.
        /// </summary>
        private void UpdateValueRatio() {
            if (maxValue == minValue)
            {
                valueRatio = 1;
            }
            else
            {
                valueRatio = ((float)value - (float)minValue) / (maxValue - minValue);
            }
        }

        public float GetValueRatio() {
            return valueRatio;
        }

        /// <summary>
        /// Steps by valueIncrement and clamps at maxValue, so a step of 10 from 95 with a maximum
        /// of 100 lands on 100.
        /// </summary>
        public void Increment()
        {
            value += valueIncrement;
            if (value > maxValue) {
                value = maxValue;
            }
            UpdateValueRatio();
        }

        public void Decrement() {
            value -= valueIncrement;
            if (value < minValue) {
                value = minValue;
            }
            UpdateValueRatio();
        }
    }

    public class GameMenuOption : GameMenuElement
    {
        private List<string> options = new List<string>();
        private int activeOptionIndex = 0;

        public GameMenuOption() {
            type = Enums_Engine.MenuElementType.OPTION;
        }

        public GameMenuOption(string title) {
            this.title = title;
            type = Enums_Engine.MenuElementType.OPTION;
        }

        public void AddOption(string option) {
            options.Add(option);
        }

        /// <summary>
        /// Keeps the caller's list object itself, so later changes to that list show in the menu;
        /// the active index is not reset.
        /// </summary>
        public void SetOption(List<string> optionList) {
            this.options = optionList;
        }

        /// <summary>
        /// Has no bounds check; GetActiveOption indexes the list directly with this value.
        /// </summary>
        public void SetCurrentIndex(int index) {
            this.activeOptionIndex = index;
        }

        /// <summary>
        /// Stops at the first option instead of wrapping round, unlike GameMenuImageScroller.
        /// </summary>
        public void PreviousOption() {
            activeOptionIndex--;
            if (activeOptionIndex < 0) {
                activeOptionIndex = 0;
            }
        }

        public void NextOption() {
            activeOptionIndex++;
            if (activeOptionIndex >= options.Count) {
                activeOptionIndex = options.Count-1;
            }
        }

        public string GetActiveOption() {
            return options[activeOptionIndex];
        }

        public int GetActiveIndex()
        {
            return activeOptionIndex;
        }
    }

    public class GameMenuImageScroller : GameMenuElement
    {
        /// <summary>
        /// One scroller entry: onImage is drawn while it is the active item and offImage otherwise;
        /// x and y of -1 mean GameMenu lays the item out.
        /// </summary>
        public struct ImageScrollItem {
            public Texture2D offImage;
            public Texture2D onImage;
            public int x;
            public int y;
            public string name;
        }

        private int maxVisibleAtATime = 0;
        private List<ImageScrollItem> items = new List<ImageScrollItem>();
        private int activeItemIndex = 0;

        public GameMenuImageScroller() 
        {
            type = Enums_Engine.MenuElementType.IMAGE_SCROLL;
        }

        public GameMenuImageScroller(string title, int numVisible)
        {
            maxVisibleAtATime = numVisible;
            this.title = title;
            type = Enums_Engine.MenuElementType.IMAGE_SCROLL;
        }

        private void AddNew(string name, Texture2D onImage, Texture2D offImage, int x, int y)
        {
            ImageScrollItem tmpItem;
            tmpItem.name = name;
            tmpItem.onImage = onImage;
            tmpItem.offImage = offImage;
            tmpItem.x = x;
            tmpItem.y = y;
            items.Add(tmpItem);
        }

        private void AddNew(string name, Texture2D onImage, Texture2D offImage) {
            ImageScrollItem tmpItem;
            tmpItem.name = name;
            tmpItem.onImage = onImage;
            tmpItem.offImage = offImage;
            // -1 means no fixed position, so GameMenu.Draw places the item in the menu column at
            // the running y.
            tmpItem.x = -1;
            tmpItem.y = -1;
            items.Add(tmpItem);
        }

        public ImageScrollItem GetItemAt(int index) {
            if (index >= 0 && index < items.Count)
            {
                return items[index];
            }
            // An out-of-range index gives a default item with null images and x and y of 0.
            return new ImageScrollItem();
        }

        public int GetNumItems() {
            return items.Count;
        }

        public int GetMaxItemsVisible() {
            return maxVisibleAtATime;
        }

        private void Clear() {
            activeItemIndex = 0;
            items.Clear();
        }

        /// <summary>
        /// Wraps round: stepping back from item 0 lands on the last item, so with 4 items, 0 goes
        /// to 3.
        /// </summary>
        public void PreviousItem()
        {
            activeItemIndex--;
            if (activeItemIndex < 0) {
                activeItemIndex = items.Count-1;
            }
        }

        /// <summary>
        /// Wraps from the last item back to 0.
        /// </summary>
        public void NextItem()
        {
            activeItemIndex++;
            if (activeItemIndex >= items.Count) {
                activeItemIndex = 0;
            }
        }

        private ImageScrollItem GetActiveItem()
        {
            return items[activeItemIndex];
        }

        public int GetActiveIndex() {
            return activeItemIndex;
        }

        /// <summary>
        /// An index outside the item list is ignored.
        /// </summary>
        public void SetCurrentIndex(int index) {
            if (index >= 0 && index < items.Count) {
                activeItemIndex = index;
            }
        }
    }
}
