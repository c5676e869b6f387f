/*
 * Contract for one wizard step: it tells its host whether moving forward or back is allowed,
 * raises events when that changes, and handles the navigation clicks.
 */
using System;
namespace VELSANIA.UI
{
    public interface IUIWizard
    {
        event Action CanNextChanged;
        event Action CanPreviousChanged;
        bool CanNext { get; }
        bool CanPrevious { get; }
        int CurrentWizardIndex { get; set; }

        UIWizardHost WizardHost { get; set; }
        void PreviousClicked();
        void NextClicked();
    }
}
