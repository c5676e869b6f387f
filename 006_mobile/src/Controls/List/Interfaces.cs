/*
 * Contract for one section of a sectioned list: an optional header followed by rows, with a view
 * type for each row, view creation, enablement and click callbacks. Callers pass the overall list
 * position together with the section index and the row index inside that section, so one adapter
 * can serve many sections.
 */
using System.Collections;
using Android.Content;
using Android.Views;

namespace VELSANIA.UI.Common.Controls
{
    public interface IListItem
    {
        bool HasHeader { get; }
        string Header { get; set; }
        IList Items { get; }
        int ItemCount { get; }

        int TotalRowCount { get; }//header + rows
        int GetHeaderViewType();
        int GetItemViewType(int rowIndex);
        View GetHeaderView(Context context, int position, int sectionIndex, int rowIndex, View convertView, ViewGroup parent);
        View GetItemView(Context context, int position, int sectionIndex, int rowIndex, View convertView, ViewGroup parent);
        bool IsAllRowEnabled { get; set; }
        bool IsHeaderEnabled { get; set; }
        bool IsRowEnabled(int position, int sectionIndex, int rowIndex);
        void OnHeaderClick(View sender, int position, int sectionIndex);
        void OnRowClick(View sender, int position, int sectionIndex, int rowIndex);
    }
}
