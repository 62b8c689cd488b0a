/*
 * LookAtPoint takes one point's m/z, raw and filtered intensity and mask, and returns an
 * ILookForTurningPoint; FinishSearch ends the search.
 */
namespace WatersRawFolderReaderService
{
    interface ILookForTurningPoint
    {
        ILookForTurningPoint LookAtPoint(double mz, double intensity, double filteredIntensity, bool maskIntensity);

        void FinishSearch();
    }
}
