/*
 * Transport contract: it reports its transfer mode, type, state and error reason, raises an event
 * with two TransportStates on each state change, and can start connecting, start closing and send
 * raw bytes. The three enums it uses are declared alongside it.
 */
namespace BestHTTP.SignalRCore
{
    using System;

    public interface ITransport
    {
        TransferModes TransferMode { get; }
        TransportTypes TransportType { get; }
        TransportStates State { get; }
        string ErrorReason { get; }

        event Action<TransportStates, TransportStates> OnStateChanged;

        void StartConnect();
        void StartClose();
        void Send(byte[] msg);
    }

    public enum TransferModes
    {
        Binary,
        Text
    }

    public enum TransportStates
    {
        Initial,
        Connecting,
        Connected,
        Closing,
        Failed,
        Closed
    }

    public enum TransportTypes
    {
        WebSocket
    }
}
