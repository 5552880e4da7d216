using UnityEngine;

namespace SolraVio
{
    /// <summary>
    /// Shown instead of the clock for the first shot; once it stops the tutorial counts as passed.
    /// </summary>
    public class MenuStateTutorial : MenuState
    {
        [System.Serializable]
        public class Settings
        {
            [SerializeField] private GameObject panelTutorial;

            public GameObject PanelTutorial => panelTutorial;
        }

        private Settings settings;

        public MenuStateTutorial(Settings settings, MenuHandler menuHandler) : base(menuHandler)
        {
            this.settings = settings;
        }

        public override void Start()
        {
            settings.PanelTutorial.SetActive(true);
        }

        public override void Stop()
        {
            settings.PanelTutorial.SetActive(false);
            PrefsCenter.IsTutorialPassed = true;
        }
    }
}
