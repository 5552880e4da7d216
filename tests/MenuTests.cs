/*
 * Drives the game's menus through scripted commands and checks the results: the dead effect and
 * GameOver menu after the ball leaves the bounds, the clock's countdown, the close button, the
 * GameOver buttons, the gift and coin rewards, the tutorial on first play, and the test hooks that
 * force each menu state. Tests that set PrefsCenter values call Relaunch so the new Host starts
 * from them.
 */
using SolraVio.Example;
using UnityEngine;
using Xunit;

namespace SolraVio.Tests
{
    public class MenuTests : GameTest
    {
        [Fact]
        public void OutOfBoundsPlaysTheDeadEffectThenTheGameOverMenu()
        {
            // Makes a short shot so the ball is in play when it crosses the right bound.
            Play("wait 0.1; down; wait 0.3; up; wait 0.1");
            var output = Play("trigger BoundRight; wait 0.02");
            Assert.Contains("[sound] clipGameOver 1.00", output);
            Assert.Equal("Out of bounds", TextOf("txtGameState"));
            // Leaving the bounds counts one game over and stores level 1 as the best level.
            Assert.Equal(1, PrefsCenter.GameOversCount);
            Assert.Equal(1, PrefsCenter.LvlBestScore);
            var hurt = Host.Scene.GameSettings.ball.StateDead.Hurt.gameObject;
            Assert.True(hurt.activeSelf);
            Assert.False(BallObject.activeSelf);

            // The hurt effect is gone 0.4 seconds after the ball leaves the bounds, and the
            // GameOver menu is up by 1.2 seconds.
            Play("wait 0.4");
            Assert.False(hurt.activeSelf);
            Play("wait 0.8");
            Assert.Equal(MenuStates.GameOver, Menu);
            Assert.Equal("1", TextOf("txtLevelReached"));
            Assert.Equal("1", TextOf("txtBest"));
            Assert.True(Shown("panelGameOver"));
        }

        [Fact]
        public void ClockShakesAndTicksThenTimeIsUp()
        {
            // With the tutorial passed, the relaunched game goes straight to the timer.
            PrefsCenter.IsTutorialPassed = true;
            Relaunch();
            var clock = Host.Scene.MenuSettings.menu.clock;
            // No tick sounds in the first 6.9 seconds, but one comes by 7.1 seconds. The clock is
            // then shaken away from the origin, so x + y is no longer zero.
            Assert.DoesNotContain("clockTick", Play("wait 6.9"));
            var output = Play("wait 0.2");
            Assert.Contains("[sound] clockTick", output);
            Assert.NotEqual(0, clock.position.x + clock.position.y);

            // The timer runs out within the next 3 seconds, and the clock is set back to the
            // origin.
            Assert.Contains("[sound] clipGameOver", Play("wait 3"));
            Assert.Equal("Time is up", TextOf("txtGameState"));
            Assert.Equal(Vector2.zero, (Vector2)clock.position);
            Play("wait 1.3");
            Assert.Equal(MenuStates.GameOver, Menu);

            // Starting the timer again gives no tick at once, and the indicator is nearly full
            // again.
            Assert.DoesNotContain("clockTick", Play("raise MenuTestEvent.InGameTimer; wait 0.1"));
            Assert.True(Host.Scene.MenuSettings.menu.indicator.fillAmount > 0.9f);
        }

        [Fact]
        public void CloseButtonMutesTheBallAndEndsTheGameAtOnce()
        {
            PrefsCenter.IsTutorialPassed = true;
            Relaunch();
            // The close button goes to GameOver at once. GameOversCount rises only after the
            // following 0.02 second wait.
            var output = Play("wait 0.1; press BtnClose");
            Assert.Contains("[sound] click 1.00", output);
            Assert.Equal(0, BallObject.GetComponent<AudioSource>().volume);
            Assert.Equal(MenuStates.GameOver, Menu);
            Play("wait 0.02");
            Assert.Equal(1, PrefsCenter.GameOversCount);
        }

