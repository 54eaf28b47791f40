/*
 * Two helpers that each print a numbered message to the console, one for a bridge step and one for
 * a popped bubble.
 */
using System;
namespace BravoRa.Engine.Compiler
{
    public class CompilerMethods
    {
        public static void buildBridge(int i)
        {
            Console.WriteLine("You built step " + i + " of the bridge.");
        }

        public static void burstBubble(int i, bool isBubble)
        {
            Console.WriteLine("You popped bubble " + i + ".");
            isBubble = false;
        }
    }
}
