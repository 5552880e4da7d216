/*
 * Runs the gift-opening menu screen. Start shows the panel and the gift and subscribes to the open
 * and get-coins events. A click on the gift plays a squash-and-stretch sequence, then a timed
 * chain of coroutines grows the circle, plays the coins sound and switches to the EarnCoins state
 * with a random coin amount. The coroutines run on menuHandler.Async and each checks isClickOnGift
 * after its wait, so Stop, which clears that flag, kills the tweens and restores both scales, cuts
 * the chain short. Start must run before OpenGift, because it captures the scales that Stop later
 * restores.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace SolraVio
{
    public class MenuStateGift : MenuState
    {
        /// <summary>
        /// Inspector-set references for this state; coin amounts are drawn between MinCoins and
        /// MaxCoins through Tools.RandomInt.
        /// </summary>
        [System.Serializable]
        public class Settings
        {
            [SerializeField] private GameObject panelGift;
            [SerializeField] private GameObject gift;
            [SerializeField] private GameObject circleGift;

            [SerializeField,Space(5f)] private AudioClip coinsGet;
            [Range(0,1),SerializeField] private float volumeCoinsGet;

            [SerializeField,Header("Coins range"),Space(5f)] private int minCoins;
            [SerializeField] private int maxCoins;

            public GameObject PanelGift => panelGift;
            public GameObject Gift => gift;
            public GameObject CircleGift => circleGift;
            public AudioClip ClipCoinsGet => coinsGet;
            public float VolumeCoinsGet => volumeCoinsGet;
            public int MinCoins => minCoins;
            public int MaxCoins => maxCoins;
        }

        private Settings settings;

        /// <summary>
        /// Scales captured in Start so Stop can undo whatever the tweens changed.
        /// </summary>
        private Vector3 giftOrgScale;
        private Vector3 circleOrgScale;
        /// <summary>
        /// Set by the first OpenGift call; it blocks repeated clicks from restarting the animation
        /// and gates the delayed coroutines.
        /// </summary>
        private bool isClickOnGift;
        private Sequence mySequence;
        private Tween circleTween;
        
        public MenuStateGift(Settings settings, MenuHandler menuHandler) : base(menuHandler)
        {
            this.settings = settings;
        }

        public Transform GiftTrans => settings.Gift.transform;

        public override void Start()
        {
            giftOrgScale = GiftTrans.localScale;
            circleOrgScale = settings.CircleGift.transform.localScale;
            // The circle stays hidden until WaitAndCircleAppear activates it.
            settings.CircleGift.SetActive(false);
            
            settings.PanelGift.SetActive(true);
            menuHandler.BackGroundFaded.SetActive(true);
            settings.Gift.SetActive(true);

            MenuEvent.OnGiftOpen += OpenGift;
            MenuEvent.OnGetCoins += GetCoins;
        }

        private void OpenGift()
        {
            if (!isClickOnGift)
            {
                mySequence = DOTween.Sequence();
                // All four targets are computed from the scale when the sequence is built, not
                // from the previous step, so from (1,1,1) the gift goes to (0.625,0.833),
                // (1.6,1.5), (0.667,0.588) and finally (2.2,2.4), with z untouched; at 0.3 s each
                // the sequence lasts 1.2 s.
                mySequence.Append(GiftTrans.DOScale(new Vector3(GiftTrans.localScale.x / 1.6f,
                    GiftTrans.localScale.y / 1.2f, GiftTrans.localScale.z), 0.3f));
                mySequence.Append(GiftTrans.DOScale(new Vector3(GiftTrans.localScale.x * 1.6f,
                    GiftTrans.localScale.y * 1.5f, GiftTrans.localScale.z), 0.3f));
                mySequence.Append(GiftTrans.DOScale(new Vector3(GiftTrans.localScale.x / 1.5f,
                    GiftTrans.localScale.y / 1.7f, GiftTrans.localScale.z), 0.3f));
                mySequence.Append(GiftTrans.DOScale(new Vector3(GiftTrans.localScale.x * 2.2f,
                    GiftTrans.localScale.y * 2.4f, GiftTrans.localScale.z), 0.3f));

                // Waiting 1.1 s makes the circle start growing during the last 0.1 s of the 1.2 s
                // gift sequence.
                menuHandler.Async.StartCoroutine(WaitAndCircleAppear(1.1f));

                isClickOnGift = true;
            }
        }

        private IEnumerator WaitAndCircleAppear(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            // Stop clears isClickOnGift so a leftover coroutine exits once the state has changed.
            if (!isClickOnGift) yield break;
            float duration = 0.4f;

            settings.CircleGift.SetActive(true);
            var scaleBefore = settings.CircleGift.transform.localScale;

            // The circle grows 8x wide and 6x tall over 0.4 s; the sound is scheduled 0.1 s in and
            // the state change 0.5 s in, which is 1.6 s after the click.
            circleTween = settings.CircleGift.transform.DOScale(new Vector3(scaleBefore.x * 8.0f,
                                                            scaleBefore.y * 6.0f,
                                                            scaleBefore.z), duration);
            menuHandler.Async.StartCoroutine(WaitAndPlayClip(duration - 0.3f));
            menuHandler.Async.StartCoroutine(WaitAndStopState(duration + 0.1f));
        }

        private IEnumerator WaitAndPlayClip(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            if (!isClickOnGift) yield break;

            menuHandler.AudioSource.PlayOneShot(settings.ClipCoinsGet, settings.VolumeCoinsGet);
        }

        private IEnumerator WaitAndStopState(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            if (!isClickOnGift) yield break;
            // The random amount travels as the argument of the EarnCoins state change.
            int rndCoins = Tools.RandomInt(settings.MinCoins, settings.MaxCoins);
            menuHandler.ChangeState(MenuStates.EarnCoins, rndCoins);            
        }

        /// <summary>
        /// Handler for OnGetCoins, which goes straight to GameOver without awarding coins here.
        /// </summary>
        private void GetCoins()
        {
            Debug.Log("GetCoins".StrColored(DebugColors.blue));
            menuHandler.ChangeState(MenuStates.GameOver);
        }

        public override void Update()
        {}

        public override void Stop()
        {
            // These removals match the subscriptions in Start, so handlers do not pile up when the
            // state is entered again.
            MenuEvent.OnGiftOpen -= OpenGift;
            MenuEvent.OnGetCoins -= GetCoins;

            settings.PanelGift.SetActive(false);
            // Killing the tweens stops them from rewriting the scales after Stop resets them.
            mySequence.Kill();
            circleTween.Kill();
            GiftTrans.localScale = giftOrgScale;
            settings.CircleGift.transform.localScale = circleOrgScale;
            isClickOnGift = false;
        }
    }
}
