/*
 * Returns an input fragment's edited value and the text to display for it.
 */
namespace VELSANIA.UI
{
    public interface IInputFragmentValueProvider
    {
        string GetNewValue();
        string GetNewDisplayValue();
    }
}
