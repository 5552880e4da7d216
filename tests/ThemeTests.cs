using System.Linq;
using Xunit;

namespace SolraVio.Tests
{
    public class ThemeTests : GameTest
    {
        MenuTheme.States StateOf(string theme)
        {
            return Host.Get<MenuHandler>().MenuThemes.First(t => t.Name == theme).CurrentState;
        }

        [Fact]
        public void ThemesAreUnlockedWithCoinsSelectedAndRemembered()
        {
            PrefsCenter.CoinsCount = 150;
            Play("wait 0.1; raise GameTestEvent.GameOver; raise MenuEvent.OnBtnThemes");
            Assert.Equal("150", TextOf("txtCoinsQTY"));

            Assert.Contains("[sound] notAvailable", Play("raise MenuEvent.OnClickTheme night"));
            Assert.Equal(MenuTheme.States.NeedCoins, StateOf("night"));
            Assert.Equal(150, PrefsCenter.CoinsCount);

            Assert.Contains("[sound] openTheme", Play("raise MenuEvent.OnClickTheme Forest"));
            Assert.Equal(50, PrefsCenter.CoinsCount);
            Assert.Equal("50", TextOf("txtCoinsQTY"));
            Assert.Equal(MenuTheme.States.Active, StateOf("forest"));
            Assert.Equal(MenuTheme.States.Select, StateOf("classic"));
            Assert.Equal(new[] { false, true, false }, Host.Scene.Themes.Select(t => t.activeSelf));

            Assert.Contains("[sound] click", Play("raise MenuEvent.OnClickTheme classic; raise MenuEvent.OnClickTheme forest"));
            Assert.Equal(50, PrefsCenter.CoinsCount);
            Play("raise MenuEvent.OnBackFromThemes");
            Assert.Equal(MenuStates.GameOver, Menu);

            Relaunch();
            Assert.Equal("forest", PrefsCenter.CurrentTheme);
            Assert.Equal(MenuTheme.States.Active, StateOf("forest"));
            Assert.Equal(MenuTheme.States.Select, StateOf("classic"));
            Assert.Equal(new[] { false, true, false }, Host.Scene.Themes.Select(t => t.activeSelf));
        }
    }
}
