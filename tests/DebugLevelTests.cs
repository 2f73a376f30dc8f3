/*
 * Checks that a DebugLevel lets through its own level and the more severe ones listed before it in
 * DebugLevelSet. Also checks that setting Level stores the value in the static currentLevel.
 */
using SharpUtils;
using Xunit;

namespace SharpUtils.Tests
{
	/// <summary>
	/// Which levels a DebugLevel lets through, and the shared current level.
	/// </summary>
	public class DebugLevelTests
	{
		[Fact]
		public void TestDebugLevelLetsThroughItsOwnLevelAndMoreSevereOnes()
		{
			DebugLevel debugLevel = new DebugLevel(DebugLevelSet.Errors);
			Assert.True(debugLevel.TestDebugLevel(DebugLevelSet.Errors));
			Assert.False(debugLevel.TestDebugLevel(DebugLevelSet.WarningsAndErrors));
			Assert.False(debugLevel.TestDebugLevel(DebugLevelSet.All));
			Assert.False(debugLevel.TestDebugLevel(DebugLevelSet.DebugOnly));

			// After DebugOnly is set, Level is expected to read back as All, and the instance then
			// passes All but not DebugOnly.
			debugLevel.Level = DebugLevelSet.DebugOnly;
			Assert.Equal(DebugLevelSet.All, debugLevel.Level);
			Assert.Equal(DebugLevelSet.DebugOnly, DebugLevel.currentLevel);
			Assert.True(debugLevel.TestDebugLevel(DebugLevelSet.All));
			Assert.True(debugLevel.TestDebugLevel(DebugLevelSet.WarningsAndErrors));
			Assert.False(debugLevel.TestDebugLevel(DebugLevelSet.DebugOnly));
		}
	}
}
