namespace WatersRawFolderReaderClient
{
    /// <summary>
    /// Indicates the coverage of a set of spectra in the format: none, some, all. Applications may use this
    /// information to determine whether to include the function or to prompt the user, as an example.
    /// </summary>
    public enum Coverage
    {
        /// <summary>
        /// None
        /// </summary>
        None,
        /// <summary>
        /// Some
        /// </summary>
        Some,
        /// <summary>
        /// All
        /// </summary>
        All
    } ;
}
