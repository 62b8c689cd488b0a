using System.ServiceModel;
using nonlinear.wcfrawdatareaderservice;
using System;

[System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "3.0.0.0")]
[ServiceContract(Namespace="http://Nonlinear.WcfRawDataReaderService", ConfigurationName = "IRemoteSideReader")]
interface IRemoteSideReader
{
    [OperationContract(Action = "http://Nonlinear.WcfRawDataReaderService/IRemoteSideReader/Open", ReplyAction = "http://Nonlinear.WcfRawDataReaderService/IRemoteSideReader/OpenResponse")]
    void Open(string fileName, byte[] parameters);

    [OperationContract(Action = "http://Nonlinear.WcfRawDataReaderService/IRemoteSideReader/MoveNext", ReplyAction = "http://Nonlinear.WcfRawDataReaderService/IRemoteSideReader/MoveNextResponse")]
    Boolean MoveNext();

    [OperationContract(Action = "http://Nonlinear.WcfRawDataReaderService/IRemoteSideReader/Current", ReplyAction = "http://Nonlinear.WcfRawDataReaderService/IRemoteSideReader/CurrentResponse")]
    RemoteSideScanData Current();

    [OperationContract(Action = "http://Nonlinear.WcfRawDataReaderService/IRemoteSideReader/PostProcessMS", ReplyAction = "http://Nonlinear.WcfRawDataReaderService/IRemoteSideReader/PostProcessMSResponse")]
    RemoteSideProcessedMSScan PostProcessMS(float[] masses, float[] intensities, float[] lowerAreas, float[] higherAreas, TimeSpan retentionTime);

    [OperationContract(Action = "http://Nonlinear.WcfRawDataReaderService/IRemoteSideReader/PostProcessMsms", ReplyAction = "http://Nonlinear.WcfRawDataReaderService/IRemoteSideReader/PostProcessMsmsResponse")]
    RemoteSideProcessedMsmsScan PostProcessMsms(Double[] masses, Double[] intensities,TimeSpan retentionTime,int scanNumber, double precursorMZ);

    [OperationContract(Action = "http://Nonlinear.WcfRawDataReaderService/IRemoteSideReader/PreviewFile", ReplyAction = "http://Nonlinear.WcfRawDataReaderService/IRemoteSideReader/PreviewFileResponse")]
    FilePreviewProxy PreviewFile(string fileName);

    [OperationContract(Action = "http://Nonlinear.WcfRawDataReaderService/IRemoteSideReader/GetConversionDetails", ReplyAction = "http://Nonlinear.WcfRawDataReaderService/IRemoteSideReader/GetConversionDetailsResponse")]
    string GetConversionDetails();
}
