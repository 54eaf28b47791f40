/*
 * Builds an on-screen overlay of images and text labels from an XML layout, then offers indexed
 * updates, a timed dialogue box, viewport rescaling and drawing. Each constructor loads the layout
 * and only then looks up the dialogue elements, because that lookup searches and indexes the
 * loaded lists. Loading parses one XML element at a time into shared scratch fields, which the
 * placement helpers read and overwrite before the element is added to its list. Callers keep the
 * index returned by each Add method to update that element later. Update has to be called
 * regularly so the dialogue box hides once its time runs out.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using System.Xml;

namespace BravoRa.Engine.UserInterface
{
    /// <summary>
    /// This class was created to read current player information from a supplied XML file, 
    /// then place it on a surface.
    /// Offsets are supplied the XML file as well.
    /// </summary>
    public class HeadsUpDisplay
    {
        //Position of the element on the screen.
        private Vector2 displayLocation = new Vector2();

        //Margin between the bottom and the screen.
        private const int MARGIN_GUTTER = 15;
        

        //The length of scrolling screens.
        private const int SCROLL = 20;

        //Build out the HUD.
        private string nameID, texturePath;
        /// <summary>
        /// Scratch fields, overwritten for each XML element during loading. The placement helpers
        /// read these fields instead of taking parameters, so an element's attributes must all be
        /// read before its helpers run.
        /// </summary>
        private bool toDraw;
        private int playerIndex = 0;
        private string imageReference, imageAttribute;
        private Texture2D textureImage;
        private Color newColor;
        /// <summary>
        /// Two-letter placement code: U, M or B picks top, middle or bottom, then L, C or R picks
        /// left, center or right. The string "null" keeps posX/posY as read.
        /// </summary>
        private string quadrant; 
        /// <summary>
        /// Added to the referenced image's size when an image is placed relative to another image;
        /// not used for "self".
        /// </summary>
        private int modifier;

        //Text properties
        private string operation;
        private string textToScreen;
        /// <summary>
        /// Applied to a referenced image's position using the operation in the field above.
        /// </summary>
        private Vector2 offset;

        //Dialog Control.
        public List<TextDisplay> textDisplays
        {
            get { return _textDisplays; }
            set { _textDisplays = value; }
        }
        public List<ImageDisplay> imageDisplays
        {
            get { return _imageDisplays; }
            set { _imageDisplays = value; }
        }
        public List<ImageSpinner_old> imageSpinners
        {
            get { return _imageSpinners; }
            set { _imageSpinners = value; }
        }


        /// <summary>
        /// Milliseconds the dialogue stays up. It is 0 while idle, which together with a reset
        /// stopwatch makes UpdateDialogue hide the dialogue on every call.
        /// </summary>
        private int displayLength = 0;

        /// <summary>
        /// Positions of the dialogue elements in the lists; each stays 0 when no element has the
        /// expected name.
        /// </summary>
        int dialogueBoxIndex;
        int speakerTextIndex;
        int dialogueTextIndex;

        List<TextDisplay> _textDisplays = new List<TextDisplay>();
        public List<ImageDisplay> _imageDisplays = new List<ImageDisplay>();
        private List<ImageSpinner_old> _imageSpinners = new List<ImageSpinner_old>();

        //Viewport size could be used to resize games if the dimension change is known.
        Vector2 ViewportSize = new Vector2(1280, 1024);

        public HeadsUpDisplay()
        {
            playerIndex = 0;
            // Loading must come first: InitializeDialogControl searches the lists this call fills
            // and indexes into the image list.
            CreateHUD();
            InitializeDialogControl();
        }

        public HeadsUpDisplay(int index)
        {
            playerIndex = index;
            CreateHUD();
            InitializeDialogControl();
        }

        /// <summary>
        /// Removed the dialog markers when the time limit has expired.
        /// </summary>
        public void Update()
        {
            UpdateDialogue();
        }

        /// <summary>
        /// Create the Heads Up Display
        /// </summary>
        public void CreateHUD()
        {
            try
            {

                // The layout is read from _xml\HUD.xml under the process's current working
                // directory, so the working directory decides which file loads.
                string path = System.IO.Directory.GetCurrentDirectory();
                path = path + "\\_xml\\HUD.xml";

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(path);

                // Only a top-level node named HUDSettings is searched, and only its direct
                // children named ImageDisplay or TextDisplay are loaded; any other node is
                // ignored.
                XmlNodeList xnList = xmlDoc.ChildNodes;

                foreach (XmlNode xn in xnList)
                {
                    if (xn.Name == "HUDSettings")
                    {

                        XmlNodeList subNode = xn.ChildNodes;
                        // Children load in document order, so an image must come before any
                        // element that refers to it by name.
                        foreach (XmlNode xnSub in subNode)
                        {
                            if (xnSub.Name == "ImageDisplay")
                            {
                                LoadImageDisplays(xnSub);
                            }

                            if (xnSub.Name == "TextDisplay")
                            {
                                LoadTextDisplays(xnSub);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A missing attribute, a number that fails to parse or a texture that fails to
                // load ends up here; the exception is thrown on, so construction fails.
                System.Diagnostics.Debug.WriteLine("Error reading xml");
                throw e;
            }
            
            //Set viewport size.
            ViewportSize = new Vector2(Stream.Statics_Stream.RenderSettings.cameraList[0].viewport.Width, Stream.Statics_Stream.RenderSettings.cameraList[0].viewport.Height);
        }

        /// <summary>
        /// Placement is layered: posX/posY first, then a quadrant code replaces it, then an image
        /// reference adjusts or replaces it again. Every attribute read here must be present, even
        /// when its value is "null".
        /// </summary>
        private void LoadImageDisplays(XmlNode node)
        {
            nameID = node.Attributes["nameID"].Value;
            texturePath = node.Attributes["texturePath"].Value;
            // Loaded before placement because quadrant and "self" placement use the texture's
            // size.
            textureImage = Globals.Statics_Engine.SystemSettings.content.Load<Texture2D>(texturePath);
            displayLocation = new Vector2(
                int.Parse(node.Attributes["posX"].Value),
                int.Parse(node.Attributes["posY"].Value));
            // Each channel must parse as 0 to 255, or byte.Parse throws.
            newColor = new Color(
                byte.Parse(node.Attributes["colorR"].Value),
                byte.Parse(node.Attributes["colorG"].Value),
                byte.Parse(node.Attributes["colorB"].Value),
                byte.Parse(node.Attributes["colorA"].Value));
            toDraw = bool.Parse(node.Attributes["toDraw"].Value);
            quadrant = node.Attributes["quadrant"].Value;

            if (quadrant != "null")
                QuadrantLocationsTranslationImage();

            imageReference = node.Attributes["imageReference"].Value;
            imageAttribute = node.Attributes["imageAttribute"].Value;
            modifier = int.Parse(node.Attributes["modifier"].Value);
            if (imageReference != "null")
                AdjustLocationBasedOnReferenceImage();

            // The stored width and height are the texture's own size.
            AddImageDisplay(textureImage, nameID,
                displayLocation, textureImage.Width, textureImage.Height,
                newColor, toDraw);
        }

        /// <summary>
        /// Unlike images, the reference step uses offset and operation, and it adds the label once
        /// for each image with a matching name. No match adds no label, and duplicate image names
        /// add duplicate labels.
        /// </summary>
        private void LoadTextDisplays(XmlNode node)
        {
            nameID = node.Attributes["nameID"].Value;
            textToScreen = node.Attributes["text"].Value;
            displayLocation = new Vector2(
                int.Parse(node.Attributes["posX"].Value),
                int.Parse(node.Attributes["posY"].Value));
            newColor = new Color(
                byte.Parse(node.Attributes["colorR"].Value),
                byte.Parse(node.Attributes["colorG"].Value),
                byte.Parse(node.Attributes["colorB"].Value),
                byte.Parse(node.Attributes["colorA"].Value));
            toDraw = bool.Parse(node.Attributes["toDraw"].Value);

            imageReference = node.Attributes["imageReference"].Value;
            operation = node.Attributes["operation"].Value;
            offset = new Vector2(int.Parse(node.Attributes["offsetX"].Value),
                                int.Parse(node.Attributes["offsetY"].Value));
            quadrant = node.Attributes["quadrant"].Value;

            // Quadrant placement runs first, so a reference with operation "null" keeps the
            // quadrant result.
            if (quadrant != "null")
                QuadrantLocationsTranslationText();

            if (imageReference != "null")
            {
                for (int i = 0; i < imageDisplays.Count; i++)
                {
                    if (imageDisplays[i].name == imageReference)
                    {
                        LocationBasedOnReference(i);
                        AddTextDisplay(nameID, textToScreen,
                            displayLocation, newColor, toDraw);
                    }
                }
            }
            else
            {
                AddTextDisplay(nameID, textToScreen,
                    displayLocation, newColor, toDraw);
            }
        }
        
        /// <summary>
        /// Quadrant locations adjust the HUD based on the quadrant image.
        /// </summary>
        private void QuadrantLocationsTranslationImage()
        {
            // Set the values here based on the settings in the xml file.
            if (quadrant == "UL")
            {
                // Example for a 1280x1024 viewport and a 200x100 texture: UL gives (15, 15), MC
                // gives ((1280-200)/2, (1024-100)/2) = (540, 462), and BR gives (1280-200-15,
                // 1024-100-15) = (1065, 909).
                displayLocation = new Vector2(MARGIN_GUTTER, MARGIN_GUTTER);
            }
            else if (quadrant == "ML")
            {
                displayLocation.X = MARGIN_GUTTER;
                // Both sizes are integers, so halving truncates: a viewport 1023 high with a
                // texture 100 high gives Y = 923/2 = 461.
                displayLocation.Y = (Stream.Statics_Stream.RenderSettings.cameraList[0].viewport.Height - textureImage.Height) / 2;
            }
            else if (quadrant == "BL")
            {
                displayLocation.X = MARGIN_GUTTER;
                displayLocation.Y = Stream.Statics_Stream.RenderSettings.cameraList[0].viewport.Height - textureImage.Height - MARGIN_GUTTER;
            }
            else if (quadrant == "UC")
            {
                displayLocation.Y = MARGIN_GUTTER;
                displayLocation.X = (Stream.Statics_Stream.RenderSettings.cameraList[0].viewport.Width - textureImage.Width) / 2;
            }
            else if (quadrant == "MC")
            {
                displayLocation.X = (Stream.Statics_Stream.RenderSettings.cameraList[0].viewport.Width - textureImage.Width) / 2;
                displayLocation.Y = (Stream.Statics_Stream.RenderSettings.cameraList[0].viewport.Height - textureImage.Height) / 2;
            }
            else if (quadrant == "BC")
            {
                displayLocation.X = (Stream.Statics_Stream.RenderSettings.cameraList[0].viewport.Width - textureImage.Width) / 2;
                displayLocation.Y = Stream.Statics_Stream.RenderSettings.cameraList[0].viewport.Height - textureImage.Height - MARGIN_GUTTER;
            }
            else if (quadrant == "UR")
            {
                displayLocation.Y = MARGIN_GUTTER;
                displayLocation.X = Stream.Statics_Stream.RenderSettings.cameraList[0].viewport.Width - textureImage.Width - MARGIN_GUTTER;
            }
            else if (quadrant == "MR")
            {
                displayLocation.X = Stream.Statics_Stream.RenderSettings.cameraList[0].viewport.Width - textureImage.Width - MARGIN_GUTTER;
                displayLocation.Y = (Stream.Statics_Stream.RenderSettings.cameraList[0].viewport.Height - textureImage.Height) / 2;
            }
            else if (quadrant == "BR")
            {
                // A code other than these nine leaves the position unchanged.
                displayLocation.X = Stream.Statics_Stream.RenderSettings.cameraList[0].viewport.Width - textureImage.Width - MARGIN_GUTTER;
                displayLocation.Y = Stream.Statics_Stream.RenderSettings.cameraList[0].viewport.Height - textureImage.Height - MARGIN_GUTTER;
            }
        }

        /// <summary>
        /// With reference "self", the image moves by its own size: "height" lifts it by its height
        /// plus 10, "width" shifts it left by half its width, and "both" moves it by half in each
        /// direction. Otherwise the named image's width and height, not its position, set X and Y.
        /// </summary>
        private void AdjustLocationBasedOnReferenceImage()
        {
            if (imageReference == "self")
            {
                if (imageAttribute == "height")
                    displayLocation.Y -= (textureImage.Height + 10);
                else if (imageAttribute == "width")
                    displayLocation.X -= textureImage.Width / 2;
                else if (imageAttribute == "both")
                {
                    displayLocation.Y -= textureImage.Height / 2;
                    displayLocation.X -= textureImage.Width / 2;
                }
            }
            else
            {
                for (int i = 0; i < imageDisplays.Count; i++)
                {
                    // When several images share the name, the last one wins; with no match, or an
                    // attribute other than width, height or both, the position is unchanged.
                    if (imageDisplays[i].name == imageReference)
                    {
                        if (imageAttribute != null)
                        {
                            if (imageAttribute == "width")
                                displayLocation.X = MARGIN_GUTTER + modifier + imageDisplays[i].width;
                            else if (imageAttribute == "height")
                                displayLocation.Y = imageDisplays[i].height + modifier;
                            else if (imageAttribute == "both")
                            {
                                // Example: a referenced image 200 wide and 64 high with modifier 5
                                // gives X = 15 + 5 + 200 = 220 and Y = 64 + 5 = 69.
                                displayLocation.X = MARGIN_GUTTER + modifier + imageDisplays[i].width;
                                displayLocation.Y = imageDisplays[i].height + modifier;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Same nine codes as for images, but sized by the Arial measurement of the label text;
        /// MeasureString returns floats, so halving here is not truncated.
        /// </summary>
        private void QuadrantLocationsTranslationText()
        {
            // Set the values here based on the settings in the xml file.
            if (quadrant == "UL")
            {
                displayLocation = new Vector2(MARGIN_GUTTER, MARGIN_GUTTER);
            }
            else if (quadrant == "ML")
            {
                displayLocation.X = MARGIN_GUTTER;
                // Example: text measuring 20 high in a 1024-high viewport gives Y = (1024 - 20) /
                // 2 = 502.
                displayLocation.Y = (Stream.Statics_Stream.RenderSettings.cameraList[0].viewport.Height - Stream.Statics_Stream.Fonts.Arial.MeasureString(textToScreen).Y) / 2;
            }
            else if (quadrant == "BL")
            {
                displayLocation.X = MARGIN_GUTTER;
                displayLocation.Y = Stream.Statics_Stream.RenderSettings.cameraList[0].viewport.Height - Stream.Statics_Stream.Fonts.Arial.MeasureString(textToScreen).Y - MARGIN_GUTTER;
            }
            else if (quadrant == "UC")
            {
                displayLocation.Y = MARGIN_GUTTER;
                displayLocation.X = (Stream.Statics_Stream.RenderSettings.cameraList[0].viewport.Width - Stream.Statics_Stream.Fonts.Arial.MeasureString(textToScreen).X) / 2;
            }
            else if (quadrant == "MC")
            {
                displayLocation.X = (Stream.Statics_Stream.RenderSettings.cameraList[0].viewport.Width - Stream.Statics_Stream.Fonts.Arial.MeasureString(textToScreen).X) / 2;
                displayLocation.Y = (Stream.Statics_Stream.RenderSettings.cameraList[0].viewport.Height - Stream.Statics_Stream.Fonts.Arial.MeasureString(textToScreen).Y) / 2;
            }
            else if (quadrant == "BC")
            {
                displayLocation.X = (Stream.Statics_Stream.RenderSettings.cameraList[0].viewport.Width - Stream.Statics_Stream.Fonts.Arial.MeasureString(textToScreen).X) / 2;
                displayLocation.Y = Stream.Statics_Stream.RenderSettings.cameraList[0].viewport.Height - Stream.Statics_Stream.Fonts.Arial.MeasureString(textToScreen).Y - MARGIN_GUTTER;
            }
            else if (quadrant == "UR")
            {
                displayLocation.Y = MARGIN_GUTTER;
                displayLocation.X = Stream.Statics_Stream.RenderSettings.cameraList[0].viewport.Width - Stream.Statics_Stream.Fonts.Arial.MeasureString(textToScreen).X - MARGIN_GUTTER;
            }
            else if (quadrant == "MR")
            {
                displayLocation.X = Stream.Statics_Stream.RenderSettings.cameraList[0].viewport.Width - Stream.Statics_Stream.Fonts.Arial.MeasureString(textToScreen).X - MARGIN_GUTTER;
                displayLocation.Y = (Stream.Statics_Stream.RenderSettings.cameraList[0].viewport.Height - Stream.Statics_Stream.Fonts.Arial.MeasureString(textToScreen).Y) / 2;
            }
            else if (quadrant == "BR")
            {
                displayLocation.X = Stream.Statics_Stream.RenderSettings.cameraList[0].viewport.Width - Stream.Statics_Stream.Fonts.Arial.MeasureString(textToScreen).X - MARGIN_GUTTER;
                displayLocation.Y = Stream.Statics_Stream.RenderSettings.cameraList[0].viewport.Height - Stream.Statics_Stream.Fonts.Arial.MeasureString(textToScreen).Y - MARGIN_GUTTER;
            }
        }
        
        /// <summary>
        /// Works component-wise on the referenced image's position. With position (100, 50) and
        /// offset (10, 20), add gives (110, 70), subtract (90, 30), multiply (1000, 1000) and
        /// divide (10, 2.5). A zero offset component under divide gives a non-finite coordinate,
        /// and "null" or any other operation keeps the earlier position.
        /// </summary>
        private void LocationBasedOnReference(int index)
        {
            if (operation != "null")
            {
                if (operation == "add")
                    displayLocation = imageDisplays[index].position + offset;
                else if (operation == "subtract")
                    displayLocation = imageDisplays[index].position - offset;
                else if (operation == "multiply")
                    displayLocation = imageDisplays[index].position * offset;
                else if (operation == "divide")
                    displayLocation = imageDisplays[index].position / offset;
            }
        }
        
        /// <summary>
        /// Can be called again. Each search keeps the last matching index and leaves the old value
        /// when nothing matches. The final stopwatch reset throws when no image has been loaded.
        /// </summary>
        public void InitializeDialogControl()
        {
            //Find the indexes of the dialogue texture.
            //These must be named dialogueBox, speakerText, and dialogueText in the HUD.xml file.
            for (int i = 0; i < imageDisplays.Count; i++)
            {
                //make sure to name the dialog box this in HUD.xml
                if (imageDisplays[i].name == "dialogueBox")
                    dialogueBoxIndex = i;
            }
            for (int i = 0; i < textDisplays.Count; i++)
            {
                if (textDisplays[i].name == "speakerText")
                    speakerTextIndex = i;
                if (textDisplays[i].name == "dialogueText")
                    dialogueTextIndex = i;
            }

            //and now stopwatch, just in case
            imageDisplays[dialogueBoxIndex].stopWatch.Reset();
        }

        /// <summary>
        /// Populates the dialogue box
        /// </summary>
        /// <param name="backgroundImage"></param>
        /// <param name="speaker"></param>
        /// <param name="message"></param>
        public void ShowDialog(Texture2D backgroundImage, string speaker, string message)
        {
            //image location
            imageDisplays[dialogueBoxIndex].visible = true;

            //speaker location
            textDisplays[speakerTextIndex].text = speaker;
            // Only text and visibility change here; positions stay as loaded.
            textDisplays[speakerTextIndex].visible = true;

            //dialog location
            textDisplays[dialogueTextIndex].text = message;
            textDisplays[dialogueTextIndex].visible = true;
        }

        /// <summary>
        /// RemoveDialog() -- Clears dialog from the screen.
        /// </summary>
        public void RemoveDialog()
        {
            //image location
            imageDisplays[dialogueBoxIndex].visible = false;

            //speaker location
            textDisplays[speakerTextIndex].text = "ERROR";
            textDisplays[speakerTextIndex].visible = false;
            // Colors are reset to white, so a color set through UpdateTextVis lasts only until the
            // dialogue is cleared.
            textDisplays[speakerTextIndex].color = Color.White;

            //dialog location
            textDisplays[dialogueTextIndex].text = "YOU SHOULDN'T EVER SEE THIS";
            textDisplays[dialogueTextIndex].visible = false;
            textDisplays[dialogueTextIndex].color = Color.White;
        }

        /// <summary>
        /// DisplayDialog
        /// This is the only method that the dialog box needs
        /// (works with DialogueControl class package)
        /// </summary>
        /// <param name="speaker">Name of the speaker</param>
        /// <param name="backgroundImage">BackgroundImage to use</param>
        /// <param name="message">What the player will see</param>
        /// <param name="limitMilli">How long until the dialog disappears (in ms)</param>
        public void DisplayDialog(Texture2D backgroundImage, 
            string speaker, string message, int limitMilli)
        {
            displayLength = limitMilli;

            // The stopwatch belongs to the dialogue box image. After a Reset, either branch leaves
            // it running from zero, so a second message restarts the full time rather than adding
            // to the first.
            if (imageDisplays[dialogueBoxIndex].stopWatch.IsRunning == false)
            {
                displayLength = limitMilli;
                imageDisplays[dialogueBoxIndex].stopWatch.Start();                
            }
            else
            {
                displayLength = limitMilli;
                imageDisplays[dialogueBoxIndex].stopWatch.Reset();
                imageDisplays[dialogueBoxIndex].stopWatch.Start();
            }

            ShowDialog(backgroundImage, speaker, message);
        }

        /// <summary>
        /// UpadateDialogue -- Updated method to remove dialog from the game when the clock expires
        /// </summary>
        public void UpdateDialogue()
        {
            // Example: DisplayDialog with 3000 hides the dialogue on the first Update at or after
            // 3000 ms. While idle, the stopwatch reads 0 and displayLength is 0, so the test holds
            // on every call; a dialogue shown through ShowDialog alone disappears on the next
            // Update.
            if (imageDisplays[dialogueBoxIndex].stopWatch.ElapsedMilliseconds >= displayLength)
            {                
                RemoveDialog();
                imageDisplays[dialogueBoxIndex].stopWatch.Reset();
                displayLength = 0;
            }
        }

        /// <summary>
        /// AddTextDisplay
        /// Adds a basic text label to the screen.
        /// </summary>
        /// <param name="nameID">A name of your choosing.</param>
        /// <param name="text">The actual text</param>
        /// <param name="position">Where on the screen you want the label</param>
        /// <param name="color">The color of the text</param>
        public int AddTextDisplay(string nameID, string text, Vector2 position, Color color, bool draw)
        {
            TextDisplay textDisplay = new TextDisplay();
            textDisplay.name = nameID;
            textDisplay.text = text;
            // Width and height are measured once here with the Arial font; UpdateText and
            // UpdateTextVis change the text without measuring it again.
            Vector2 size = Stream.Statics_Stream.Fonts.Arial.MeasureString(text);
            textDisplay.width = (int)size.X;
            textDisplay.height = (int)size.Y;
            textDisplay.position = position;
            textDisplay.color = color;
            textDisplay.visible = draw;
            textDisplays.Add(textDisplay);
            // The returned index is the handle for UpdateText and UpdateTextVis. It stays valid
            // because no code here removes entries.
            return textDisplays.Count - 1;
        }

        /// <summary>
        /// AddImage
        /// Adds a simple textured from the UI menu
        /// </summary>
        /// <param name="image">Image of a Texture2D type</param>
        /// <param name="name">Name to reference this later</param>
        /// <param name="position">Position on the screen</param>
        /// <param name="width">Width of the element</param>
        /// <param name="height">Height of the element</param>
        /// <param name="color">Overlay Color for the image</param>
        /// <param name="draw">To draw or not to draw</param>
        public int AddImageDisplay(Texture2D image, string name,
            Vector2 position, int width, int height,
            Color color, bool draw)
        {
            ImageDisplay imageDisplay = new ImageDisplay();
            imageDisplay.image = image;
            imageDisplay.name = name;
            imageDisplay.width = width;
            imageDisplay.height = height;
            imageDisplay.position = position;
            imageDisplay.color = color;
            imageDisplay.visible = draw;
            // Rotation is used only when drawing the image named "boop".
            imageDisplay.rotation = 0f;
            _imageDisplays.Add(imageDisplay);
            // Returns the new element's index, like AddTextDisplay.
            return _imageDisplays.Count - 1;
        }

        public int AddImageSpinner(ImageSpinner_old imageSpinner)
        {
            imageSpinners.Add(imageSpinner);
            return imageSpinners.Count - 1;
        }

        public void SpinnerSet(int index, int activeIndex)
        {
            imageSpinners[index].activeIndex = activeIndex;
        }

        public void UpdateText(int index, string text)
        {
            textDisplays[index].text = text;
        }

        public void UpdateTextVis(int index, string text, bool visible, Color color)
        {
            textDisplays[index].text = text;
            textDisplays[index].visible = visible;
            textDisplays[index].color = color;
        }

        public void UpdateImageDraw(int index, bool visible)
        {
            _imageDisplays[index].visible = visible;
        }

        public void UpdateImagePosition(int index, Vector2 position)
        {
            _imageDisplays[index].position = position;
        }

        /// <summary>
        /// The drawn size follows the new scales at once.
        /// </summary>
        public void UpdateImageScale(int index, float xScale, float yScale)
        {
            _imageDisplays[index].xScale = xScale;
            _imageDisplays[index].yScale = yScale;
            _imageDisplays[index].Source = _imageDisplays[index].Source;
        }

        public void UpdateImageHeight(int index, int height)
        {
            _imageDisplays[index].height = height;
            // Draw sizes the destination rectangle from Size, so setting height alone would not
            // change the drawn height.
            _imageDisplays[index].Size.Height = height;
        }
        /// <summary>
        /// Scales the positions, not the sizes, of every text, image and spinner by the new size
        /// divided by the last size. Example: going from 1280x1024 to 640x512 gives a ratio of
        /// (0.5, 0.5), moving (100, 200) to (50, 100). Storing the new size makes each later call
        /// relative to it, and an unchanged size does nothing.
        /// </summary>
        public void Resize(Vector2 currentViewportSize)
        {
            if (currentViewportSize != ViewportSize)
            {
                Vector2 ratio = currentViewportSize / ViewportSize;


                for (int i = 0; i < textDisplays.Count; i++)
                {
                    textDisplays[i].position *= ratio;
                }
                for (int i = 0; i < _imageDisplays.Count; i++)
                {
                    _imageDisplays[i].position *= ratio;
                }
                for (int i = 0; i < imageSpinners.Count; i++)
                {
                    imageSpinners[i].position *= ratio;
                }
                ViewportSize = currentViewportSize;
            }


        }

        public void Draw(SpriteBatch spriteBatch)
        {
            Draw(spriteBatch, 0, 0);
        }
        /// <summary>
        /// xoffset and yoffset shift images only; text is drawn at its stored position.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, int xoffset, int yoffset)
        {
            {
                foreach (var imageDisplay in _imageDisplays)
                {
                    if (imageDisplay.visible == true)
                    {
                        // The image named "boop" is drawn with its rotation, about the center of
                        // its size, at layer depth 1. Other images use the plain rectangle
                        // overload.
                        if (imageDisplay.name == "boop")
                        {
                            spriteBatch.Draw(imageDisplay.image,
                                new Rectangle((int)imageDisplay.position.X + xoffset,
                                    (int)imageDisplay.position.Y + yoffset,
                                    imageDisplay.Size.Width, imageDisplay.Size.Height),
                                    imageDisplay.Source, imageDisplay.color,
                                    imageDisplay.rotation,
                                    new Vector2(
                                        imageDisplay.Size.Width / 2, imageDisplay.Size.Height / 2),
                                        SpriteEffects.None, 1);
                        }
                        else
                        {
                            spriteBatch.Draw(imageDisplay.image,
                                new Rectangle((int)imageDisplay.position.X + xoffset,
                                    (int)imageDisplay.position.Y + yoffset,
                                    imageDisplay.Size.Width, imageDisplay.Size.Height),
                                    imageDisplay.Source, imageDisplay.color);
                        }
                    }
                }
            }

            foreach (var imageSpinner in imageSpinners)
            {
                if (imageSpinner.visible == true)
                {
                }
            }
            
            // TEXT COMPONENT
            foreach (var textDisplay in textDisplays)
            {
                if (textDisplay.visible == true)
                {
                    // Labels are drawn with the same Arial font that AddTextDisplay and the text
                    // placement used to measure them.
                    spriteBatch.DrawString(Stream.Statics_Stream.Fonts.Arial, textDisplay.text, textDisplay.position, textDisplay.color);
                }
            }
        }
        
    }//end class HeadsUpDisplay
}//end namespace BravoRa.Engine.UserInterface
