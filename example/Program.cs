/*
 * Takes a source path, a destination path and an XML log path from the command line and copies the
 * file through CopyCheckedFile. It reports one of three outcomes, copied, skipped or failed, on
 * the console and through a Logger. Missing arguments or a copy error give exit code 1.
 */
using System;
using SharpUtils;

namespace SharpUtils.Example
{
	/// <summary>
	/// Copies a file when the source is newer than the destination and logs what happened
	/// </summary>
	public class Program
	{
		public static int Main(string[] args)
		{
			if ( args.Length < 3 )
			{
				Console.WriteLine("usage: Example <source file> <destination file> <xml log file>");
				return 1;
			}

			// Per the five-argument form in the event log tests, entries go both to the SharpUtils
			// event log, which is not cleared first, and to the XML file args[2], whose root
			// element is Log.
			Logger logger = new Logger("SharpUtils", false, args[2], "Log", true);
			FileCopy fileCopy = new FileCopy();
			string strMessage;

			if ( fileCopy.CopyCheckedFile(args[0], args[1]) )
			{
				strMessage = "Copied " + args[0] + " to " + args[1];
				logger.Log(DebugLevelSet.All, strMessage, "Copy");
			}
			else if ( !fileCopy.Error )
			{
				strMessage = "Skipped " + args[0] + ", " + args[1] + " is not older";
				logger.Log(DebugLevelSet.All, strMessage);
			}
			else
			{
				strMessage = "Error copying " + args[0] + " reason " + fileCopy.ErrorMessage;
				logger.Log(DebugLevelSet.Errors, strMessage);
			}

			Console.WriteLine(strMessage);
			logger.Close();
			// A skip leaves Error false, so it exits with 0 just as a copy does.
			return fileCopy.Error ? 1:0;
		}
	}
}
