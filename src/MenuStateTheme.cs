/*
 * Runs the theme shop screen. Start shows the panel and coin count, refreshes theme states through
 * MenuThemesStatus and remembers the Active theme, then listens for theme clicks and the back
 * button until Stop. A click on an owned theme selects it. A click on a locked theme unlocks it
 * when coins suffice, storing the unlock in PlayerPrefs and deducting the cost, and otherwise
 * plays a not-available sound. Selecting demotes the previous active theme, promotes the new one,
 * broadcasts OnThemeChange and persists the name.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SolraVio
{
    public class MenuStateTheme : MenuState
    {
        [System.Serializable]
        public class Settings
        {
            [SerializeField] private GameObject panelThemes;
            [SerializeField] private Transform scrollViewContent;
            [SerializeField] private Text txtCoinsQTY;

            [SerializeField,Space(10f)] private AudioClip notAvailable;
            [Range(0,1),SerializeField] private float volumeNotAvailable;

            [SerializeField, Space(5f)] private AudioClip openTheme;
            [Range(0, 1), SerializeField] private float volumeOpenTheme;

            public GameObject PanelThemes => panelThemes;
            public Transform ScrollViewContent => scrollViewContent;
            public Text TxtCoinsQTY => txtCoinsQTY;

            public AudioClip NotAvailable => notAvailable;
            public float VolumeNotAvailable => volumeNotAvailable;

            public AudioClip ClipOpenTheme => openTheme;
            public float VolumeOpenTheme => volumeOpenTheme;
        }

        private Settings settings;
        /// <summary>
        /// The theme currently in the Active state; ThemeSelect demotes it when another theme is
        /// chosen.
        /// </summary>
        private MenuTheme themeActive;

        public MenuStateTheme(Settings settings, MenuHandler menuHandler) : base(menuHandler)
        {
            this.settings = settings;
        }

        public override void Start()
        {
            menuHandler.BackGroundFaded.SetActive(true);
            settings.PanelThemes.SetActive(true);
            settings.TxtCoinsQTY.text = PrefsCenter.CoinsCount.ToString();

            // Called before the scan below reads each theme's CurrentState.
            menuHandler.MenuThemesStatus();

            // Takes the first theme found Active; if none is, themeActive keeps its previous
            // value.
            foreach (var menuTheme in menuHandler.MenuThemes)            
                if(menuTheme.CurrentState == MenuTheme.States.Active)
                {
                    themeActive = menuTheme;
                    break;
                }
            
            MenuEvent.OnBackFromThemes += Back;
            MenuEvent.OnClickTheme += ThemeClick;
        }

        public override void Stop()
        {
            MenuEvent.OnBackFromThemes -= Back;
            MenuEvent.OnClickTheme -= ThemeClick;

            menuHandler.BackGroundFaded.SetActive(false);
            settings.PanelThemes.SetActive(false);
        }

        private void ThemeClick(Text themeName)
        {
            foreach (var theme in menuHandler.MenuThemes)            
                if(theme.Name.ToLower() == themeName.text.ToLower())
                {
                    if(theme.CurrentState == MenuTheme.States.Select)
                    {
                        if (menuHandler.Click != null)
                        {
                            menuHandler.AudioSource.PlayOneShot(menuHandler.Click, menuHandler.VolumeClick);
                        }

                        ThemeSelect(theme);
                    }
                    else if(theme.CurrentState == MenuTheme.States.NeedCoins && PrefsCenter.CoinsCount >= theme.CoinsNeed)
                    {
                        // The unlock flag key is Constants._isUnlocked followed by the lower-case
                        // theme name.
                        var key = Constants._isUnlocked + theme.Name.ToLower();
                        PlayerPrefsX.SetBool(key, true);
                        PrefsCenter.CoinsCount -= theme.CoinsNeed;
                        settings.TxtCoinsQTY.text = PrefsCenter.CoinsCount.ToString();
                        if(settings.ClipOpenTheme != null)
                        {
                            menuHandler.AudioSource.PlayOneShot(settings.ClipOpenTheme, settings.VolumeOpenTheme);
                        }
                        ThemeSelect(theme);
                    }
                    else if (theme.CurrentState == MenuTheme.States.NeedCoins && 
                                PrefsCenter.CoinsCount <= theme.CoinsNeed &&
                                settings.NotAvailable != null)
                    {
                        menuHandler.AudioSource.PlayOneShot(settings.NotAvailable, settings.VolumeNotAvailable);
                    }
                    break;
                }
        }

        private void ThemeSelect(MenuTheme menuTheme)
        {
            // Order matters: the old theme is set back to Select before themeActive is replaced.
            themeActive.ChangeState(MenuTheme.States.Select);
            themeActive = menuTheme;
            themeActive.ChangeState(MenuTheme.States.Active);

            MenuEvent.OnThemeChange.Invoke(themeActive.Name);
            PrefsCenter.CurrentTheme = themeActive.Name;
        }

        private void Back()
        {
            if (menuHandler.Click != null)
            {
                menuHandler.AudioSource.PlayOneShot(menuHandler.Click, menuHandler.VolumeClick);
            }

            menuHandler.ChangeState(MenuStates.GameOver);
        }
    }
}
