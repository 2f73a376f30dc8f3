/*
 * Each test writes through a Logger to a named Windows event log, closes it, then reads the
 * entries back through EventLog. It checks which levels reach the log, with what entry type and
 * text. A true second argument clears the log on open, which lets each test count entries from
 * empty. SimpleEventLog creates a log's source the first time the log is missing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using SharpUtils;
using Xunit;

namespace SharpUtils.Tests
{
	/// <summary>
	/// Logger to the event log; in one class so that no two tests run on a log at once.
	/// </summary>
	public class EventLogTests
	{
		/// <summary>
		/// Returns the entries in the order the log holds them, which the tests index in write
		/// order.
		/// </summary>
		private static EventLogEntry[] Entries(string strLogName)
		{
			return new EventLog(strLogName).Entries.Cast<EventLogEntry>().ToArray();
		}

		[Fact]
		public void LogWritesOnlyErrorsAndWarningsToTheEventLog()
		{
			// Without a type argument, All and DebugOnly are expected to stay out of the event
			// log, Errors to become an Error entry and WarningsAndErrors a Warning entry.
			Logger logger = new Logger("LevelLog", true);
			logger.Log(DebugLevelSet.Errors, "error");
			logger.Log(DebugLevelSet.WarningsAndErrors, "warning");
			logger.Log(DebugLevelSet.All, "all");
			logger.Log(DebugLevelSet.DebugOnly, "debug");
			logger.Close();

			EventLogEntry[] entries = Entries("LevelLog");
			Assert.Equal(2, entries.Length);
			Assert.Equal("error", entries[0].Message);
			Assert.Equal(EventLogEntryType.Error, entries[0].EntryType);
			Assert.Equal("warning", entries[1].Message);
			Assert.Equal(EventLogEntryType.Warning, entries[1].EntryType);
		}

		[Fact]
		public void LogWithATypeWritesAllButNotDebugOnlyWithTimeStamps()
		{
			// The third argument adds timestamps: the message is expected to be a parseable time,
			// a space, then the text. With a type given, All gets through as Information.
			Logger logger = new Logger("TypedLog", true, true);
			logger.Log(DebugLevelSet.All, "all", "Copy");
			logger.Log(DebugLevelSet.DebugOnly, "debug", "Copy");
			logger.Close();

			EventLogEntry entry = Assert.Single(Entries("TypedLog"));
			Assert.Equal(EventLogEntryType.Information, entry.EntryType);
			Assert.EndsWith(" all", entry.Message);
			// Parse throws on a malformed prefix, which fails the test.
			DateTime.Parse(entry.Message.Substring(0, entry.Message.Length - " all".Length));
		}

		[Fact]
		public void ClearEventLogEmptiesTheLogOnlyWhenTrue()
		{
			Logger logger = new Logger("ClearLog", true);
			logger.Log(DebugLevelSet.Errors, "first");
			logger.Close();
			// Opening with false keeps the first entry, so both entries are counted.
			logger = new Logger("ClearLog", false);
			logger.Log(DebugLevelSet.Errors, "second");
			logger.Close();
			Assert.Equal(2, Entries("ClearLog").Length);

			// Nothing is written here, so clearing on open alone must empty the log.
			new Logger("ClearLog", true).Close();
			Assert.Empty(Entries("ClearLog"));
		}

		[Fact]
		public void LogLandsInTheEventLogAndTheXMLFile()
		{
			string strFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			// Entries are expected in the event log and in the XML file, under a root named Log
			// and an element named after the level.
			Logger logger = new Logger("BothLogs", true, strFile, "Log", false);
			logger.Log(DebugLevelSet.WarningsAndErrors, "both");
			logger.Close();

			Assert.Equal("both", Assert.Single(Entries("BothLogs")).Message);
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.Load(strFile);
			Assert.Equal("both", xmlDocument.SelectSingleNode("/Log/WarningsAndErrors/Message").InnerText);
		}
	}
}
