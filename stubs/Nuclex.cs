// Stand-in for Nuclex's XNA-in-Windows-Forms host (Nuclex.GameControl, Nuclex.GraphicsDeviceManager).
// Not the real library: a UserControl that runs the game loop on a Windows Forms timer (about 60 times a
// second) with the stand-in graphics device, which draws nothing. It feeds its key and mouse events to
// the Keyboard and Mouse stand-ins.
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XKeyboard = Microsoft.Xna.Framework.Input.Keyboard;
using XMouse = Microsoft.Xna.Framework.Input.Mouse;
using XMouseState = Microsoft.Xna.Framework.Input.MouseState;
using XButtonState = Microsoft.Xna.Framework.Input.ButtonState;

namespace Nuclex
{
    /// <summary>Owns the (stand-in) graphics device; its back buffer follows the host control's size.</summary>
    public class GraphicsDeviceManager : IGraphicsDeviceService, IDisposable
    {
        public GraphicsDeviceManager() : this(800, 600) { }
        public GraphicsDeviceManager(int backBufferWidth, int backBufferHeight)
        {
            PreferredBackBufferWidth = backBufferWidth; PreferredBackBufferHeight = backBufferHeight;
            GraphicsDevice = new GraphicsDevice(new PresentationParameters { BackBufferWidth = backBufferWidth, BackBufferHeight = backBufferHeight });
        }
        public GraphicsDevice GraphicsDevice { get; }
        public int PreferredBackBufferWidth { get; set; }
        public int PreferredBackBufferHeight { get; set; }
        /// <summary>
        /// Only stored: ApplyChanges passes on just the back buffer size, whereas XNA's
        /// GraphicsDeviceManager also sets the device's presentation interval from this flag when
        /// changes are applied.
        /// </summary>
        public bool SynchronizeWithVerticalRetrace { get; set; } = true;
        /// <summary>Resets the device with the preferred back buffer size.</summary>
        public void ApplyChanges()
        {
            PresentationParameters pp = GraphicsDevice.PresentationParameters;
            pp.BackBufferWidth = PreferredBackBufferWidth; pp.BackBufferHeight = PreferredBackBufferHeight;
            GraphicsDevice.Reset(pp);
        }
        public void Dispose() { GraphicsDevice.Dispose(); }
    }

    /// <summary>A control that hosts a game: Initialize once its handle exists, then Update and Draw each tick.</summary>
    public class GameControl : UserControl
    {
        protected GraphicsDeviceManager graphics;
        readonly Timer timer = new Timer { Interval = 16 };
        readonly Stopwatch clock = new Stopwatch();
        TimeSpan lastReal, totalGame;
        bool initialized, exited;
        Form hostForm;

        public GameControl()
        {
            graphics = new GraphicsDeviceManager(Math.Max(1, ClientSize.Width), Math.Max(1, ClientSize.Height));
            Services = new GameServiceContainer();
            Services.AddService(typeof(IGraphicsDeviceService), graphics);
            timer.Tick += delegate { RunOneFrame(); };
        }

        public GameServiceContainer Services { get; }
        public bool IsFixedTimeStep { get; set; } = true;
        public TimeSpan TargetElapsedTime { get; set; } = TimeSpan.FromTicks(166667);
        /// <summary>
        /// Only stored: nothing here reads it, so the cursor over the control stays as Windows
        /// Forms shows it, whereas XNA's Game shows or hides the cursor over its window by this
        /// flag.
        /// </summary>
        public bool IsMouseVisible { get; set; } = true;
        public event EventHandler Exiting;

        protected virtual void Initialize() { LoadContent(); }
        protected virtual void LoadContent() { }
        protected virtual void UnloadContent() { }
        protected virtual void Update(GameTime gameTime) { }
        protected virtual void Draw(GameTime gameTime) { }
        protected virtual void OnActivated(object sender, EventArgs args) { }
        protected virtual void OnDeactivated(object sender, EventArgs args) { }

