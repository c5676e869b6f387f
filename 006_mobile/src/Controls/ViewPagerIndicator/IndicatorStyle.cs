/*
 * Marker shapes a page indicator can use, including none, each with a fixed integer value.
 */
namespace VELSANIA.UI.Common.Controls.ViewPagerIndicator
{
    public enum IndicatorStyle
    {
        None = 0,
        Triangle = 1,
        Underline = 2
    }
}
