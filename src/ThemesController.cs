/*
 * Keeps only the scenery root of the chosen theme active. Initialize subscribes ShowTheme to
 * MenuEvent.OnThemeChange, and InitAfterMenu saves the first root's name when no theme is stored,
 * then shows the stored one.
 */
using System;
using UnityEngine;
using Zenject;

namespace SolraVio
{
    /// <summary>
    /// Shows the scenery of the current theme only; each root is named like its menu item.
    /// </summary>
    public class ThemesController : IInitializable, ITickable
    {
        [Serializable]
        public class Settings
        {
            [SerializeField] GameObject[] themes;

            public GameObject[] Themes { get { return themes; } }
        }

        Settings settings;

        public ThemesController(Settings settings)
        {
            this.settings = settings;
        }

        public void Initialize()
        {
            MenuEvent.OnThemeChange += ShowTheme;
        }

        public void Tick()
        {
        }

        public void InitAfterMenu()
        {
            if (PrefsCenter.CurrentTheme == string.Empty)
            {
                // Needs at least one configured theme, or this index throws.
                PrefsCenter.CurrentTheme = settings.Themes[0].name;
            }
            ShowTheme(PrefsCenter.CurrentTheme);
        }

        void ShowTheme(string themeName)
        {
            foreach (var theme in settings.Themes)
            {
                // Matching ignores case, and a name that matches no root leaves every root hidden.
                theme.SetActive(theme.name.ToLower() == themeName.ToLower());
            }
        }
    }
}
