namespace BravoRa.App
{
    partial class BravoRa_WebLauncherControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonTheBravoRaProject = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonTheBravoRaProject
            // 
            this.buttonTheBravoRaProject.BackColor = System.Drawing.SystemColors.ControlText;
            this.buttonTheBravoRaProject.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonTheBravoRaProject.FlatAppearance.BorderColor = System.Drawing.Color.Yellow;
            this.buttonTheBravoRaProject.FlatAppearance.BorderSize = 3;
            this.buttonTheBravoRaProject.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Black;
            this.buttonTheBravoRaProject.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.buttonTheBravoRaProject.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonTheBravoRaProject.Font = new System.Drawing.Font("Valhalla", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonTheBravoRaProject.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.buttonTheBravoRaProject.Location = new System.Drawing.Point(0, 0);
            this.buttonTheBravoRaProject.Name = "buttonTheBravoRaProject";
            this.buttonTheBravoRaProject.Size = new System.Drawing.Size(658, 46);
            this.buttonTheBravoRaProject.TabIndex = 5;
            this.buttonTheBravoRaProject.Text = "// www.studio.example \\\\";
            this.buttonTheBravoRaProject.UseVisualStyleBackColor = false;
            this.buttonTheBravoRaProject.Click += new System.EventHandler(this.buttonTheBravoRaProject_Click);
            // 
            // BravoRa_WebLauncherControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonTheBravoRaProject);
            this.Name = "BravoRa_WebLauncherControl";
            this.Size = new System.Drawing.Size(658, 46);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button buttonTheBravoRaProject;
    }
}
