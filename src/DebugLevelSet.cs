namespace SharpUtils
{
	/// <summary>
	/// Levels used by DebugLevel and Logger, from the most severe, Errors, to DebugOnly.
	/// </summary>
	public enum DebugLevelSet
	{
		Errors,
		WarningsAndErrors,
		All,
		DebugOnly
	}
}
