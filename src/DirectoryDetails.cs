/*
 * Wraps creating a DirectoryInfo for a path and turns each caught exception into an Error flag and
 * ErrorMessage instead of letting it propagate, so callers check Open's result or Error before
 * using GetDirectoryInfo.
 */
using System;
using System.IO;
using System.Security;
namespace SharpUtils
{
	/// <summary>
	/// Summary description for DirectoryDetails.
	/// </summary>
	[Serializable]
	public class DirectoryDetails
	{
		private string strError;
		private bool bError;

		private DirectoryInfo dirInfo;

		public string ErrorMessage
		{
			get {return strError;}
		}

		public bool Error
		{
			get {return bError;}
		}

		public DirectoryInfo GetDirectoryInfo
		{
			get
			{
				return dirInfo;
			}
		}

		/// <summary>
		/// Leaves dirInfo null until Open is called.
		/// </summary>
		public DirectoryDetails(){}

		public DirectoryDetails(string strLocation)
		{
			Open(strLocation);
		}


		public bool Open(string strLocation)
		{
			// Cleared first so the result reflects only this call.
			bError = false;
			try
			{
				dirInfo = new DirectoryInfo(strLocation);
						 
			}
			catch ( ArgumentNullException e )
			{
				strError = "Error getting directory information reason " + e.Message;
				bError = true;
			}
			catch ( DirectoryNotFoundException e )
			{
				strError = "Error getting directory information reason " + e.Message;
				bError = true;
			}
			catch ( SecurityException e )
			{
				strError = "Error getting the directory information reason " + e.Message;
				bError = true;
			}
			catch ( ArgumentException e )
			{
				// Caught after ArgumentNullException, which derives from ArgumentException, so a
				// null path still reaches its own branch above.
				strError = "Error getting the directory information reason " + e.Message;
				bError = true;
			}
			catch ( PathTooLongException e )
			{
				strError = "Error getting the directory information reason " + e.Message;
				bError = true;
			}			
			return bError ? false:true;
		}
	}
}
