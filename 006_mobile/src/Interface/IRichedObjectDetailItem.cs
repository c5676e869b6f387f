using VELSANIA.UI.RichObject;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.Core.ResourcesData.Controller;

namespace VELSANIA.UI
{
    /// <summary>
    /// store the user's detail edit info, 
    /// on user's edit info or click the update view click-> save the edit value to the IRichedObject
    /// </summary>
    public interface IRichedObjectDetailItem : IEditablePageAdapter
    {
        /// <summary>
        /// get the rowIndex position's displayValue
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        string GetDisplayValue(int rowIndex);
        /// <summary>
        /// set the rowIndex position's displayValue
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="displayValue"></param>
        void SetDisplayValue(int rowIndex, string displayValue);
        /// <summary>
        /// get the rowIndex position's ValueDataType
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        ValueDataType GetValueType(int rowIndex);
        /// <summary>
        /// get the rowIndex position's keyInfo
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        IKeyInfo GetKeyInfo(int rowIndex);
        /// <summary>
        /// get the rowIndex position's keyValue
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        IObjKeyValue GetKeyValue(int rowIndex);
    }
}
