/*
 * Shows a change's error message as a name/value property. ErrorHelper builds the text from the
 * row's origin, code and stored message, falling back to a generic unknown-error string. Any extra
 * error detail is appended on its own line.
 */
using System;
using VELSANIA.Core.Main.ChangeLog;

namespace VELSANIA.UI.Main.ChangeLog
{
    public class BaseChangeLogPropertyErrorMessage : BaseChangeLogProperty
    {
        protected Core.Error.ErrorHelper mHelper;

        public override string DisplayName
        {
            get
            {
                return Core.Resources.Strings.Strings.ChangeLogPropertyName_Message;
            }
        }

        public override string DisplayValue
        {
            get
            {
                if (ChangesInfo != null)
                {
                    return GetErrorMessageString(ChangesInfo);
                }
                // Without a row, the property shows the unknown-error text rather than an empty
                // string.
                return Core.Resources.Strings.Strings.Error_UnknownError;
            }
        }

        public BaseChangeLogPropertyErrorMessage() :
            base()
        {
            mHelper = new Core.Error.ErrorHelper();
        }

        protected virtual string GetErrorMessageString(MasterChangesTable changesInfo)
        {
            // The helper receives the origin cast to ErrorOrigin, the code, the stored message and
            // the unknown-error text to use as its fallback.
            string errorMessage = mHelper.GetErrorMessage((Core.Error.ErrorOrigin)changesInfo.ErrorOrigin,
                changesInfo.ErrorCode,
                changesInfo.ErrorMessage,
                Core.Resources.Strings.Strings.Error_UnknownError);

            // Extra detail is added only when it is non-empty. For example, if the helper returns
            // "Timeout" and ErrorExtra is "host down", the result is "Timeout", a newline, then
            // "host down".
            if (!string.IsNullOrEmpty(changesInfo.ErrorExtra))
            {
                errorMessage += Environment.NewLine + changesInfo.ErrorExtra;
            }

            return errorMessage;
        }
    }
}
