/*
 * Gives each xUnit test a fresh game. The base constructor switches to a temporary folder,
 * captures console output and launches a Host. Tests then drive the game with Play command
 * strings, read its state through Host, Menu and the menu-object helpers, and call Relaunch to
 * check what survives a restart. The current directory and Console.Out are shared by the whole
 * process, so the assembly attribute turns off parallel test runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using SolraVio;
using SolraVio.Example;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SolraVio.Tests
{
    /// <summary>
    /// Each test plays in a folder of its own (PlayerPrefs live in the working directory), with the
    /// statics that outlive a game reset before each launch.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        readonly StringWriter output = new StringWriter();
        readonly TextWriter console = Console.Out;
        readonly string folder = Directory.CreateTempSubdirectory().FullName;
        readonly string workingDirectory = Directory.GetCurrentDirectory();

        /// <summary>
        /// The directory has to change before Launch so the new Host reads and writes its
        /// PlayerPrefs in this test's folder.
        /// </summary>
        protected GameTest()
        {
            Directory.SetCurrentDirectory(folder);
            Console.SetOut(output);
            Launch();
        }

        protected Host Host { get; private set; }
        protected MenuStates Menu => Host.Get<MenuHandler>().State;
        protected GameObject BallObject => Host.Scene.Ball;

        protected void Launch()
        {
            Engine.Reset();
            // Each public static delegate field on these types is replaced by a compiled lambda
            // that matches the delegate's parameters and does nothing. Handlers subscribed by the
            // previous Host therefore no longer fire, and raising an event never meets a null
            // field.
            foreach (var type in new[] { typeof(GameEvent), typeof(GameTestEvent), typeof(MenuTestEvent), typeof(MenuEvent), typeof(AdsCtrl) })
            {
                foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public))
                {
                    var parameters = field.FieldType.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
                    field.SetValue(null, Expression.Lambda(field.FieldType, Expression.Empty(), parameters).Compile());
                }
            }
            // Clears the AdsCtrl singleton so the new Host creates its own.
            typeof(AdsCtrl).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            Host = new Host();
        }

        /// <summary>
        /// Quits as the program does at the end of input, then starts it again.
        /// </summary>
        protected void Relaunch()
        {
            // Saves first so the values the last run set are on disk when the next Host starts.
            PlayerPrefs.Save();
            Launch();
        }

        /// <summary>
        /// Runs the commands, split at ';', and returns what they printed.
        /// </summary>
        protected string Play(string commands)
        {
            // Remembers where the captured output ends, so only the text printed by these commands
            // is returned.
            int start = output.GetStringBuilder().Length;
            foreach (var command in commands.Split(';'))
            {
                Host.Command(command);
            }
            return output.ToString().Substring(start);
        }

        protected GameObject MenuObject(string name)
        {
            // Last picks the most recently added object with that name.
            return Host.Scene.MenuObjects.Last(o => o.name == name);
        }

        protected string TextOf(string name)
        {
            return MenuObject(name).GetComponent<Text>().text;
        }

        protected bool Shown(string name)
        {
            return MenuObject(name).activeInHierarchy;
        }

        /// <summary>
        /// Puts back the console and working directory before deleting the folder, which the
        /// process would otherwise still be using.
        /// </summary>
        public void Dispose()
        {
            Console.SetOut(console);
            Directory.SetCurrentDirectory(workingDirectory);
            Directory.Delete(folder, true);
        }
    }
}
