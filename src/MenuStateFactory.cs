/*
 * Maps each MenuStates value to a concrete MenuState class and builds it through the Zenject
 * container. Container bindings and the extra arguments together fill its constructor.
 */
using Zenject;

namespace SolraVio
{
    public class MenuStateFactory
    {
        DiContainer container;
        public MenuStateFactory(DiContainer container)
        {
            this.container = container;
        }
        /// <summary>
        /// Extra arguments are matched by type against constructor parameters, for example the int
        /// coins for MenuStateEarnCoins. A value with no case reaches the assertion, and null is
        /// returned after it.
        /// </summary>
        public MenuState Create(MenuStates state, params object[] constructorArgs)
        {
            switch (state)
            {
                case MenuStates.InGameStart: return container.Instantiate<MenuStateStart>(constructorArgs);
                case MenuStates.InGameTimer: return container.Instantiate<MenuStateTimerShow>(constructorArgs);
                case MenuStates.GameOver: return container.Instantiate<MenuStateGameOver>(constructorArgs);
                case MenuStates.ShowText: return container.Instantiate<MenuStateShowText>(constructorArgs);
                case MenuStates.RateUs: return container.Instantiate<MenuStateRateUs>(constructorArgs);
                case MenuStates.Gift: return container.Instantiate<MenuStateGift>(constructorArgs);
                case MenuStates.ThemeShow: return container.Instantiate<MenuStateTheme>(constructorArgs);
                case MenuStates.Revive4Video: return container.Instantiate<MenuStateReviveForVideo>(constructorArgs);
                case MenuStates.EarnCoins: return container.Instantiate<MenuStateEarnCoins>(constructorArgs);
                case MenuStates.Tutorial: return container.Instantiate<MenuStateTutorial>(constructorArgs);
            }
            ModestTree.Assert.That(false);
            return null;
        }
    }
}
