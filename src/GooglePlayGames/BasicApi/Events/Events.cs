#if (UNITY_ANDROID || (UNITY_IOS && !NO_GPGS) || (UNITY_WP8 && !NO_GPGS) || (UNITY_WP81 && !NO_GPGS) || UNITY_WINRT_8_1 || UNITY_WP_8_1 || (UNITY_WSA && !NO_GPGS))
#pragma warning disable 1591

namespace GooglePlayGames.BasicApi.Events
{
    using System;
    using System.Collections.Generic;

    public enum EventVisibility
    {
        Hidden = 1,
        Revealed = 2
    }

    public interface IEventsClient
    {
        /// <summary>
        /// Fetches all events known for this player.
        /// Callback is invoked with <c>GetEventsStatus.Valid</c> and the list
        /// of events, or <c>GetEventsStatus.ValidButStaled</c> if stale data is returned,
        /// or <c>GetEventsStatus.InternalError</c> if there was a server or
        /// other issue and the current event count could not be retrieved.
        /// </summary>
        /// <param name='callback'>The callback to invoke on completion.</param>
        void FetchAllEvents(
            DataSource source,
            Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Fetches the specified event. Callback is invoked with
        /// <c>GetEventsStatus.Valid</c> and the event instance, or
        /// <c>GetEventsStatus.InternalError</c> if there was a server or
        /// other issue, or <c>GetEventsStatus.IsNull</c> if the event is not
        /// valid.
        /// </summary>
        /// <param name='eventId'>Event identifier.</param>
        /// <param name='callback'>Callback.</param>
        void FetchEvent(
            DataSource source,
            string eventId,
            Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Adds the given number of steps to an incremental event.  The
        /// number of steps must be positive.  This will automatically
        /// post an event at end of call.
        /// </summary>
        /// <param name='eventId'>Event identifier.</param>
        /// <param name='stepsToIncrement'>Steps to increment the event by.  This must be positive.</param>
        void IncrementEvent(
            string eventId,
            uint stepsToIncrement);
    }
#pragma warning restore 1591
}
#endif
