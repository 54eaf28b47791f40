/*
 * A user control that shows an intro text and a button, and opens survey forms when the engine
 * raises its survey events. Its constructor replaces the static survey list with one holding the
 * pre-survey and subscribes two handlers to the engine's static events. The pretest handler hides
 * the intro controls and shows the form created along with this control. The posttest handler acts
 * only while the engine is in the FINALIZE_G2LSTUFF state: it appends the post-survey to the
 * shared list and opens a new form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BravoRa.Engine;
using BravoRa.Engine.Globals;

namespace BravoRa.App
{
    using BravoRa.App.Surveys;

    public class SurveyControl : UserControl
    {
        private GroupBox SurveyPanel;
        private Button testButton;
        private Label InstructionBox;
        private IContainer components = null;

        /// <summary>
        /// The Variables for the survey form.
        /// </summary>
        public static List<Survey> surveyList;
        /// <summary>
        /// Created with the control and reused by every pretest call, so repeated calls show the
        /// same form again.
        /// </summary>
        SurveyForm surveyForm = new SurveyForm();


        /// <summary>
        /// These are the intro strings for the pre and post test.
        /// </summary>
        string preTestIntro = "Hello and welcome to the BelnoZo quest - WhileLoops.\r\n\r\n" +
            "Built on the BravoRa engine, this game is designed to teach you how to work with while loops.\r\n\r\n" +
            "First off, however, we need to ask you a couple of questions before we get into the game.\r\n\r\n" + 
            "Please click on the pre-test button to get started!\r\n";
        string preTestIntroButton = "Start the Pre-Test";
        
        string postTestIntro = "Thank you for playing the BelnoZo quest - WhileLoops.\r\n\r\n" +
            "We hope that the experience was informative for you and that you had fun playing the game.\r\n\r\n" +
            "Before we let you go, however, we need to ask you a couple more questions.\r\n\r\n" +
            "Please click on the post-test button to get started!\r\n";
        string postTestIntroButton = "Start the Post-Test";


        public SurveyControl()
        {
            InitializeComponent();
            // The list is static, so constructing another SurveyControl discards every survey held
            // so far and starts again with the pre-survey.
            surveyList = new List<Survey>();
            surveyList.Add(new Survey("_xml/QuestSettings/WLPreSurvey.xml"));

            InstructionBox.Text = preTestIntro;
            testButton.Text = preTestIntroButton;

            // The engine's static events keep a reference to this instance for as long as these
            // handlers stay subscribed.
            BravoRaEngine.onSurveyPretest += pretestButton_Click;
            BravoRaEngine.onSurveyPosttest += postTestOpen_Click;
        }


        public void pretestButton_Click(object sender, EventArgs e)
        {
            InstructionBox.Hide();
            testButton.Hide();
            SurveyPanel.Hide();

            surveyForm.Location = new Point(300, 300);
            surveyForm.Show();
        }

        private void postTestOpen_Click(object sender, EventArgs e)
        {
            //This only runs if the Game End is Playing.
            if (Statics_Engine.SystemSettings.gameState == Enums_Engine.EngineState.FINALIZE_G2LSTUFF)
            {
                //Shows the two forms to do the pre game test.
                SurveyForm form = new SurveyForm();
                // After one pre-survey this makes the post-survey index 1; each further qualifying
                // event appends another copy.
                surveyList.Add(new Survey("_xml/QuestSettings/WLPostSurvey.xml"));

                form.Location = new Point(300, 300);
                form.Show();
            }
        }

        private void testButton_Click(object sender, EventArgs e)
        {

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
            this.SurveyPanel = new GroupBox();
            this.testButton = new Button();
            this.InstructionBox = new Label();
            this.SurveyPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // SurveyPanel
            // 
            this.SurveyPanel.Controls.Add(this.testButton);
            this.SurveyPanel.Controls.Add(this.InstructionBox);
            this.SurveyPanel.Location = new Point(3, 3);
            this.SurveyPanel.Name = "SurveyPanel";
            this.SurveyPanel.Size = new Size(651, 179);
            this.SurveyPanel.TabIndex = 9;
            this.SurveyPanel.TabStop = false;
            // 
            // testButton
            // 
            this.testButton.BackColor = Color.FromArgb(255, 255, 128);
            this.testButton.Location = new Point(478, 146);
            this.testButton.Name = "testButton";
            this.testButton.Size = new Size(112, 23);
            this.testButton.TabIndex = 3;
            this.testButton.UseVisualStyleBackColor = false;
            this.testButton.Click += new EventHandler(this.testButton_Click);
            // 
            // InstructionBox
            // 
            this.InstructionBox.AutoSize = true;
            this.InstructionBox.BackColor = SystemColors.ButtonHighlight;
            this.InstructionBox.Cursor = Cursors.No;
            this.InstructionBox.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.InstructionBox.ForeColor = SystemColors.Desktop;
            this.InstructionBox.Location = new Point(11, 20);
            this.InstructionBox.Name = "InstructionBox";
            this.InstructionBox.Padding = new Padding(1);
            this.InstructionBox.Size = new Size(2, 18);
            this.InstructionBox.TabIndex = 2;
            // 
            // SurveyControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.SurveyPanel);
            this.Name = "SurveyControl";
            this.Size = new Size(661, 194);
            this.SurveyPanel.ResumeLayout(false);
            this.SurveyPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
