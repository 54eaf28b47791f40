/*
 * Keeps the level's scripted events in a static list, loads them from an XML file and fires them
 * when the current game conditions match. LoadEventsXml must run before UpdateEvents. Each
 * UpdateEvents call walks the list, fires every event whose conditions hold and drops those that
 * report themselves finished. CurrentGameConditions is shared state: UpdateEvents copies the coin
 * count into it, and isEventTriggered advances its AI trigger counter as a side effect. Loading
 * first resets the hero and the coin count through killEventList.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using System.Xml;
using System.Diagnostics;
using BravoRa.Engine.Controllers;
using BravoRa.Engine.Globals;
using BravoRa.Engine.ObjectLib;
using BravoRa.Engine.GameObjects;
using BravoRa.Engine.EventControl.EventTypes;
using BravoRa.Game.Globals;

namespace BravoRa.Engine.EventControl
{
    public static class GameEventHandler
    {
        /// <summary>
        /// Null until LoadEventsXml runs, and UpdateEvents dereferences it.
        /// </summary>
        public static List<GameEvent> GameEvents;
        public static GameEvent CurrentGameConditions = new GameEvent();
        private static int HUD_CurrentGameConditions = -32;
        private static int HUD_TriggeredEventGameConditions = -32;

        public static int HUD_StackIndex = -1;

        public static void LoadEventsXml(string fileName)
        {
            // Runs before parsing, so the hero is reset even when the file then fails to load. It
            // needs objectLibrary.humans[0] to exist.
            killEventList();
            GameEvents = new List<GameEvent>();
            CurrentGameConditions = new GameEvent();
            // Only terrain events receive this value.
            int sharedID = 2;

            try
            {
                XmlDocument xdoc = new XmlDocument();
                xdoc.Load(fileName);

                XmlNodeList rootNode = xdoc.ChildNodes;

                foreach (XmlNode node in rootNode)
                {
                    if (node.Name == "EventsSettings")
                    {
                        System.Xml.XmlNodeList list = node.ChildNodes;

                        foreach (System.Xml.XmlNode objectNode in list)
                        {
                            if (objectNode.Name == "GameEvent")
                            {
                                // A GameEvent element without a typeID attribute throws here. An
                                // unknown typeID is skipped without notice.
                                String typeID = objectNode.Attributes["typeID"].Value;

                                if (typeID == "TerrainEvent")
                                {
                                    TerrainEvent te = new TerrainEvent(objectNode, sharedID);
                                    GameEvents.Add(te);
                                }
                                else if (typeID == "DialogueEvent")
                                {
                                    DialogueEvent de = new DialogueEvent(objectNode);
                                    GameEvents.Add(de);
                                }
                                else if (typeID == "HUDEvent")
                                {
                                    HUDEvent he = new HUDEvent(objectNode);
                                    GameEvents.Add(he);
                                }
                                else if (typeID == "AIEvent")
                                {
                                    AIEvent he = new AIEvent(objectNode);
                                    GameEvents.Add(he);
                                }
                                else if (typeID == "FogOfWarEvent")
                                {
                                    FogOfWarEvent he = new FogOfWarEvent(objectNode);
                                    GameEvents.Add(he);
                                }
                                else if (typeID == "LevelChangeEvent")
                                {
                                    LevelChangeEvent lce = new LevelChangeEvent(objectNode);
                                    GameEvents.Add(lce);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any load or parse error is logged and passed on to the caller. GameEvents keeps
                // whatever events were added before the failure.
                Debug.WriteLine("Error reading xml");
                throw e;
            }
        }

        public static void UpdateEvents()
        {
            string typeID = "none";
            if (CurrentGameConditions._typeID != null)
            {
                typeID = CurrentGameConditions._typeID.ToString();
            }
            // The coin condition is the game's coin count.
            CurrentGameConditions._triggerCoins = Statics_Game.GameSettings.coinsCollected;
            for (int i = 0; i < GameEvents.Count; i++)
            {
                GameEvent curEvent = GameEvents[i];
                // An event that is not an AI event and sets no conditions fires on every call
                // until it marks itself finished.
                if (isEventTriggered(curEvent))
                {
                    curEvent.FireEvent();
                }

                if (curEvent != null && curEvent.isFinished == true)
                {
                    // Stepping i back after a removal keeps the element that slid into slot i from
                    // being skipped.
                    GameEvents.RemoveAt(i);
                    i--;
                }
            }
        }

        public static bool isEventTriggered(GameEvent theEvent)
        {
            // A negative coin or sanity value in an event means the condition is ignored. The node
            // condition is ignored at 0 or below.
            if (theEvent._triggerCoins > -1 && CurrentGameConditions._triggerCoins != theEvent._triggerCoins)
                return false;

            if (theEvent._triggerSanity > -1 && CurrentGameConditions._triggerSanity != theEvent._triggerSanity)
                return false;

            if (theEvent._lastNodeVisited > 0 && CurrentGameConditions._lastNodeVisited != theEvent._lastNodeVisited)
                return false;
            // AI events fire strictly in ID order. With the counter at 0 and events 0 then 1 in
            // list order, both fire in one pass as the counter goes 0, 1, 2. If event 1 comes
            // first in the list, it waits for the next call. Because of the increment, calling
            // this only to test an AI event uses up its turn.
            if (theEvent is AIEvent)
            {
                if (theEvent._trigger_ID == CurrentGameConditions._trigger_ID)
                {
                    CurrentGameConditions._trigger_ID++;
                    return true;
                }
                else
                    return false;
            }
            return true;
        }


        public static void killEventList()
        {
            // The cast gives null if the first human is not an IHuman, and the next line then
            // throws.
            IHuman hero = BravoRaEngine.objectLibrary.humans[0] as IHuman;

            hero.MapStart = Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/MapHUD/map");
            hero.StackStart = Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/StackHUD/ThoughtStackNode1.1");
            // A fixed spawn point and zero coins put the hero back at a level start before new
            // events are read.
            hero.SetSpawnPoint(new Vector3(1270, 839, 880));
            Statics_Game.GameSettings.coinsCollected = 0;
        }
    }
}
