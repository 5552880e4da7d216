/*
 * Names each state the menu can be in, including the tutorial.
 */
namespace SolraVio
{
    public enum MenuStates
    {
        InGameStart,
        InGameTimer,
        GameOver,
        ShowText,
        RateUs,
        Gift,
        ThemeShow,
        Revive4Video,
        EarnCoins,
        Tutorial,
    }
}
