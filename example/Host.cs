/*
 * Runs the game without the Unity editor. It builds the Scene, initializes every resolved
 * IInitializable, then advances tickables and Engine in 0.02 s frames as typed commands ask. Input
 * commands set an Input flag or key and run one frame. Contact commands look up an object by name
 * and send the ball the matching callback message. Press and raise reach MenuEvent methods or
 * static event fields by reflection, and show prints a text snapshot of game and menu.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace SolraVio.Example
{
    /// <summary>
    /// The engine's part: initializes the game, runs its frames of 0.02 s, feeds input and reports
    /// the ball's contacts, one typed command at a time.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Seconds per frame; wait turns its seconds into a frame count by dividing by this.
        /// </summary>
        const float frameTime = 0.02f;

        public readonly Scene Scene = new Scene();
        /// <summary>
        /// Resolved once, after every Initialize has run; Frame ticks them in this list's order and
        /// Get&lt;T&gt; searches the same instances.
        /// </summary>
        readonly List<ITickable> tickables;

        public Host()
        {
            // All initializers run before any tickable is resolved or ticked.
            foreach (var initializable in Scene.Container.ResolveAll<IInitializable>())
            {
                initializable.Initialize();
            }
            tickables = Scene.Container.ResolveAll<ITickable>();
            // The first frame runs at once, as Unity shows a scene as soon as it is loaded.
            Frame();
        }

        /// <summary>
        /// Returns the first resolved tickable of type T; First throws when none is a T, so Show
        /// needs MenuHandler, GameController and PunchCursor bound as tickables.
        /// </summary>
        public T Get<T>()
        {
            return tickables.OfType<T>().First();
        }

        public void Frame()
        {
            // One frame: every tickable ticks, then Engine steps by frameTime, so changes made in
            // Tick are in place before the step.
            foreach (var tickable in tickables)
            {
                tickable.Tick();
            }
            Engine.Step(frameTime);
        }

        public void Command(string line)
        {
            // Text after '#' is a comment and runs of spaces collapse: "wait  0.5 # pause" gives
            // the words wait and 0.5.
            var words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank and comment-only lines do nothing.
            if (words.Length == 0)
            {
                return;
            }
            // Everything after the command word, rejoined with single spaces, so a name may hold
            // spaces.
            var arg = string.Join(" ", words.Skip(1));
            switch (words[0])
            {
                case "wait":
                    // Seconds to frames, rounded to nearest: wait 0.5 gives 0.5 / 0.02 = 25
                    // frames; zero or a negative runs none. The invariant culture makes the
                    // decimal mark a dot on any machine.
                    for (int i = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / frameTime); i > 0; i--)
                    {
                        Frame();
                    }
                    break;
                case "down":
                    // The flag is set before the frame so tickables can see it during that frame.
                    Input.mouseDown = true;
                    Frame();
                    break;
                case "up":
                    Input.mouseUp = true;
                    Frame();
                    break;
                case "key":
                    // Enum.Parse is case-sensitive and throws unless the argument names a KeyCode
                    // member exactly.
                    Input.keysDown.Add(Enum.Parse<KeyCode>(arg));
                    Frame();
                    break;
                case "trigger":
                    // A trigger callback takes the Collider2D itself, while the collision
                    // callbacks below take a Collision2D wrapping it.
                    Contact("OnTriggerEnter2D", arg, collider => collider);
                    break;
                case "hit":
                    Contact("OnCollisionEnter2D", arg, collider => new Collision2D { collider = collider });
                    break;
                case "leave":
                    Contact("OnCollisionExit2D", arg, collider => new Collision2D { collider = collider });
                    break;
                case "press":
                    // The word after press is the MenuEvent method name and the rest becomes the
                    // label text, e.g. press ClickTheme Forest; a name must follow press.
                    Press(words[1], string.Join(" ", words.Skip(2)));
                    break;
                case "raise":
                    // The word after raise is Type.Field, then one optional argument, e.g. raise
                    // GameEvent.OnLevelComplete true.
                    Raise(words[1], string.Join(" ", words.Skip(2)));
                    break;
                case "show":
                    // Write rather than WriteLine, as Show's text already ends with a line break.
                    Console.Write(Show());
                    break;
                default:
                    Console.WriteLine($"unknown command: {line}");
                    break;
            }
        }

        /// <summary>
        /// The contact is with the object of that name nearest the ball; none while the ball is
        /// hidden or that object or its collider is off.
        /// </summary>
        void Contact(string message, string name, Func<Collider2D, object> contact)
        {
            var ball = Scene.Ball;
            // Candidates are objects with exactly that name and a Collider2D, ranked by horizontal
            // distance to the ball: with the ball at x 30, Level2's Flag at x 32 wins over
            // Level1's at x 12. OrderBy is stable, so ties keep scene order.
            var collider = GameObject.Scene.Where(o => o.name == name).Select(o => o.GetComponent<Collider2D>()).Where(c => c != null)
                .OrderBy(c => Math.Abs(c.transform.position.x - ball.transform.position.x)).FirstOrDefault();
            // The nearest candidate is checked only after it is chosen, so a hidden or disabled
            // nearest object gives no contact even when a farther one is active.
            if (collider == null || !ball.activeInHierarchy || !collider.gameObject.activeInHierarchy || !collider.enabled)
            {
                Console.WriteLine($"no contact with {name}");
                return;
            }
            // SendMessage calls the method of that name on the ball's components, such as
            // BallHooks, which hands it on to the current ball state.
            ball.SendMessage(message, contact(collider));
        }

        static void Raise(string name, string arg)
        {
            // Splits at the last dot: GameEvent.OnTimeUp gives the type SolraVio.GameEvent and the
            // static field OnTimeUp.
            var dot = name.LastIndexOf('.');
            var action = (Delegate)typeof(GameEvent).Assembly.GetType("SolraVio." + name.Substring(0, dot)).GetField(name.Substring(dot + 1)).GetValue(null);
            // The delegate's Invoke signature tells how many arguments it takes.
            var parameters = action.GetType().GetMethod("Invoke").GetParameters().Select(p => p.ParameterType).ToArray();
            object value = null;
            if (parameters.Length == 1)
            {
                var type = parameters[0];
                // One parameter gets the argument converted to its type with the invariant
                // culture: "true" becomes a bool for Action<bool>, and Action<string> takes it as
                // is. A delegate with no parameters is invoked with none, and the argument is
                // ignored.
                value = type == typeof(string) ? arg : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
            }
            action.DynamicInvoke(parameters.Length == 1 ? new[] { value } : new object[0]);
        }

        /// <summary>
        /// As a Button's On Click does: calls that public method of the scene's MenuEvent component,
        /// ClickTheme with the button's label holding the text.
        /// </summary>
        void Press(string name, string text)
        {
            // GetMethod looks the public method up by its exact name.
            var method = typeof(MenuEvent).GetMethod(name);
            object[] args = new object[0];
            if (method.GetParameters().Length == 1)
            {
                var label = new GameObject("button").AddComponent<Text>();
                label.text = text;
                args = new object[] { label };
            }
            // Invoked on the MenuEvent component that Scene added to the menu settings' MenuEvent
            // object.
            method.Invoke(Scene.MenuSettings.MenuEvent.GetComponent<MenuEvent>(), args);
        }

        public string Show()
        {
            var ball = Scene.Ball;
            var text = new StringBuilder();
            // First line: menu state, level score, best score, coins and sound. Second line: ball
            // position or hidden, cursor state, camera x to two decimals and the active scenery
            // themes.
            text.AppendLine($"menu {Get<MenuHandler>().State} | level {Get<GameController>().LevelScore} | best {PrefsCenter.LvlBestScore}"
                + $" | coins {PrefsCenter.CoinsCount} | sound {(PrefsCenter.IsSoundOn ? "on" : "off")}");
            text.AppendLine($"ball {(ball.activeInHierarchy ? ball.transform.position.ToString() : "hidden")} | cursor {Get<PunchCursor>().CurrentState}"
                + $" | camera x {Camera.main.transform.position.x:0.00} | scenery {string.Join(" ", Scene.Themes.Where(t => t.activeSelf).Select(t => t.name))}");
            // Only root menu objects start a walk; Append reaches the rest through children, so
            // nothing prints twice.
            foreach (var menuObject in Scene.MenuObjects.Where(o => o.transform.parent == null))
            {
                Append(text, menuObject.transform, 1);
            }
            return text.ToString();
        }

        static void Append(StringBuilder text, Transform item, int depth)
        {
            // activeSelf stops the walk at a hidden object, leaving out its whole subtree; objects
            // carrying an AudioSource are skipped too.
            if (!item.gameObject.activeSelf || item.GetComponent<AudioSource>() != null)
            {
                return;
            }
            var label = item.GetComponent<Text>();
            var image = item.GetComponent<Image>();
            // Two spaces per level. A Text shows its text, or else an Image shows its fill: an
            // Image filled 0.5 at depth 2 prints "    name: 0.50".
            text.AppendLine(new string(' ', 2 * depth) + item.name + (label != null ? ": " + label.text : image != null ? $": {image.fillAmount:0.00}" : ""));
            foreach (Transform child in item)
            {
                Append(text, child, depth + 1);
            }
        }
    }
}
