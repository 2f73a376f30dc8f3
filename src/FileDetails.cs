/*
 * Opens a file by path for shared read/write access, creating it if it is missing, and keeps its
 * FileInfo and open stream for callers. Failures become an Error flag and ErrorMessage instead of
 * exceptions. The stream stays open until Dispose closes it, so each successful Open needs a
 * matching Dispose.
 */
using System;
using System.IO;
using System.Security;

namespace SharpUtils
{
	/// <summary>
	/// Summary description for FileDetails.
	/// </summary>
	[Serializable]
	public class FileDetails : IDisposable
	{
		private string strLocation;
		private string strError;
		private bool bError;
		private FileStream readStream;
		private FileInfo fileInfo;
		/// <summary>
		/// True when the file did not exist before Open; OpenOrCreate would otherwise hide that it
		/// was just created.
		/// </summary>
		private bool bNewFile;

		public bool Error
		{
			get {return bError;}
		}

		public string ErrorMessage
		{
			get {return strError;}
		}

		public FileInfo GetInfo
		{
			get
			{
				return fileInfo;
			}
		}

		public FileStream GetStream
		{
			get
			{
				return readStream;
			}
		}

		public bool NewFile
		{
			get {return bNewFile;}
		}

		/// <summary>
		/// Leaves fileInfo and readStream null until Open is called.
		/// </summary>
		public FileDetails(){}

		public FileDetails(string strLocation)
		{
			Open(strLocation);
		}

		public void Dispose()
		{
			// there is no stream when Open failed or was never called
			if ( readStream != null )
				readStream.Close();
		}

		public bool Open(string strLocation)
		{
			bError = false;
			bNewFile = false;
			this.strLocation = strLocation;
			try
			{
				fileInfo = new FileInfo(strLocation);
				// Checked before opening, because the OpenOrCreate call below creates the file on
				// disk.
				if ( !fileInfo.Exists )
					bNewFile = true;
	
				readStream = fileInfo.Open(FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
			}
			catch ( ArgumentNullException e)
			{
				strError = "Error argument null exception thrown getting the file " + strLocation + " " + e.Message;
				bError = true;
			}
			catch ( SecurityException e)
			{
				strError = "Error security exception thrown getting the file " + strLocation + " " + e.Message;
				bError = true;
			}
			catch ( ArgumentException e)
			{
				strError = "Error argument exception thrown getting the file " + strLocation + " " + e.Message;
				bError = true;
			}
			catch ( UnauthorizedAccessException e)
			{
				strError = "Error unauthorised access exception thrown getting the file " + strLocation + " " + e.Message;
				bError = true;
			}
			catch ( PathTooLongException e)
			{
				strError = "Error path too long exception thrown getting the file " + strLocation + " " + e.Message;
				bError = true;
			}
			catch ( NotSupportedException e)
			{
				strError = "Error security exception thrown getting the file " + strLocation + " " + e.Message;
				bError = true;
			}
			catch (IOException e)
			{
				// Caught last because PathTooLongException derives from IOException and has its
				// own branch above.
				strError = "Error io exception thrown getting the file " + strLocation + " " + e.Message;
				bError = true;
			}

			// True only when no catch ran; after a failure readStream may be null.
			return bError? false:true;
		}
	}
}
