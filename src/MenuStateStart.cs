/*
 * Enters the in-game menu state. It shows the in-game panel and clock, hides the faded background
 * and close button, refills the indicator and writes LevelScore into the level label; Stop only
 * hides the panel.
 */
using UnityEngine;
using Zenject;

namespace SolraVio
{
    public class MenuStateStart : MenuState
    {
        /// <summary>
        /// Empty; holds no inspector values.
        /// </summary>
        [System.Serializable]
        public class Settings
        {

        }

        private Settings settings;

        public MenuStateStart(Settings settings, MenuHandler menuHandler) : base(menuHandler)
        {
            this.settings = settings;
        }
        public override void Start()
        {
            menuHandler.PanelInGame.SetActive(true);
            menuHandler.BackGroundFaded.SetActive(false);
            menuHandler.BtnClose.SetActive(false);
            menuHandler.Clock.gameObject.SetActive(true);
            menuHandler.Indicator.fillAmount = 1;
            menuHandler.TxtLevelNumb.text = menuHandler.LevelScore.ToString();
        }

        public override void Update()
        {

        }

        public override void Stop()
        {
            menuHandler.PanelInGame.SetActive(false);
        }
    }
}