        /// <summary>Stops the game loop and ends the game as XNA does: the host form closes, its closing handlers running as for any close.</summary>
        public void Exit()
        {
            exited = true;
            timer.Stop();
            Exiting?.Invoke(this, EventArgs.Empty);
            Form form = FindForm();
            if (form != null && form.IsHandleCreated) form.BeginInvoke((Action)form.Close);
        }

        /// <summary>Runs one Update and one Draw (the timer calls this; the loop stops if a frame throws).</summary>
        public void RunOneFrame()
        {
            timer.Stop();
            if (!clock.IsRunning) clock.Start();
            TimeSpan real = clock.Elapsed, elapsedReal = real - lastReal;
            lastReal = real;
            // Each tick runs one Update and at most one Draw. With IsFixedTimeStep the game clock
            // gains TargetElapsedTime per tick however much real time passed, so a tick that comes
            // 50 ms late still adds about 16.7 ms, and game time falls behind real time. XNA's
            // Game instead waits for the next step, or runs several Updates to catch up.
            TimeSpan elapsedGame = IsFixedTimeStep ? TargetElapsedTime : elapsedReal;
            totalGame += elapsedGame;
            GameTime gameTime = new GameTime(real, elapsedReal, totalGame, elapsedGame);
            Update(gameTime);
            if (!exited) Draw(gameTime);
            if (!exited && initialized) timer.Start();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            HookForm();
            if (initialized) return;
            initialized = true;
            Initialize();
            if (!exited) timer.Start();
        }

        protected override void OnParentChanged(EventArgs e) { base.OnParentChanged(e); HookForm(); }

        void HookForm()
        {
            Form form = FindForm();
            if (form == hostForm) return;
            if (hostForm != null) { hostForm.Activated -= FormActivated; hostForm.Deactivate -= FormDeactivated; }
            hostForm = form;
            if (hostForm != null) { hostForm.Activated += FormActivated; hostForm.Deactivate += FormDeactivated; }
        }
        void FormActivated(object sender, EventArgs e) { OnActivated(sender, e); }
        void FormDeactivated(object sender, EventArgs e) { OnDeactivated(sender, e); }

        protected override void OnClientSizeChanged(EventArgs e)
        {
            base.OnClientSizeChanged(e);
            if (ClientSize.Width <= 0 || ClientSize.Height <= 0) return;
            graphics.PreferredBackBufferWidth = ClientSize.Width;
            graphics.PreferredBackBufferHeight = ClientSize.Height;
            graphics.ApplyChanges();
        }

        // Keys and mouse go to the Keyboard and Mouse stand-ins.
        protected override bool IsInputKey(Keys keyData) => true;
        protected override void OnKeyDown(KeyEventArgs e) { XKeyboard.SetKey(XKeyboard.FromWinForms(e.KeyCode), true); base.OnKeyDown(e); }
        protected override void OnKeyUp(KeyEventArgs e) { XKeyboard.SetKey(XKeyboard.FromWinForms(e.KeyCode), false); base.OnKeyUp(e); }
        protected override void OnLostFocus(EventArgs e) { XKeyboard.Reset(); base.OnLostFocus(e); }
        protected override void OnMouseMove(MouseEventArgs e) { SetMouse(e, 0); base.OnMouseMove(e); }
        protected override void OnMouseDown(MouseEventArgs e) { Focus(); SetMouse(e, 0); base.OnMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { SetMouse(e, 0); base.OnMouseUp(e); }
        protected override void OnMouseWheel(MouseEventArgs e) { SetMouse(e, e.Delta); base.OnMouseWheel(e); }
        void SetMouse(MouseEventArgs e, int wheelDelta)
        {
            XMouseState old = XMouse.GetState();
            MouseButtons b = Control.MouseButtons;
            XMouse.SetState(new XMouseState(e.X, e.Y, old.ScrollWheelValue + wheelDelta, Pressed(b, MouseButtons.Left), Pressed(b, MouseButtons.Middle),
                Pressed(b, MouseButtons.Right)));
        }
        static XButtonState Pressed(MouseButtons buttons, MouseButtons button) => (buttons & button) != 0 ? XButtonState.Pressed : XButtonState.Released;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer.Stop();
                timer.Dispose();
                if (initialized) UnloadContent();
                graphics.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
