using System;
using System.IO;
using System.Text;
using System.Xml;

namespace SharpUtils
{
	/// <summary>
	/// Simple class used to log data to the windows event log file or an xml file
	/// </summary>
	public class Logger
	{
		/// <summary>
		/// These flags are only stored and copied; the constructor-set bUseEventLog and bUseXMLFile
		/// decide where Log writes.
		/// </summary>
		private bool bLogToEventViewer;
		private bool bLogToXMLFile;
		private bool bUseTimeStamp;
		private string strFileName;
		
		private SimpleEventLog simpleEventLog;	// to log to the event log
		private XmlTextWriter xmlWriter;	// to log to the xml file

		private bool bUseEventLog;		// to log to the event log
		private bool bUseXMLFile;		// to log to the xml file
		private bool bCopy;				// a copy leaves closing the shared writer to Close

		public bool LogToEventViewer
		{
			get
			{
				return bLogToEventViewer;
			}
			set
			{
				bLogToEventViewer = value;
			}
		}

		public bool LogToXMLFile
		{
			get
			{
				return bLogToXMLFile;
			}
			set
			{
				bLogToXMLFile = value;
			}
		}

		public bool UseTimeStamp
		{
			get
			{
				return bUseTimeStamp;
			}
			set
			{
				bUseTimeStamp = value;
			}
		}

		public string FileName
		{
			get
			{
				return strFileName;
			}
			set
			{
				strFileName = value;
			}
		}
		
		public string TimeStamp
		{
			get
			{
				// DateTime.Now is already local, so ToLocalTime leaves the value unchanged; the
				// format follows the current culture.
				DateTime dt = DateTime.Now;
				dt = dt.ToLocalTime();

				return dt.ToString();
			}
		}

		public Logger()
		{
			LogToEventViewer = false;
			LogToXMLFile = false;
			UseTimeStamp = false;

			bUseEventLog = false;
			bUseXMLFile = false;
		}

		public Logger(string eventLogName, bool clearEventLog, string xmlFileName, string documentName)
		{
			if (	eventLogName != null && 
					eventLogName.Length > 0 )
			{
				simpleEventLog = new SimpleEventLog(eventLogName, clearEventLog);
				bUseEventLog = true;
			}
				
			if ( 	xmlFileName != null && 
					xmlFileName.Length > 0 )
			{
				this.FileName = xmlFileName;
				// This overload overwrites any existing file through XmlTextWriter and ignores
				// documentName being null until WriteStartElement throws.
				xmlWriter = new XmlTextWriter(this.FileName, System.Text.Encoding.UTF8);
				xmlWriter.WriteStartDocument();
				xmlWriter.WriteStartElement(documentName);

				bUseXMLFile = true;
				this.UseTimeStamp = false;
			}
		}

		public Logger(string eventLogName, bool clearEventLog, string xmlFileName, string documentName, bool useTimeStamp) :
					 this(	eventLogName,
					 		clearEventLog,
					 		xmlFileName,
							documentName)
		{
			this.UseTimeStamp = useTimeStamp;
		}

		public Logger(string eventLogName, bool clearEventLog)
		{
			if (	eventLogName != null && 
					eventLogName.Length > 0 )
			{
				simpleEventLog = new SimpleEventLog(eventLogName, clearEventLog);
				bUseEventLog = true;
				bUseXMLFile = false;
				this.UseTimeStamp = false;
			}
		}

		public Logger(string xmlFileName, string documentName)
		{
			if ( 	xmlFileName != null && 
					xmlFileName.Length > 0 )
			{
				this.FileName = xmlFileName;

				// if the log file exists, dump the file
				// and recreate a new stream
				// otherwise if doesn't a new empty file will not be created
				FileInfo fi = new FileInfo(xmlFileName);

				// Both branches end up with an empty file; the exists branch deletes first, then
				// creates.
				if ( fi.Exists )
				{
					// delete the file then create a new stream
					fi.Delete();
					FileStream fs = new FileStream(	xmlFileName,
													FileMode.Create,
													FileAccess.ReadWrite,
													FileShare.ReadWrite,
													8,
													true);
					 
					xmlWriter = new XmlTextWriter(fs, Encoding.UTF8);
				}
				else
				{
					FileStream fs = new FileStream(	xmlFileName,
													FileMode.OpenOrCreate,
													FileAccess.Write,
													FileShare.ReadWrite,
													8,
													true);
					 
					xmlWriter = new XmlTextWriter(fs, Encoding.UTF8);
				}

				xmlWriter.WriteStartDocument();
				xmlWriter.WriteStartElement(documentName);

				bUseXMLFile = true;
				bUseEventLog = false;
				this.UseTimeStamp = false;
			}
		}

