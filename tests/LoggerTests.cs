/*
 * Logs to a random temp file, closes the Logger, then loads the file with XmlDocument to check its
 * shape. Each entry is expected as one child element of the root, named after the type argument
 * or, without one, the level. It holds Priority and Message, and Time when timestamps are on. A
 * Logger built from another is checked to write into the original's file.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml;
using SharpUtils;
using Xunit;

namespace SharpUtils.Tests
{
	/// <summary>
	/// Logger to an XML file, read back with XmlDocument.
	/// </summary>
	public class LoggerTests
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so each test gets a fresh path.
		/// </summary>
		private string strFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		private XmlElement Load()
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.Load(strFile);
			return xmlDocument.DocumentElement;
		}

		[Fact]
		public void LogReplacesTheFileAndWritesAnElementPerEntry()
		{
			// Starting with longer text shows the file is replaced, since leftover characters
			// would break the XML load.
			File.WriteAllText(strFile, "old content that is longer than the new log");
			Logger logger = new Logger(strFile, "Log");
			logger.Log(DebugLevelSet.Errors, "error");
			logger.Log(DebugLevelSet.All, "copied", "Copy");
			logger.Close();

			XmlElement root = Load();
			Assert.Equal("Log", root.Name);
			Assert.Equal(2, root.ChildNodes.Count);
			Assert.Equal("Errors", root.SelectSingleNode("Errors/Priority").InnerText);
			Assert.Equal("error", root.SelectSingleNode("Errors/Message").InnerText);
			Assert.Equal("All", root.SelectSingleNode("Copy/Priority").InnerText);
			Assert.Equal("copied", root.SelectSingleNode("Copy/Message").InnerText);
		}

		[Fact]
		public void LogWithTimeStampsWritesTheTime()
		{
			// With timestamps on, the entry gets a Time element, and its message begins with a
			// parseable time and a space.
			Logger logger = new Logger(strFile, "Log", true);
			logger.Log(DebugLevelSet.Errors, "error");
			logger.Close();

			XmlNode entry = Load().SelectSingleNode("Errors");
			DateTime.Parse(entry.SelectSingleNode("Time").InnerText);
			string strMessage = entry.SelectSingleNode("Message").InnerText;
			Assert.EndsWith(" error", strMessage);
			DateTime.Parse(strMessage.Substring(0, strMessage.Length - " error".Length));
		}

		/// <summary>
		/// NoInlining keeps the copy in its own frame, so once this returns nothing refers to it
		/// and GC.Collect can finalize it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LogThroughACopy(Logger logger)
		{
			new Logger(logger).Log(DebugLevelSet.Errors, "from copy");
		}

		[Fact]
		public void ACopyLogsToTheOriginalsFileAndItsFinalizerLeavesItOpen()
		{
			Logger logger = new Logger(strFile, "Log");
			LogThroughACopy(logger);
			// The copy's finalizer runs before the original logs again. The original must still
			// write afterwards, and the copy's entry must come first.
			GC.Collect();
			GC.WaitForPendingFinalizers();
			logger.Log(DebugLevelSet.Errors, "from original");
			logger.Close();

			XmlNodeList messages = Load().SelectNodes("Errors/Message");
			Assert.Equal(2, messages.Count);
			Assert.Equal("from copy", messages[0].InnerText);
		}
	}
}
