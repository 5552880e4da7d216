using System;
using UnityEngine;

namespace SolraVio
{
    /// <summary>
    /// The aim swings between two angles until the player presses.
    /// </summary>
    public class PunchStateRotate : PunchState
    {
        [Serializable]
        public class Settings
        {
            [SerializeField] float minAngle;
            [SerializeField] float maxAngle;
            [SerializeField] float speed;
            [SerializeField] float dotsSpace;

            public float MinAngle { get { return minAngle; } }
            public float MaxAngle { get { return maxAngle; } }
            public float Speed { get { return speed; } }
            public float DotsSpace { get { return dotsSpace; } }
        }

        Settings settings;
        float timeElapsed;

        public PunchStateRotate(Settings settings, PunchCursor punchCursor) : base(punchCursor)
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
            // Speed is in degrees a second, so the aim goes min to max and back.
            float angle = settings.MinAngle + Mathf.PingPong(timeElapsed * settings.Speed, settings.MaxAngle - settings.MinAngle);
            punchCursor.LayDots(angle, settings.DotsSpace);
            timeElapsed += Time.deltaTime;
        }
    }
}