		public Logger(string eventLogName, bool clearEventLog, bool useTimeStamp) : this(eventLogName, clearEventLog)
		{
			this.UseTimeStamp = useTimeStamp;
		}

		public Logger(string xmlFileName, string documentName, bool useTimeStamp) : this(xmlFileName, documentName)
		{
			this.UseTimeStamp = useTimeStamp;
		}

		public Logger(Logger log)
		{
			this.LogToEventViewer = log.LogToEventViewer;
			this.LogToXMLFile = log.LogToXMLFile;
			this.FileName = log.FileName;
			this.UseTimeStamp = log.UseTimeStamp;
			// Shares the writer and the event log, so the copy logs where the original logs;
			// closing either instance closes the shared writer, but a copy's finalizer leaves it.
			xmlWriter = log.xmlWriter;
			simpleEventLog = log.simpleEventLog;
			bUseXMLFile = log.bUseXMLFile;
			bUseEventLog = log.bUseEventLog;
			bCopy = true;
		}

		/// <summary>
		/// Closes without writing the end element, so a Logger never closed leaves the XML document
		/// unterminated.
		/// </summary>
		~Logger()
		{
			try
			{
				if ( xmlWriter != null && !bCopy )
					xmlWriter.Close();
			}
			catch ( System.ObjectDisposedException )
			{}
		}
		
		public void Close()
		{
			if ( bUseEventLog )
				simpleEventLog.Close();

			// Must run once; a second Close writes to a closed writer and throws.
			if ( bUseXMLFile )
			{
				// Flushes before the end tags are written; Close flushes them afterwards.
				xmlWriter.Flush();
				xmlWriter.WriteEndElement();
				xmlWriter.WriteEndDocument();
				xmlWriter.Close();
			}

		}

		private void WriteXML(DebugLevelSet dblPriority, string message, string type)
		{
			StringBuilder strBuilder = new StringBuilder();

			// With timestamps on, the time appears both in a Time element and at the start of
			// Message.
			if ( this.UseTimeStamp )
				strBuilder.Append(this.TimeStamp + " ");

			strBuilder.Append(message);

			xmlWriter.WriteStartElement(type);

			if ( this.UseTimeStamp )
				xmlWriter.WriteElementString("Time", TimeStamp);

			xmlWriter.WriteElementString("Priority", dblPriority.ToString());
			xmlWriter.WriteElementString("Message", strBuilder.ToString());

			xmlWriter.WriteEndElement();
			
		}

		private void WriteEventLog(DebugLevelSet dblPriority, string message)
		{
			StringBuilder strBuilder = new StringBuilder();
			if ( this.UseTimeStamp )
				strBuilder.Append(this.TimeStamp + " ");

			strBuilder.Append(message);

			// DebugOnly and any other values are silently not written to the event log.
			switch( dblPriority )
			{
				case DebugLevelSet.All:
					simpleEventLog.WriteInformation(strBuilder.ToString());
					break;
				case DebugLevelSet.Errors:
					simpleEventLog.WriteError(strBuilder.ToString());
					break;
				case DebugLevelSet.WarningsAndErrors:
					simpleEventLog.WriteWarning(strBuilder.ToString());
					break;
				default:
					break;
			}
		}
		public void Log(DebugLevelSet dblPriority, string message)
		{
			lock ( this )
			{
				if ( bUseXMLFile )
					WriteXML(dblPriority, message, dblPriority.ToString());

				// if the priority of the log error is of severe note the log it to the event viewer
				if ( dblPriority <= DebugLevelSet.WarningsAndErrors )
					if ( bUseEventLog )
						WriteEventLog(dblPriority, message);
			}
		}

		/// <summary>
		/// Log using an overriden method to log the entry to the event viewer
		/// DebugOnly, All, Warnings and Errors, Errors
		/// </summary>
		public void Log(DebugLevelSet dblPriority, string message, string type)
		{
			lock ( this )
			{
				if ( bUseXMLFile )
					WriteXML(dblPriority, message, type);

				// if the priority of the log error is of severe note the log it to the event viewer
				if ( dblPriority >= DebugLevelSet.Errors )
					if ( bUseEventLog )
						WriteEventLog(dblPriority, message);
			}
		}
	}
}
