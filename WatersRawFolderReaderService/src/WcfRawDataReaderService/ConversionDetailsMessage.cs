namespace WcfRawDataReaderService
{
    /// <summary>
    /// One message for the conversion details that the client reads after a run.
    /// </summary>
    public class ConversionDetailsMessage
    {
        public ConversionDetailsMessage(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }
    }
}
