/*
 * Drives the game with scripted input to test the theme shop: with 150 coins, an unaffordable
 * theme is refused, Forest is bought and becomes active, owned themes switch for free, and the
 * choice survives a relaunch.
 */
using System.Linq;
using Xunit;

namespace SolraVio.Tests
{
    public class ThemeTests : GameTest
    {
        /// <summary>
        /// Matches the exact-case theme name; First throws if nothing matches, which fails the
        /// test.
        /// </summary>
        MenuTheme.States StateOf(string theme)
        {
            return Host.Get<MenuHandler>().MenuThemes.First(t => t.Name == theme).CurrentState;
        }

        [Fact]
        public void ThemesAreUnlockedWithCoinsSelectedAndRemembered()
        {
            PrefsCenter.CoinsCount = 150;
            Play("wait 0.1; raise GameTestEvent.GameOver; press BtnThemes");
            Assert.Equal("150", TextOf("txtCoinsQTY"));
            Assert.Equal(MenuTheme.States.Active, StateOf("Classic"));

            // The refused purchase only plays a sound: Night stays locked and no coins are spent.
            Assert.Contains("[sound] notAvailable", Play("press ClickTheme night"));
            Assert.Equal(MenuTheme.States.NeedCoins, StateOf("Night"));
            Assert.Equal(150, PrefsCenter.CoinsCount);

            Assert.Contains("[sound] openTheme", Play("press ClickTheme Forest"));
            // 150 down to 50 means Forest cost 100 coins.
            Assert.Equal(50, PrefsCenter.CoinsCount);
            Assert.Equal("50", TextOf("txtCoinsQTY"));
            Assert.Equal(MenuTheme.States.Active, StateOf("Forest"));
            Assert.Equal(MenuTheme.States.Select, StateOf("Classic"));
            Assert.Equal(new[] { false, true, false }, Host.Scene.Themes.Select(t => t.activeSelf));

            // Both themes are owned now, so switching between them only clicks and costs nothing.
            Assert.Contains("[sound] click", Play("press ClickTheme classic; press ClickTheme forest"));
            Assert.Equal(50, PrefsCenter.CoinsCount);
            Play("press BackFromThemes");
            Assert.Equal(MenuStates.GameOver, Menu);

            // Restarts the game, so the selection must come back from saved prefs.
            Relaunch();
            Assert.Equal("Forest", PrefsCenter.CurrentTheme);
            Assert.Equal(MenuTheme.States.Active, StateOf("Forest"));
            Assert.Equal(MenuTheme.States.Select, StateOf("Classic"));
            Assert.Equal(new[] { false, true, false }, Host.Scene.Themes.Select(t => t.activeSelf));
        }
    }
}
