using System.Diagnostics;

namespace SharpUtils
{
	/// <summary>
	/// Simple class used by Logger to write entries to the windows event log
	/// </summary>
	public class SimpleEventLog
	{
		private EventLog eventLog;

		public SimpleEventLog(string eventLogName, bool clearEventLog)
		{
			// the log and its source share the one name
			if ( !EventLog.SourceExists(eventLogName) )
				EventLog.CreateEventSource(eventLogName, eventLogName);

			eventLog = new EventLog(eventLogName);
			eventLog.Source = eventLogName;

			if ( clearEventLog )
				eventLog.Clear();
		}

		public void WriteInformation(string message)
		{
			eventLog.WriteEntry(message, EventLogEntryType.Information);
		}

		public void WriteWarning(string message)
		{
			eventLog.WriteEntry(message, EventLogEntryType.Warning);
		}

		public void WriteError(string message)
		{
			eventLog.WriteEntry(message, EventLogEntryType.Error);
		}

		public void Close()
		{
			eventLog.Close();
		}
	}
}
