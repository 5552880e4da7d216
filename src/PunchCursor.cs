/*
 * Runs the aiming cursor as a state machine that Zenject ticks each frame. ChangeState gets a
 * fresh state object from PunchStateFactory, hides the cursor object when that is null and
 * otherwise starts the state at once, and Tick then forwards to its Update. The states place the
 * dots through LayDots, which also records Angle, and PunchStatePower reuses the Angle that is
 * already there.
 */
using System;
using UnityEngine;
using Zenject;

namespace SolraVio
{
    /// <summary>
    /// The aiming cursor: a row of dots laid out from the ball along the aim; its last dot is where
    /// the shot goes.
    /// </summary>
    public class PunchCursor : IInitializable, ITickable
    {
        [Serializable]
        public class Settings
        {
            [SerializeField] Transform cursor;

            public Transform Cursor { get { return cursor; } }
        }

        Settings settings;
        PunchStateFactory stateFactory;
        Ball ball;
        PunchState state;

        public PunchCursor(Settings settings, PunchStateFactory stateFactory, Ball ball)
        {
            this.settings = settings;
            this.stateFactory = stateFactory;
            this.ball = ball;
        }

        public PunchStates CurrentState { get; private set; }
        public Transform LastCursotDot { get; private set; }
        public float PowerCooficient { get; set; }
        public float Angle { get; private set; }

        public void Initialize()
        {
            // Only the last child is kept, which is the dot farthest out once the dots are laid;
            // without children it stays null.
            foreach (Transform dot in settings.Cursor)
            {
                LastCursotDot = dot;
            }
            ChangeState(PunchStates.NotShown);
        }

        public void Tick()
        {
            if (state != null)
            {
                state.Update();
            }
        }

        public void ChangeState(PunchStates state)
        {
            CurrentState = state;
            this.state = stateFactory.Create(state);
            settings.Cursor.gameObject.SetActive(this.state != null);
            if (this.state != null)
            {
                this.state.Start();
            }
        }

        /// <summary>
        /// Dot i stands (i + 1) * space from the ball along the angle, in degrees.
        /// </summary>
        public void LayDots(float angle, float space)
        {
            Angle = angle;
            settings.Cursor.position = ball.TransBall.position;
            settings.Cursor.rotation = Quaternion.Euler(0, 0, angle);
            int i = 1;
            foreach (Transform dot in settings.Cursor)
            {
                // Cursor.right follows the rotation set just above, so the dots run along the aim
                // at multiples of space; with space 0.5 the third child lands 1.5 units from the
                // ball.
                dot.position = ball.TransBall.position + settings.Cursor.right * space * i++;
            }
        }
    }
}
