/*
 * Colour names for StrColored; each member's name goes into the tag.
 */
namespace SolraVio
{
    public enum DebugColors
    {
        lime,
        blue,
    }
}
