/*
 * Checks the ball shot and what follows it: the launch setup, the cursor's power and the velocity
 * of the shot, fall sounds, the hole-in-one and chip-in results, level advance and wrapping, flags
 * and coins that pay out, restarting a level, and progress that must survive a relaunch. Shots are
 * played as timed down and up commands, and the results are read from the ball's Rigidbody2D, the
 * camera, menu texts and PrefsCenter.
 */
using System.Linq;
using System.Text.RegularExpressions;
using SolraVio.Example;
using UnityEngine;
using Xunit;

namespace SolraVio.Tests
{
    public class ShotTests : GameTest
    {
        /// <summary>
        /// Waits for the cursor to rotate, holds for 0.5 seconds to build power, then releases.
        /// </summary>
        const string shot = "wait 0.3; down; wait 0.5; up";

        Rigidbody2D Body => BallObject.GetComponent<Rigidbody2D>();
        LevelsManager Levels => Host.Get<LevelsManager>();

        [Fact]
        public void LaunchSetsCameraBallCursorAndTutorial()
        {
            var cursor = Host.Get<PunchCursor>();
            Assert.Equal(5f, Camera.main.transform.position.x, 3);
            // At launch the camera is at x 5 and the right bound at about 9.89. The first theme is
            // active and the other two need coins.
            Assert.Equal(9.89f, Host.Scene.GameSettings.camera.BoundRight.position.x, 2);
            Assert.Equal("1", TextOf("txtLevelNumb"));
            Assert.Equal(new[] { MenuTheme.States.Active, MenuTheme.States.NeedCoins, MenuTheme.States.NeedCoins },
                Host.Get<MenuHandler>().MenuThemes.ConvertAll(t => t.CurrentState));
            Assert.True(PrefsCenter.IsSoundOn);

            // After one frame the ball is at its level 1 start. Within 0.2 seconds the cursor is
            // rotating, so its angle has changed.
            Play("wait 0.02");
            Assert.Equal(new Vector2(0, 0.1f), (Vector2)BallObject.transform.position);
            Assert.Equal(MenuStates.Tutorial, Menu);
            Assert.True(Shown("panelTutorial"));
            float angle = cursor.Angle;
            Play("wait 0.2");
            Assert.Equal(PunchStates.Rotate, cursor.CurrentState);
            Assert.NotEqual(angle, cursor.Angle);
        }

        [Fact]
        public void SoundIsSwitchedOnAtTheFirstLaunchOnly()
        {
            // A stored false survives the relaunch, so sound is switched on only when nothing is
            // stored yet.
            PrefsCenter.IsSoundOn = false;
            Relaunch();
            Assert.False(PrefsCenter.IsSoundOn);
        }

        [Fact]
        public void ReleaseShootsTowardTheFarthestDotWithPunchForceTimesPower()
        {
            var cursor = Host.Get<PunchCursor>();
            // Pressing down moves the cursor to Power. After 0.4 seconds of holding, the power is
            // between 0.3 and 0.6.
            Play("wait 0.3; down");
            Assert.Equal(PunchStates.Power, cursor.CurrentState);
            Play("wait 0.4");
            var direction = (cursor.LastCursotDot.position - BallObject.transform.position).normalized;
            float power = cursor.PowerCooficient;

            Assert.Contains("[sound] punchSound 1.00", Play("up"));
            Assert.InRange(power, 0.3f, 0.6f);
            // The release velocity is 12 × power × direction toward the farthest cursor dot. For
            // example, power 0.5 and direction.x 0.8 give 4.8.
            Assert.Equal(12 * power * direction.x, Body.velocity.x, 3);
            Assert.Equal(PunchStates.NotShown, cursor.CurrentState);
            float x = BallObject.transform.position.x;
            Play("wait 0.2");
            Assert.True(BallObject.transform.position.x > x);
        }

