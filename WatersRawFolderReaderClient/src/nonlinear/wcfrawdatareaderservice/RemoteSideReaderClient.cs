using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace nonlinear.wcfrawdatareaderservice
{
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "3.0.0.0")]
    class RemoteSideReaderClient : ClientBase<IRemoteSideReader>, IRemoteSideReader
    {
        public RemoteSideReaderClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        public void Open(string fileName, byte[] parameters)
        {
            Channel.Open(fileName, parameters);
        }

        public bool MoveNext()
        {
            return Channel.MoveNext();
        }

        public RemoteSideScanData Current()
        {
            return Channel.Current();
        }

        public RemoteSideProcessedMSScan PostProcessMS(float[] masses, float[] intensities, float[] lowerAreas, float[] higherAreas, TimeSpan retentionTime)
        {
            return Channel.PostProcessMS(masses, intensities, lowerAreas, higherAreas, retentionTime);
        }

        public RemoteSideProcessedMsmsScan PostProcessMsms(double[] masses, double[] intensities, TimeSpan retentionTime, int scanNumber, double precursorMZ)
        {
            return Channel.PostProcessMsms(masses, intensities, retentionTime, scanNumber, precursorMZ);
        }

        public FilePreviewProxy PreviewFile(string fileName)
        {
            return Channel.PreviewFile(fileName);
        }

        public string GetConversionDetails()
        {
            return Channel.GetConversionDetails();
        }
    }
}
