/*
 * Declares the callbacks and lifecycle states an EventSource reports through; a state change
 * passes both the old and the new state, and the retry callback returns a bool to its caller.
 */
namespace BestHTTP.ServerSentEvents
{
    public delegate void OnErrorDelegate(EventSource eventSource, string error);
    public delegate void OnEventDelegate(EventSource eventSource, Message message);
    public delegate void OnGeneralEventDelegate(EventSource eventSource);
    public delegate void OnMessageDelegate(EventSource eventSource, Message message);
    public delegate bool OnRetryDelegate(EventSource eventSource);
    public delegate void OnStateChangedDelegate(EventSource eventSource, States oldState, States newState);

    /// <summary>
    /// Retrying = 3 sits numerically between Open = 2 and Closing = 4.
    /// </summary>
    public enum States
    {
        Initial = 0,
        Connecting = 1,
        Open = 2,
        Retrying = 3,
        Closing = 4,
        Closed = 5,
    }
}
