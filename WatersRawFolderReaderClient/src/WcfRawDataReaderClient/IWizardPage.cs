/*
 * Contract for a wizard page: its control and titles, whether it applies and allows continuing,
 * and activation hooks given the direction.
 */
using System;
using System.Windows.Forms;

namespace WcfRawDataReaderClient
{
    public interface IWizardPage
    {
        UserControl PageControl { get; }
        string Title { get; }
        string Subtitle { get; }
        bool CanContinue { get; }
        event EventHandler ValuesChanged;
        bool IsRelevant { get; }
        bool Deactivate(WizardDirection direction);
        void Activate(WizardDirection direction);
    }
}
