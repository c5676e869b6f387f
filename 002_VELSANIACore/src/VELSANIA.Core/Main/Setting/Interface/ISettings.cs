/*
 * Key and value setting record; Value is a string, and UserState holds any extra object.
 */
namespace VELSANIA.Core.Main.Setting.Model
{
    public interface ISettings
    {
        #region Properties

        string KeyField { get; set; }

        string Value { get; set; }

        object UserState { get; set; }

        #endregion Properties
    }
}
