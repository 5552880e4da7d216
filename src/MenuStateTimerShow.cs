/*
 * Runs the in-game countdown. Start shows the panel and close button and starts a coroutine that
 * drains the indicator fill. Update begins the ticking sound and shakes the clock once the fill
 * falls below StartShake, and the coroutine raises OnTimeUp when time runs out. Pressing close
 * instead mutes the ball and raises OnGameOverFromClose. Stop clears isTimeShow so the drain
 * coroutine exits without raising OnTimeUp, then stops the sound and puts the clock back at the
 * position saved in Start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace SolraVio
{
    public class MenuStateTimerShow : MenuState
    {
        [System.Serializable]
        public class Settings
        {
            [SerializeField] private AudioClip clockTick;
            [Range(0, 1), SerializeField] private float clockVolume;

            [SerializeField, Space(5f)] private float timeCountDown;
            [SerializeField] private float shakeIntensity;
            /// <summary>
            /// StartShake is a fill fraction: with TimeCountDown 10 and StartShake 0.3, shaking
            /// starts about 7 s in.
            /// </summary>
            [Range(0.1f,0.6f),SerializeField] private float startShake;

            public AudioClip ClockTick => clockTick;
            public float ClockVolume => clockVolume;
            public float TimeCountDown => timeCountDown;
            public float StartShake => startShake;
            public float ShakeIntensity => shakeIntensity;
        }

        /// <summary>
        /// Filled by Zenject field injection; used only to mute the ball's audio on close.
        /// </summary>
        [Inject] private Ball ball;
        private Settings settings;

        private bool isTimeShow;
        private float initFillAmount;
        private bool canShake;

        private Vector3 initPos;

        public MenuStateTimerShow(Settings settings, MenuHandler menuHandler) : base(menuHandler)
        {
            this.settings = settings;
        }

        public override void Start()
        {
            initPos = menuHandler.Clock.position;

            menuHandler.PanelInGame.SetActive(true);
            menuHandler.BackGroundFaded.SetActive(false);
            menuHandler.BtnClose.SetActive(true);

            isTimeShow = true;
            initFillAmount = 1;
            menuHandler.Indicator.fillAmount = initFillAmount;
            // Fill drains from full to 0 over TimeCountDown seconds; when done,
            // OnTimeUp fires.
            menuHandler.Async.StartCoroutine(ChangeFillAmount(menuHandler.Indicator, 0, settings.TimeCountDown));

            MenuEvent.OnBtnClose += ClickBtnClose;
        }

        public override void Update()
        {
            if(menuHandler.Indicator.fillAmount > 0 && canShake)
            {
                // Each frame the clock jumps to a random point within ShakeIntensity of initPos on
                // x and y, keeping its z, so the offsets never accumulate.
                var rndShake = initPos + Random.insideUnitSphere * settings.ShakeIntensity; 
                menuHandler.Clock.position = new Vector3(rndShake.x, rndShake.y, menuHandler.Clock.position.z);
            }

            if(menuHandler.Indicator.fillAmount < settings.StartShake && !canShake)
            {
                if(settings.ClockTick != null) menuHandler.AudioSource.clip = settings.ClockTick;
                // Volume is set only when sound is on; otherwise the source keeps its current
                // volume.
                if (PrefsCenter.IsSoundOn) menuHandler.AudioSource.volume = settings.ClockVolume;
                menuHandler.AudioSource.Play();
                // canShake makes this sound setup run once per showing; Stop clears it.
                canShake = true;
            }
        }

        public override void Stop()
        {
            MenuEvent.OnBtnClose -= ClickBtnClose;

            isTimeShow = false;
            menuHandler.PanelInGame.SetActive(false);
            menuHandler.AudioSource.Stop();
            menuHandler.AudioSource.clip = null;
            canShake = false;
            menuHandler.Clock.position = initPos;
        }

        private void ClickBtnClose()
        {
            if (menuHandler.Click != null)
            {
                menuHandler.AudioSource.PlayOneShot(menuHandler.Click, menuHandler.VolumeClick);
            }

            ball.AudioSource.volume = 0;
            GameEvent.OnGameOverFromClose.Invoke();
        }

        private IEnumerator ChangeFillAmount(Image target, float desireFillAmount, float duration)
        {
            float startFillAmount = target.fillAmount;
            float timeElapsed = 0;
            // With a zero duration the loop is skipped and OnTimeUp fires at once. Lerp clamps t,
            // so when the last frame overshoots the duration the fill still ends exactly at the
            // target.
            while (timeElapsed < duration)
            {
                if (!isTimeShow) yield break;

                timeElapsed += Time.deltaTime;
                target.fillAmount = Mathf.Lerp(startFillAmount, desireFillAmount, timeElapsed / duration);
                yield return new WaitForEndOfFrame();
            }
            menuHandler.AudioSource.Stop();
            menuHandler.AudioSource.clip = null;
            GameEvent.OnTimeUp.Invoke();
        }
    }
}
