/*
 * Keeps a top-ten table of initials and scores in highScores.sav under FileIO, sorted from highest
 * to lowest. Every public method reloads the file first through LoadHighScores, and Save writes
 * the whole sorted table back through SaveScore.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Xml.Serialization;

namespace BravoRa.Game.HighScores
{
    public class HighScoreHandler
    {
        const string fileName = "highScores.sav";
        const string filePath =  "FileIO";

        const int MAX_HIGH_SCORES = 10;
       
        List<SaveData> scores;
        SaveScore save;
        LoadHighScores load;

        public HighScoreHandler()
        {
            scores = new List<SaveData>();
            scores.Capacity = MAX_HIGH_SCORES;
            save = new SaveScore(filePath, fileName);
            load = new LoadHighScores(filePath, fileName);
        }

        public void Save(string initials, int score)
        {
            // Reloading first means the new score joins the stored table, not a stale copy.
            Load();
            SaveData newScore = new SaveData(initials, score);
            scores.Add(newScore);
            Sort();

            save.Save(scores);
        }

        List<SaveData> Load()
        {
            scores = load.LoadScores();

            return scores;
        }

        void Sort()
        {
            List<SaveData> newScores = new List<SaveData>();

            scores.Sort(CompareScores);

            // Lists of ten or fewer are kept whole; longer ones keep the first ten after the
            // descending sort, so the lowest entries drop.
            if (scores.Count > MAX_HIGH_SCORES)
            {
                for (int i = 0; i < MAX_HIGH_SCORES; i++)
                {
                    newScores.Add(scores[i]);
                }
                scores = null;
                scores = newScores;
            }
        }

        /// <summary>
        /// Returns -1 when x is higher, so higher scores sort first; List.Sort is not stable, so
        /// tied scores may swap order.
        /// </summary>
        int CompareScores(SaveData x, SaveData y)
        {
            if (x.Score > y.Score)
            {
                return -1;
            }
            if (x.Score < y.Score)
            {
                return 1;
            }
            return 0;
        }

        public List<SaveData> GetHighScores()
        {
            return Load();
        }

        public bool CheckForNewHighScore(int newScore)
        {
            Load();
            // A new score qualifies unless the table is full and its tenth entry is strictly
            // higher; for example, with a tenth score of 500, a new 500 qualifies and 499 does
            // not.
            if (scores.Count >= MAX_HIGH_SCORES && scores[MAX_HIGH_SCORES - 1].Score > newScore)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
