/*
 * Holds one value and records whether it was ever assigned; assigning even default(T) marks it
 * set.
 */
namespace WatersRawFolderReaderCommon
{
    public class DeadTimeCorrectionParameter<T>
    {
        private T parameterValue;

        public bool IsSet { get; private set; }

        public T Value
        {
            get
            {
                return this.parameterValue;
            }

            set
            {
                this.IsSet = true;
                this.parameterValue = value;
            }
        }
    }
}
