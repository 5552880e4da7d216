/*
 * Swings the shot power back and forth while keeping the cursor's current Angle. Start resets the
 * clock and runs Update at once, so the dots are placed before the next Tick. Each Update sets
 * PowerCooficient and uses it to space the dots between MinDotsSpace and MaxDotsSpace.
 */
using System;
using UnityEngine;

namespace SolraVio
{
    /// <summary>
    /// The aim holds while the power swings 0..1..0; the dots spread wider with more power.
    /// </summary>
    public class PunchStatePower : PunchState
    {
        [Serializable]
        public class Settings
        {
            [SerializeField] float speed;
            [SerializeField] float minDotsSpace;
            [SerializeField] float maxDotsSpace;

            public float Speed { get { return speed; } }
            public float MinDotsSpace { get { return minDotsSpace; } }
            public float MaxDotsSpace { get { return maxDotsSpace; } }
        }

        Settings settings;
        float timeElapsed;

        public PunchStatePower(Settings settings, PunchCursor punchCursor) : base(punchCursor)
        {
            this.settings = settings;
        }

        public override void Start()
        {
            timeElapsed = 0;
            Update();
        }

        public override void Update()
        {
            // With Speed 2, after 0.75 seconds the input is 1.5, and PingPong gives 0.5 on the way
            // back down.
            punchCursor.PowerCooficient = Mathf.PingPong(timeElapsed * settings.Speed, 1);
            punchCursor.LayDots(punchCursor.Angle, Mathf.Lerp(settings.MinDotsSpace, settings.MaxDotsSpace, punchCursor.PowerCooficient));
            timeElapsed += Time.deltaTime;
        }
    }
}
