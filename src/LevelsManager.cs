using System;
using UnityEngine;
using Zenject;

namespace SolraVio
{
    /// <summary>
    /// Tracks which configured level is current and resets levels' flags and coins. Initialize
    /// starts a new game at the first level; Tick does nothing.
    /// </summary>
    public class LevelsManager : IInitializable, ITickable
    {
        [Serializable]
        public class Settings
        {
            [SerializeField] Level[] levels;
            [SerializeField] bool isLevelTest;

            public Level[] Levels { get { return levels; } }
            public bool IsLevelTest { get { return isLevelTest; } }
        }

        Settings settings;
        /// <summary>
        /// Index into Settings.Levels; only RestartNewGame and LevelNext change it, keeping it in
        /// range.
        /// </summary>
        int levelIndex;

        public LevelsManager(Settings settings)
        {
            this.settings = settings;
        }

        public Level CurrentLevel { get { return settings.Levels[levelIndex]; } }
        /// <summary>
        /// Where the camera rests for the current level: its start spot.
        /// </summary>
        public Vector2 CurrentCheckPoint { get { return CurrentLevel.BallPos; } }
        public bool IsLevelTest { get { return settings.IsLevelTest; } }

        public void Initialize()
        {
            RestartNewGame();
        }

        public void Tick()
        {
        }

        /// <summary>
        /// After the last level the first comes again.
        /// </summary>
        public void LevelNext()
        {
            // With three levels, index 2 goes back to 0.
            levelIndex = (levelIndex + 1) % settings.Levels.Length;
        }

        public void RestartNewGame()
        {
            levelIndex = 0;
            // A new game resets every level and brings all their coins back.
            foreach (var level in settings.Levels)
            {
                RestartLevel(level, true);
            }
        }

        public void RestartLevel(Level level, bool isReActiveCoin)
        {
            // The flag collider is always re-enabled; coins come back only when isReActiveCoin is
            // true, otherwise taken coins stay hidden.
            level.Flag.enabled = true;
            if (isReActiveCoin)
            {
                // Each child of the coin group is one coin.
                foreach (Transform coin in level.CoinObj.transform)
                {
                    coin.gameObject.SetActive(true);
                }
            }
        }
    }
}
