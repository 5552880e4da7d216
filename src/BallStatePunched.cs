/*
 * Drives a golf ball from the moment it is struck until it lands, leaves the field or reaches the
 * hole. Start aims the ball at the punch cursor's last dot and applies an impulse scaled by the
 * cursor's power. Update and the physics callbacks then share lastVelocity, canMeasure,
 * isGroundTouch and timeNoFallSound. Trigger hits report level completion, out-of-bounds or coin
 * pickup through GameEvent and PrefsCenter. Solid hits on the flag or ground choose sounds and
 * bonus coins, and decide whether the shot counts as having touched ground. Stop clears that flag
 * and asks the levels manager to restart the current level with false as its second argument.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace SolraVio
{
    public class BallStatePunched : BallState
    {
        /// <summary>
        /// Tuning values and assets set in the inspector, exposed only through read-only
        /// properties, so runtime code cannot change them.
        /// </summary>
        [Serializable]
        public class Settings
        {
            [SerializeField] float punchForce;
            [Header("Sounds & Volumes")] [Space(5)] [SerializeField] AudioClip punchSound;
            [Range(0, 1)] [SerializeField] float punchVolume;
            [Space(5)] [SerializeField] AudioClip fallSound;
            [Range(0, 1)] [SerializeField] float fallVolume;
            /// <summary>
            /// Together with biggerXVel, the impact thresholds for the fall sound: it plays when
            /// the pre-impact vertical velocity is below lessYVel or the absolute horizontal
            /// velocity exceeds biggerXVel.
            /// </summary>
            [SerializeField] float lessYVel;
            [SerializeField] float biggerXVel;
            /// <summary>
            /// Minimum number of seconds between two fall sounds, compared against timeNoFallSound.
            /// </summary>
            [SerializeField] float soundFrequency;
            [Space(10)] [SerializeField] AudioClip flagSound;
            [Range(0, 1)] [SerializeField] float flagVolume;
            [Space(5)] [SerializeField] AudioClip chipInSound;
            [Range(0, 1)] [SerializeField] float chipInVolume;
            [Space(5)] [SerializeField] AudioClip holeInOne;
            [Range(0, 1)] [SerializeField] float volumeHoleInOne;
            [Space(5)] [SerializeField] AudioClip coinSound;
            [Range(0, 1)] [SerializeField] float coinVolume;
            /// <summary>
            /// Bonus-coin display that rises above the flag after a flag hit; Start hides it for
            /// each new shot.
            /// </summary>
            [Space(5)] [Header("Extra coins")] [SerializeField] Transform extraCoins;
            [SerializeField] TextMesh txtCoinsExtraAdd;
            [SerializeField] Material matCoinsExtra;
            /// <summary>
            /// Physics material swapped onto the ball's collider when it enters the hole trigger or
            /// strikes the flag.
            /// </summary>
            [SerializeField] PhysicsMaterial2D ballMatInHole;

            public float PunchForce
            {
                get { return punchForce; }
            }

            public AudioClip PunchSound
            {
                get { return punchSound; }
            }

            public float PunchVolume
            {
                get { return punchVolume; }
            }

            public AudioClip ClipHoleInOne
            {
                get { return holeInOne; }
            }

            public float VolumeHoleInOne
            {
                get { return volumeHoleInOne; }
            }

            public AudioClip FallSound
            {
                get { return fallSound; }
            }

            public float FallVolume
            {
                get { return fallVolume; }
            }

            public float BiggerXVel
            {
                get { return biggerXVel; }
            }

            public float BallSoundFrequency
            {
                get { return soundFrequency; }
            }

            public float LessYVel
            {
                get { return lessYVel; }
            }

            public AudioClip FlagSound
            {
                get { return flagSound; }
            }

            public float FlagVolume
            {
                get { return flagVolume; }
            }

            public AudioClip CoinSound
            {
                get { return coinSound; }
            }

            public float CoinVolume
            {
                get { return coinVolume; }
            }

            public AudioClip ChipInSound
            {
                get { return chipInSound; }
            }

            public float ChipInVolume
            {
                get { return chipInVolume; }
            }

            public Transform ExtraCoinsTrans
            {
                get { return extraCoins; }
            }

            public TextMesh TxtCoinsExtraAdd
            {
                get { return txtCoinsExtraAdd; }
            }

            public Material MatCoinsExtra
            {
                get { return matCoinsExtra; }
            }

            public PhysicsMaterial2D BallMatInHole
            {
                get { return ballMatInHole; }
            }
        }

        Settings settings;

        PunchCursor punchCursor;

        LevelsManager levelManager;

        AsyncProcessor asyncProcessor;

        /// <summary>
        /// Set on a ground or "Up" contact away from the start position; passed to OnLevelComplete
        /// and used to pick the hole-in-one or chip-in sound.
        /// </summary>
        bool isGroundTouch;
        /// <summary>
        /// Velocity sampled each frame while the ball is not in contact, so collision code reads
        /// the speed from before the impact rather than after it.
        /// </summary>
        Vector2 lastVelocity;
        bool canMeasure;
        /// <summary>
        /// Seconds since the last ground contact; Start seeds it with BallSoundFrequency so the
        /// first landing is allowed to play the fall sound.
        /// </summary>
        float timeNoFallSound;

        public BallStatePunched(Settings settings, Ball ball, PunchCursor punchCursor, LevelsManager lvlManager, AsyncProcessor asyncProcessor)
            : base(ball)
        {
            this.settings = settings;
            this.punchCursor = punchCursor;
            this.levelManager = lvlManager;
            this.asyncProcessor = asyncProcessor;
        }

        public TextMesh TxtCoinsExtra
        {
            get { return settings.TxtCoinsExtraAdd; }
        }

        /// <summary>
        /// Resets the per-shot state, turns the ball to face the cursor and launches it with a
        /// single impulse.
        /// </summary>
        public override void Start()
        {
            timeNoFallSound = settings.BallSoundFrequency;

            // coins Extra
            settings.ExtraCoinsTrans.gameObject.SetActive(false);

            canMeasure = true;
            isGroundTouch = false;
            ball.Trails.Clear();
            ball.Trails.emit = true;

            // Atan2 turns the aim direction into a z rotation so that the transform's right axis
            // points at the cursor dot; a dot straight above the ball gives dir (0,1) and an angle
            // of 90 degrees.
            Vector2 dir = (punchCursor.LastCursotDot.position - ball.TransBall.position).normalized;
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            ball.TransBall.rotation = Quaternion.Euler(0, 0, angle);

            // The body must be non-kinematic for the impulse to move it; with PunchForce 10 and
            // PowerCooficient 0.5, the impulse is 5 along the aim.
            ball.RigidBall.isKinematic = false;
            ball.RigidBall.AddForce(ball.TransBall.right * settings.PunchForce * punchCursor.PowerCooficient, ForceMode2D.Impulse);

            ball.AudioSource.PlayOneShot(settings.PunchSound, settings.PunchVolume);

            // Clears isGroundTouch again 0.02 seconds later, discarding any ground contact
            // recorded right at launch.
            asyncProcessor.StartCoroutine(WaitAndGround(0.02f));
        }

        public override void Update()
        {
            // The timer grows every frame, but sampling stops between a collision's enter and
            // exit.
            timeNoFallSound += Time.deltaTime;

            if (canMeasure)
            {
                lastVelocity = ball.RigidBall.velocity;
            }
        }

        /// <summary>
        /// Dispatches on the other collider's name: the hole trigger, the right boundary, or any
        /// object whose name starts with "Coin".
        /// </summary>
        public override void OnTriggerEnter2D(Collider2D other)
        {
            if (other.name == "LevelCompleteCollider")
            {
                // The event goes out before the local effects; its flag tells listeners whether
                // the ball had touched ground before reaching the hole.
                GameEvent.OnLevelComplete(isGroundTouch);

                ball.Trails.emit = false;
                ball.ColliderBall.sharedMaterial = settings.BallMatInHole;

                if (isGroundTouch) // success in Hole
                {
                    if (settings.ClipHoleInOne != null)
                    {
                        ball.AudioSource.PlayOneShot(settings.ClipHoleInOne, settings.VolumeHoleInOne);
                    }
                }
                else // success in flag top
                {
                    // Unity's implicit bool check on the clip is false when it is unassigned,
                    // matching the null checks used elsewhere.
                    if (settings.ChipInSound)
                    {
                        ball.AudioSource.PlayOneShot(settings.ChipInSound, settings.ChipInVolume);
                    }
                }
            }
            else if (other.name == "BoundRight")
            {
                // Making the body kinematic freezes it where it crossed the boundary before the
                // game-over event is raised.
                ball.RigidBall.isKinematic = true;

                GameEvent.OnOutOfBounds();
            }
            else if (other.name.StartsWith("Coin"))
            {
                // Deactivating the coin stops a second trigger from paying it twice; the amount
                // comes from the current level's coin value.
                other.gameObject.SetActive(false);
                PrefsCenter.CoinsCount += levelManager.CurrentLevel.CoinObj.Value;
                if (settings.CoinSound != null)
                {
                    ball.AudioSource.PlayOneShot(settings.CoinSound, settings.CoinVolume);
                }
            }
        }

        public override void OnCollisionEnter2D(Collision2D other)
        {
            // Freezes lastVelocity at its pre-impact value until OnCollisionExit2D resumes
            // sampling.
            canMeasure = false;
            if (other.collider.name.Contains("Flag"))
            {
                ball.ColliderBall.sharedMaterial = settings.BallMatInHole;

                if (settings.FlagSound != null)
                {
                    ball.AudioSource.PlayOneShot(settings.FlagSound, settings.FlagVolume);
                }

                // A tiny velocity makes the ball drop off the flag, and disabling the level's flag
                // collider stops the flag from blocking it again.
                ball.RigidBall.velocity = new Vector2(-0.1f, -0.1f);
                ball.Trails.emit = false;
                levelManager.CurrentLevel.Flag.enabled = false;
                // Bonus coins are paid only when the flag is hit before any ground contact.
                if (!isGroundTouch)
                {
                    ExtraCoinsEarn();
                }
            }
            else if (other.collider.name.Contains("Up") || other.collider.name.Contains("Ground"))
            {
                // Throttles fall sounds; with BallSoundFrequency 0.3 and a previous contact 0.1
                // seconds ago, this landing stays silent.
                if (timeNoFallSound >= settings.BallSoundFrequency)
                {
                    if (lastVelocity.y < settings.LessYVel || Mathf.Abs(lastVelocity.x) > settings.BiggerXVel)
                    {
                        // not play ball-fall sound when on start
                        Vector3 pos = ball.TransBall.position;
                        // Only contacts more than 0.5 units right of the level's start position
                        // may sound, so the ball settling at the tee stays quiet.
                        if (pos.x > levelManager.CurrentLevel.BallPos.x + 0.5f)
                        {
                            if (settings.FallSound != null)
                            {
                                ball.AudioSource.PlayOneShot(settings.FallSound, settings.FallVolume);
                            }
                        }
                    }
                }

                // is ball on Start point
                if (ball.Position != levelManager.CurrentLevel.BallPos)
                {
                    isGroundTouch = true;
                }

                // Reset on every ground contact, sound or not, so repeated bounces keep restarting
                // the throttle window.
                timeNoFallSound = 0;
            }
        }

        public override void Stop()
        {
            isGroundTouch = false;
            levelManager.RestartLevel(levelManager.CurrentLevel, false);
        }

        public override void OnCollisionExit2D(Collision2D coll)
        {
            canMeasure = true;
        }

        /// <summary>
        /// Shows "+N" above the flag, moves it 2 units up while fading the text and material to
        /// transparent over one second, and adds N to the stored coin total.
        /// </summary>
        void ExtraCoinsEarn()
        { 
            TxtCoinsExtra.text = "+" + ball.CoinsChipIn;

            settings.ExtraCoinsTrans.gameObject.SetActive(true);
            TxtCoinsExtra.color = Tools.SetAlpha(TxtCoinsExtra.color, 1f);
            settings.MatCoinsExtra.color = Color.white;

            BoxCollider2D flagCol = levelManager.CurrentLevel.Flag;
            Vector3 flagPos = levelManager.CurrentLevel.Flag.gameObject.transform.position;

            Vector3 toPos = new Vector3(flagPos.x, flagPos.y + 2, flagPos.z);

            float moveTime = 1;

            // The display starts at the flag's position plus half of the flag's local y scale.
            settings.ExtraCoinsTrans.SetPos2D(new Vector3(flagPos.x, flagPos.y + flagCol.transform.localScale.y / 2));
           
            // Both fades and the DOMove share moveTime, so they finish together.
            asyncProcessor.StartCoroutine(Tools.ChangeColor(settings.MatCoinsExtra
                , Tools.SetAlpha(settings.MatCoinsExtra.color, 0), moveTime));

            asyncProcessor.StartCoroutine(Tools.ChangeColor(TxtCoinsExtra
                , Tools.SetAlpha(TxtCoinsExtra.color, 0), moveTime));

            settings.ExtraCoinsTrans.DOMove(toPos, moveTime);

            // Coins are credited immediately rather than when the animation ends.
            PrefsCenter.CoinsCount += ball.CoinsChipIn;
        }

        IEnumerator WaitAndGround(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            isGroundTouch = false;
        }
    }
}
