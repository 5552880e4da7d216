/*
 * The three ball states; BallStateFactory builds one per value.
 */
namespace SolraVio
{
    public enum BallStates
    {
        Start,
        Punched,
        Dead,
    }
}
