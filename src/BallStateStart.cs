/*
 * Resets the ball for the current level: physics frozen, trail cleared and reparented without
 * emitting, and the object shown; Update and Stop do nothing.
 */
using UnityEngine;

namespace SolraVio
{
    public class BallStateStart : BallState
    {
        private LevelsManager levels;

        public BallStateStart(Ball ball, LevelsManager levels) : base(ball)
        {
            this.levels = levels;
        }

        public override void Start()
        {
            ball.RigidBall.isKinematic = true;
            ball.RigidBall.velocity = Vector2.zero;

            ball.Trails.transform.parent = ball.TransBall;
            ball.Trails.Clear();
            ball.Trails.emit = false;

            ball.TransBall.gameObject.SetActive(true);

            var levelPos = levels.CurrentLevel.BallPos;
            // The ball goes half its radius above the level's stored position, so a radius of 0.4
            // at y 2 gives y 2.2.
            ball.TransBall.SetPos2D(new Vector2(levelPos.x, levelPos.y + ball.Radius / 2));

            ball.AudioSource.volume = PrefsCenter.IsSoundOn ? 1 : 0;
        }

        public override void Update()
        {
        }

        public override void Stop()
        {
        }
    }
}
