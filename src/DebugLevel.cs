using System;

namespace SharpUtils
{
	/// <summary>
	/// Summary description for DebugLevel.
	/// </summary>
	[Serializable]
	public class DebugLevel
	{
		/// <summary>
		/// Shared by every instance: constructing or setting any DebugLevel overwrites it for all
		/// callers.
		/// </summary>
		public static DebugLevelSet currentLevel;

		private DebugLevelSet nDebugLevel;
		public DebugLevel(DebugLevelSet level)
		{
			SetLevel(level);
		}

		private void SetLevel(DebugLevelSet level)
		{
			// DebugOnly is stored here as given even though the instance level is mapped to All
			// below.
			currentLevel = level;

			// set levels
			if ( level == DebugLevelSet.DebugOnly )
				nDebugLevel = DebugLevelSet.All;
			else if ( level == DebugLevelSet.Errors )
				nDebugLevel = DebugLevelSet.Errors;
			else
				nDebugLevel = level;
		}

		public DebugLevelSet Level
		{
			get
			{
				return nDebugLevel;
			}
			set
			{
				SetLevel(value);
			}
		}

		/// <summary>
		/// param: DebugLevelSet
		/// returns: true if this information should be printed at this debug level
		/// </summary>
		public bool TestDebugLevel(DebugLevelSet level)
		{
			// Never true after SetLevel, since DebugOnly is always stored as All.
			if ( nDebugLevel == DebugLevelSet.DebugOnly )
				return true;

			if ( nDebugLevel == level )
				return true;

			// a level as severe as the level set or more is printed
			if ( level <= nDebugLevel )
				return true;

			return false;
		}
	}
}
