/*
 * Lists the cursor phases; NotShown has no state and hides it.
 */
namespace SolraVio
{
    public enum PunchStates
    {
        NotShown,
        Rotate,
        Power,
    }
}
