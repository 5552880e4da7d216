/*
 * Shows the panel and fills its texts in Start, then subscribes its handlers to the MenuEvent
 * buttons and, when a video is offered, to AdsCtrl's finish event. Stop removes every handler and
 * hides the panel, so each Start must be paired with a Stop. Bonus spacing lives in PrefsCenter
 * counts: each offer compares GameOversCount with the count stored when that bonus was last taken.
 * The gift takes precedence over the video.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SolraVio
{
    /// <summary>
    /// Game over panel with the level reached, the best level and the coins. With bonuses it offers
    /// a gift, or else coins for a video, once enough game overs have passed since the last one.
    /// </summary>
    public class MenuStateGameOver : MenuState
    {
        [System.Serializable]
        public class Settings
        {
            [SerializeField] private GameObject panelGameOver;
            [SerializeField] private Text txtLevelReached;
            [SerializeField] private Text txtBest;
            [SerializeField] private Text txtCoins;

            [SerializeField, Space(5f)] private GameObject btnGift;
            /// <summary>
            /// Game overs needed since the last gift before the gift button shows.
            /// </summary>
            [SerializeField] private int giftEvery;

            [SerializeField, Space(5f)] private GameObject btnCoinsVideo;
            /// <summary>
            /// Game overs needed since the last video offer was taken before the video button
            /// shows.
            /// </summary>
            [SerializeField] private int coinsVideoEvery;
            /// <summary>
            /// Coins passed to the EarnCoins state after a finished video.
            /// </summary>
            [SerializeField] private int coinsForVideo;

            public GameObject PanelGameOver => panelGameOver;
            public Text TxtLevelReached => txtLevelReached;
            public Text TxtBest => txtBest;
            public Text TxtCoins => txtCoins;
            public GameObject BtnGift => btnGift;
            public int GiftEvery => giftEvery;
            public GameObject BtnCoinsVideo => btnCoinsVideo;
            public int CoinsVideoEvery => coinsVideoEvery;
            public int CoinsForVideo => coinsForVideo;
        }

        private Settings settings;
        /// <summary>
        /// False unless the creator passes true; without it neither button shows.
        /// </summary>
        private bool isBonuses;

        public MenuStateGameOver(Settings settings, MenuHandler menuHandler, bool isBonuses = false) : base(menuHandler)
        {
            this.settings = settings;
            this.isBonuses = isBonuses;
        }

        public override void Start()
        {
            menuHandler.BackGroundFaded.SetActive(true);
            settings.PanelGameOver.SetActive(true);
            // Level reached comes from the handler; best score and coins come from saved prefs.
            settings.TxtLevelReached.text = menuHandler.LevelScore.ToString();
            settings.TxtBest.text = PrefsCenter.LvlBestScore.ToString();
            settings.TxtCoins.text = PrefsCenter.CoinsCount.ToString();

            // A hidden button cannot be pressed, so only the buttons shown listen.
            bool isGift = isBonuses && PrefsCenter.GameOversCount - PrefsCenter.GiftCount >= settings.GiftEvery;
            // The video needs bonuses, no gift this time, Unity Ads enabled, a ready video, and
            // coinsVideoEvery game overs since RewVideoCount was stored.
            bool isCoinsVideo = isBonuses && !isGift
                && menuHandler.AdsDataObj.isUnityEnabled
                && AdsCtrl.GetInstance().IsUnityAdsReady()
                && PrefsCenter.GameOversCount - PrefsCenter.RewVideoCount >= settings.CoinsVideoEvery;
            // Example: GameOversCount 7 and GiftCount 4 with giftEvery 3 give 7 - 4 = 3 ≥ 3, so
            // the gift shows and the video is not offered at this game over.
            settings.BtnGift.SetActive(isGift);
            settings.BtnCoinsVideo.SetActive(isCoinsVideo);

            MenuEvent.OnBtnRestart += Restart;
            MenuEvent.OnBtnThemes += Themes;
            MenuEvent.OnBtnSound += Sound;
            if (isGift)
            {
                MenuEvent.OnBtnGift += Gift;
            }
            if (isCoinsVideo)
            {
                MenuEvent.OnBtnCoinsVideo += CoinsVideo;
                AdsCtrl.OnRewVideoFinished += CoinsVideoFinished;
            }
        }

        public override void Stop()
        {
            // Every handler is removed, including ones Start did not add; removing an absent
            // delegate leaves the action unchanged.
            MenuEvent.OnBtnRestart -= Restart;
            MenuEvent.OnBtnThemes -= Themes;
            MenuEvent.OnBtnSound -= Sound;
            MenuEvent.OnBtnGift -= Gift;
            MenuEvent.OnBtnCoinsVideo -= CoinsVideo;
            AdsCtrl.OnRewVideoFinished -= CoinsVideoFinished;

            menuHandler.BackGroundFaded.SetActive(false);
            settings.PanelGameOver.SetActive(false);
        }

        private void Restart()
        {
            GameEvent.OnRestartGame();
        }

        private void Themes()
        {
            menuHandler.ChangeState(MenuStates.ThemeShow);
        }

        private void Sound()
        {
            PrefsCenter.IsSoundOn = !PrefsCenter.IsSoundOn;
            // Volume follows the new setting: 1 when on, 0 when off.
            menuHandler.AudioSource.volume = PrefsCenter.IsSoundOn ? 1 : 0;
        }

        private void Gift()
        {
            // Storing the current count restarts the gap at zero, so the next gift needs giftEvery
            // more game overs.
            PrefsCenter.GiftCount = PrefsCenter.GameOversCount;
            menuHandler.ChangeState(MenuStates.Gift);
        }

        private void CoinsVideo()
        {
            // The count is stored before the video shows, so the offer waits again even if the
            // video is skipped or never shown.
            PrefsCenter.RewVideoCount = PrefsCenter.GameOversCount;
            AdsCtrl.GetInstance().RewardedVideo();
        }

        private void CoinsVideoFinished()
        {
            // Reached only through OnRewVideoFinished, which AdsCtrl raises for a finished video;
            // coinsForVideo goes along as the argument.
            menuHandler.ChangeState(MenuStates.EarnCoins, settings.CoinsForVideo);
        }
    }
}
