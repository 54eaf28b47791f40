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



            // Returns null rather than an empty list when no score file exists, so callers must
            // check for null.
            if (!File.Exists(fullPath))
            {
                return null;
            }

            // The file is closed only if deserializing succeeds; a malformed file throws before
            // Close runs.
            FileStream fs = File.Open(fullPath, FileMode.OpenOrCreate, FileAccess.Read);
            XmlSerializer xml = new XmlSerializer(typeof(List<SaveData>));

            List<SaveData> sData = (List<SaveData>)xml.Deserialize(fs);

            fs.Close();


            return sData;
        }
    }
}
