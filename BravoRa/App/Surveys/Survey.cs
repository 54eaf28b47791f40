using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using BravoRa.Engine.Globals;

namespace BravoRa.App.Surveys
{
    /// <summary>
    /// A survey read from a QuestSettings file: each Question node has its problem text and its
    /// Answer nodes. The form shows the static questionList, so the survey read last is the one shown.
    /// </summary>
    public class Survey
    {
        public static List<Question> questionList = new List<Question>();

        public Survey(string filePath)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(filePath);

            questionList = new List<Question>();
            foreach (XmlNode node in doc.DocumentElement.SelectNodes("Question"))
            {
                questionList.Add(new Question(node));
            }
        }

        /// <summary>
        /// Appends the answers of the questions shown to the student's survey file.
        /// </summary>
        public void Save()
        {
            List<string> lines = new List<string>();
            lines.Add(DateTime.Now.ToString());
            foreach (Question question in questionList)
            {
                lines.Add(question.problem + " - " + question.answer);
            }
            File.AppendAllLines(Statics_Engine.PlayerSettings.studentIDNumber + "-Survey.txt", lines);
        }

        public class Question
        {
            public string problem;
            public string answer = "";
            private List<string> answers = new List<string>();

            public Question(XmlNode node)
            {
                problem = node.Attributes["problem"].Value;
                foreach (XmlNode answerNode in node.SelectNodes("Answer"))
                {
                    answers.Add(answerNode.Attributes["text"].Value);
                }
            }

            /// <summary>
            /// Puts one radio button per answer into the form's answer box; checking one records it.
            /// </summary>
            public void Load(SurveyForm form)
            {
                form.radioButtonGB.Controls.Clear();
                for (int i = 0; i < answers.Count; i++)
                {
                    RadioButton button = new RadioButton();
                    button.AutoSize = true;
                    button.Location = new System.Drawing.Point(15, 25 + i * 28);
                    button.Text = answers[i];
                    button.Checked = answers[i] == answer;
                    button.CheckedChanged += delegate { if (button.Checked) answer = button.Text; };
                    form.radioButtonGB.Controls.Add(button);
                }
            }
        }
    }
}
