/*
 * Runs the overall game flow as a three-state machine, driven each frame by Tick and by GameEvent
 * and GameTestEvent handlers that set the state from outside. WaitingToStart prepares the ball,
 * cursor and menus and switches to Playing within the same tick. Playing turns mouse press and
 * release into cursor and ball state changes, and GameOver does its one-time bookkeeping when
 * state differs from stateCheck. Out-of-bounds and time-up show a message, then after timeTxtState
 * seconds a coroutine opens a rate prompt, a revive video offer, or an interstitial followed by
 * the game-over menu; level completion instead moves the camera on. Ads are spaced by game-over
 * counts stored in reviveCount and interAdCount.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using ModestTree;

namespace SolraVio
{
    /// <summary>
    /// States for game control, etc. waiting for start, playing, game over
    /// </summary>
    public class GameController : IInitializable, ITickable
    {
        /// <summary>
        /// Inspector values that set the game-over sound and the menu and interstitial behaviour
        /// when the game ends from a close button.
        /// </summary>
        [Serializable]
        public class Settings
        {
            [SerializeField] AudioClip clipGameOver;
            [Range(0,1)] [SerializeField] float volumeGameOver;
            [Space(5)] [SerializeField] bool bonusesInMenuGameover;
            [SerializeField] bool interAdWhenBtnClose;

            public AudioClip ClipGameOver { get { return clipGameOver; } }

            public float VolumeGameOver { get { return volumeGameOver; } }

            public bool IsBonusesInMenuGameover { get { return bonusesInMenuGameover; } }

            public bool IsInterAdWhenBtnClose { get { return interAdWhenBtnClose; } }
        }

        enum GameStates
        {
            WaitingToStart,
            Playing,
            GameOver,
        }

        /// <summary>
        /// Seconds a ShowText message stays up before the follow-up coroutine continues.
        /// </summary>
        const float timeTxtState = 1.2f;

        GameStates state;

        /// <summary>
        /// The state UpdateGameOver last handled; the mismatch with state makes its bookkeeping run
        /// once per game over.
        /// </summary>
        GameStates stateCheck;

        Settings settings;
        Ball ball;
        PunchCursor punchCursor;
        AsyncProcessor asyncProcessor;
        CameraCtrl cameraCtrl;
        LevelsManager levelManager;
        ThemesController themeCtrl;


        /// <summary>
        /// Zenject fills this field after the constructor runs, so it cannot be used inside the
        /// constructor.
        /// </summary>
        [Inject] MenuHandler menuHandler;

        public GameController(GameController.Settings settings, Ball ball, PunchCursor punchCursor, AsyncProcessor asyncProcessor,
            CameraCtrl cameraCtrl, LevelsManager levelManager) 
        {
            this.settings = settings;
            this.ball = ball;
            this.punchCursor = punchCursor;
            this.asyncProcessor = asyncProcessor;
            this.cameraCtrl = cameraCtrl;
            this.levelManager = levelManager;
        }

        /// <summary>
        /// level that player is on that level
        /// </summary>
        public int LevelScore { get; private set; }

        public InitData InitDataObj { get; private set; }

        /// <summary>
        /// Together with interAdCount, the game-over count at which a revive offer or an
        /// interstitial last appeared; both start from the stored count so spacing resumes across
        /// launches.
        /// </summary>
        int reviveCount;
        int interAdCount;

        /// <summary>
        /// Zenject calls this before the first Tick, so InitDataObj and the event subscriptions
        /// exist before any state handler uses them.
        /// </summary>
        public void Initialize()
        {
            LevelScore = 1;

            stateCheck = state;

            InitDataObj = new InitData();
            if (InitDataObj == null)
            {
                Debug.LogError("InitDataObj is null");
            }
          
            if (InitDataObj.Ads.isAdmobEnabled)
            {
                AdsCtrl.GetInstance().InitAdmob(InitDataObj);
            }
           
            reviveCount = PrefsCenter.GameOversCount;
            interAdCount = PrefsCenter.GameOversCount;

            // On first launch, sound is switched on and the first-launch flag is recorded.
            if (!PrefsCenter.IsNotFirstEnter)
            {
                PrefsCenter.IsSoundOn = true;
                PrefsCenter.IsNotFirstEnter = true;
            }

            GameEvent.OnLevelComplete += LevelComplete;

            GameEvent.OnGameOverFromClose += GameOverFromClose;
            GameEvent.OnRestartLevel += RestartLevel;
            GameEvent.OnOutOfBounds += OutOfBounds;
            GameEvent.OnTimeUp += TimeUp;
            GameEvent.OnNewSpot += NewSpot;

            GameEvent.OnRestartGame += RestartGame;

            GameTestEvent.RestartNewGame += RestartGame;
            GameTestEvent.RestartLevel += TestRestartLevel;
            GameTestEvent.GameOver += TestGameOver;
            GameTestEvent.OnTimeUp += TimeUp;
            GameTestEvent.OutOfBounds += OutOfBounds;
            GameTestEvent.GameOverWithGift += GameOverWithGift;
            GameTestEvent.GameOverWithVideo += GameOverWithVideo;
            GameTestEvent.LevelComplete += LevelComplete;
        }

        /// <summary>
        /// Debug keys: R restarts the level with coins re-activated, and Space shows an
        /// interstitial directly.
        /// </summary>
        public void Tick()
        {
            if (Input.GetKeyDown(KeyCode.R))
            {
                RestartLevel(true);
            }
            if (Input.GetKeyDown(KeyCode.Space))
            {
                InterstitialAdShowTest();
            }

            switch (state)
            {
                case GameStates.WaitingToStart:
                    StartingState();
                    break;
                case GameStates.Playing:
                    UpdatePlaying();
                    break;
                case GameStates.GameOver:
                    UpdateGameOver();
                    break;
                default:
                    Assert.That(false);
                    break;
            }
        }

        /// <summary>
        /// Runs for exactly one tick per start: it sets up the ball, cursor and menus, then moves
        /// on to Playing.
        /// </summary>
        void StartingState()
        {
            ball.ChangeState(BallStates.Start);

            if (punchCursor.CurrentState == PunchStates.NotShown)
            {
                punchCursor.ChangeState(PunchStates.Rotate);
            }

            menuHandler.ChangeState(MenuStates.InGameStart);

            // check Tutorial
            if (!PrefsCenter.IsTutorialPassed)
            {
                menuHandler.ChangeState(MenuStates.Tutorial);
            }
            else
            {
                menuHandler.ChangeState(MenuStates.InGameTimer);
            }
            // Syncing stateCheck here means a later game over always differs from it and triggers
            // UpdateGameOver's bookkeeping.
            state = GameStates.Playing;
            stateCheck = state;
        }

        /// <summary>
        /// The press check comes first, so a press and release in the same frame moves the cursor
        /// to Power and then immediately punches the ball.
        /// </summary>
        void UpdatePlaying()
        {
            // punch cursor control
            if (punchCursor.CurrentState == PunchStates.Rotate && Input.GetMouseButtonDown(0) )
            {
                punchCursor.ChangeState(PunchStates.Power);
            }

            if (Input.GetMouseButtonUp(0) && punchCursor.CurrentState == PunchStates.Power)
            {
                punchCursor.ChangeState(PunchStates.NotShown);
                ball.ChangeState(BallStates.Punched);
            }
        }

        void UpdateGameOver()
        {
            // For example, OutOfBounds sets GameOver while stateCheck is still Playing, so the
            // next Tick increments GameOversCount once and then copies state.
            if (state != stateCheck)
            {
                // score counters
                PrefsCenter.GameOversCount += 1;
                if (PrefsCenter.LvlBestScore < LevelScore)
                {
                    PrefsCenter.LvlBestScore = LevelScore;
                }

                // ball
                ball.ChangeState(BallStates.Dead);
                punchCursor.ChangeState(PunchStates.NotShown);

                stateCheck = state;
            }
        }

        /// <summary>
        /// The message depends on isGroundTouch; a test level shows only the text, without
        /// advancing the score, the level or the camera.
        /// </summary>
        void LevelComplete(bool isGroundTouch)
        {
            string message = isGroundTouch ? "Hole in one" : "Chip in";
            menuHandler.ChangeState(MenuStates.ShowText, message);

            // if test no need levels to count
            if (!levelManager.IsLevelTest)
            {
                LevelScore += 1;
                levelManager.LevelNext();

                asyncProcessor.StartCoroutine(WaitAndLevelComplete(timeTxtState));
            }
        }

        /// <summary>
        /// Waits until the message has been shown, then returns to the start menu and moves the
        /// camera to the level that LevelNext selected.
        /// </summary>
        IEnumerator WaitAndLevelComplete(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            menuHandler.ChangeState(MenuStates.InGameStart);
            cameraCtrl.MoveToCurrentLevel();
        }

        /// <summary>
        /// Resets LevelScore and the levels, then snaps the camera instead of animating it.
        /// </summary>
        void RestartGame()
        {
            LevelScore = 1;
            levelManager.RestartNewGame();
            RestartState();
            cameraCtrl.SetToCurrentLevel();
        }

        void RestartLevel(bool isReActiveCoin)
        {
            levelManager.RestartLevel(levelManager.CurrentLevel, isReActiveCoin);
            RestartState();
        }

        /// <summary>
        /// Only state changes here; the next Tick runs StartingState, which realigns stateCheck.
        /// </summary>
        void RestartState()
        {
            state = GameStates.WaitingToStart;

            ball.ChangeState(BallStates.Start);
            punchCursor.ChangeState(PunchStates.NotShown);
            menuHandler.ChangeState(MenuStates.InGameStart);
        }

        /// <summary>
        /// Unlike OutOfBounds and TimeUp, this opens the game-over menu immediately, with no
        /// message or delay.
        /// </summary>
        void GameOverFromClose()
        {
            state = GameStates.GameOver;

            if (settings.IsInterAdWhenBtnClose)
            {
                InterstitialAdShow();
            }

            if (settings.IsBonusesInMenuGameover)
            {
                menuHandler.ChangeState(MenuStates.GameOver, true);
            }
            else
            {
                menuHandler.ChangeState(MenuStates.GameOver, false);
            }
        }

        /// <summary>
        /// Plays the game-over clip through the menu's audio source, then defers the menu choice by
        /// timeTxtState.
        /// </summary>
        void OutOfBounds()
        {
            menuHandler.ChangeState(MenuStates.ShowText, "Out of bounds");

            if (settings.ClipGameOver != null)
            {
                menuHandler.AudioSource.PlayOneShot(settings.ClipGameOver, settings.VolumeGameOver);
            }

            state = GameStates.GameOver;

            asyncProcessor.StartCoroutine(WaitAndBeforGameOverMenus(timeTxtState));
        }

        void TimeUp()
        {
            menuHandler.ChangeState(MenuStates.ShowText, "Time is up");

            if (settings.ClipGameOver != null)
            {
                menuHandler.AudioSource.PlayOneShot(settings.ClipGameOver, settings.VolumeGameOver);
            }

            state = GameStates.GameOver;
            asyncProcessor.StartCoroutine(WaitAndBeforGameOverMenus(timeTxtState));
        }

        /// <summary>
        /// At most one of the rate prompt or the revive offer opens; the interstitial and game-over
        /// menu follow only when neither did. GameOversCount has already been increased by
        /// UpdateGameOver during the wait.
        /// </summary>
        IEnumerator WaitAndBeforGameOverMenus(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);

            bool isMenuStateSelect = false;

            // check rate
            if (PrefsCenter.GameOversCount >= InitDataObj.Rate.showAfter
                && !PrefsCenter.IsRateUs
                && !isMenuStateSelect
                && InitDataObj.Rate.isEnabled)
            {
                // With showAfter 3, the prompt appears on the third game over, and IsRateUs stops
                // it from appearing again.
                menuHandler.ChangeState(MenuStates.RateUs);
                PrefsCenter.IsRateUs = true;
                isMenuStateSelect = true;
            }

            // Unity Ads revive
            if (LevelScore >= InitDataObj.Ads.revivePassedLevel
                && !isMenuStateSelect
                && InitDataObj.Ads.isUnityEnabled
                && Mathf.Abs(PrefsCenter.GameOversCount - reviveCount) >= InitDataObj.Ads.reviveShowEvery
                && AdsCtrl.GetInstance().IsUnityAdsReady())
            {
                // With reviveShowEvery 2 and reviveCount 5, the offer appears once the count
                // reaches 7, and 7 becomes the new reference.
                reviveCount = PrefsCenter.GameOversCount;
                menuHandler.ChangeState(MenuStates.Revive4Video);
                isMenuStateSelect = true;
            }

            // check inter ad
            if (!isMenuStateSelect)
            {
                InterstitialAdShow();
            }

            // Game over
            if (!isMenuStateSelect)
            {
                menuHandler.ChangeState(MenuStates.GameOver, true);
            }
        }

        void InterstitialAdShow()
        {
            // With interAdChance 3 and interAdCount 4, an interstitial shows once the count
            // reaches 7; the reference updates only when one is shown.
            if (Mathf.Abs(PrefsCenter.GameOversCount - interAdCount) >= InitDataObj.Ads.interAdChance
                && InitDataObj.Ads.isAdmobEnabled)
            {
                AdsCtrl.GetInstance().AdmobShowinterstitial();
                interAdCount = PrefsCenter.GameOversCount;
            }
        }

        void InterstitialAdShowTest()
        {
            Debug.Log("InterstitialAdShowTest".StrColored(DebugColors.lime));
            AdsCtrl.GetInstance().AdmobShowinterstitial();
        }

        /// <summary>
        /// Returns to aiming from a new position without touching the game state or LevelScore.
        /// </summary>
        void NewSpot()
        {
            ball.ChangeState(BallStates.Start);
            punchCursor.ChangeState(PunchStates.Rotate);
            menuHandler.ChangeState(MenuStates.InGameTimer);
        }

        #region Test

        void TestRestartLevel()
        {
            RestartLevel(true);
        }

        /// <summary>
        /// Test hooks that force a game over; the gift and video variants first set their counters
        /// relative to GameOversCount.
        /// </summary>
        void TestGameOver()
        {
            menuHandler.ChangeState(MenuStates.GameOver);
            state = GameStates.GameOver;
        }

        void GameOverWithGift()
        {
            PrefsCenter.GiftCount = PrefsCenter.GameOversCount - 100;
            menuHandler.ChangeState(MenuStates.GameOver, true);
            state = GameStates.GameOver;
        }

        void GameOverWithVideo()
        {
            PrefsCenter.RewVideoCount = PrefsCenter.GameOversCount - 100;
            menuHandler.ChangeState(MenuStates.GameOver, true);
            state = GameStates.GameOver;
        }
        #endregion Test

    }
}
