/*
 * Wires the gameplay objects and their settings into the Zenject container from one serialized
 * settings object on the installer. GameController, Ball, PunchCursor, LevelsManager,
 * ThemesController and CameraCtrl are each bound as IInitializable, as ITickable and as
 * themselves, so one shared instance gets the container's initialize and tick calls. The ball's
 * hooks component comes from the ball prefab and is injected only into Ball, and the state
 * factories are bound as single instances. The settings bindings hand out the nested fields of the
 * serialized object as they stand.
 */
using UnityEngine;
using Zenject;

namespace SolraVio
{
    public class SolraVioInstaller : MonoInstaller
    {
        [SerializeField]
        private Settings settings;

        public override void InstallBindings()
        {
            InstallSpeedGolf();
            InstallSettings();
        }

        private void InstallSpeedGolf()
        {
            // These three ToSingle bindings share one GameController, and each ticked service
            // below follows the same pattern.
            Container.Bind<IInitializable>().ToSingle<GameController>();
            Container.Bind<ITickable>().ToSingle<GameController>();
            Container.Bind<GameController>().ToSingle();

            Container.Bind<BallStateFactory>().ToSingle();

            Container.Bind<IInitializable>().ToSingle<Ball>();
            Container.Bind<ITickable>().ToSingle<Ball>();
            Container.Bind<Ball>().ToSingle();

            // The BallHooks component comes from settings.ball.Prefab, and WhenInjectedInto limits
            // this binding to Ball, so other classes cannot resolve BallHooks through it.
            Container.Bind<BallHooks>()
                .ToSingleMonoBehaviour<BallHooks>(settings.ball.Prefab)
                .WhenInjectedInto<Ball>();

            Container.Bind<PunchStateFactory>().ToSingle();

            Container.Bind<IInitializable>().ToSingle<PunchCursor>();
            Container.Bind<ITickable>().ToSingle<PunchCursor>();
            Container.Bind<PunchCursor>().ToSingle();

            Container.Bind<IInitializable>().ToSingle<LevelsManager>();
            Container.Bind<ITickable>().ToSingle<LevelsManager>();
            Container.Bind<LevelsManager>().ToSingle();

            Container.Bind<IInitializable>().ToSingle<ThemesController>();
            Container.Bind<ITickable>().ToSingle<ThemesController>();
            Container.Bind<ThemesController>().ToSingle();

            Container.Bind<IInitializable>().ToSingle<CameraCtrl>();
            Container.Bind<ITickable>().ToSingle<CameraCtrl>();
            Container.Bind<CameraCtrl>().ToSingle();
        }

        private void InstallSettings()
        {
            // Settings are grouped by owner: the ball and punch-cursor sections each carry the
            // owner's settings plus those of its states.
            Container.Bind<GameController.Settings>().ToSingleInstance(settings.gameController);

            Container.Bind<Ball.Settings>().ToSingleInstance(settings.ball.ballSettings);
            Container.Bind<BallStateDead.Settings>().ToSingleInstance(settings.ball.StateDead);
            Container.Bind<BallStatePunched.Settings>().ToSingleInstance(settings.ball.StatePunched);

            Container.Bind<PunchCursor.Settings>().ToSingleInstance(settings.punchCursor.punchCursorSettings);
            Container.Bind<PunchStateRotate.Settings>().ToSingleInstance(settings.punchCursor.StateRotate);
            Container.Bind<PunchStatePower.Settings>().ToSingleInstance(settings.punchCursor.StatePower);

            Container.Bind<ThemesController.Settings>().ToSingleInstance(settings.themeData);

            Container.Bind<LevelsManager.Settings>().ToSingleInstance(settings.levels);

            Container.Bind<CameraCtrl.Settings>().ToSingleInstance(settings.camera);
        }

        /// <summary>
        /// These nested classes are serializable so Unity stores the whole tree in the scene;
        /// BallSettings and PunchSettings only group fields and are not bound as types here.
        /// </summary>
        [System.Serializable]
        public class Settings
        {
            public GameController.Settings gameController;
            public BallSettings ball;
            public PunchSettings punchCursor;
            public ThemesController.Settings themeData;

            public LevelsManager.Settings levels;

            public CameraCtrl.Settings camera;

            [System.Serializable]
            public class BallSettings
            {
                public GameObject Prefab;
                public Ball.Settings ballSettings;
                public BallStatePunched.Settings StatePunched;
                public BallStateDead.Settings StateDead;
            }

            [System.Serializable]
            public class PunchSettings
            {
                public PunchCursor.Settings punchCursorSettings;
                public PunchStatePower.Settings StatePower;
                public PunchStateRotate.Settings StateRotate;
            }
        }
    }
}
