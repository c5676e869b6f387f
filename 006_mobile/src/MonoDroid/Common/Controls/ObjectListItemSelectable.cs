/*
 * Selectable list item with two extra text fields. The full constructor sets both the current and
 * the previous selection to the starting state, so the adapter can show later changes.
 */
using System;

namespace VELSANIA.UI.Common.Controls
{
    public class ObjectListItemSelectable : ListItemSelectable<Object>
    {
        public string ObjectListItem1 { get; set; }
        public string ObjectListItem2 { get; set; }

        public ObjectListItemSelectable() : base() { }

        public ObjectListItemSelectable(string id, string content, bool isSelected, string objListItem1, string objListItem2) 
            : base()
        {
            Id = id;
            Caption = content;
            IsSelected = isSelected;
            IsPreviousSelected = isSelected;
            ObjectListItem1 = objListItem1;
            ObjectListItem2 = objListItem2;
        }
    }
}
