using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using BravoRa.Stream;
using BravoRa.Engine.Init;
using BravoRa.Engine.Globals;
using BravoRa.Engine.GameObjects;
using BravoRa.Engine.Physics;
using BravoRa.Engine.EventControl;

namespace BravoRa.Engine.ObjectLib
{
    /// <summary>
    /// Every object of the loaded level: the terrain, the human players, the bots and the other
    /// game objects. It updates them each frame and hands their draws to the renderer.
    /// </summary>
    public class ObjectLibrary
    {
        public Terrain terrain;
        public List<Player> humans = new List<Player>();
        public List<Player> bots = new List<Player>();
        public List<GameObject> gameObjectList = new List<GameObject>();

        /// <summary>
        /// Starts with one human, player 0, so controllers can be set up before a level loads; the
        /// level's players replace it.
        /// </summary>
        public ObjectLibrary()
        {
            XmlDocument doc = new XmlDocument();
            humans.Add(new Player(new Load(doc.CreateElement("Human"), Vector4.Zero)));
        }

        /// <summary>
        /// Reads the level file: each element of the root is one object, built through the game
        /// object types, placed at its x and z attributes and loaded. The terrain must come first,
        /// since the others are placed on it. A missing file or attribute throws.
        /// </summary>
        public void LoadLevel(string xmlPath)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(xmlPath);

                terrain = null;
                humans = new List<Player>();
                bots = new List<Player>();
                gameObjectList = new List<GameObject>();
                Statics_Engine.LevelSettings.bombCounter = 0;

                foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                {
                    if (node.NodeType != XmlNodeType.Element)
                    {
                        continue;
                    }
                    Vector4 startPosition = new Vector4(float.Parse(node.Attributes["x"].Value), 0, float.Parse(node.Attributes["z"].Value), 0);
                    GameObject gameObject = new GameObject(new Load(node, startPosition));
                    if (!XML.CreateGameObjectType(ref gameObject))
                    {
                        continue;
                    }
                    if (!gameObject.Load(this))
                    {
                        continue;
                    }

                    if (gameObject is Terrain)
                    {
                        terrain = (Terrain)gameObject;
                    }
                    else if (gameObject is Player && gameObject.mass.objectType == Enums_Engine.ObjectType.AI)
                    {
                        // bots are numbered after the four human players
                        ((Player)gameObject).playerIndex = 4 + bots.Count;
                        bots.Add((Player)gameObject);
                    }
                    else if (gameObject is Player)
                    {
                        ((Player)gameObject).playerIndex = humans.Count;
                        ((Player)gameObject).controllerIndex = humans.Count;
                        humans.Add((Player)gameObject);
                    }
                    else
                    {
                        gameObjectList.Add(gameObject);
                    }
                }
                Statics_Engine.LevelSettings.gameTimer = Stopwatch.StartNew();
            }
            catch (Exception e)
            {
                Debug.WriteLine("Error reading xml");
                throw e;
            }
        }

        /// <summary>
        /// One frame: every object updates, then collisions and terrain responses, then the scripted
        /// events and the HUD.
        /// </summary>
        public void Update(ref ObjectLibrary objectLibrary, Collision collision)
        {
            terrain.Update(ref objectLibrary);
            for (int i = 0; i < gameObjectList.Count; i++)
            {
                gameObjectList[i].Update(ref objectLibrary);
            }
            for (int i = 0; i < humans.Count; i++)
            {
                humans[i].Update(ref objectLibrary);
            }
            for (int i = 0; i < bots.Count; i++)
            {
                bots[i].Update(ref objectLibrary);
            }
            Statics_Engine.PlayerSettings.playerPosition = humans[0].mass.currentPosition;

            collision.UpdateCollision(ref objectLibrary, GetDynamicMasses());

            GameEventHandler.UpdateEvents();
            BravoRaEngine.HUD.Update();
        }

        /// <summary>
        /// The masses of everything but the terrain, none of them checked yet this frame.
        /// </summary>
        private List<Mass> GetDynamicMasses()
        {
            List<Mass> masses = new List<Mass>();
            foreach (Player human in humans)
            {
                masses.Add(human.mass);
            }
            foreach (Player bot in bots)
            {
                masses.Add(bot.mass);
            }
            foreach (GameObject gameObject in gameObjectList)
            {
                masses.Add(gameObject.mass);
            }
            foreach (Mass mass in masses)
            {
                mass.collisionChecked = false;
            }
            return masses;
        }

        public void RemoveGameObject(GameObject gameObject)
        {
            gameObjectList.Remove(gameObject);
        }

        /// <summary>
        /// Sets the camera's view on its player and returns the draws of the terrain, the visible
        /// objects and the living players.
        /// </summary>
        public List<Draw> Draw(int cameraNumber)
        {
            Camera camera = Statics_Stream.RenderSettings.cameraList[cameraNumber];
            Player player = humans[cameraNumber];
            if (camera.mode == Camera.CameraMode.FixedPosition)
            {
                Statics_Stream.RenderSettings.matrixView = Matrix.CreateLookAt(camera.fixedPosition, player.mass.currentPosition, Vector3.Up);
            }
            else
            {
                Statics_Stream.RenderSettings.matrixView = camera.GetViewMatrix(player.mass.currentPosition, player.mass.normalVector, player.mass.upVector, player.fpvEnabled);
            }
            Statics_Stream.RenderSettings.matrixProjection = camera.GetProjectionMatrix();
            ShaderParameters.DrawFX.ViewProj.SetValue(Statics_Stream.RenderSettings.matrixView * Statics_Stream.RenderSettings.matrixProjection);

            List<Draw> drawList = new List<Draw>();
            drawList.Add(terrain.Draw());
            foreach (GameObject gameObject in gameObjectList)
            {
                if (gameObject.toDraw)
                {
                    drawList.Add(gameObject.Draw());
                }
            }
            foreach (Player human in humans)
            {
                if (human.IsAlive())
                {
                    drawList.Add(human.Draw());
                }
            }
            foreach (Player bot in bots)
            {
                if (bot.IsAlive())
                {
                    drawList.Add(bot.Draw());
                }
            }
            return drawList;
        }

        /// <summary>
        /// Collects this frame's billboards from the objects and returns their draws.
        /// </summary>
        public List<Draw> Draw_Billboards(int playerIndex)
        {
            BillboardList billboardList = new BillboardList();
            foreach (GameObject gameObject in gameObjectList)
            {
                gameObject.Draw_Billboards(this, billboardList);
            }
            return billboardList.Draw_Billboards(this, playerIndex);
        }

        /// <summary>
        /// The player's own HUD, then the level HUD with its dialogue box.
        /// </summary>
        public void PostDraw_HUD(int playerIndex, SpriteBatch spriteBatch)
        {
            humans[playerIndex].DrawHUD(spriteBatch);
            BravoRaEngine.HUD.Draw(spriteBatch);
        }

        /// <summary>
        /// Draws the terrain as a bot at aiPosition sees it.
        /// </summary>
        public void DrawAIVision(Vector3 aiPosition)
        {
            terrain.DrawAIVision(aiPosition);
            terrain.drawAIVision.DoDraw();
        }
    }
}
