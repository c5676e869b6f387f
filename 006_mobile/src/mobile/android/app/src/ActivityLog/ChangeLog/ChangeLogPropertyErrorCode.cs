/*
 * Shows a change's error code as a name/value property. ErrorHelper turns the code into text
 * according to the row's error origin.
 */
using VELSANIA.Core.Main.ChangeLog;

namespace VELSANIA.UI.Main.ChangeLog
{
    public class ChangeLogPropertyErrorCode : BaseChangeLogProperty
    {
        protected Core.Error.ErrorHelper mHelper;

        public override string DisplayName
        {
            get
            {
                return Core.Resources.Strings.Strings.ChangeLogPropertyName_ErrorCode;
            }
        }

        public override string DisplayValue
        {
            get
            {
                // Before Initialize has stored a row, the value is an empty string rather than a
                // call into the helper.
                if (ChangesInfo != null)
                {
                    return GetErrorCodeString(ChangesInfo);
                }
                return string.Empty;
            }
        }

        public ChangeLogPropertyErrorCode() :
            base()
        {
            mHelper = new Core.Error.ErrorHelper();
        }

        /// <summary>
        /// The stored origin is cast to ErrorOrigin so the helper can read the code in the context
        /// of its source. Subclasses may override this to format the code differently.
        /// </summary>
        protected virtual string GetErrorCodeString(MasterChangesTable changesInfo)
        {
            return mHelper.GetErrorCodeInString((Core.Error.ErrorOrigin)changesInfo.ErrorOrigin, changesInfo.ErrorCode);
        }
    }
}
