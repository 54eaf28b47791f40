/*
 * Writes the score list as XML to the file in the given folder, creating the folder if it is
 * absent.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace BravoRa.Game.HighScores
{
    class SaveScore
    {
        string path;
        string file = "";
        public SaveScore(string path, string file)
        {
            this.path = path;
            this.file = file;
        }

        public void Save(List<SaveData> scores)
        {
            string fullPath = Path.Combine(path, file);

            Directory.CreateDirectory(path);
            // FileMode.Create replaces any existing file, so the whole table is rewritten each
            // time.
            FileStream stream = File.Open(fullPath, FileMode.Create);
            XmlSerializer serializer = new XmlSerializer(typeof(List<SaveData>));
            serializer.Serialize(stream, scores);
            stream.Close();

        }
    }
}
