/*
 * Registers the menu's services and per-state settings with the Zenject container from one
 * serialized settings object on the installer. MenuHandler is bound as IInitializable, as
 * ITickable and as itself, so the container drives its initialize and tick calls. The MenuEvent
 * component is taken from the GameObject in the settings and is injected only into MenuHandler.
 * Each menu state's Settings is handed over as the instance stored in the serialized object.
 */
using UnityEngine;
using Zenject;

namespace SolraVio
{
    public class MenuInstaller : MonoInstaller
    {
        [SerializeField]
        private MenuSettings settings;

        public override void InstallBindings()
        {
            InstallMenu();
            InstallSettings();
        }

        private void InstallMenu()
        {
            // With ToSingle, these three bindings resolve to one shared MenuHandler, not three
            // separate ones.
            Container.Bind<IInitializable>().ToSingle<MenuHandler>();
            Container.Bind<ITickable>().ToSingle<MenuHandler>();
            Container.Bind<MenuHandler>().ToSingle();

            Container.Bind<MenuEvent>()
                .ToSingleMonoBehaviour<MenuEvent>(settings.MenuEvent)
                .WhenInjectedInto<MenuHandler>();

            Container.Bind<MenuStateFactory>().ToSingle();
            // The container creates a new GameObject to hold the AsyncProcessor component.
            Container.Bind<AsyncProcessor>().ToSingleGameObject();
        }

        private void InstallSettings()
        {
            // Each state's Settings type is bound to its matching field, so a state added here
            // also needs a field in MenuSettings below.
            Container.Bind<MenuHandler.MenuSettings>().ToSingleInstance(settings.menu);
            Container.Bind<MenuStateStart.Settings>().ToSingleInstance(settings.stateStart);
            Container.Bind<MenuStateTimerShow.Settings>().ToSingleInstance(settings.stateTimeShow);
            Container.Bind<MenuStateGameOver.Settings>().ToSingleInstance(settings.stateGameOver);
            Container.Bind<MenuStateRateUs.Settings>().ToSingleInstance(settings.stateRateUs);
            Container.Bind<MenuStateGift.Settings>().ToSingleInstance(settings.stateGift);
            Container.Bind<MenuStateTheme.Settings>().ToSingleInstance(settings.stateThemes);
            Container.Bind<MenuStateReviveForVideo.Settings>().ToSingleInstance(settings.stateRevive4Video);
            Container.Bind<MenuStateEarnCoins.Settings>().ToSingleInstance(settings.stateEarnCoins);
            Container.Bind<MenuStateTutorial.Settings>().ToSingleInstance(settings.stateTutorial);
        }

        /// <summary>
        /// Serializable so that Unity shows and saves these fields in the installer's inspector.
        /// </summary>
        [System.Serializable]
        public class MenuSettings
        {
            public GameObject MenuEvent;
            public MenuHandler.MenuSettings menu;
            public MenuStateStart.Settings stateStart;
            public MenuStateTimerShow.Settings stateTimeShow;
            public MenuStateGameOver.Settings stateGameOver;
            public MenuStateRateUs.Settings stateRateUs;
            public MenuStateGift.Settings stateGift;
            public MenuStateEarnCoins.Settings stateEarnCoins;
            public MenuStateTheme.Settings stateThemes;
            public MenuStateReviveForVideo.Settings stateRevive4Video;
            public MenuStateTutorial.Settings stateTutorial;
        }
    }
}