        [Fact]
        public void HardLandingPlaysFallSoundOncePerIntervalAndMakesHoleInOne()
        {
            // After a shot and a second of flight, two ground hits 0.1 seconds apart play the fall
            // sound once. Going into the hole after landing counts as Hole in one and gives the
            // ball the in-hole material.
            Play(shot + "; wait 1");
            var output = Play("hit Ground; leave Ground; wait 0.1; hit Ground");
            Assert.Single(Regex.Matches(output, "fallSound"));
            Assert.Contains("[sound] holeInOne", Play("leave Ground; trigger LevelCompleteCollider"));
            Assert.Equal("Hole in one", TextOf("txtGameState"));
            Assert.Same(Host.Scene.GameSettings.ball.StatePunched.BallMatInHole, BallObject.GetComponent<Collider2D>().sharedMaterial);
        }

        [Fact]
        public void FallSoundNeedsAHardFallAwayFromTheStart()
        {
            // A ground hit only 0.2 seconds after the shot plays no fall sound.
            Play(shot + "; wait 0.2");
            Assert.DoesNotContain("fallSound", Play("hit Ground; leave Ground; wait 0.6"));

            // After key R restarts the level, a fast fall (velocity y -5) that lands right next to
            // the start also plays no fall sound.
            Play("key R; wait 0.02; down; up");
            Body.velocity = new Vector2(0, -5);
            Assert.DoesNotContain("fallSound", Play("wait 0.02; hit Ground"));
        }

        [Fact]
        public void ContactWhileLeavingTheStartIsNoLanding()
        {
            // A ground contact made and left right after release is not counted as a landing, so
            // the hole still counts as Chip in.
            Play("wait 0.3; down; wait 0.5; up; hit Ground; leave Ground; wait 0.1; trigger LevelCompleteCollider");
            Assert.Equal("Chip in", TextOf("txtGameState"));
        }

        [Fact]
        public void ChipInAdvancesAndTheCameraGlidesToTheNextLevel()
        {
            // Chip in raises the score to 2. The camera stays at x 5 for 1.1 seconds and reaches x
            // 25 by 2.7 seconds. The ball is then placed at the level 2 start, x 20, with the
            // cursor rotating and the timer running.
            Play(shot + "; wait 0.3");
            Assert.Contains("[sound] chipInSound", Play("trigger LevelCompleteCollider"));
            Assert.Equal("Chip in", TextOf("txtGameState"));
            Assert.Equal(2, Host.Get<GameController>().LevelScore);
            Play("wait 1.1");
            Assert.Equal(5f, Camera.main.transform.position.x, 3);

            Play("wait 1.6");
            Assert.Equal(25f, Camera.main.transform.position.x, 1);
            Assert.Equal(new Vector2(20, 0.1f), (Vector2)BallObject.transform.position);
            Assert.Equal(PunchStates.Rotate, Host.Get<PunchCursor>().CurrentState);
            Assert.Equal(MenuStates.InGameTimer, Menu);
            Assert.Equal("2", TextOf("txtLevelNumb"));
        }

        [Fact]
        public void LevelTestKeepsTheLevelAndLevelsWrapAfterTheLast()
        {
            // Setting the private isLevelTest field keeps score 1 and the camera in place on level
            // complete.
            Scene.Set(Host.Scene.GameSettings.levels, "isLevelTest", true);
            Play("raise GameTestEvent.LevelComplete true; wait 3");
            Assert.Equal(1, Host.Get<GameController>().LevelScore);
            Assert.Equal(5f, Camera.main.transform.position.x, 3);

            // Three LevelNext calls bring the level back to one whose ball starts at x 0.
            Levels.LevelNext();
            Levels.LevelNext();
            Levels.LevelNext();
            Assert.Equal(0, Levels.CurrentLevel.BallPos.x);
        }

