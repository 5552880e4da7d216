/*
 * Exposes saved progress and settings as typed static properties that read and write PlayerPrefs
 * on every access, with nothing cached in between. Each key comes from nameof of its own property,
 * so renaming a property changes its key and strands any value saved under the old name. Integers
 * and the theme name go to PlayerPrefs directly, and flags go through PlayerPrefsX.
 */
using UnityEngine;

namespace SolraVio
{
    /// <summary>
    /// Saved progress and choices, each kept in PlayerPrefs under its own name.
    /// </summary>
    public static class PrefsCenter
    {
        public static int GameOversCount
        {
            // A key never written reads as 0, so counters on a fresh install start from zero.
            get { return PlayerPrefs.GetInt(nameof(GameOversCount)); }
            set { PlayerPrefs.SetInt(nameof(GameOversCount), value); }
        }

        public static int LvlBestScore
        {
            get { return PlayerPrefs.GetInt(nameof(LvlBestScore)); }
            set { PlayerPrefs.SetInt(nameof(LvlBestScore), value); }
        }

        public static int CoinsCount
        {
            get { return PlayerPrefs.GetInt(nameof(CoinsCount)); }
            set { PlayerPrefs.SetInt(nameof(CoinsCount), value); }
        }

        public static int GiftCount
        {
            get { return PlayerPrefs.GetInt(nameof(GiftCount)); }
            set { PlayerPrefs.SetInt(nameof(GiftCount), value); }
        }

        public static int RewVideoCount
        {
            get { return PlayerPrefs.GetInt(nameof(RewVideoCount)); }
            set { PlayerPrefs.SetInt(nameof(RewVideoCount), value); }
        }

        public static bool IsNotFirstEnter
        {
            // An unsaved flag reads false, so on the first launch IsNotFirstEnter is false.
            get { return PlayerPrefsX.GetBool(nameof(IsNotFirstEnter)); }
            set { PlayerPrefsX.SetBool(nameof(IsNotFirstEnter), value); }
        }

        public static bool IsSoundOn
        {
            get { return PlayerPrefsX.GetBool(nameof(IsSoundOn)); }
            set { PlayerPrefsX.SetBool(nameof(IsSoundOn), value); }
        }

        public static bool IsTutorialPassed
        {
            get { return PlayerPrefsX.GetBool(nameof(IsTutorialPassed)); }
            set { PlayerPrefsX.SetBool(nameof(IsTutorialPassed), value); }
        }

        public static bool IsRateUs
        {
            get { return PlayerPrefsX.GetBool(nameof(IsRateUs)); }
            set { PlayerPrefsX.SetBool(nameof(IsRateUs), value); }
        }

        public static string CurrentTheme
        {
            // Unsaved, this reads as the empty string, which ThemesController.InitAfterMenu takes
            // as no theme chosen.
            get { return PlayerPrefs.GetString(nameof(CurrentTheme)); }
            set { PlayerPrefs.SetString(nameof(CurrentTheme), value); }
        }
    }
}
