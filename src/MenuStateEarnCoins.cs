/*
 * Shows a coins panel over the faded background with the amount, then waits for
 * MenuEvent.OnGetCoins. When it fires, the coins are credited, the menu moves to GameOver and a
 * sound plays. Stop undoes everything Start set up.
 */
using System;
using UnityEngine;

namespace SolraVio
{
    public class MenuStateEarnCoins : MenuState
    {
        [Serializable]
        public class Settings
        {
            [SerializeField] private UnityEngine.UI.Text txtEarnedCoins;
            [SerializeField] private GameObject panelCoinsEarned;
            [SerializeField] private AudioClip getCoins;
            [SerializeField, Range(0, 1)] private float volumeGetCoins;

            public UnityEngine.UI.Text TxtEarnedCoins { get { return txtEarnedCoins; } }
            public GameObject PanelCoinsEarned { get { return panelCoinsEarned; } }
            public AudioClip ClipGetCoins { get { return getCoins; } }
            public float VolumeGetCoins { get { return volumeGetCoins; } }
        }

        private Settings settings;
        private int coinsEarned;

        /// <summary>
        /// The int comes from the EarnCoins event value, passed through ChangeState's argument
        /// array; Zenject fills the other parameters.
        /// </summary>
        public MenuStateEarnCoins(Settings settings, MenuHandler menuHandler, int coinsEarned) : base(menuHandler)
        {
            this.settings = settings;
            this.coinsEarned = coinsEarned;
        }

        public override void Start()
        {
            menuHandler.BackGroundFaded.SetActive(true);
            settings.PanelCoinsEarned.SetActive(true);
            settings.TxtEarnedCoins.text = coinsEarned.ToString();
            MenuEvent.OnGetCoins += GetCoins;
        }
        void GetCoins()
        {
            // ChangeState runs this state's Stop, which removes this handler, so one payout
            // happens per state instance. The sound plays on the handler's AudioSource after the
            // switch.
            PrefsCenter.CoinsCount += coinsEarned;
            menuHandler.ChangeState(MenuStates.GameOver);
            menuHandler.AudioSource.PlayOneShot(settings.ClipGetCoins, settings.VolumeGetCoins);
        }
        public override void Stop()
        {
            MenuEvent.OnGetCoins -= GetCoins;
            settings.PanelCoinsEarned.SetActive(false);
            menuHandler.BackGroundFaded.SetActive(false);
        }
    }
}
