namespace WcfRawDataReaderClient
{
    /// <summary>
    /// The way the wizard moves between pages.
    /// </summary>
    public enum WizardDirection
    {
        Next,
        Back
    }
}
