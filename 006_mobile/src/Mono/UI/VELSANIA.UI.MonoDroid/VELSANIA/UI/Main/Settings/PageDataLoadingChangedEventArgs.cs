/*
 * Event data carrying whether a page's data is loading, fixed at construction.
 */
using System;

namespace VELSANIA.UI
{
    public class PageDataLoadingChangedEventArgs : EventArgs
	{
		public bool IsLoading { get; set; }

		public PageDataLoadingChangedEventArgs(bool isLoading)
		{
			IsLoading = isLoading;
		}
	}
}
