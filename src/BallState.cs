using UnityEngine;

namespace SolraVio
{
    /// <summary>
    /// Base class for all golf ball states, defines some basic behaviors.
    /// Also a good way for creating a new golf ball state.
    /// </summary>
    public abstract class BallState
    {
        /// <summary>
        /// Referrence of the golf ball.
        /// </summary>
        protected Ball ball;

        /// <summary>
        /// Behaviors for updating the state each frame.
        /// </summary>
        public abstract void Update();

        /// <summary>
        /// Constructor, by default keeps the referrence of the golf ball.
        /// </summary>
        public BallState(Ball ball)
        {
            // Stored without a null check so subclasses can use it from any hook. The constructor
            // invokes none of the hooks, so setup that must happen each time the state is entered
            // belongs in Start.
            this.ball = ball;
        }

        /// <summary>
        /// (optional) called when we start changing to the state or get into the state.
        /// </summary>
        public virtual void Start() { }

        /// <summary>
        /// (optional) called when we leave the state.
        /// </summary>
        public virtual void Stop() { }

        /// <summary>
        /// (optional) called when the golf ball triggers something.
        /// </summary>
        /// <param name="other">trigger instance</param>
        public virtual void OnTriggerEnter2D(Collider2D other) { }

        /// <summary>
        /// (optional) called when the golf ball is colliding with something.
        /// </summary>
        /// <param name="other">trigger instance</param>
        public virtual void OnCollisionEnter2D(Collision2D other) { }

        /// <summary>
        /// (optional) called just after the golf ball leaves collision.
        /// </summary>
        /// <param name="other">trigger instance</param>
        public virtual void OnCollisionExit2D(Collision2D other) { }

    }
}