        [Fact]
        public void FlagHitDropsTheBallAndCreditsRisingExtraCoins()
        {
            Play(shot + "; wait 0.3");
            Assert.Contains("[sound] flagSound", Play("hit Flag"));
            // A flag hit during flight sets the velocity to (-0.1, -0.1), disables the flag's
            // collider and credits 5 coins. The "+5" text rises to y 3 and fades out within 1.1
            // seconds, and the flag no longer reports a contact.
            Assert.Equal(new Vector2(-0.1f, -0.1f), Body.velocity);
            Assert.False(Levels.CurrentLevel.Flag.enabled);
            Assert.Equal(5, PrefsCenter.CoinsCount);
            var punched = Host.Scene.GameSettings.ball.StatePunched;
            Assert.Equal("+5", punched.TxtCoinsExtraAdd.text);
            Assert.True(punched.ExtraCoinsTrans.gameObject.activeSelf);

            Play("wait 1.1");
            Assert.Equal(3f, punched.ExtraCoinsTrans.position.y, 2);
            Assert.Equal(0f, punched.TxtCoinsExtraAdd.color.a, 2);
            Assert.Contains("no contact with Flag", Play("hit Flag"));
        }

        [Fact]
        public void FlagAfterLandingGivesNoCoins()
        {
            // Once the ball has landed, a flag hit credits nothing.
            Play(shot + "; wait 0.3; hit Ground; leave Ground; hit Flag");
            Assert.Equal(0, PrefsCenter.CoinsCount);
        }

        [Fact]
        public void CoinIsTakenOnceForTheLevelsValue()
        {
            Play(shot + "; wait 0.3");
            // The second trigger on the same coin finds no contact, so only one coin is credited,
            // and the ball keeps no material. A coin on level 2 is worth 2, which brings the total
            // to 3.
            var output = Play("trigger Coin1; trigger Coin1");
            Assert.Single(Regex.Matches(output, "coinSound"));
            Assert.Contains("no contact with Coin1", output);
            Assert.Equal(1, PrefsCenter.CoinsCount);
            Assert.Null(BallObject.GetComponent<Collider2D>().sharedMaterial);

            Play("raise GameTestEvent.LevelComplete true; wait 3;" + shot + "; trigger Coin1");
            Assert.Equal(3, PrefsCenter.CoinsCount);
        }

        [Fact]
        public void KeyRRestartsTheLevelWithItsCoinsAndKeepsItsNumber()
        {
            Play("raise GameTestEvent.LevelComplete true; wait 3;" + shot + "; trigger Coin1");
            var coins = Levels.CurrentLevel.CoinObj.transform.Cast<Transform>().Select(c => c.gameObject).ToList();
            // Restarting through GameEvent.OnRestartLevel with false leaves the taken coin
            // inactive.
            Play("raise GameEvent.OnRestartLevel false; wait 0.02");
            Assert.Contains(coins, c => !c.activeSelf);

            // Key R restarts the level with all coins active again, the ball at x 20, score 2 and
            // the cursor rotating.
            Play(shot + "; key R; wait 0.02");
            Assert.All(coins, c => Assert.True(c.activeSelf));
            Assert.Equal(new Vector2(20, 0.1f), (Vector2)BallObject.transform.position);
            Assert.Equal(2, Host.Get<GameController>().LevelScore);
            Assert.Equal(PunchStates.Rotate, Host.Get<PunchCursor>().CurrentState);
        }

        [Fact]
        public void ProgressSurvivesARestartOfTheProgram()
        {
            // One coin, a best level of 2, one game over and sound off are stored. After the
            // relaunch they are read back, the ball is silent and play starts in the timer.
            Play(shot + "; wait 0.3; trigger Coin1; trigger LevelCompleteCollider; wait 3; raise GameTestEvent.OutOfBounds; wait 1.3; press BtnSound");
            Relaunch();
            Play("wait 0.02");
            Assert.Equal(1, PrefsCenter.CoinsCount);
            Assert.Equal(2, PrefsCenter.LvlBestScore);
            Assert.Equal(1, PrefsCenter.GameOversCount);
            Assert.False(PrefsCenter.IsSoundOn);
            Assert.Equal(0, BallObject.GetComponent<AudioSource>().volume);
            Assert.Equal(MenuStates.InGameTimer, Menu);
        }
    }
}
