/*
 * A tile spans start and end trace indices and yields peak models for a given trace index.
 */
using System.Collections.Generic;
using WcfRawDataReaderService;

namespace WatersRawFolderReaderService
{
    public interface IPeakModelTile
    {
        int StartTraceIndex { get; }
        int EndTraceIndex { get; }

        IEnumerable<PeakModel> Spectrum(int traceIndex);
    }
}
