/*
 * Returns an intensity value for any requested m/z.
 */
namespace WatersRawFolderReaderService
{
    interface IInterpolator
    {
        double Intensity(double mz);
    }
}
