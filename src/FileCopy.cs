using System;
using System.IO;
using System.Text;
using System.Security;

namespace SharpUtils
{
	/// <summary>
	/// Summary description for FileCopy.
	/// </summary>
	public class FileCopy
	{
		// buffer size
		private const int nSize = 1024;
		private bool bError;
		private StringBuilder strError;

		/// <summary>
		/// Shared by every copy method; each call overwrites them, so one instance must not run two
		/// copies at once.
		/// </summary>
		private FileStream streamFromFile;
		private FileStream streamToFile;

		/// <summary>
		/// Multiplies the 1024-byte buffer; a value of 2 gives a 2048-byte read buffer. Zero or
		/// less makes the buffer empty or throws on allocation.
		/// </summary>
		private int nModifier=1;

		public bool Error
		{
			get {return bError;}
		}

		public string ErrorMessage
		{
			// Reset at the start of each open and copy step, so it only describes the most recent
			// failing step.
			get {return strError.ToString();}
		}

		public int Modifier
		{
			set { nModifier = value; }
			get { return nModifier; }
		}

		public FileCopy()
		{
			bError = false;
			strError = new StringBuilder();
			strError.Remove(0, strError.Length);
		}

		private bool OpenFile(string strFile, bool bFromFile)
		{
			// Each open clears the previous error, so a failure from the source open is lost if
			// the destination is opened afterwards.
			bError = false;
			strError.Remove(0, strError.Length);
			try
			{				
				if ( bFromFile )
	   				streamFromFile = new FileStream(strFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				else
				  	streamToFile = new FileStream(strFile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
			}
			catch (ArgumentNullException e)
			{
				bError = true;
				strError.Append("Error opening file " + strFile + " reason " + e.Message);
			}
			catch (PathTooLongException e)
			{
				bError = true;
				strError.Append("Error opening file " + strFile + " reason " + e.Message);
			}
			catch (ArgumentOutOfRangeException e)
			{
				bError = true;
				strError.Append("Error opening file " + strFile + " reason " + e.Message);

			}
			catch (ArgumentException e)
			{
				bError = true;
				strError.Append("Error opening file " + strFile + " reason " + e.Message);

			}
			catch (FileNotFoundException e)
			{
				bError = true;
				strError.Append("Error opening file " + strFile + " reason " + e.Message);

			}
			catch (DirectoryNotFoundException e)
			{
				bError = true;
				strError.Append("Error opening file " + strFile + " reason " + e.Message);

			}
			catch (IOException e)
			{
				bError = true;
				strError.Append("Error opening file " + strFile + " reason " + e.Message);
			}
			catch (SecurityException e)
			{
				bError = true;
				strError.Append("Error opening file " + strFile + " reason " + e.Message);

			}
			catch (UnauthorizedAccessException e)
			{
				bError = true;
				strError.Append("Error opening file " + strFile + " reason " + e.Message);

			}
			return bError ? false:true;
		}

		private bool Copy()
		{
			bError = false;
			strError.Remove(0, strError.Length);
			try
			{
				int result = 0;
				byte[] zBuffer = new byte[nSize * Modifier];

				// Reads until Read returns 0; an empty source writes nothing inside the loop.
				if( ( result = streamFromFile.Read(zBuffer, 0, nSize*Modifier) ) != 0 )
					do
					{
						streamToFile.Write(zBuffer, 0, result);
						result = streamFromFile.Read(zBuffer, 0, nSize*Modifier);
					}
					while( result != 0 );

				// result is always 0 here, so this writes zero bytes.
				streamToFile.Write(zBuffer, 0, result);	
			}
			catch ( ArgumentNullException e )
			{
				// These messages always name the source stream, even when the failure came from
				// writing the destination.
				strError.Append("Error opening the file " + streamFromFile.Name + " reason " + e.Message);
				bError = true;
			}

			catch ( ArgumentException e )
			{
				bError = true;
				strError.Append("Error opening the file " + streamFromFile.Name + " reason " + e.Message);
			}

			catch ( IOException e)
			{
				strError.Append("Error reading/writing to the file " + streamFromFile.Name + " reason " + e.Message);
				bError = true;
			}
			catch ( NotSupportedException e)
			{
				strError.Append("Error reading/writing to the file " + streamFromFile.Name + " reason " + e.Message);
				bError = true;
			}
			catch ( ObjectDisposedException e)
			{
				strError.Append("Error reading/writing to the file " + streamFromFile.Name + " reason " + e.Message);
				bError = true;
			}

			return bError ? false:true;
		}

		private bool CopyStream()
		{
			bError = false;
			strError.Remove(0, strError.Length);
			try
			{
				// Private helper that no method in this class calls.
				StreamReader sr = new StreamReader(streamFromFile);
				StreamWriter sw = new StreamWriter(streamToFile);

				// reopen a reader over the stream so we can write to the output file in one go
				// want to seek over the stream just in case it is not at the begining
				StreamReader sr2 = new StreamReader(streamFromFile, sr.CurrentEncoding);

				// Seeks the source back to its start so the whole file is read; throws
				// NotSupportedException on a stream that cannot seek.
				sr2.BaseStream.Seek(0, SeekOrigin.Begin);
				sw.AutoFlush = true;

				sw.Write(sr2.ReadToEnd());

			}
			catch ( ArgumentException e )
			{
				strError.Append("Error an argument exception was thrown due to the different encodings between the reading and writing streams " + e.Message);
				bError = true;
			}
			catch ( ObjectDisposedException e)
			{
				strError.Append("Error the file trying to be written has been disposed " + streamFromFile.Name + " reason " + e.Message);
				bError = true;
			}
			catch ( NotSupportedException e)
			{
				strError.Append("Error the stream writer is at the end of the stream " + streamFromFile.Name + " reason " + e.Message);
				bError = true;
			}
			catch ( OutOfMemoryException e )
			{
				strError.Append("Error not enough memory to read the stream " + streamFromFile.Name + " reason " + e.Message);
				bError = true;
			}
			catch ( IOException e )
			{
				strError.Append("Error io Exception reading the stream " + streamFromFile.Name + " reason " + e.Message);
				bError = true;
			}

			return bError ? false:true;
		}

		private bool OpenedDetails(FileDetails fileDetailsFromFile, FileDetails fileDetailsToFile)
		{
			// a file that failed to open has no stream to copy
			bError = fileDetailsFromFile.Error || fileDetailsToFile.Error;
			strError.Remove(0, strError.Length);
			if ( bError )
				strError.Append(fileDetailsFromFile.Error ? fileDetailsFromFile.ErrorMessage : fileDetailsToFile.ErrorMessage);

			return bError ? false:true;
		}

		/// <summary>
		/// The streams opened here are closed after the copy, whether it succeeds or fails.
		/// </summary>
		public bool CopyFile(string strFromFile, string strToFile)
		{
			//from file stream
			if ( !OpenFile(strFromFile, true) )
			{
				bError = true;
				return false;
			}
			// to file stream
			if ( !OpenFile(strToFile, false) )
			{
				streamFromFile.Close();
				bError = true;
				return false;
			}
			// do the copy
			if ( Copy() )
			{
				streamFromFile.Close();
				streamToFile.Close();
				bError = false;	
				return true;
			}
			else
			{
				streamFromFile.Close();
				streamToFile.Close();
				bError = true;
				return false;
			}
		}

		public bool CopyCheckedFile(string strFromFile, string strToFile)
		{
			// a missing source is an error, not an empty file to create and copy
			if ( !File.Exists(strFromFile) )
			{
				bError = true;
				strError.Remove(0, strError.Length);
				strError.Append("Error opening file " + strFromFile + " reason the file does not exist");
				return false;
			}
			// Both files are opened read/write with OpenOrCreate, so a missing destination is
			// created as an empty file before the checks below; it is emptied before the copy.
			FileDetails fileDetailsFromFile = new FileDetails(strFromFile);
			FileDetails fileDetailsToFile = new FileDetails(strToFile);
			bool bProceed = false;

			if ( !OpenedDetails(fileDetailsFromFile, fileDetailsToFile) )
			{
				fileDetailsFromFile.Dispose();
				fileDetailsToFile.Dispose();
				return false;
			}

			// if the file doesn't exist then we always copy
			if ( !fileDetailsToFile.GetInfo.Exists )
				bProceed = true;

			// test if the from file was writen to after the to file
			if ( fileDetailsFromFile.GetInfo.LastWriteTime > fileDetailsToFile.GetInfo.LastWriteTime )
				bProceed = true;

			if ( bProceed )
			{
				streamFromFile = fileDetailsFromFile.GetStream;
				streamToFile = fileDetailsToFile.GetStream;
				streamToFile.SetLength(0);

				if ( Copy() )
				{
					streamFromFile.Close();
					streamToFile.Close();
					fileDetailsFromFile.Dispose();
					fileDetailsToFile.Dispose();
					bError = false;				

					return true;
				}
				else
				{
					fileDetailsFromFile.Dispose();
					fileDetailsToFile.Dispose();
					bError = true;
					return false;
				}
			}

			// Returns false both when skipped and after a copy failure; Error tells them apart.
			fileDetailsFromFile.Dispose();
			fileDetailsToFile.Dispose();
			return false;
		}

		public bool CopyFile(FileStream streamFromFile, string strToFile)
		{
			// set the from file stream
			this.streamFromFile = streamFromFile;

			// to file stream
			if ( !OpenFile(strToFile, false) )
			{
				bError = true;
				return false;
			}
			// do the copy
			if ( Copy() )
			{
				this.streamFromFile.Close();
				streamToFile.Close();
				bError = false;	
				return true;
			}
			else
			{
				// On failure both the caller's source stream and the destination opened here
				// are closed.
				streamFromFile.Close();
				streamToFile.Close();
				bError = true;
				return false;
			}
		}

		public bool CopyFile(string strFromFile, FileStream streamToFile)
		{
			//set the to file stream
			this.streamToFile = streamToFile;

			//from file stream
			if ( !OpenFile(strFromFile, true) )
			{
				bError = true;
				return false;
			}

			// do the copy
			if ( Copy() )
			{
				streamFromFile.Close();
				this.streamToFile.Close();
				bError = false;	
				return true;
			}
			else
			{
				streamFromFile.Close();
				streamToFile.Close();
				bError = true;
				return false;
			}
		}

		public bool CopyFile(FileStream streamFromFile, FileStream streamToFile)
		{
			// set from and to file
			this.streamFromFile = streamFromFile;
			this.streamToFile = streamToFile;

			// do the copy
			if ( Copy() )
			{
				this.streamFromFile.Close();
				this.streamToFile.Close();
				bError = false;	
				return true;
			}
			else
			{
				bError = true;
				return false;
			}
		}

		public bool CopyFile(FileDetails fileDetailsFromFile, FileDetails fileDetailsToFile)
		{
			// The caller's FileDetails streams are used as is and read or written from their
			// current positions.
			if ( !OpenedDetails(fileDetailsFromFile, fileDetailsToFile) )
				return false;

			streamFromFile = fileDetailsFromFile.GetStream;
			streamToFile = fileDetailsToFile.GetStream;

			// do the copy
			if ( Copy() )
			{
				streamFromFile.Close();
				streamToFile.Close();
				bError = false;	
				return true;
			}
			else
			{
				bError = true;
				return false;
			}
		}

		public bool CopyCheckedFile(FileDetails fileDetailsFromFile, FileDetails fileDetailsToFile)
		{
			bool bProceed = false;
			if ( !OpenedDetails(fileDetailsFromFile, fileDetailsToFile) )
				return false;

			// Unlike the path overload, these streams are closed here when the copy is skipped.
			streamFromFile = fileDetailsFromFile.GetStream;
			FileInfo fromInfo = fileDetailsFromFile.GetInfo;
			streamToFile = fileDetailsToFile.GetStream;
			FileInfo toInfo = fileDetailsToFile.GetInfo;

			// if the file doesn't exist then we always copy
			if ( !toInfo.Exists )
				bProceed = true;
			else if ( fromInfo.LastWriteTime > toInfo.LastWriteTime )
				bProceed = true;
			else
			{
				streamFromFile.Close();
				streamToFile.Close();
			}

			if ( bProceed )
			{
				// do copy and if it fails close the file streams and error
				// otherwise return true
				streamToFile.SetLength(0);
				if ( Copy() )
				{
					bError = false;	
					return true;
				}
				else
				{
					streamFromFile.Close();
					streamToFile.Close();
					bError = true;
					return false;
				}
			}

			// Also returned when the copy is skipped, with Error false.
			return false;
		}
	}
}