        [Fact]
        public void ClosePathShowsBonusesOnlyWhenSet()
        {
            PrefsCenter.IsTutorialPassed = true;
            // A GiftCount far below GameOversCount makes the gift due on the first close.
            PrefsCenter.GiftCount = -10;
            Relaunch();
            Play("wait 0.1; press BtnClose");
            Assert.True(Shown("btnGift"));

            Relaunch();
            // Turning off the private bonusesInMenuGameover field on the game controller hides the
            // gift button, even with the gift due.
            Scene.Set(Host.Scene.GameSettings.gameController, "bonusesInMenuGameover", false);
            Play("wait 0.1; press BtnClose");
            Assert.False(Shown("btnGift"));
        }

        [Fact]
        public void GameOverMenuRestartsAndSwitchesSound()
        {
            // Completing level 1 before leaving the bounds makes the menu report level 2 reached.
            Play("raise GameTestEvent.LevelComplete true; wait 3; raise GameTestEvent.OutOfBounds; wait 1.3");
            Assert.Equal("2", TextOf("txtLevelReached"));
            Play("press BtnSound");
            Assert.False(PrefsCenter.IsSoundOn);
            Assert.Equal(0, Host.Scene.MenuSettings.menu.MenuAudioSrc.volume);

            // Restart returns to score 1 and the level 1 ball start, with the camera at x 5. The
            // ball stays silent because sound was switched off above.
            Play("press BtnRestart; wait 0.02");
            Assert.Equal(1, Host.Get<GameController>().LevelScore);
            Assert.Equal(new Vector2(0, 0.1f), (Vector2)BallObject.transform.position);
            Assert.Equal(5f, Camera.main.transform.position.x, 3);
            Assert.Equal(0, BallObject.GetComponent<AudioSource>().volume);
            Assert.False(Shown("panelGameOver"));

            Play("raise GameTestEvent.GameOver; press BtnThemes");
            Assert.Equal(MenuStates.ThemeShow, Menu);
        }

        [Fact]
        public void GiftAndVideoAreDueByGameOversAndTheGiftComesFirst()
        {
            PrefsCenter.IsTutorialPassed = true;
            // On the first close only the coins video is offered. One game over later the gift is
            // shown and the video is hidden, so the gift takes precedence when both are due.
            PrefsCenter.GameOversCount = 2;
            Relaunch();
            Play("wait 0.1; press BtnClose");
            Assert.False(Shown("btnGift"));
            Assert.True(Shown("btnCoinsVideo"));

            Play("wait 0.1; press BtnRestart; wait 0.1; press BtnClose");
            Assert.True(Shown("btnGift"));
            Assert.False(Shown("btnCoinsVideo"));
        }

        [Fact]
        public void VideoForCoinsCreditsTheSetCoins()
        {
            // The coins video earns 30 coins and stores RewVideoCount equal to GameOversCount.
            // Coins are credited only when GetCoins is pressed.
            var output = Play("wait 0.1; raise GameTestEvent.GameOverWithVideo; press BtnCoinsVideo");
            Assert.Contains("[video] rewardedVideo", output);
            Assert.Equal("30", TextOf("txtEarnedCoins"));
            Assert.Equal(PrefsCenter.GameOversCount, PrefsCenter.RewVideoCount);
            Play("press GetCoins");
            Assert.Equal(30, PrefsCenter.CoinsCount);
            Assert.Equal(MenuStates.GameOver, Menu);
        }

