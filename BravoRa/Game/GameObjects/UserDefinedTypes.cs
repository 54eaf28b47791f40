/*
 * Turns a generic GameObject read from XML into the matching game class, replacing the passed
 * reference with a new object built from the same load data. The XML element name picks the class,
 * and for GameObject elements the value of the first attribute picks among six props.
 */
using BravoRa.Engine.GameObjects;

namespace BravoRa.Game.GameObjects
{
    public class UserDefinedTypes : GameObjectTypes
    {
        public override bool CreateGameObjectType(ref GameObject gameObject)
        {

            // LocalName is the element name without any namespace prefix.
            string objectType = gameObject.load.node.LocalName;

            switch (objectType)
            {
                case "Human":
                    gameObject = new Human(gameObject.load);
                    return true; 
                case "Bot":
                    gameObject = new AI(gameObject.load);
                    return true;
                // Only the first attribute is compared, so the type value must come first on the
                // element; an unmatched value returns false without the log line below.
                case "GameObject":
                    if (gameObject.load.node.Attributes[0].Value == "Sky")
                    {
                        gameObject = new SkySphere(gameObject.load);
                        return true;
                    }
                    else if (gameObject.load.node.Attributes[0].Value == "Portal")
                    {
                        gameObject = new Portal(gameObject.load);
                        return true;
                    }
                    else if (gameObject.load.node.Attributes[0].Value == "WaterPlane")
                    {
                        gameObject = new WaterPlane(gameObject.load);
                        return true;
                    }
                    else if (gameObject.load.node.Attributes[0].Value == "TriggerPlane")
                    {
                        gameObject = new TriggerPlane(gameObject.load);
                        return true;
                    }
                    else if (gameObject.load.node.Attributes[0].Value == "Bomb")
                    {
                        gameObject = new Bomb(gameObject.load);
                        return true;
                    }
                    else if (gameObject.load.node.Attributes[0].Value == "Coins")
                    {
                        gameObject = new Coins(gameObject.load);
                        return true;
                    }
                    return false;
            }
            // Reached only for element names that match no case.
            System.Console.WriteLine("Error Loading XML Object: " + objectType);

            return false;
        }

    }
}
