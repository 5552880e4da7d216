using System;
using UnityEngine;

namespace SolraVio.Example
{
    /// <summary>
    /// Plays the game from typed commands, one a line, until the end of input; then saves
    /// PlayerPrefs as Unity does when the game quits.
    /// </summary>
    public class Program
    {
        public static void Main()
        {
            var host = new Host();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                host.Command(line);
            }
            PlayerPrefs.Save();
        }
    }
}
