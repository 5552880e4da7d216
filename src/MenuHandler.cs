/*
 * Runs the in-game menu as a state machine. Each static MenuTestEvent event maps to one MenuStates
 * value, and ChangeState stops the current MenuState, has MenuStateFactory build the next one with
 * any event payload, and starts it. Zenject calls Initialize once to set the sound volume, wrap
 * each theme entry in a MenuTheme, mark theme status and subscribe to the events. Tick forwards
 * each frame to the current state's Update, so a ChangeState call has to come before it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace SolraVio
{
    public class MenuHandler : IInitializable, ITickable
    {
        /// <summary>
        /// Inspector-filled menu data. Private fields are read through read-only properties, and
        /// public fields are read directly by the handler's getters.
        /// </summary>
        [Serializable]
        public class MenuSettings
        {
            [SerializeField] private AudioSource menuAudioSrc;
            [SerializeField] private AudioClip click;
            [SerializeField, Range(0, 1)] private float volumeClick;

            [Space(5)]
            public GameObject panelInGame;
            public GameObject backGroundFade;
            public GameObject btnClose;
            [SerializeField] private Text txtGameState;
            public Text txtLevel;
            public RectTransform clock;
            public Image indicator;
            [SerializeField] private Text txtLevelNumb;
            [SerializeField] private Transform themesContent;

            public AudioSource MenuAudioSrc { get { return menuAudioSrc; } }
            public AudioClip Click { get { return click; } }
            public float VolumeClick { get { return volumeClick; } }
            public Text TxtLevelNumb { get { return txtLevelNumb; } }
            public Text TxtGameState { get { return txtGameState; } }
            public Transform ThemesContent { get { return themesContent; } }
        }

        /// <summary>
        /// Zenject sets these after construction, so Initialize and the getters that read gameCtrl
        /// depend on injection having finished.
        /// </summary>
        [Inject] private GameController gameCtrl;
        [Inject] private ThemesController themCtrl;
        private MenuSettings settings;
        /// <summary>
        /// Filled once in Initialize with one entry per child of ThemesContent, in child order.
        /// </summary>
        private List<MenuTheme> menuThemes = new List<MenuTheme>();
        /// <summary>
        /// The live state object, null until the first ChangeState call; State holds its enum
        /// value.
        /// </summary>
        private MenuState state;
        public MenuStates State { get; private set; }
        private MenuStateFactory stateFactory;

        /// <summary>
        /// Zenject supplies all three arguments, and the async processor is exposed through Async
        /// for states to use.
        /// </summary>
        public MenuHandler(MenuSettings settings, MenuStateFactory stateFactory, AsyncProcessor asyncProcessor)
        {
            this.stateFactory = stateFactory;
            this.settings = settings;
            Async = asyncProcessor;
        }

        #region GET
        /// <summary>
        /// Pass-through accessors so that states, which hold only the handler, can reach UI objects
        /// and game data.
        /// </summary>
        public GameObject PanelInGame { get { return settings.panelInGame; } }
        public List<MenuTheme> MenuThemes { get { return menuThemes; } }
        public GameObject BackGroundFaded { get { return settings.backGroundFade; } }
        public GameObject BtnClose { get { return settings.btnClose; } }
        public Text TxtGameState { get { return settings.TxtGameState; } }
        public Text TxtLevelNumb { get { return settings.TxtLevelNumb; } }
        public Image Indicator { get { return settings.indicator; } }
        public RectTransform Clock { get { return settings.clock; } }
        public int LevelScore { get { return gameCtrl.LevelScore; } }
        public AdsData AdsDataObj { get { return gameCtrl.InitDataObj.Ads; } }
        public RateData RateDataObj { get { return gameCtrl.InitDataObj.Rate; } }
        public AsyncProcessor Async { get; private set; }
        public AudioSource AudioSource { get { return settings.MenuAudioSrc; } }
        public AudioClip Click { get { return settings.Click; } }
        public float VolumeClick { get { return settings.VolumeClick; } }
        #endregion
        public void Initialize()
        {
            // Sound is muted or restored by volume, 0 when off and 1 when on, rather than by
            // stopping the source.
            AudioSource.volume = PrefsCenter.IsSoundOn ? 1 : 0;
            TxtLevelNumb.text = "1";
            // Enumerating a Transform yields only its direct children, so nested objects do not
            // become themes.
            foreach (Transform item in settings.ThemesContent)
            {
                menuThemes.Add(new MenuTheme(item));
            }
            themCtrl.InitAfterMenu();
            MenuThemesStatus();
            // Each handler below only switches state; EarnCoins and ShowText forward their payload
            // as a constructor argument.
            MenuTestEvent.InGameStart += InGameStart;
            MenuTestEvent.InGameTimer += InGameTimer;
            MenuTestEvent.GameOver += GameOver;
            MenuTestEvent.ShowText += ShowText;
            MenuTestEvent.RateUs += RateUs;
            MenuTestEvent.Gift += Gift;
            MenuTestEvent.EarnCoins += EarnCoins;
            MenuTestEvent.ThemeShow += ThemeShow;
            MenuTestEvent.RewardedVideo += RewardedVideo;
            MenuTestEvent.Tutorial += Tutorial;
        }


        public void Tick()
        {
            state.Update();
        }
        private void Tutorial()
        {
            ChangeState(MenuStates.Tutorial);
        }
        private void RewardedVideo()
        {
            ChangeState(MenuStates.Revive4Video);
        }
        private void InGameTimer()
        {
            ChangeState(MenuStates.InGameTimer);
        }
        private void ThemeShow()
        {
            ChangeState(MenuStates.ThemeShow);
        }
        private void EarnCoins(int value)
        {
            ChangeState(MenuStates.EarnCoins, value);
        }
        private void GameOver()
        {
            ChangeState(MenuStates.GameOver);
        }
        private void InGameStart()
        {
            ChangeState(MenuStates.InGameStart);
        }
        private void ShowText(string message)
        {
            ChangeState(MenuStates.ShowText, message);
        }
        private void Gift()
        {
            ChangeState(MenuStates.Gift);
        }
        private void RateUs()
        {
            ChangeState(MenuStates.RateUs);
        }
        /// <summary>
        /// Sets each theme's look from saved data. The lower-cased name forms its unlock key, and
        /// the check is case-insensitive. For example, with themes Classic, Neon and Wood and
        /// current theme "neon", Classic is force-unlocked and becomes Select, Neon becomes Active,
        /// and Wood becomes Select only if its saved flag is true, otherwise NeedCoins.
        /// </summary>
        public void MenuThemesStatus()
        {
            int curind = 0;
            foreach (var item in MenuThemes)
            {
                string key = Constants._isUnlocked + item.Name.ToLower();
                // The first theme's unlock flag is always written true, so it can never show
                // NeedCoins.
                if (curind == 0) { PlayerPrefsX.SetBool(key, true); }
                if (item.Name.ToLower() == PrefsCenter.CurrentTheme.ToLower())
                {
                    item.ChangeState(MenuTheme.States.Active);
                }
                else if (item.Name.ToLower() != PrefsCenter.CurrentTheme.ToLower() && PlayerPrefsX.GetBool(key))
                {
                    item.ChangeState(MenuTheme.States.Select);
                }
                else
                {
                    item.ChangeState(MenuTheme.States.NeedCoins);
                }
                curind++;
            }
        }

        /// <summary>
        /// State is set before the old state stops, and the old state stops before the new one is
        /// built. Its unsubscriptions and hidden panels therefore take effect before the new
        /// state's Start runs. Arguments pass unchanged to the factory.
        /// </summary>
        public void ChangeState(MenuStates state, params object[] constructorArgs)
        {
            this.State = state;
            if (this.state != null)
            {
                this.state.Stop();
            }
            this.state = stateFactory.Create(state, constructorArgs);
            this.state.Start();
        }
    }
}
