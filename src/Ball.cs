/*
 * Routes engine contacts and frame ticks to the current BallState. ChangeState swaps that state by
 * stopping the old one, creating a new one through BallStateFactory and starting it. Component
 * properties read the hooks object on every access, except the trail, cached in the constructor.
 */
using System;
using UnityEngine;
using Zenject;

namespace SolraVio
{
    /// <summary>
    /// The golf ball: its components, and the state that moves it and hears its contacts.
    /// </summary>
    public class Ball : IInitializable, ITickable
    {
        [Serializable]
        public class Settings
        {
            [SerializeField] int coinsChipIn;

            public int CoinsChipIn { get { return coinsChipIn; } }
        }

        Settings settings;
        BallHooks hooks;
        BallStateFactory stateFactory;
        BallState state;

        public Ball(Settings settings, BallHooks hooks, BallStateFactory stateFactory)
        {
            this.settings = settings;
            this.hooks = hooks;
            this.stateFactory = stateFactory;
            // The trail is cached: the dead state takes it off the ball, the start state puts it back.
            Trails = hooks.GetComponentInChildren<TrailRenderer>();
        }

        public Rigidbody2D RigidBall { get { return hooks.GetComponent<Rigidbody2D>(); } }
        public Collider2D ColliderBall { get { return hooks.GetComponent<Collider2D>(); } }
        public AudioSource AudioSource { get { return hooks.GetComponent<AudioSource>(); } }
        public TrailRenderer Trails { get; private set; }
        public Transform TransBall { get { return hooks.transform; } }
        /// <summary>
        /// Half the x scale: the example scene's 0.4 gives 0.2.
        /// </summary>
        public float Radius { get { return TransBall.localScale.x / 2; } }
        public Vector2 Position { get { return TransBall.position; } }
        public int CoinsChipIn { get { return settings.CoinsChipIn; } }

        public void Initialize()
        {
            // The lambdas read the state field when called, so contacts reach whichever state is
            // current.
            hooks.TriggerEnter2D += other => state.OnTriggerEnter2D(other);
            hooks.CollisionEnter2D += other => state.OnCollisionEnter2D(other);
            hooks.CollisionExit2D += other => state.OnCollisionExit2D(other);
        }

        public void Tick()
        {
            // The current state runs once per tick.
            state.Update();
        }

        public void ChangeState(BallStates state)
        {
            if (this.state != null)
            {
                this.state.Stop();
            }
            // Always a fresh instance, even when changing to the kind already current.
            this.state = stateFactory.Create(state);
            this.state.Start();
        }
    }
}
