/*
 * Fills the installers' settings with placeholders by reflection, then overwrites chosen fields
 * with fixed numbers and builds the ball, cursor dots, three levels and three themes. Set and
 * SetAll write fields by name, public or not, so every name must match a field exactly. The game's
 * placeholders go to a list that is then dropped, while the menu's, and the menu items made here,
 * stay in MenuObjects for Host.Show and the parenting pairs. The camera is made first and the
 * installers run last, after every value is in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace SolraVio.Example
{
    /// <summary>
    /// Builds the scene as Unity's loader would: a blank placeholder for every object field of the
    /// installers' settings, the values and objects that the game needs, then both installers run
    /// into one container.
    /// </summary>
    public class Scene
    {
        /// <summary>
        /// Instance fields of either visibility: those declared on the object's own type plus
        /// inherited non-private ones, never a base class's private fields.
        /// </summary>
        const BindingFlags fieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public readonly DiContainer Container = new DiContainer();
        public readonly List<GameObject> MenuObjects = new List<GameObject>();
        public readonly List<GameObject> Themes = new List<GameObject>();
        public readonly GameObject Ball;
        public readonly SolraVioInstaller.Settings GameSettings = new SolraVioInstaller.Settings();
        public readonly MenuInstaller.MenuSettings MenuSettings = new MenuInstaller.MenuSettings();

        public Scene()
        {
            new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);

            var game = GameSettings;
            Fill(game, new List<GameObject>());
            var menu = MenuSettings;
            Fill(menu, MenuObjects);

            Set(game.gameController, "volumeGameOver", 1f);
            Set(game.gameController, "bonusesInMenuGameover", true);
            Set(game.gameController, "interAdWhenBtnClose", true);

            // The ball is the Prefab object Fill made for the ball settings. Ball's constructor
            // looks for a TrailRenderer among its children, so the Trail child must exist before
            // install.
            Ball = game.ball.Prefab;
            Ball.name = "Ball";
            Ball.transform.localScale = new Vector3(0.4f, 0.4f, 1);
            Ball.AddComponent<Rigidbody2D>();
            Ball.AddComponent<Collider2D>();
            Ball.AddComponent<AudioSource>();
            new GameObject("Trail").AddComponent<TrailRenderer>().transform.parent = Ball.transform;
            Set(game.ball.ballSettings, "coinsChipIn", 5);
            var punched = game.ball.StatePunched;
            Set(punched, "punchForce", 12f);
            Set(punched, "lessYVel", -2f);
            Set(punched, "biggerXVel", 6f);
            Set(punched, "soundFrequency", 0.5f);
            SetAll(punched, 1f, "punchVolume", "fallVolume", "flagVolume", "chipInVolume", "volumeHoleInOne", "coinVolume");

            var hurt = game.ball.StateDead.Hurt;
            // The hurt object starts hidden with three named frames; lastPic is the third, hurt3.
            hurt.gameObject.SetActive(false);
            hurt.frames = new[] { new Sprite { name = "hurt1" }, new Sprite { name = "hurt2" }, new Sprite { name = "hurt3" } };
            Set(game.ball.StateDead, "hurtSpriteRen", hurt.gameObject.AddComponent<SpriteRenderer>());
            Set(game.ball.StateDead, "lastPic", hurt.frames.Last());

            // Five dots, Dot1 to Dot5, under the cursor transform.
            for (int i = 1; i <= 5; i++)
            {
                new GameObject("Dot" + i).transform.parent = game.punchCursor.punchCursorSettings.Cursor;
            }
            Set(game.punchCursor.StateRotate, "minAngle", 15f);
            Set(game.punchCursor.StateRotate, "maxAngle", 75f);
            Set(game.punchCursor.StateRotate, "speed", 60f);
            Set(game.punchCursor.StateRotate, "dotsSpace", 0.4f);
            Set(game.punchCursor.StatePower, "speed", 1f);
            Set(game.punchCursor.StatePower, "minDotsSpace", 0.4f);
            Set(game.punchCursor.StatePower, "maxDotsSpace", 1f);

            // Three levels from Level(0), Level(1) and Level(2), starting at x 0, 20 and 40.
            Set(game.levels, "levels", Enumerable.Range(0, 3).Select(Level).ToArray());
            // Named so that a typed hit or trigger can find it by name.
            game.camera.BoundRight.name = "BoundRight";
            game.camera.BoundRight.gameObject.AddComponent<BoxCollider2D>();
            Set(game.camera, "offSetX", 5f);

            // Prices follow theme order: after each Add, Themes.Count - 1 is the theme's index, so
            // the NeedCoins text reads 0 for Classic, 100 for Forest and 300 for Night.
            var prices = new[] { 0, 100, 300 };
            foreach (var theme in new[] { "Classic", "Forest", "Night" })
            {
                Themes.Add(new GameObject(theme));
                // Each theme gets a menu item under ThemesContent, with Active, Select and
                // NeedCoins children named after MenuTheme.States members.
                var item = MenuObject(theme, menu.menu.ThemesContent);
                MenuObject(nameof(MenuTheme.States.Active), item.transform);
                MenuObject(nameof(MenuTheme.States.Select), item.transform);
                MenuObject(nameof(MenuTheme.States.NeedCoins), item.transform).AddComponent<Text>().text = $"{prices[Themes.Count - 1]}";
            }
            Set(game.themeData, "themes", Themes.ToArray());

            // Host's press command invokes methods on this component.
            menu.MenuEvent.AddComponent<MenuEvent>();
            menu.menu.TxtGameState.gameObject.SetActive(false);
            Set(menu.menu, "volumeClick", 1f);
            Set(menu.stateTimeShow, "clockVolume", 1f);
            Set(menu.stateTimeShow, "timeCountDown", 10f);
            Set(menu.stateTimeShow, "shakeIntensity", 0.1f);
            Set(menu.stateTimeShow, "startShake", 0.3f);
            Set(menu.stateGameOver, "giftEvery", 3);
            Set(menu.stateGameOver, "coinsVideoEvery", 2);
            Set(menu.stateGameOver, "coinsForVideo", 30);
            Set(menu.stateGift, "volumeCoinsGet", 1f);
            Set(menu.stateGift, "minCoins", 10);
            Set(menu.stateGift, "maxCoins", 50);
            Set(menu.stateEarnCoins, "volumeGetCoins", 1f);
            SetAll(menu.stateThemes, 1f, "volumeNotAvailable", "volumeOpenTheme");

            // Each pair reads child>parent; the child's transform is moved under the parent's.
            foreach (var pair in new[] { "txtGameState>panelInGame", "txtLevel>panelInGame", "txtLevelNumb>panelInGame",
                "btnClose>panelInGame", "clock>panelInGame", "indicator>clock", "txtLevelReached>panelGameOver", "txtBest>panelGameOver",
                "txtCoins>panelGameOver", "btnGift>panelGameOver", "btnCoinsVideo>panelGameOver", "gift>panelGift",
                "circleGift>panelGift", "txtEarnedCoins>panelCoinsEarned", "txtCoinsQTY>panelThemes",
                "scrollViewContent>panelThemes", "themesContent>panelThemes" })
            {
                var names = pair.Split('>');
                // For a name made more than once, the child is the last object of that name and
                // the parent the first; a name not in MenuObjects makes Last or First throw.
                MenuObjects.Last(o => o.name == names[0]).transform.parent = MenuObjects.First(o => o.name == names[1]).transform;
            }

            // Both installers sit on one SceneContext object and bind into the shared Container,
            // game settings first.
            var context = new GameObject("SceneContext");
            Install(context.AddComponent<SolraVioInstaller>(), game);
            Install(context.AddComponent<MenuInstaller>(), menu);
        }

        void Install(MonoInstaller installer, object settings)
        {
            // Settings and container are in place before InstallBindings runs.
            Set(installer, "settings", settings);
            installer.Container = Container;
            installer.InstallBindings();
        }

        /// <summary>
        /// Levels stand 20 apart: the start spot, then ground, two coins, the flag and the hole.
        /// </summary>
        static Level Level(int index)
        {
            // Worked for index 1: start and coin group at x 20, Coin1 at 24, Coin2 at 28, ground
            // at 26, flag and completion collider at 32.
            float x = 20 * index;
            var level = new GameObject("Level" + (index + 1)).AddComponent<Level>();
            var coins = Part(level, "Coins", x, 0).AddComponent<Coins>();
            var flag = Part(level, "Flag", x + 12, 1).AddComponent<BoxCollider2D>();
            // A thin, tall flag box: 0.1 wide, 2 high.
            flag.transform.localScale = new Vector3(0.1f, 2, 1);
            Part(level, "Ground", x + 6, -1).AddComponent<BoxCollider2D>();
            Part(level, "LevelCompleteCollider", x + 12, -0.5f).AddComponent<BoxCollider2D>();
            Part(coins, "Coin1", x + 4, 2).AddComponent<BoxCollider2D>();
            Part(coins, "Coin2", x + 8, 2.5f).AddComponent<BoxCollider2D>();
            Set(level, "ballPos", Part(level, "BallPos", x, 0).transform);
            Set(level, "flag", flag);
            Set(level, "coinObj", coins);
            // Coin worth grows with the level: Level1's coins are worth 1 each, Level3's worth 3.
            Set(coins, "value", index + 1);
            return level;
        }

        static GameObject Part(Component parent, string name, float x, float y)
        {
            var part = new GameObject(name);
            part.transform.position = new Vector3(x, y, 0);
            part.transform.parent = parent.transform;
            return part;
        }

        /// <summary>
        /// Like Part, but the item is also registered in MenuObjects so Show lists it and the
        /// parenting pairs can find it.
        /// </summary>
        GameObject MenuObject(string name, Transform parent)
        {
            var menuObject = new GameObject(name);
            menuObject.transform.parent = parent;
            MenuObjects.Add(menuObject);
            return menuObject;
        }

        /// <summary>
        /// GameObjects start hidden, as the states show their own; components start shown.
        /// </summary>
        static void Fill(object settings, List<GameObject> made)
        {
            // Only public or [SerializeField] fields are filled.
            foreach (var field in settings.GetType().GetFields(fieldFlags).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))))
            {
                var type = field.FieldType;
                object value = null;
                if (type == typeof(GameObject))
                {
                    // Each placeholder is named after its field, e.g. field btnGift gives an
                    // object btnGift; names are how the parenting pairs and Show find them.
                    var placeholder = new GameObject(field.Name);
                    placeholder.SetActive(false);
                    made.Add(placeholder);
                    value = placeholder;
                }
                else if (typeof(Component).IsAssignableFrom(type))
                {
                    // The component is added to a new object named after the field.
                    var placeholder = new GameObject(field.Name);
                    made.Add(placeholder);
                    value = placeholder.AddComponent(type);
                }
                else if (typeof(UnityEngine.Object).IsAssignableFrom(type))
                {
                    // Other engine objects, such as a Sprite, are constructed bare and named after
                    // the field; Activator needs a parameterless constructor.
                    value = Activator.CreateInstance(type);
                    ((UnityEngine.Object)value).name = field.Name;
                }
                else if (type.IsClass && type.IsDefined(typeof(SerializableAttribute)) && !type.IsArray && type != typeof(string))
                {
                    // A nested [Serializable] class that is neither an array nor a string is
                    // created and filled the same way, its placeholders going into the same list.
                    value = Activator.CreateInstance(type);
                    Fill(value, made);
                }
                // Numbers, strings, arrays and anything else keep their values; Set fills the ones
                // the game needs.
                if (value != null)
                {
                    field.SetValue(settings, value);
                }
            }
        }

        /// <summary>
        /// Writes one value to several fields by name.
        /// </summary>
        static void SetAll(object target, object value, params string[] fields)
        {
            foreach (var field in fields)
            {
                Set(target, field, value);
            }
        }

        public static void Set(object target, string field, object value)
        {
            // GetField gives null for a wrong name, and the call then throws; the value must fit
            // the field's type.
            target.GetType().GetField(field, fieldFlags).SetValue(target, value);
        }
    }
}
