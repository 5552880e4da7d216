/*
 * Shows the rate-us panel over the faded background and moves to GameOver on either answer; a yes
 * first opens the store link taken from menuHandler.RateDataObj.
 */
using UnityEngine;

namespace SolraVio
{
    public class MenuStateRateUs : MenuState
    {
        [System.Serializable]
        public class Settings
        {
            [SerializeField] private GameObject panelRateUs;

            public GameObject PanelRateUs => panelRateUs;
        }

        private Settings settings;

        public MenuStateRateUs(Settings settings, MenuHandler menuHandler) : base(menuHandler)
        {
            this.settings = settings;
        }

        public override void Start()
        {
            menuHandler.BackGroundFaded.SetActive(true);
            settings.PanelRateUs.SetActive(true);

            MenuEvent.OnRateUsYes += RateYes;
            MenuEvent.OnRateUsNo += RateNo;
        }

        public override void Stop()
        {
            MenuEvent.OnRateUsYes -= RateYes;
            MenuEvent.OnRateUsNo -= RateNo;

            menuHandler.BackGroundFaded.SetActive(false);
            settings.PanelRateUs.SetActive(false);
        }

        private void RateYes()
        {
            // Only the iPhone player uses urlIOS; every other platform, the editor included, opens
            // urlAndroid.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Application.OpenURL(menuHandler.RateDataObj.urlIOS);
            }
            else
            {
                Application.OpenURL(menuHandler.RateDataObj.urlAndroid);               
            }
            // Both answers make the same ChangeState call with the same arguments.
            menuHandler.ChangeState(MenuStates.GameOver, true);
        }

        private void RateNo()
        {
            // The panel is hidden here before the state change, and again by Stop.
            settings.PanelRateUs.SetActive(false);
            menuHandler.ChangeState(MenuStates.GameOver, true);
        }
    }
}
