/*
 * Loads game object classes from an assembly by reflection, reads challenge nodes and user
 * preferences from XML files under the working directory, and writes those preferences back.
 * LoadAssembly fills the shared assembly and type list, and CreateGameObject reads both, so
 * LoadAssembly has to run first. CreateGameObjectType reads gameObjectTypes without a null check,
 * so that list must be set before it is called. LoadQuestInfo and LoadUserPreferences catch every
 * failure and clear contentInstalled instead of throwing. SaveUserPreferences writes the same
 * element names and Yes/No values that LoadUserPreferences reads, so the settings survive a save
 * and reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using BravoRa.Engine.GameObjects;
using BravoRa.Engine.Globals;
using System.Xml;
using System.Diagnostics;
using ICSharpCode.SharpZipLib.Zip;

namespace BravoRa.Engine.Init
{
    /// <summary>
    /// All state is static, so every caller shares the same loaded assembly, type list and node
    /// list.
    /// </summary>
    public static class XML
    {
        //structure to keep track of different player models, for saving info in the saved game xml
        public struct ModelInfo
        {
            public string name;
            public string modelPath;
            public string texPath;
            public string bumpPath;
            public Vector3 scale;
            public bool animated;
        }
        //the list that contains all of the game object types from loading the XML
        public static List<GameObjectTypes> gameObjectTypes;
        /// <summary>
        /// Holds only the most recently loaded assembly, while types keeps the entries from every
        /// LoadAssembly call.
        /// </summary>
        private static Assembly assembly;

        /// <summary>
        /// Grows on each successful LoadAssembly call and is searched by simple class name in
        /// CreateGameObject.
        /// </summary>
        private static List<Type> types = new List<Type>();

        /// <summary>
        /// Null until LoadQuestInfo runs, then rebuilt on each call with the ProblemSet elements it
        /// found.
        /// </summary>
        public static List<XmlNode> ChallengeNodes;

        public static List<ModelInfo> playerInfo;

        //set to false when the xml content could not be read
        public static bool contentInstalled = true;

        /*
         * @desc:   returns the current working directory
        */
        public static string GetWorkingDirectory()
        {
            // This is the process's current directory, which need not be the executable's folder;
            // the relative "_xml/..." paths below resolve against it too.
            return Directory.GetCurrentDirectory();
        }

        /*
         * @desc:   called to create a specific type of game object from the type pointers
         * @param:  gameObject - shallow copy containing the name of obj to be spawned - gets filled
        */
        public static bool CreateGameObjectType(ref GameObject gameObject)
        {
            // Each type is asked in list order, and the first one that accepts the object ends the
            // search, so later types are never consulted for that object.
            for (int i = 0; i < gameObjectTypes.Count; i++)
            {
                // The type may fill the object passed by reference, so the caller sees those
                // changes through its own variable.
                bool ok = gameObjectTypes[i].CreateGameObjectType(ref gameObject);
                if (ok == true)
                {
                    return true;
                }
            }
            // Also returned when the list is empty.
            return false;
        }

        /*
         * @desc:   loads the assembly containing the types (GameObjectTypes)
        */
        public static void LoadAssembly(string assemblyName)
        {
            // Any failure, such as a missing file or a type that cannot be loaded, is only
            // printed, and the existing types list stays as it was.
            try
            {
                // Assembly.LoadFile needs an absolute path; with working directory D:\Play and
                // "Items.dll" the path becomes D:\Play\Items.dll.
                string workingDirectory = GetSolutionDirectory();
                string path = workingDirectory + assemblyName;

                //first load the library which we are going to use
                assembly = Assembly.LoadFile(path);
                //then load all the different classes within that library
                types.AddRange(assembly.GetTypes());
            }
            catch (Exception e)
            {
                // The exception is swallowed, so callers cannot tell that the load failed except
                // by finding no matching types later.
                Console.WriteLine(e.Message);
            }			
        }
        /*
         * @desc:   loads a new instance of the class with the name objectName
         * @param:  objectName - the name of the class we want to create an instance of
        */
        public static GameObject CreateGameObject(string objectName)
        {
            // A plain GameObject is returned when no loaded type has the requested name.
            GameObject temp = new GameObject();
            // The loop does not stop at a match, so if several loaded types share a simple name,
            // the last one in the list wins.
            for (int i = 0; i < types.Count; i++)
            {
                // Names are matched without namespace; CreateInstance needs the full name.
                if (types[i].Name == objectName)
                {
                    // CreateInstance uses the public parameterless constructor, and the cast
                    // throws if the class does not derive from GameObject; nothing here catches
                    // either failure.
                    temp = (GameObject)assembly.CreateInstance(types[i].FullName);
                }
            }
            return temp;
        }
        /*
         * @desc:   returns the current working directory with a trailing separator
        */
        public static string GetSolutionDirectory()
        {
            // Appends a backslash separator, so the result is meant to have a bare file name
            // appended, as LoadAssembly does.
            return Directory.GetCurrentDirectory() + "\\";
        }

        /*
         * @desc:   loads all the information about the challenge nodes
        */

        public static void LoadQuestInfo()
        {
            // The list is assigned before the file is read, so after a failed load it is empty or
            // partly filled, not null.
            try
            {
                // Replaced on each call so repeated loads do not duplicate nodes.
                ChallengeNodes = new List<XmlNode>();
                //load xml to read in quest info
                XmlDocument gameOptions = new XmlDocument();
                // With no resolver, external resources the document refers to are not fetched
                // while loading.
                gameOptions.XmlResolver = null;
                string filePath = "_xml/EventSettings/WhileLoops.xml";
                gameOptions.Load(filePath);
                // These are the document's top-level nodes, such as the declaration and the root
                // element, so only a root element named QuestSet is searched.
                XmlNodeList gameSettingsList = gameOptions.ChildNodes;

                //load quests from the xml doc
                foreach (XmlNode node in gameSettingsList)
                {
                    if (node.Name == "QuestSet")
                    {
                        // Only direct children named ProblemSet are kept, and the stored nodes
                        // still belong to this XmlDocument.
                        foreach (XmlNode innerNode in node)
                        {
                            if (innerNode.Name == "ProblemSet")
                            {
                                ChallengeNodes.Add(innerNode);
                            }
                        }
                    }
                }
            }
            catch
            {
                // The flag is only ever cleared in this class, never set back to true.
                contentInstalled = false;
                System.Diagnostics.Debug.WriteLine("Error reading xml");
            }

        }
        /// <summary>
        /// Each recognised element under a SystemSettings root sets one field in
        /// Statics_Engine.SystemSettings, unknown elements are ignored, and absent ones leave the
        /// current value unchanged.
        /// </summary>
        public static void LoadUserPreferences()
        {
            try
            {
                //load xml to read in level names
                XmlDocument gameOptions = new XmlDocument();
                gameOptions.XmlResolver = null;
                gameOptions.Load("_xml/UserSettings/UserSettings.xml");
                XmlNodeList gameSettingsList = gameOptions.ChildNodes;

                //load in the preferences
                foreach (XmlNode node in gameSettingsList)
                {
                    if (node.Name == "SystemSettings")
                    {
                        XmlNodeList systemSettings = node.ChildNodes;

                        foreach (XmlNode preference in systemSettings)
                        {
                            if (preference.Name == "EnableShadowMap1")
                            {
                                // A missing value attribute throws a NullReferenceException that
                                // the catch below handles, which stops all later preferences from
                                // loading.
                                string truth = preference.Attributes["value"].Value;

                                // The comparison is case-sensitive, so only the exact text "Yes"
                                // enables the option, and "yes" or any other text disables it.
                                if (truth == "Yes")
                                {
                                    Statics_Engine.SystemSettings.enableShadowMap1 = true;
                                }
                                else
                                {
                                    Statics_Engine.SystemSettings.enableShadowMap1 = false;
                                }
                            }
                            else if (preference.Name == "EnableShadowMap2")
                            {
                                string truth = preference.Attributes["value"].Value;

                                if (truth == "Yes")
                                {
                                    Statics_Engine.SystemSettings.enableShadowMap2 = true;
                                }
                                else
                                {
                                    Statics_Engine.SystemSettings.enableShadowMap2 = false;
                                }
                            }
                            else if (preference.Name == "EnableTerrainBumpMapping")
                            {
                                string truth = preference.Attributes["value"].Value;

                                if (truth == "Yes")
                                {
                                    Statics_Engine.SystemSettings.enableTerrainBumpMapping = true;
                                }
                                else
                                {
                                    Statics_Engine.SystemSettings.enableTerrainBumpMapping = false;
                                }
                            }
                            else if (preference.Name == "EnableTerrainMultiTexturing")
                            {
                                string truth = preference.Attributes["value"].Value;

                                if (truth == "Yes")
                                {
                                    Statics_Engine.SystemSettings.enableTerrainMultiTexturing = true;
                                }
                                else
                                {
                                    Statics_Engine.SystemSettings.enableTerrainMultiTexturing = false;
                                }
                            }
                            else if (preference.Name == "NumberOfTerrainTextures")
                            {
                                // A non-numeric value makes int.Parse throw, and the catch below
                                // handles it like a missing file.
                                int value = int.Parse(preference.Attributes["value"].Value);

                                // Only 4 and 3 are kept as they are, and any other number, such as
                                // 5 or 0, becomes 2.
                                if (value == 4)
                                {
                                    Statics_Engine.SystemSettings.numberOfTerrainTextures = 4;
                                }
                                else if (value == 3)
                                {
                                    Statics_Engine.SystemSettings.numberOfTerrainTextures = 3;
                                }
                                else
                                {
                                    Statics_Engine.SystemSettings.numberOfTerrainTextures = 2;
                                }
                            }
                            else if (preference.Name == "SingleLightSource")
                            {
                                string truth = preference.Attributes["value"].Value;

                                if (truth == "Yes")
                                {
                                    Statics_Engine.SystemSettings.singleLightSource = true;
                                }
                                else
                                {
                                    Statics_Engine.SystemSettings.singleLightSource = false;
                                }
                            }
                            else if (preference.Name == "MusicEnabled")
                            {
                                string truth = preference.Attributes["value"].Value;

                                if (truth == "Yes")
                                {
                                    Statics_Engine.SystemSettings.music = true;
                                }
                                else
                                {
                                    Statics_Engine.SystemSettings.music = false;
                                }
                            }
                            else if (preference.Name == "SoundEffects")
                            {
                                string truth = preference.Attributes["value"].Value;

                                if (truth == "Yes")
                                {
                                    Statics_Engine.SystemSettings.soundFX = true;
                                }
                                else
                                {
                                    Statics_Engine.SystemSettings.soundFX = false;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Reached by malformed preference values as well as by a missing or unreadable
                // file.
                contentInstalled = false;
                System.Diagnostics.Debug.WriteLine("Error reading xml");
            }

        }

        /// <summary>
        /// Rewrites the whole file from the current settings, overwriting the old file; there is no
        /// try block, so write errors reach the caller.
        /// </summary>
        public static void SaveUserPreferences()
        {
            // With a null encoding, the writer writes UTF-8 and leaves the encoding out of the
            // declaration.
            XmlTextWriter gameInfoWriter = new XmlTextWriter("_xml/UserSettings/UserSettings.xml", null);

            gameInfoWriter.Formatting = Formatting.Indented;

            gameInfoWriter.WriteStartDocument();

            //system settings
            gameInfoWriter.WriteStartElement("SystemSettings");
            gameInfoWriter.WriteStartElement("EnableShadowMap1");
            if (Statics_Engine.SystemSettings.enableShadowMap1 == true)
            {
                gameInfoWriter.WriteAttributeString("value", "Yes");
            }
            else
            {
                gameInfoWriter.WriteAttributeString("value", "No");
            }
            gameInfoWriter.WriteEndElement();
            gameInfoWriter.WriteStartElement("EnableShadowMap2");
            if (Statics_Engine.SystemSettings.enableShadowMap2 == true)
            {
                gameInfoWriter.WriteAttributeString("value", "Yes");
            }
            else
            {
                gameInfoWriter.WriteAttributeString("value", "No");
            }
            gameInfoWriter.WriteEndElement();
            gameInfoWriter.WriteStartElement("EnableTerrainBumpMapping");
            if (Statics_Engine.SystemSettings.enableTerrainBumpMapping == true)
            {
                gameInfoWriter.WriteAttributeString("value", "Yes");
            }
            else
            {
                gameInfoWriter.WriteAttributeString("value", "No");
            }
            gameInfoWriter.WriteEndElement();
            gameInfoWriter.WriteStartElement("EnableTerrainMultiTexturing");
            if (Statics_Engine.SystemSettings.enableTerrainMultiTexturing == true)
            {
                gameInfoWriter.WriteAttributeString("value", "Yes");
            }
            else
            {
                gameInfoWriter.WriteAttributeString("value", "No");
            }
            gameInfoWriter.WriteEndElement();
            gameInfoWriter.WriteStartElement("NumberOfTerrainTextures");
            // Any count other than 4 or 3 is saved as 2, the same fallback the loader applies.
            if (Statics_Engine.SystemSettings.numberOfTerrainTextures == 4)
            {
                gameInfoWriter.WriteAttributeString("value", "4");
            }
            else if (Statics_Engine.SystemSettings.numberOfTerrainTextures == 3)
            {
                gameInfoWriter.WriteAttributeString("value", "3");
            }
            else
            {
                gameInfoWriter.WriteAttributeString("value", "2");
            }
            gameInfoWriter.WriteEndElement();
            gameInfoWriter.WriteStartElement("SingleLightSource");
            if (Statics_Engine.SystemSettings.singleLightSource)
            {
                gameInfoWriter.WriteAttributeString("value", "Yes");
            }
            else
            {
                gameInfoWriter.WriteAttributeString("value", "No");
            }
            gameInfoWriter.WriteEndElement();
            gameInfoWriter.WriteStartElement("MusicEnabled");
            if (Statics_Engine.SystemSettings.music)
            {
                gameInfoWriter.WriteAttributeString("value", "Yes");
            }
            else
            {
                gameInfoWriter.WriteAttributeString("value", "No");
            }
            gameInfoWriter.WriteEndElement();
            gameInfoWriter.WriteStartElement("SoundEffects");
            if (Statics_Engine.SystemSettings.soundFX)
            {
                gameInfoWriter.WriteAttributeString("value", "Yes");
            }
            else
            {
                gameInfoWriter.WriteAttributeString("value", "No");
            }
            gameInfoWriter.WriteEndElement();
            // Closes the SystemSettings root, so the file has the single root element the loader
            // looks for.
            gameInfoWriter.WriteEndElement();

            gameInfoWriter.WriteEndDocument();
            gameInfoWriter.Flush();
            gameInfoWriter.Close();
        }

        public static void LoadPlayerIndex()
        {
        }
    }


}
