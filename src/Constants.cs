/*
 * Holds a single string constant shared by the game's code.
 */
namespace SolraVio
{
    public class Constants
    {
        public const string _isUnlocked = "isUnlocked_";
    }
}