        [Fact]
        public void GiftOpensToARandomAmountWithinTheRange()
        {
            // 0.3 seconds into opening, the gift has scaled to 1/1.6. Taking the gift sets
            // GiftCount to GameOversCount.
            Play("wait 0.1; raise GameTestEvent.GameOverWithGift; wait 0.02; press BtnGift; press GiftOpen; wait 0.3");
            var gift = Host.Scene.MenuSettings.stateGift.Gift.transform;
            Assert.Equal(1 / 1.6f, gift.localScale.x, 3);
            Assert.Equal(PrefsCenter.GameOversCount, PrefsCenter.GiftCount);

            // The coin sound and the EarnCoins menu come 1.4 seconds later, with an amount from 10
            // to 50. Pressing GetCoins credits that amount and puts the gift's scale back to 1.
            Assert.Contains("[sound] coinsGet", Play("wait 1.4"));
            Assert.Equal(MenuStates.EarnCoins, Menu);
            int coins = int.Parse(TextOf("txtEarnedCoins"));
            Assert.InRange(coins, 10, 50);
            Play("press GetCoins");
            Assert.Equal(coins, PrefsCenter.CoinsCount);
            Assert.Equal(MenuStates.GameOver, Menu);
            Assert.Equal(1f, gift.localScale.x, 3);

            var circle = Host.Scene.MenuSettings.stateGift.CircleGift.transform;
            // GetCoins is pressed at 1.15 seconds, before the coins appear. No coin sound follows,
            // and both the gift and its circle are back at scale 1.
            Play("raise GameTestEvent.GameOverWithGift; wait 0.02; press BtnGift; press GiftOpen; wait 1.15; press GetCoins");
            Assert.DoesNotContain("coinsGet", Play("wait 1"));
            Assert.Equal(MenuStates.GameOver, Menu);
            Assert.Equal(1f, gift.localScale.x, 3);
            Assert.Equal(1f, circle.localScale.x, 3);
        }

        [Fact]
        public void TutorialShowsOnTheFirstPlayOnly()
        {
            // On the first play the tutorial panel is shown instead of the clock, and a game over
            // hides it. After Relaunch the game starts in the timer with the clock.
            Play("wait 0.02");
            Assert.True(Shown("panelTutorial"));
            Assert.False(Shown("clock"));
            Play("raise GameTestEvent.OutOfBounds");
            Assert.False(Shown("panelTutorial"));

            Relaunch();
            Play("wait 0.02");
            Assert.Equal(MenuStates.InGameTimer, Menu);
            Assert.False(Shown("panelTutorial"));
            Assert.True(Shown("clock"));
        }

        [Fact]
        public void TestHooksRaiseTheirStates()
        {
            // Each hook is raised 0.1 seconds into play and must leave the paired menu state. The
            // last hook sets the state text to "hello", and the assert after the loop checks that
            // text.
            foreach (var (hook, state) in new[]
            {
                ("GameTestEvent.GameOver", MenuStates.GameOver), ("GameTestEvent.RestartNewGame", MenuStates.InGameStart),
                ("GameTestEvent.OnTimeUp", MenuStates.ShowText), ("GameTestEvent.RestartLevel", MenuStates.InGameStart),
                ("GameTestEvent.OutOfBounds", MenuStates.ShowText), ("GameTestEvent.GameOverWithVideo", MenuStates.GameOver),
                ("GameTestEvent.LevelComplete false", MenuStates.ShowText), ("MenuTestEvent.InGameStart", MenuStates.InGameStart),
                ("MenuTestEvent.InGameTimer", MenuStates.InGameTimer), ("MenuTestEvent.GameOver", MenuStates.GameOver),
                ("MenuTestEvent.RateUs", MenuStates.RateUs), ("MenuTestEvent.Gift", MenuStates.Gift),
                ("MenuTestEvent.ThemeShow", MenuStates.ThemeShow), ("MenuTestEvent.RewardedVideo", MenuStates.Revive4Video),
                ("MenuTestEvent.Tutorial", MenuStates.Tutorial), ("MenuTestEvent.ShowText hello", MenuStates.ShowText),
            })
            {
                Play("wait 0.1; raise " + hook);
                Assert.Equal(state, Menu);
            }
            Assert.Equal("hello", TextOf("txtGameState"));

            Play("raise GameTestEvent.GameOverWithGift");
            Assert.True(Shown("btnGift"));
            // The EarnCoins hook shows its argument as the earned amount.
            Play("raise MenuTestEvent.EarnCoins 50");
            Assert.Equal("50", TextOf("txtEarnedCoins"));
        }
    }
}
