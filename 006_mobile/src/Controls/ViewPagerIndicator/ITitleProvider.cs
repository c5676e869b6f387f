/*
 * Supplies the title text shown for each page position.
 */
using System;

namespace VELSANIA.UI.Common.Controls.ViewPagerIndicator
{
    public interface ITitleProvider
    {
        String GetTitle(int position);
    }
}
