/*
 * Opens a temp folder and files in it through DirectoryDetails and FileDetails. A successful open
 * leaves Error false, and an empty path sets Error rather than throwing. FileDetails creates a
 * missing file and reports it through NewFile.
 */
using System.IO;
using SharpUtils;
using Xunit;

namespace SharpUtils.Tests
{
	/// <summary>
	/// Opening files and directories through FileDetails and DirectoryDetails.
	/// </summary>
	public class DetailsTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets its own random folder under
		/// the temp path.
		/// </summary>
		private string strFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

		[Fact]
		public void DirectoryDetailsOpensAFolderAndFailsOnAnEmptyPath()
		{
			File.WriteAllText(Path.Combine(strFolder, "a.txt"), "a");
			DirectoryDetails dirDetails = new DirectoryDetails(strFolder);
			Assert.False(dirDetails.Error);
			Assert.Single(dirDetails.GetDirectoryInfo.GetFiles());

			Assert.False(dirDetails.Open(""));
			Assert.True(dirDetails.Error);
			Assert.NotEmpty(dirDetails.ErrorMessage);
		}

		[Fact]
		public void FileDetailsOpensAnExistingFileAndCreatesAMissingOne()
		{
			string strFile = Path.Combine(strFolder, "old.txt");
			File.WriteAllText(strFile, "old");
			FileDetails fileDetails = new FileDetails(strFile);
			Assert.False(fileDetails.NewFile);
			Assert.Equal("old", new StreamReader(fileDetails.GetStream).ReadToEnd());
			fileDetails.Dispose();

			string strNew = Path.Combine(strFolder, "new.txt");
			fileDetails = new FileDetails(strNew);
			Assert.True(fileDetails.NewFile);
			Assert.True(File.Exists(strNew));
			fileDetails.Dispose();

			// Open is called on an instance that is already disposed, and an empty path is
			// expected to return false and set Error.
			Assert.False(fileDetails.Open(""));
			Assert.True(fileDetails.Error);
			// A FileDetails made without a path is expected to dispose without throwing.
			new FileDetails().Dispose();
		}
	}
}
