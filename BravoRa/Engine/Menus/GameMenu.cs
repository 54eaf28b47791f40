/*
 * Holds an ordered list of menu elements, tracks which one is selected, and draws them as one
 * vertical column. The Add methods append elements in display order. NextMenuElement and
 * PreviousMenuElement move the selection and skip hidden elements and labels. Draw walks the list
 * from top to bottom and moves a running y coordinate down past each visible element. Element
 * kinds are told apart by GetElementType, and Draw casts to the matching subclass to render option
 * text, sliders and images; hidden elements keep their index but take no vertical space.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using BravoRa.Engine.Globals;
using BravoRa.Stream;

namespace BravoRa.Engine.Menus
{
    public class GameMenu
    {
        /// <summary>
        /// Fixed pixel size of every value slider; unlike images, sliders are not scaled to the
        /// window size in Draw.
        /// </summary>
        const int SLIDER_WIDTH = 150;
        const int SLIDER_HEIGHT = 30;

        /// <summary>
        /// One texture serves both slider layers: Draw stretches it to the full width for the
        /// background and to a fraction of that width for the fill.
        /// </summary>
        private Texture2D sliderBackground;

        private string title = "Untitled Menu";
        private List<GameMenuElement> menuElements = new List<GameMenuElement>();
        /// <summary>
        /// Index into menuElements of the selected element; it starts at 0 whatever type that
        /// element has, and only the navigation methods move it.
        /// </summary>
        private int selectedElementIndex = 0;

        private Vector2 position = new Vector2();
        private bool drawMenuTitle = true;

        public GameMenu(string title, float positionX, float positionY)
        {
            this.title = title;
            position.X = positionX;
            position.Y = positionY;

            // Loaded through the engine's content manager, so SystemSettings.content must be set
            // before any menu is constructed.
            sliderBackground = Statics_Engine.SystemSettings.content
                .Load<Texture2D>("Content/_textures/SliderImproved");
        }

        public void SetDrawMenuTitle(bool draw)
        {
            drawMenuTitle = draw;
        }

        public void SetTitle(string title) {
            this.title = title;
        }

        public void SetPosition(float x, float y) {
            position.X = x;
            position.Y = y;
        }

        /// <summary>
        /// Adds the button, then looks it up by title to hide it; the lookup returns the first
        /// element with that title, so if an earlier element shares the title, that earlier one is
        /// hidden instead.
        /// </summary>
        public void AddMenuButton(bool visible, string title) {
            AddMenuButton(title);
            if(!visible)
                this.GetMenuElement(title).Hide();
        }

        public void AddMenuButton(string title) {
            menuElements.Add(new GameMenuButton(title));
        }

        public void AddMenuOption(bool visible, string title, params string[] options)
        {
            AddMenuOption(title, options);
            if(!visible)
                this.GetMenuElement(title).Hide();
        }

        /// <summary>
        /// Options are added in the given order, and the element starts with its first option
        /// active.
        /// </summary>
        public void AddMenuOption(string title, params string[] options) {
            GameMenuOption gmo = new GameMenuOption(title);
            foreach (string option in options) {
                gmo.AddOption(option);
            }
            menuElements.Add(gmo);
        }

        public void AddRandomImageDisplay(string title, params Texture2D[] images) {
            GameMenuRandomImageDisplay gmo = new GameMenuRandomImageDisplay(title);
            foreach (Texture2D image in images) {
                gmo.AddImage(image);
            }
            menuElements.Add(gmo);
        }

        /// <summary>
        /// optionNumber is an index into the whole element list, not into the options; the element
        /// there must be a GameMenuOption or the cast throws InvalidCastException.
        /// </summary>
        public void SetMenuOption(List<string> optionList, int optionNumber)
        {
            GameMenuOption tmpOption = (GameMenuOption)menuElements[optionNumber];
            tmpOption.SetOption(optionList);
        }

        private void AddValueInput(bool visible, string title, int minValue, int maxValue, int defaultValue, int increment)
        {
            AddValueInput(title,minValue,maxValue,defaultValue,increment);
            if(!visible)
                this.GetMenuElement(title).Hide();
        }

        public void AddValueInput(string title, int minValue, int maxValue, int defaultValue, int increment) {
            GameMenuValueInput gmv = new GameMenuValueInput(title, minValue, maxValue, defaultValue, increment);
            menuElements.Add(gmv);
        }

        public void AddImageScroller(string title, int numVisible) {
            GameMenuImageScroller gmi = new GameMenuImageScroller(title, numVisible);
            menuElements.Add(gmi);
        }

        /// <summary>
        /// Labels are drawn but never selected, because both navigation methods skip LABEL
        /// elements.
        /// </summary>
        public void AddLabel(string title, Color textColor) {
            GameMenuLabel gml = new GameMenuLabel(title, textColor);
            menuElements.Add(gml);
        }

        public void AddLabel(string title)
        {
            GameMenuLabel gml = new GameMenuLabel(title);
            menuElements.Add(gml);
        }

        /// <summary>
        /// Steps up one place, clamped at 0; if it lands on a hidden element or a label it keeps
        /// going up, and at index 0 it turns round and calls NextMenuElement instead. Example: with
        /// [Label, Button, Button] and index 1, the step lands on the label at 0, so
        /// NextMenuElement brings the selection back to 1.
        /// </summary>
        public void PreviousMenuElement()
        {
            selectedElementIndex--;
            if(selectedElementIndex < 0)
                selectedElementIndex = 0;

            if (GetActiveMenuElement().isVisible() == false || GetActiveMenuElement().GetElementType() == Enums_Engine.MenuElementType.LABEL) {
                if (selectedElementIndex == 0)
                    this.NextMenuElement();
                else
                    this.PreviousMenuElement();
            }
        }

        /// <summary>
        /// Mirror of PreviousMenuElement: steps down, clamps to the last index, skips hidden
        /// elements and labels, and bounces back up from the last element. Example: with [Button,
        /// Button, Label] and index 1, the step lands on the label at 2 and PreviousMenuElement
        /// returns the selection to 1.
        /// </summary>
        public void NextMenuElement()
        {
            selectedElementIndex++;
            if (selectedElementIndex >= menuElements.Count)
                selectedElementIndex = menuElements.Count-1;

            if (GetActiveMenuElement().isVisible() == false || GetActiveMenuElement().GetElementType() == Enums_Engine.MenuElementType.LABEL) {
                if (selectedElementIndex == menuElements.Count-1)
                    this.PreviousMenuElement();
                else
                    this.NextMenuElement();
            }
        }

        public string GetTitle() {
            return title;
        }

        /// <summary>
        /// Indexes the list directly, so the menu needs at least one element before this or either
        /// navigation method is called.
        /// </summary>
        public GameMenuElement GetActiveMenuElement()
        {
            return menuElements[selectedElementIndex];
        }

        public int GetActiveIndex() {
            return selectedElementIndex;
        }

        public int GetNumElements() {
            return menuElements.Count;
        }

        public GameMenuElement GetMenuElement(int index) {
            return menuElements[index];
        }

        /// <summary>
        /// Linear search by exact, case-sensitive title, where the first match wins; when nothing
        /// matches it returns a new NONE element that is not in the menu, so calls such as Hide on
        /// it change nothing that is drawn.
        /// </summary>
        public GameMenuElement GetMenuElement(string title) {
            foreach (GameMenuElement gme in menuElements) {
                if (gme.GetTitle() == title) {
                    return gme;
                }
            }
            return new GameMenuElement();
        }

        /// <summary>
        /// Same search starting at fromIndex, which lets a caller reach a later element that shares
        /// its title with an earlier one.
        /// </summary>
        public GameMenuElement GetMenuElement(string title, int fromIndex) {
            for (int i = fromIndex; i < menuElements.Count; i++) {
                if (menuElements[i].GetTitle() == title)
                {
                    return menuElements[i];
                }
            }
            return new GameMenuElement();
        }

        /// <summary>
        /// Affects only elements already added; elements added later keep the font they were
        /// created with.
        /// </summary>
        public void SetFont(SpriteFont font){
            for (int i = 0; i < menuElements.Count; i++) {
                menuElements[i].SetFont(font);
            }
        }

        /// <summary>
        /// drawPositionY is the running top edge of the next element: each visible element adds its
        /// title text height plus 20, and image elements add their own scaled heights before that.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            float drawPositionY = position.Y;
            int spacing = 0;
            
            // Ratios of the current window to a 1280 by 1024 layout, used only for image sizes and
            // image spacing. Example: a 1920 by 1080 window gives 1.5 and about 1.055.
            float camWidth = BravoRa.Stream.Statics_Stream.RenderSettings.GAME_WINDOW_WIDTH/1280.0f;
            float camHeight = BravoRa.Stream.Statics_Stream.RenderSettings.GAME_WINDOW_HEIGHT/1024.0f;

            if (drawMenuTitle)
            {
            // The title always uses ComicSans whatever SetFont was given, and its height moves the
            // element column down.
            spriteBatch.DrawString(
               Statics_Stream.Fonts.ComicSans,
               title,
               new Vector2(position.X, position.Y),
               Color.White);

            Vector2 titleStringSize = Statics_Stream.Fonts.ComicSans.MeasureString(title);
            drawPositionY += titleStringSize.Y;
            }

            for (int i = 0; i < menuElements.Count; i++)
            {
                if (menuElements[i].isVisible())
                {
                    spriteBatch.DrawString(
                        menuElements[i].GetFont(),
                        menuElements[i].GetTitle(),
                        new Vector2(position.X, drawPositionY),
                        menuElements[i].GetColor());

                    Vector2 optionStringSize = menuElements[i].GetFont().MeasureString(menuElements[i].GetTitle());
                    // Horizontal offset for the option text, slider or value: the measured title
                    // width plus a 10 pixel gap.
                    spacing = (int)optionStringSize.X + 10;

                    if (menuElements[i].GetElementType() == Enums_Engine.MenuElementType.OPTION)
                    {
                        GameMenuOption gmo = (GameMenuOption)menuElements[i];
                        spriteBatch.DrawString(
                            menuElements[i].GetFont(),
                            gmo.GetActiveOption(),
                            new Vector2(position.X + spacing, drawPositionY),
                            Color.White);
                    }

                    // The slider is a full-width Honeydew background with a DarkRed fill on top,
                    // scaled by the value ratio. Example: a ratio of 0.4 gives a fill 150 * 0.4 =
                    // 60 pixels wide.
                    if (menuElements[i].GetElementType() == Enums_Engine.MenuElementType.VALUE)
                    {
                        GameMenuValueInput gmvi = (GameMenuValueInput)menuElements[i];

                        //Background Slider
                        spriteBatch.Draw(
                            sliderBackground,
                            new Rectangle(
                                (int)position.X + spacing,
                                (int)drawPositionY,
                                SLIDER_WIDTH,
                                SLIDER_HEIGHT),
                            Color.Honeydew);

                        //Foreground Slider
                        spriteBatch.Draw(
                            sliderBackground,
                            new Rectangle(
                                (int)position.X + spacing,
                                (int)drawPositionY,
                                (int)(SLIDER_WIDTH * gmvi.GetValueRatio()),
                                SLIDER_HEIGHT),
                            Color.DarkRed);

                        // The number starts at the slider's midpoint rather than being centred on
                        // it, and sits 3 pixels above the title line.
                        spriteBatch.DrawString(
                            menuElements[i].GetFont(),
                            "" + gmvi.GetValue(),
                            new Vector2(position.X + spacing + (SLIDER_WIDTH / 2), drawPositionY-3),
                            Color.Black);
                    }

                    // The image starts at the menu's x and the element's own y, so it begins on
                    // the same line as the element's title; its size is the texture size times the
                    // element scale times the window ratios.
                    if (menuElements[i].GetElementType() == Enums_Engine.MenuElementType.IMAGE_DISPLAY)
                    {
                        GameMenuRandomImageDisplay gmid = (GameMenuRandomImageDisplay)menuElements[i];
                        Texture2D tmpTexture = gmid.GetCurrentTexture();

                        if (tmpTexture != null)
                        {
                            spriteBatch.Draw(
                                tmpTexture, 
                                new Rectangle(
                                    (int)position.X,
                                    (int)drawPositionY, 
                                    (int)(tmpTexture.Width * gmid.GetScaleX()*camWidth),
                                    (int)(tmpTexture.Height * gmid.GetScaleY()*camHeight)),
                                Color.White);
                            // The advance scales the texture height by camHeight only, not by the
                            // element's ScaleY, and adds a 50 pixel gap that is also scaled.
                            drawPositionY += (tmpTexture.Height + 50) * camHeight;
                        }
                    }

                    if (menuElements[i].GetElementType() == Enums_Engine.MenuElementType.IMAGE_SCROLL)
                    {
                        GameMenuImageScroller gmis = (GameMenuImageScroller)menuElements[i];
                        int numItems = gmis.GetNumItems();
                        int maximumVisible = gmis.GetMaxItemsVisible();
                        int activeIndex = gmis.GetActiveIndex();

                        //Add Padding to this guy
                        drawPositionY += 8f;

                        // Chooses which items to draw. With more items than maximumVisible, the
                        // window starts at the active item and covers up to maximumVisible items;
                        // otherwise it starts at 0. Example: 5 items, 3 visible and active item 3
                        // give j = 3 and 4, and at j = 5 the loop breaks.
                        for (int j = ((maximumVisible<numItems) ? activeIndex : 0); 
                            j < ((maximumVisible<numItems) ? activeIndex + maximumVisible : maximumVisible);
                            j++)
                        {
                            if (j >= numItems) {
                                break;
                            }

                            GameMenuImageScroller.ImageScrollItem item = gmis.GetItemAt(j);
                            float spriteX;
                            float spriteY;

                            // An x or y of -1 means the item has no fixed position and takes the
                            // menu column or the running y.
                            if (item.x == -1)
                                spriteX = position.X;
                            else
                                spriteX = item.x;

                            if (item.y == -1)
                                spriteY = drawPositionY;
                            else
                                spriteY = item.y;

                            // The active item is drawn with its on image and every other item with
                            // its off image; a null image is skipped.
                            if (gmis.GetActiveIndex() == j)
                            {
                                if (item.onImage != null)
                                {
                                    spriteBatch.Draw(item.onImage,
                                        new Rectangle(
                                            (int)spriteX,
                                            (int)spriteY,
                                            (int)(item.onImage.Width * gmis.GetScaleX()*camWidth),
                                            (int)(item.onImage.Height * gmis.GetScaleY()*camHeight)),
                                        Color.White);
                                }
                            }
                            else
                            {
                                if (item.offImage != null)
                                {
                                    spriteBatch.Draw(
                                        item.offImage,
                                        new Rectangle(
                                            (int)spriteX,
                                            (int)spriteY,
                                            (int)(item.offImage.Width* gmis.GetScaleX()*camWidth),
                                            (int)(item.offImage.Height * gmis.GetScaleY()*camHeight)),
                                        Color.White);
                                }
                            }

                            // Each item moves the column down by its off image height plus 50,
                            // scaled by camHeight, even when the item shows its on image or has a
                            // fixed y; with no off image only the gap is added.
                            int tmpHeight = 0;
                            if (item.offImage != null) {
                                tmpHeight = item.offImage.Height;
                            }
                            drawPositionY += (tmpHeight + 50) * camHeight;
                        }
                    }
                    // Final advance for every visible element: its title text height plus 20
                    // pixels, added after any image heights.
                    drawPositionY += optionStringSize.Y + 20f;
                }
            }
        }
    }
}
