using System;
using UnityEngine;
using UnityEngine.UI;

namespace SolraVio
{
    /// <summary>
    /// The scene's buttons raise these events; the menu state on screen listens to its own.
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
        public static Action<Text> OnClickTheme = (themeName) => { };
        public static Action<string> OnThemeChange = (themeName) => { };

        public static Action OnBtnRestart = () => { };
        public static Action OnBtnThemes = () => { };
        public static Action OnBtnSound = () => { };
        public static Action OnBtnGift = () => { };
        public static Action OnBtnCoinsVideo = () => { };
    }
}
