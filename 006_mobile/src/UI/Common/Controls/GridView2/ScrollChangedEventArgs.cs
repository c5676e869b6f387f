/*
 * Carries the X and Y values of a scroll change, both set once at construction and read-only
 * afterwards.
 */
using System;

namespace VELSANIA.UI.Common.Controls.GridView2
{
    public class ScrollChangedEventArgs : EventArgs
    {
        public int X { get; private set; }
        public int Y { get; private set; }

        public ScrollChangedEventArgs(int x, int y)
        {
            X = x;
            Y = y;
        }
    }
}
