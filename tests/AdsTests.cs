/*
 * Plays scripted game overs through the command runner and checks the ads and rating flow: which
 * menu a game over leads to, the store link the rate prompt opens on each platform, revive by
 * rewarded video, how often interstitials appear, and the native request an interstitial load
 * builds. The tests read the "[open]", "[video]" and "[interstitial]" lines that Play returns,
 * together with the PrefsCenter values the game stores along the way.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using GoogleMobileAds.Api;
using GoogleMobileAds.iOS;
using UnityEngine;
using Xunit;

namespace SolraVio.Tests
{
    public class AdsTests : GameTest
    {
        /// <summary>
        /// Raising OutOfBounds starts the dead effect. The menu that follows it is in place after
        /// about 1.2 seconds (see MenuTests), so waiting 1.3 seconds lets the state settle before
        /// the next command.
        /// </summary>
        const string gameOver = "wait 0.1; raise GameTestEvent.OutOfBounds; wait 1.3";

        [Fact]
        public void RateUsOpensTheStoreLinkOfThePlatform()
        {
            // With two game overs already stored, the one played here brings up the RateUs menu,
            // as the next assert checks.
            PrefsCenter.GameOversCount = 2;
            Play(gameOver);
            Assert.Equal(MenuStates.RateUs, Menu);
            Assert.Contains("[open] market://", Play("press RateUsYes"));
            Assert.Equal(MenuStates.GameOver, Menu);
            Assert.True(PrefsCenter.IsRateUs);

            // Clearing IsRateUs lets the prompt come again. Switching the platform to iPhone makes
            // the same button open an itms-apps link instead of a market link.
            PrefsCenter.IsRateUs = false;
            Application.platform = RuntimePlatform.IPhonePlayer;
            Play("press BtnRestart;" + gameOver);
            Assert.Contains("[open] itms-apps://", Play("press RateUsYes"));
        }

        [Fact]
        public void ReviveVideoRestartsTheLevelKeepingTheScore()
        {
            // Completing level 1 raises the score to 2, and the restart keeps that level. That is
            // why the second game over offers a revive, while ReviveNeedsItsLevel gets only
            // GameOver at level 1.
            Play("raise GameTestEvent.LevelComplete true; wait 3;" + gameOver + "; raise GameTestEvent.RestartLevel;" + gameOver);
            Assert.Equal(MenuStates.Revive4Video, Menu);
            Assert.Contains("[video] rewardedVideo", Play("press BtnRewVideoOK; wait 0.02"));
            Assert.Equal(MenuStates.InGameTimer, Menu);
            // The revived game keeps score 2 and puts the ball back at the level 2 start, x 20.
            Assert.Equal(2, Host.Get<GameController>().LevelScore);
            Assert.Equal(new Vector2(20, 0.1f), (Vector2)BallObject.transform.position);
        }

        [Fact]
        public void GameOverChainOffersRateOnceThenReviveThenInterstitial()
        {
            // The count is stored before Relaunch so the new Host reads 10 at startup.
            PrefsCenter.GameOversCount = 10;
            Relaunch();
            Play("raise GameTestEvent.LevelComplete true; wait 3;" + gameOver);
            Assert.Equal(MenuStates.RateUs, Menu);
            Play("press RateUsNo; raise GameTestEvent.RestartLevel;" + gameOver);
            Assert.Equal(MenuStates.Revive4Video, Menu);
            Play("press BtnRewVideoClose");
            Assert.Equal(MenuStates.GameOver, Menu);

            // Both prompts have now been declined, so this third game over gives an interstitial
            // and leaves the menu on GameOver.
            var output = Play("raise GameTestEvent.RestartLevel;" + gameOver);
            Assert.Contains("[interstitial]", output);
            Assert.Equal(MenuStates.GameOver, Menu);
        }

        [Fact]
        public void ReviveNeedsItsLevel()
        {
            Play(gameOver + "; raise GameTestEvent.RestartLevel;" + gameOver);
            Assert.Equal(MenuStates.GameOver, Menu);
        }

        [Fact]
        public void InterstitialShowsEverySetGameOversAndOnSpace()
        {
            // The rate prompt is turned off so it cannot take the place of a GameOver menu. Five
            // restarts each ending in a game over then give exactly two interstitials.
            Host.Get<GameController>().InitDataObj.Rate.isEnabled = false;
            var output = Play(string.Join(";", Enumerable.Repeat("press BtnRestart;" + gameOver, 5)));
            Assert.Equal(2, Regex.Matches(output, @"\[interstitial\]").Count);
            Assert.Contains("[interstitial] ca-app-pub-3940256099942544/1033173712", Play("key Space"));
        }

        [Fact]
        public void LoadingAnInterstitialBuildsTheNativeRequest()
        {
            // The launch in the GameTest constructor already loaded an interstitial, so the last
            // native request has the default fields.
            var launched = Externs.Requests.Last();
            Assert.Equal("unity-3.0.0", launched.RequestAgent);
            Assert.Null(launched.Birthday);
            Assert.Null(launched.Gender);
            Assert.Null(launched.ChildDirected);

            var request = new AdRequest { Birthday = new DateTime(1990, 5, 17, 13, 45, 0), Gender = Gender.Female, TagForChildDirectedTreatment = true };
            request.Keywords.Add("golf");
            request.TestDevices.Add("simulator");
            request.Extras["color_bg"] = "000000";
            new InterstitialAd("unit").LoadAd(request);

            var native = Externs.Requests.Last();
            Assert.Equal(new[] { "golf" }, native.Keywords);
            Assert.Equal(new[] { "simulator" }, native.TestDevices);
            // Only the date part of the birthday reaches the native request, and Gender.Female
            // arrives there as 2.
            Assert.Equal(new DateTime(1990, 5, 17), native.Birthday);
            Assert.Equal(2, native.Gender);
            Assert.True(native.ChildDirected);
            Assert.Equal("000000", native.Extras["color_bg"]);
            Assert.Equal("unity-3.0.0", native.RequestAgent);
        }
    }
}
