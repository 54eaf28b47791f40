/*
 * Hosts the game in a borderless, maximized WinForms window whose client area is filled by a UCAD
 * control. On construction, it checks the registry for the .NET Framework 2.0, DirectX and XNA
 * Framework 2.0 keys. For each missing key, it adds that product's download button to a shared
 * Installer panel and replaces the form's controls with that panel. Static fields expose this
 * form, a separate child form and the installer to other code, and closing the form runs the
 * engine's DoExit handler.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace BravoRa.Shell {
    public class GameForm : System.Windows.Forms.Form {
        #region Component Declaration
        private System.Windows.Forms.Button quitButton;
        private System.Windows.Forms.Button cutSceneButton;
        private System.Windows.Forms.Button contentLoaderButton;
        private BravoRa.Shell.UCAD ucad1;
        #endregion
        
        /// <summary>
        /// Assigned in the constructor, so each new GameForm overwrites these shared references.
        /// </summary>
        public static BravoRa.Shell.Installer installer;
        public static GameForm parentForm;
        public static Form childForm;

        protected override void Dispose( bool disposing )
        {
            if( disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.quitButton = new System.Windows.Forms.Button();
            this.cutSceneButton = new System.Windows.Forms.Button();
            this.contentLoaderButton = new System.Windows.Forms.Button();
            this.ucad1 = new BravoRa.Shell.UCAD();
            this.SuspendLayout();
            // 
            // quitButton
            // 
            this.quitButton.Location = new System.Drawing.Point(0, 0);
            this.quitButton.Name = "quitButton";
            this.quitButton.Size = new System.Drawing.Size(75, 23);
            this.quitButton.TabIndex = 0;
            // 
            // cutSceneButton
            // 
            this.cutSceneButton.Location = new System.Drawing.Point(507, 1);
            this.cutSceneButton.Name = "cutSceneButton";
            this.cutSceneButton.Size = new System.Drawing.Size(156, 20);
            this.cutSceneButton.TabIndex = 1;
            this.cutSceneButton.Text = "CutScene";
            this.cutSceneButton.UseVisualStyleBackColor = true;
            // 
            // contentLoaderButton
            // 
            this.contentLoaderButton.Location = new System.Drawing.Point(345, 1);
            this.contentLoaderButton.Name = "contentLoaderButton";
            this.contentLoaderButton.Size = new System.Drawing.Size(156, 20);
            this.contentLoaderButton.TabIndex = 3;
            this.contentLoaderButton.Text = "Level Design";
            this.contentLoaderButton.UseVisualStyleBackColor = true;
            // 
            // ucad1
            // 
            this.ucad1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucad1.AutoSize = true;
            this.ucad1.Location = new System.Drawing.Point(0, 0);
            this.ucad1.Name = "ucad1";
            this.ucad1.RandomVar = null;
            this.ucad1.Size = new System.Drawing.Size(1100, 900);
            this.ucad1.TabIndex = 5;
            this.ucad1.UCAD_FormName = "Tesseract Engine Demo";
            this.ucad1.UCAD_ParentForm = null;
            this.ucad1.UCAD_Self = this.ucad1;
            this.ucad1.UCAD_Top_Panel = null;
            // 
            // GameForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1092, 873);
            this.ControlBox = false;
            this.Controls.Add(this.ucad1);
            this.Name = "GameForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "n";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(BravoRa.Engine.BravoRaEngine.DoExit);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        private System.ComponentModel.IContainer components = null;

        public GameForm()
        {
            parentForm = this;
            childForm = new System.Windows.Forms.Form();
            childForm.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            childForm.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            childForm.ClientSize = new System.Drawing.Size(367, 292);
            InitializeComponent();
            // These run after InitializeComponent so they override the designer's settings,
            // including its placeholder title.
            WindowState = FormWindowState.Maximized;
            MinimizeBox = false;
            MaximizeBox = false;
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.None;
            Text = UCAD._UCAD_FormName;
            // Runs last, so when a prerequisite is missing, the installer panel replaces the UCAD
            // control that InitializeComponent just added.
            CheckSupport();
        }//end function GameForm

        private void CheckSupport() {
            installer = new Installer();
            // The Installer's own controls are cut back to its two labels, so only buttons for
            // failed checks are shown.
            installer.Controls.Clear();
            installer.Controls.Add(installer.labelInstall);
            installer.Controls.Add(installer.labelDirections);
            installer.Hide();
            // A missing key returns null rather than throwing, and null is treated as "not
            // installed"; a key that opened is closed again.
            RegistryKey dotNetRegKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v2.0.50727");
            if (dotNetRegKey == null) {
                installer.Controls.Add(installer.buttonDownloadDotNet);
                installer.Show();
                // Each failed check clears and re-adds the installer panel, while the buttons
                // accumulate on it; with two keys missing, both download buttons appear.
                this.Controls.Clear();
                this.Controls.Add(installer);
            } else
                dotNetRegKey.Close();
            // The same variable is reused for each key, and each key that opens is closed before
            // the next lookup.
            dotNetRegKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\DirectX");
            if (dotNetRegKey == null) {
                installer.Controls.Add(installer.buttonDownloadDirectX);
                installer.Show();
                this.Controls.Clear();
                this.Controls.Add(installer);
            } else
                dotNetRegKey.Close();
            dotNetRegKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\XNA\\Framework\\v2.0");
            if (dotNetRegKey == null) {
                installer.Controls.Add(installer.buttonDownloadXNA);
                installer.Show();
                this.Controls.Clear();
                this.Controls.Add(installer);
            } else
                dotNetRegKey.Close();
        }

        private void rotateText(object sender, EventArgs e) {
        }
        private void quitClicked(object sender, FormClosingEventArgs e) {
            Application.Exit();
        }

    }//end class GameForm
}//end namespace Shell
