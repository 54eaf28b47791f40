/*
 * Steps through the shared Survey question list one question at a time. Every control except the
 * start button stays hidden until the survey starts. Next and Previous wrap around the list, and
 * Finished saves the first survey in SurveyControl and hides the form.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace BravoRa.App.Surveys
{
    public partial class SurveyForm : Form
    {
        public string fileName = "";

        /// <summary>
        /// Static, so every SurveyForm shares it; starting a survey resets it to 0.
        /// </summary>
        public static int questionNumber;

        public SurveyForm()
        {
            InitializeComponent();

            this.radioButtonGB.Hide();
            this.PreviousButton.Hide();
            this.NextButton.Hide();
            this.FinishedButton.Hide();
            this.questionsLabel.Hide();
            this.QuestionBox.Hide();
        }

        private void startSurvey_Click(object sender, EventArgs e)
        {
            this.startSurvey.Hide();

            questionNumber = 0;
            LoadQuestion();

            this.QuestionBox.Show();
            this.questionsLabel.Show();
            this.radioButtonGB.Show();
            this.PreviousButton.Show();
            this.NextButton.Show();
            this.FinishedButton.Show();
        }

        private void LoadQuestion()
        {
            // Questions are numbered from one on screen. The list needs at least one question, or
            // the index below fails.
            int tempQuestionNumber = questionNumber + 1;
            radioButtonGB.Text = "Question " + tempQuestionNumber + " Answers";
            questionsLabel.Text = "Question " + tempQuestionNumber;
            QuestionBox.Text = Survey.questionList[questionNumber].problem;
            Survey.questionList[questionNumber].Load(this);
        }

        private void NextButton_Click(object sender, EventArgs e)
        {
            // With three questions, Next from index 2 gives 3, which equals Count and wraps to 0;
            // Previous from 0 gives -1 and wraps to 2.
            if (++questionNumber == Survey.questionList.Count)
                questionNumber = 0;
            LoadQuestion();
        }

        private void PreviousButton_Click(object sender, EventArgs e)
        {
            if (--questionNumber == -1)
                questionNumber = Survey.questionList.Count -1;
            LoadQuestion();
        }

        private void FinishedButton_Click(object sender, EventArgs e)
        {
            SurveyControl.surveyList[0].Save();
            // Hide keeps the form and its state, so it can be shown again.
            this.Hide();
        }
    }
}
