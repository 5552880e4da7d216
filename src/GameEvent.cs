/*
 * Static game-wide events. Each starts as an empty handler, so raising one with no listeners does
 * nothing; Host's raise command fires them by name.
 */
using System;

namespace SolraVio
{
    public class GameEvent
    {
        public static Action<bool> OnLevelComplete = (isGroundTouch) => { };
        public static Action OnOutOfBounds = () => { };
        public static Action OnTimeUp = () => { };
        public static Action OnNewSpot = () => { };
        public static Action OnGameOverFromClose = () => { };
        public static Action<bool> OnRestartLevel = (isReActiveCoin) => { };
        public static Action OnRestartGame = () => { };
    }
}
