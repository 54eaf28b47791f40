/*
 * Holds buildStairs, which only writes its argument to the console.
 */
using System;
using BravoRa.Game.Globals;

namespace BravoRa.Game
{
    public class CompilerMethods
    {
        public static void buildStairs(int i)
        {
            Console.WriteLine(i);
        }
    }
}
