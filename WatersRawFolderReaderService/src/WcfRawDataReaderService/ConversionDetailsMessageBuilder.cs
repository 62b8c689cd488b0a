using System.Globalization;
using System.Text;

namespace WcfRawDataReaderService
{
    /// <summary>
    /// Builds the text of a conversion details message, one line per call, indented by level.
    /// </summary>
    public class ConversionDetailsMessageBuilder
    {
        private readonly StringBuilder text = new StringBuilder();

        public void Add(int level, string line)
        {
            if (text.Length > 0)
            {
                text.AppendLine();
            }
            text.Append(' ', 4 * level).Append(line);
        }

        public void AddFormat(int level, string format, params object[] args)
        {
            Add(level, string.Format(CultureInfo.CurrentCulture, format, args));
        }

        public override string ToString()
        {
            return text.ToString();
        }
    }
}
