/*
 * A WinForms control that shows a challenge's dialogue one line per Next click. The current
 * challenge is picked from CompilerControl.challengeList by GameSettings.currentChallengeNumber. A
 * click moves that challenge's dialogueCounter on and appends the line it now points to.
 * ScrolltoText then moves the view to the end in red, bold Courier New.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BravoRa.App
{
    public class InstructionControl : UserControl
    {
        private IContainer components = null;
        /// <summary>
        /// Static, so it points at the text box of whichever InstructionControl was built last;
        /// ScrolltoText works on that box, not on its own instance's box.
        /// </summary>
        public  static RichTextBox dialogTextBoxPointer;

        private GroupBox dialogueGroupPanel;
        private Label labelNextButton;
        private Button continueDialogue;
        private RichTextBox dialogueTextBox;
        // One font for every scroll, so each dialogue advance makes no new font
        private static Font scrollFont = new Font("Courier New", 20, FontStyle.Bold);

        public InstructionControl()
        {
            InitializeComponent();
            dialogTextBoxPointer = dialogueTextBox;
        }

        private void continueDialogue_Click(object sender, EventArgs e)
        {
            // The counter rises on every click, even once it has reached dialogueMax. With
            // dialogueMax 3 and the counter at 0, two clicks append entries 1 and 2. The third
            // click makes it 3, which fails the test below, so nothing is appended, though the
            // scroll still runs.
            CompilerControl.challengeList[BravoRa.Game.Globals.Statics_Game.GameSettings.currentChallengeNumber].dialogueCounter++;

            if (CompilerControl.challengeList[BravoRa.Game.Globals.Statics_Game.GameSettings.currentChallengeNumber].dialogueCounter < CompilerControl.challengeList[BravoRa.Game.Globals.Statics_Game.GameSettings.currentChallengeNumber].dialogueMax)
            {
                dialogueTextBox.Text += CompilerControl.challengeList[BravoRa.Game.Globals.Statics_Game.GameSettings.currentChallengeNumber].challengeDialogue[CompilerControl.challengeList[BravoRa.Game.Globals.Statics_Game.GameSettings.currentChallengeNumber].dialogueCounter] + "\r\n";
                if (CompilerControl.challengeList[BravoRa.Game.Globals.Statics_Game.GameSettings.currentChallengeNumber].dialogueCounter == 10)
                {
                }
            }

            ScrolltoText();
        }

        public void ScrolltoText()
        {
            dialogTextBoxPointer.SelectionStart     = dialogTextBoxPointer.Text.Length;
            dialogTextBoxPointer.SelectionLength    = dialogTextBoxPointer.Text.Length;
            dialogTextBoxPointer.SelectionColor     = Color.Red;
            dialogTextBoxPointer.SelectionFont      = scrollFont;
            dialogTextBoxPointer.ScrollToCaret();
            dialogTextBoxPointer.Select();
        }

        /// <summary> Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> Required method for Designer support - do not modify
        /// the contents of this method with the code editor.</summary>
        private void InitializeComponent()
        {
            this.dialogueGroupPanel = new System.Windows.Forms.GroupBox();
            this.labelNextButton = new System.Windows.Forms.Label();
            this.continueDialogue = new System.Windows.Forms.Button();
            this.dialogueTextBox = new System.Windows.Forms.RichTextBox();
            this.dialogueGroupPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // dialogueGroupPanel
            //
            this.dialogueGroupPanel.Controls.Add(this.labelNextButton);
            this.dialogueGroupPanel.Controls.Add(this.continueDialogue);
            this.dialogueGroupPanel.Controls.Add(this.dialogueTextBox);
            this.dialogueGroupPanel.Location = new System.Drawing.Point(3, 3);
            this.dialogueGroupPanel.Name = "dialogueGroupPanel";
            this.dialogueGroupPanel.Size = new System.Drawing.Size(644, 165);
            this.dialogueGroupPanel.TabIndex = 7;
            this.dialogueGroupPanel.TabStop = false;
            this.dialogueGroupPanel.Text = "CodeWalker";
            //
            // labelNextButton
            //
            this.labelNextButton.AutoSize = true;
            this.labelNextButton.BackColor = System.Drawing.SystemColors.Control;
            this.labelNextButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelNextButton.ForeColor = System.Drawing.Color.Firebrick;
            this.labelNextButton.Location = new System.Drawing.Point(97, 133);
            this.labelNextButton.Name = "labelNextButton";
            this.labelNextButton.Size = new System.Drawing.Size(333, 24);
            this.labelNextButton.TabIndex = 7;
            this.labelNextButton.Text = "Press Next for Further Instructions ";
            //
            // continueDialogue
            //
            this.continueDialogue.BackColor = System.Drawing.Color.Yellow;
            this.continueDialogue.Location = new System.Drawing.Point(17, 133);
            this.continueDialogue.Name = "continueDialogue";
            this.continueDialogue.Size = new System.Drawing.Size(73, 26);
            this.continueDialogue.TabIndex = 0;
            this.continueDialogue.Text = "Next";
            this.continueDialogue.UseVisualStyleBackColor = false;
            this.continueDialogue.Click += new System.EventHandler(this.continueDialogue_Click);
            //
            // dialogueTextBox
            //
            this.dialogueTextBox.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.dialogueTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.dialogueTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dialogueTextBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.dialogueTextBox.ImeMode = System.Windows.Forms.ImeMode.Hiragana;
            this.dialogueTextBox.Location = new System.Drawing.Point(17, 15);
            this.dialogueTextBox.Name = "dialogueTextBox";
            this.dialogueTextBox.ReadOnly = true;
            this.dialogueTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
            this.dialogueTextBox.ShowSelectionMargin = true;
            this.dialogueTextBox.Size = new System.Drawing.Size(582, 112);
            this.dialogueTextBox.TabIndex = 5;
            this.dialogueTextBox.Text = "";
            //
            // InstructionControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dialogueGroupPanel);
            this.Name = "InstructionControl";
            this.Size = new System.Drawing.Size(651, 174);
            this.dialogueGroupPanel.ResumeLayout(false);
            this.dialogueGroupPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
