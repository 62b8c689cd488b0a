namespace WatersRawFolderReaderCommon
{
    using System.IO;

    /// <summary>
    /// Source of the _extern.inf data and the user's choice for one instrument folder.
    /// </summary>
    public interface IDeadTimeInstrumentInformation
    {
        /// <summary>
        /// Open the _extern.inf stream to read the required parameters. If the _extern.inf stream
        /// does not exist, null should be returned.
        /// </summary>
        Stream CreateExternInfStream();

        /// <summary>
        /// Copied once by the DeadTimeCorrectionFolderParameters constructor; later changes are not
        /// picked up.
        /// </summary>
        bool UserHasRequestedDeadTimeCorrection { get; }
    }
}
