using UnityEngine;

namespace SolraVio
{
    /// <summary>
    /// Dead state for the golf ball, removed from the manipulable balls.
    /// </summary>
    public class BallStateDead : BallState
    {
        /// <summary>
        /// Settings for dead effects.
        /// </summary>
        [System.Serializable]
        public class Settings
        {
            // Animator for water hurt effect.
            [SerializeField]
            private Animator hurt;
            public Animator Hurt { get { return hurt; } }

            // Sprite renderer for water hurt effect.
            [SerializeField]
            private SpriteRenderer hurtSpriteRen;
            public SpriteRenderer HurtSpriteRen { get { return hurtSpriteRen; } }

            // The last dead pic.
            [SerializeField]
            private Sprite lastPic;
            /// <summary>
            /// Compared by reference with the renderer's current sprite, so this must be the exact
            /// sprite the hurt animation ends on.
            /// </summary>
            public Sprite LastPic { get { return lastPic; } }

        }

        /// <summary>
        /// Referrence of the dead effects.
        /// </summary>
        private Settings settings;

        // Mechanim Hurt.
        private readonly string _isHurt = "IsHurt";

        /// <summary>
        /// Constructor, by default keeps the referrence of the golf ball.
        /// </summary>
        public BallStateDead(Settings settings, Ball ball) : base(ball)
        {
            // The same Hurt animator is reused for every death, which is why Stop puts it back to
            // its initial state.
            this.settings = settings;
        }

        /// <summary>
        /// Called when the ball changes to this state.
        /// </summary>
        public override void Start()
        {
            // For preserve the trails effect.
            ball.Trails.transform.parent = null;

            // Reset golf ball invisible.
            ball.TransBall.gameObject.SetActive(false);

            // Carry the dead animator to golf ball and active it.
            settings.Hurt.transform.position = ball.TransBall.position;
            // Moved before activation so it never shows a frame at its old position.
            settings.Hurt.gameObject.SetActive(true);

            // Hurt animation.
            settings.Hurt.SetBool(_isHurt, true);
        }

        /// <summary>
        /// Check whether the dead effects ends each new frame.
        /// </summary>
        public override void Update()
        {
            // If it reaches the last pic and the animator is still active.
            if (settings.HurtSpriteRen.sprite == settings.LastPic && settings.Hurt.gameObject.activeInHierarchy)
            {
                // Stop deactivates the animator, so the activeInHierarchy check keeps this from
                // running again on later frames.
                Stop();
            }
        }

        /// <summary>
        /// Stop dead effects by resetting all settings to the initial ones.
        /// </summary>
        public override void Stop()
        {
            // Set animator invisible.
            settings.Hurt.gameObject.SetActive(false);

            // Reset the hurt animation.
            settings.Hurt.SetBool(_isHurt, false);
            // Cleared so the next Start cannot see LastPic still on the renderer and end the
            // effect at once.
            settings.HurtSpriteRen.sprite = null;
        }
    }
}
