using System.Xml.Serialization;

namespace BravoRa.Game.HighScores
{
    /// <summary>
    /// Represents the data that is saved in the file for high scores.
    /// Includes the player names and their scores.
    /// </summary>
    public class SaveData
    {
        // The initials of the player who scored the points.
        private string initials;
        /// <summary>
        /// Uses a public read/write property so XmlSerializer can save and restore it.
        /// </summary>
        public string Initials
        {
            get { return this.initials; }
            set { this.initials = value; }
        }

        // The score the player achieved.
        private int score;
        public int Score
        {
            get { return this.score; }
            set { this.score = value; }
        }

        /// <summary>
        /// Fills in both values at once when a new high-score entry is made.
        /// </summary>
        public SaveData(string initials, int score)
        {
            this.initials = initials;
            this.score = score;
        }

        //constructor needed for XML deserialization
        public SaveData()
        {
        }
    }
}
