/*
 * View types for inline detail rows: the header, object, pending activity and error rows, and one
 * type for each kind of editable value.
 */
using System;

namespace VELSANIA.UI.RichObject.InlineDetail
{
    public enum ERichedObjectDetailViewType
    {
        Header = 0,
        RichedObject = 1,
        PendingActivity = 2,
        ErrorType = 3,
        String = 4,
        Boolean = 5,
        Numeric = 6,
        Date = 7,
        Datetime = 8,
        Enum = 9,
        Time = 10
    }
}
