/*
 * Each public method raises the static action of the same name with an On prefix, passing
 * ClickTheme's Text through. The actions start as empty handlers, so a press with no listener does
 * nothing. Listeners attach with += and detach with -=, as MenuStateGameOver does in Start and
 * Stop. OnThemeChange has no button method here.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SolraVio
{
    /// <summary>
    /// The scene's buttons call these methods, each raising its event; the menu state on screen
    /// listens to its own.
    /// </summary>
    public class MenuEvent : MonoBehaviour
    {
        public static Action OnBtnClose = () => { };
        public static Action OnGiftOpen = () => { };
        public static Action OnGetCoins = () => { };
        public static Action OnRateUsYes = () => { };
        public static Action OnRateUsNo = () => { };
        public static Action OnBtnRewVideoOK = () => { };
        public static Action OnBtnRewVideoClose = () => { };
        public static Action OnBackFromThemes = () => { };
        /// <summary>
        /// Carries the label component itself, so a listener reads the theme name from its text.
        /// </summary>
        public static Action<Text> OnClickTheme = (themeName) => { };
        public static Action<string> OnThemeChange = (themeName) => { };

        /// <summary>
        /// The game over panel's buttons; MenuStateGameOver listens to these while it is shown.
        /// </summary>
        public static Action OnBtnRestart = () => { };
        public static Action OnBtnThemes = () => { };
        public static Action OnBtnSound = () => { };
        public static Action OnBtnGift = () => { };
        public static Action OnBtnCoinsVideo = () => { };

        public void BtnClose()
        {
            OnBtnClose();
        }

        public void GiftOpen()
        {
            OnGiftOpen();
        }

        public void GetCoins()
        {
            OnGetCoins();
        }

        public void RateUsYes()
        {
            OnRateUsYes();
        }

        public void RateUsNo()
        {
            OnRateUsNo();
        }

        public void BtnRewVideoOK()
        {
            OnBtnRewVideoOK();
        }

        public void BtnRewVideoClose()
        {
            OnBtnRewVideoClose();
        }

        public void BackFromThemes()
        {
            OnBackFromThemes();
        }

        /// <summary>
        /// Passes the Text through, as a Button's On Click passes its set argument.
        /// </summary>
        public void ClickTheme(Text themeName)
        {
            OnClickTheme(themeName);
        }

        public void BtnRestart()
        {
            OnBtnRestart();
        }

        public void BtnThemes()
        {
            OnBtnThemes();
        }

        public void BtnSound()
        {
            OnBtnSound();
        }

        public void BtnGift()
        {
            OnBtnGift();
        }

        public void BtnCoinsVideo()
        {
            OnBtnCoinsVideo();
        }
    }
}
