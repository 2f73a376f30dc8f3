/*
 * Each test writes files into its own random temp folder and dates them relative to now, then
 * checks FileCopy by the contents it leaves and by Error and ErrorMessage. Copies go by path, by
 * stream and by FileDetails. CopyCheckedFile copies only when the destination is missing or older
 * than the source. A skip returns false without setting Error.
 */
using System;
using System.IO;
using SharpUtils;
using Xunit;

namespace SharpUtils.Tests
{
	/// <summary>
	/// Copying files by path, by stream and only when the source is newer.
	/// </summary>
	public class FileCopyTests
	{
		private string strFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

		/// <summary>
		/// nMinutesAgo is subtracted from now, so -10 dates the file ten minutes ahead, newer than
		/// any source just written.
		/// </summary>
		private string WriteFile(string strName, string strText, int nMinutesAgo)
		{
			string strFile = Path.Combine(strFolder, strName);
			File.WriteAllText(strFile, strText);
			File.SetLastWriteTime(strFile, DateTime.Now.AddMinutes(-nMinutesAgo));
			return strFile;
		}

		[Fact]
		public void CopyFileCopiesSeveralBuffersAndNamesAMissingSource()
		{
			// Going by the test's name, 5000 bytes from a fixed seed with Modifier at 2 should
			// need several buffers. Comparing every byte catches a dropped or repeated chunk.
			byte[] zData = new byte[5000];
			new Random(1).NextBytes(zData);
			string strFrom = Path.Combine(strFolder, "from.bin");
			string strTo = Path.Combine(strFolder, "to.bin");
			File.WriteAllBytes(strFrom, zData);
			FileCopy fileCopy = new FileCopy();
			fileCopy.Modifier = 2;

			Assert.True(fileCopy.CopyFile(strFrom, strTo));
			Assert.Equal(zData, File.ReadAllBytes(strTo));

			// A missing source must fail with Error set and the file's name in ErrorMessage.
			Assert.False(fileCopy.CopyFile(Path.Combine(strFolder, "missing.bin"), strTo));
			Assert.True(fileCopy.Error);
			Assert.Contains("missing.bin", fileCopy.ErrorMessage);
		}

		[Fact]
		public void CopyFileStreamOverloadsCopyTheSource()
		{
			string strFrom = WriteFile("from.txt", "stream text", 0);
			string strTo = Path.Combine(strFolder, "to.txt");
			FileCopy fileCopy = new FileCopy();

			// The destination is deleted after each overload, so content from an earlier call
			// cannot pass the next check.
			Assert.True(fileCopy.CopyFile(File.OpenRead(strFrom), strTo));
			Assert.Equal("stream text", File.ReadAllText(strTo));
			File.Delete(strTo);
			Assert.True(fileCopy.CopyFile(strFrom, File.Create(strTo)));
			Assert.Equal("stream text", File.ReadAllText(strTo));
			File.Delete(strTo);
			Assert.True(fileCopy.CopyFile(File.OpenRead(strFrom), File.Create(strTo)));
			Assert.Equal("stream text", File.ReadAllText(strTo));
			File.Delete(strTo);
			Assert.True(fileCopy.CopyFile(new FileDetails(strFrom), new FileDetails(strTo)));
			Assert.Equal("stream text", File.ReadAllText(strTo));
		}

		[Fact]
		public void CopyCheckedFileReplacesAnOlderDestinationOnly()
		{
			string strFrom = WriteFile("from.txt", "hello", 0);
			// The destination is ten minutes older and sixteen characters long. Reading back
			// exactly hello shows that no old tail was left behind.
			string strTo = WriteFile("to.txt", "0123456789ABCDEF", 10);
			FileCopy fileCopy = new FileCopy();

			Assert.True(fileCopy.CopyCheckedFile(strFrom, strTo));
			Assert.Equal("hello", File.ReadAllText(strTo));

			string strMissing = Path.Combine(strFolder, "missing.txt");
			// A missing destination counts as older, so it is created and filled.
			Assert.True(fileCopy.CopyCheckedFile(strFrom, strMissing));
			Assert.Equal("hello", File.ReadAllText(strMissing));

			string strNewer = WriteFile("newer.txt", "newer", -10);
			// A destination dated ten minutes ahead is a skip: the call returns false, Error stays
			// false and the content is untouched.
			Assert.False(fileCopy.CopyCheckedFile(strFrom, strNewer));
			Assert.False(fileCopy.Error);
			Assert.Equal("newer", File.ReadAllText(strNewer));
		}

		[Fact]
		public void CopyCheckedFileFailsOnAMissingSourceOrAnUnopenedDestination()
		{
			string strFrom = WriteFile("from.txt", "hello", 0);
			string strMissing = Path.Combine(strFolder, "missing.txt");
			FileCopy fileCopy = new FileCopy();

			// A missing source fails without the file being created.
			Assert.False(fileCopy.CopyCheckedFile(strMissing, WriteFile("to.txt", "old", 10)));
			Assert.True(fileCopy.Error);
			Assert.False(File.Exists(strMissing));

			// A destination inside a folder that does not exist cannot be opened, and ErrorMessage
			// is expected to name that folder.
			Assert.False(fileCopy.CopyCheckedFile(strFrom, Path.Combine(strFolder, "missing", "to.txt")));
			Assert.True(fileCopy.Error);
			Assert.Contains("missing", fileCopy.ErrorMessage);
		}

		[Fact]
		public void CopyCheckedFileDetailsReplacesAnOlderLongerDestination()
		{
			string strFrom = WriteFile("from.txt", "newer text", 0);
			string strTo = WriteFile("to.txt", "0123456789ABCDEF", 10);

			FileDetails fileDetailsTo = new FileDetails(strTo);
			Assert.True(new FileCopy().CopyCheckedFile(new FileDetails(strFrom), fileDetailsTo));
			// The destination is disposed before the read, so the text checked is what reached the
			// file.
			fileDetailsTo.Dispose();
			Assert.Equal("newer text", File.ReadAllText(strTo));
		}
	}
}
