using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using BravoRa.Engine.Globals;
using BravoRa.Engine.ObjectLib;
using BravoRa.Stream;

namespace BravoRa.Engine.Menus
{
    /// <summary>
    /// A full-window screen shown in one engine state: a background drawn with an alpha and a
    /// menu. The menu actions move through the menu and change its options; Start moves on to
    /// the next state, the order of Enums_Engine.EngineState (credit, title, instruction pages,
    /// instruction screen, loading screen).
    /// </summary>
    public class GameScreen
    {
        private Enums_Engine.EngineState engineState;
        protected GameMenu menu;
        protected Texture2D backgroundTexture;
        protected float alpha = 1.0f;

        public GameScreen(Enums_Engine.EngineState GameEngineState)
        {
            engineState = GameEngineState;
        }

        public Enums_Engine.EngineState GetEngineState()
        {
            return engineState;
        }

        public void SetBackground(Texture2D texture)
        {
            backgroundTexture = texture;
        }

        public void SetBackground(Texture2D texture, float alpha)
        {
            backgroundTexture = texture;
            this.alpha = alpha;
        }

        public void SetAlpha(float alpha)
        {
            this.alpha = alpha;
        }

        /// <summary>
        /// The menu the arrow keys act on.
        /// </summary>
        protected virtual GameMenu ActiveMenu
        {
            get { return menu; }
        }

        public virtual void Update(ObjectLibrary objectLibrary)
        {
        }

        /// <summary>
        /// The background is stretched over the game window.
        /// </summary>
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            if (backgroundTexture != null)
            {
                spriteBatch.Draw(backgroundTexture,
                    new Rectangle(0, 0, Statics_Stream.RenderSettings.GAME_WINDOW_WIDTH, Statics_Stream.RenderSettings.GAME_WINDOW_HEIGHT),
                    new Color(1.0f, 1.0f, 1.0f, alpha));
            }
            menu.Draw(spriteBatch);
        }

        public virtual void MenuStart(ObjectLibrary objectLibrary)
        {
            Audio.Audio.MenuStart();
            Statics_Engine.SystemSettings.gameState = engineState + 1;
        }

        public virtual void MenuBack()
        {
        }

        public virtual void MenuUp()
        {
            if (HasSelectableElement())
            {
                Audio.Audio.MenuUp();
                ActiveMenu.PreviousMenuElement();
            }
        }

        public virtual void MenuDown()
        {
            if (HasSelectableElement())
            {
                Audio.Audio.MenuDown();
                ActiveMenu.NextMenuElement();
            }
        }

        public virtual void MenuLeft()
        {
            if (HasSelectableElement())
            {
                Audio.Audio.MenuLeft();
                GameMenuElement element = ActiveMenu.GetActiveMenuElement();
                if (element.GetElementType() == Enums_Engine.MenuElementType.OPTION)
                {
                    ((GameMenuOption)element).PreviousOption();
                }
                else if (element.GetElementType() == Enums_Engine.MenuElementType.VALUE)
                {
                    ((GameMenuValueInput)element).Decrement();
                }
            }
        }

        public virtual void MenuRight()
        {
            if (HasSelectableElement())
            {
                Audio.Audio.MenuRight();
                GameMenuElement element = ActiveMenu.GetActiveMenuElement();
                if (element.GetElementType() == Enums_Engine.MenuElementType.OPTION)
                {
                    ((GameMenuOption)element).NextOption();
                }
                else if (element.GetElementType() == Enums_Engine.MenuElementType.VALUE)
                {
                    ((GameMenuValueInput)element).Increment();
                }
            }
        }

        /// <summary>
        /// GameMenu's selection recurses past labels and hidden elements, so a menu without a
        /// visible element other than labels is not moved through.
        /// </summary>
        private bool HasSelectableElement()
        {
            for (int i = 0; i < ActiveMenu.GetNumElements(); i++)
            {
                GameMenuElement element = ActiveMenu.GetMenuElement(i);
                if (element.isVisible() && element.GetElementType() != Enums_Engine.MenuElementType.LABEL)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
