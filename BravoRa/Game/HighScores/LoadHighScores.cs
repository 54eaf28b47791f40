/*
 * Reads the saved high-score list from an XML file whose directory and file name are fixed at
 * construction. LoadScores combines the two, returns an empty list when the file does not exist,
 * and otherwise deserializes a List<SaveData> from it.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace BravoRa.Game.HighScores
{
    class LoadHighScores
    {

        private string file;
        private string path;

        public LoadHighScores(string path, string file)
        {
            this.path = path;
            this.file = file;
        }

        public List<SaveData> LoadScores()
        {
            string fullPath = Path.Combine(path, file);



            // No score file yet: no scores.
            if (!File.Exists(fullPath))
            {
                return new List<SaveData>();
            }

            FileStream fs = File.Open(fullPath, FileMode.OpenOrCreate, FileAccess.Read);
            XmlSerializer xml = new XmlSerializer(typeof(List<SaveData>));

            List<SaveData> sData = (List<SaveData>)xml.Deserialize(fs);

            fs.Close();


            return sData;
        }
    }
}
