/*
 * App-wide notifications through static events: a producer calls the matching Reached method,
 * which raises the event with a new argument object only if at least one handler is attached. The
 * argument types carry no data except RiseMessageEvent, which holds a title and a message fixed at
 * construction. Handlers run synchronously on the raising thread; for example, the restore events
 * fire inside DBManager's lock during a rebuild.
 */
using System;

namespace Evlelor.Core
{
    public class EventsHandler
    {

		/// <summary>
		/// Static events keep each handler and its target alive until it is removed with -=.
		/// </summary>
		public static event EventHandler<DataUpdateFinishedEvent> OnDataUpdateFinished;

		public static event EventHandler<DataUpdateStartedEvent> OnDataUpdateStarted;

		public static event EventHandler<DBRestoreFinishedEvent> OnDBRestoreFinished;

		public static event EventHandler<DBRestoreStartedEvent> OnDBRestoreStarted;

		public static event EventHandler<RegistrationCompleteEvent> OnRegistrationComplete;

		public static event EventHandler<RiseMessageEvent> OnRiseMessage;

		public static event EventHandler<LocationUpdatedEvent> OnLocationUpdated;


		public EventsHandler()
		{
		}

		public static void ReachedOnDataUpdateStarted(object sender)
		{
			// The raise is skipped when no handler is attached, because invoking an event with no
			// subscribers would call a null delegate.
			if (OnDataUpdateStarted != null) {
				OnDataUpdateStarted (sender, new DataUpdateStartedEvent());
			}
		}
		public static void ReachedOnDataUpdateFinished(object sender)
        {
            if (OnDataUpdateFinished != null) {
                OnDataUpdateFinished (sender, new DataUpdateFinishedEvent());
            }
        }

        /// <summary>
        /// Called by DBManager.RestoreDB before the platform restore starts.
        /// </summary>
        public static void ReachedOnDBRestoreStarted(object sender)
        {
            if (OnDBRestoreStarted != null) {
                OnDBRestoreStarted (sender, new DBRestoreStartedEvent());
            }
        }

        /// <summary>
        /// Called from RestoreDB's finally block, so it follows every restore attempt.
        /// </summary>
        public static void ReachedOnDBRestoreFinished(object sender)
        {
            if (OnDBRestoreFinished != null) {
                OnDBRestoreFinished (sender, new DBRestoreFinishedEvent());
            }
        }

        public static void ReachedOnRegistrationComplete(object sender)
        {
            if (OnRegistrationComplete != null) {
                OnRegistrationComplete (sender, new RegistrationCompleteEvent());
            }
        }

        /// <summary>
        /// Title and message are passed through unchanged and may be null.
        /// </summary>
        public static void ReachedOnRiseMessage(object sender, string title, string message)
        {
            if (OnRiseMessage != null) {
                OnRiseMessage (sender, new RiseMessageEvent(title, message));
            }
        }
        public static void ReachedOnLocationUpdated(object sender)
		{
			if (OnLocationUpdated != null) {
				OnLocationUpdated (sender, new LocationUpdatedEvent());
			}
		}
    }

    public class DataUpdateFinishedEvent : EventArgs
    {
        public DataUpdateFinishedEvent()
        {

        }
    }

    public class DataUpdateStartedEvent : EventArgs
    {
        public DataUpdateStartedEvent()
        {

        }
    }

    public class DBRestoreFinishedEvent : EventArgs
    {
        public DBRestoreFinishedEvent()
        {

        }
    }

    public class DBRestoreStartedEvent : EventArgs
    {
        public DBRestoreStartedEvent()
        {

        }
    }

    public class RegistrationCompleteEvent : EventArgs
    {
        public RegistrationCompleteEvent()
        {

        }
    }

    public class RiseMessageEvent : EventArgs
    {
        /// <summary>
        /// Both values are stored once and exposed read-only through Title and Message.
        /// </summary>
        public RiseMessageEvent(string title, string message)
        {
            this.title = title;
            this.message = message;
        }
        private string message;

		public string Message
		{
			get
			{
				return message;
			}
		}
        private string title;

		public string Title
		{
			get
			{
				return title;
			}
		}
    }

    public class LocationUpdatedEvent : EventArgs
    {
        public LocationUpdatedEvent()
        {

        }
    }
}
