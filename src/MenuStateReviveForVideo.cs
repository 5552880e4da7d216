/*
 * Shows the revive-for-video panel and wires its buttons while the state is active. OK asks
 * AdsCtrl for a rewarded video, Close returns to GameOver, and a finished video raises
 * OnRestartLevel with false. All three subscriptions are added in Start and removed in Stop, so
 * these handlers fire only while this state is current.
 */
using UnityEngine;

namespace SolraVio
{
    public class MenuStateReviveForVideo : MenuState
    {
        [System.Serializable]
        public class Settings
        {
            [SerializeField] private GameObject panelReviveVideo;

            public GameObject PanelReviveVideo => panelReviveVideo;
        }

        private Settings settings;
        private string rewardedVideoZone;
        public MenuStateReviveForVideo(Settings settings, MenuHandler menuHandler) : base(menuHandler)
        {
            this.settings = settings;
        }

        public override void Start()
        {
            Debug.Log("RewardedVideo Start".StrColored(DebugColors.blue));
            menuHandler.BackGroundFaded.SetActive(true);
            settings.PanelReviveVideo.SetActive(true);

            MenuEvent.OnBtnRewVideoOK += RewardedVideoWatch;
            MenuEvent.OnBtnRewVideoClose += RewVideoClose;
            AdsCtrl.OnRewVideoFinished += RewVideoFinished;
        }

        public override void Stop()
        {
            MenuEvent.OnBtnRewVideoOK -= RewardedVideoWatch;
            MenuEvent.OnBtnRewVideoClose -= RewVideoClose;
            AdsCtrl.OnRewVideoFinished -= RewVideoFinished;

            menuHandler.BackGroundFaded.SetActive(false);
            settings.PanelReviveVideo.SetActive(false);
        }

        private void RewardedVideoWatch()
        {
            // This only requests the video; the reward arrives later through OnRewVideoFinished.
            AdsCtrl.GetInstance().RewardedVideo();
        }

        private void RewVideoFinished()
        {
            // The menu state is not changed here; leaving this state depends on whatever handles
            // OnRestartLevel.
            GameEvent.OnRestartLevel.Invoke(false);
        }

        private void RewVideoClose()
        {
            Debug.Log("RewVideoClose".StrColored(DebugColors.lime));
            menuHandler.ChangeState(MenuStates.GameOver);
        }
    }
}
