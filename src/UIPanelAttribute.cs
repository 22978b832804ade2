/*
 * Holds one shared ALWAYS_VISIBLE value, and the private constructor allows no others.
 */
namespace Braravex
{
    public sealed class UIPanelAttribute
    {
        UIPanelAttribute() {}
        public static readonly UIPanelAttribute ALWAYS_VISIBLE = new UIPanelAttribute();
    }
}
