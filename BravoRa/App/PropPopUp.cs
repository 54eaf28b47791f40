/*
 * Holds the CSObjects instance passed to its constructor in a static field, so every open popup
 * sees the most recently constructed popup's object; the two click handlers only hide the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyteTor.CutSceneObjects;

namespace BravoRa.App
{
    public class PropPopUp : Form
    {
        /// <summary>
        /// Static, so each new PropPopUp overwrites the value seen by every instance, including
        /// earlier popups still alive.
        /// </summary>
        public static CSObjects tempObject;
        private IContainer components = null;

        public PropPopUp(CSObjects currentObject)
        {
            InitializeComponent();
            tempObject = currentObject;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Hiding keeps the form and its components undisposed, so it can be shown again.
            this.Hide();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PropPopUp
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(292, 273);
            this.Name = "PropPopUp";
            this.Text = "PropPopUp";
            this.ResumeLayout(false);
        }
    }
}
