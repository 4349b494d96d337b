/*
 * Packs a column's behaviour switches into one int, Flag, with value bits in the low 16 bits and,
 * for most of them, a protect bit 16 places higher. ApplyFlag copies incoming settings only into
 * bits whose protect bit is clear. CorrectAuditSettings forces a locked read-only state.
 * MinimalFlag keeps only the protected bits and the two-bit GlobalState field. The properties just
 * decode Flag.
 */
namespace CyraVex.DataEngine
{
	internal struct ColumnSettings
	{
		/// <summary>
		/// Allow-to-save alone, value 0x2, with nothing read-only or protected.
		/// </summary>
		internal const int DEFAULT_SETTING= UnifiedSettings.SET_OUT;
		internal const int FLAG_READONLY= UnifiedSettings.SET_LOCK;
		private const int FLAG_ALLOW_SAVE= UnifiedSettings.SET_OUT;
		private const int FLAG_NOT_EXPAND_SPACE= UnifiedSettings.WEB_INPUT;
		private const int FLAG_CARTESIAN_PRODUCT= UnifiedSettings.WEB_INPUT_INTERNAL;
		private const int FLAG_IGNORE_NULL= UnifiedSettings.WEB_OUTPUT;
		private const int FLAG_DECIDE_TO_SAVE_ROW= UnifiedSettings.WEB_OUTPUT_INTERNAL;
		private const int FLAG_DECIDE_TO_DELETE= UnifiedSettings.RESET_SPACE;
		private const int FLAG_PARENT_CHILD_CALCULATION= UnifiedSettings.DYNAMIC_SPACE;
		/// <summary>
		/// The three semi-additive bits have no UnifiedSettings counterpart and take the free bits
		/// 0x100 to 0x400, below the two-bit GlobalState field at 0x1800.
		/// </summary>
		private const int FLAG_SEMI_ADDITIVE= 0x100;
		private const int FLAG_SEMI_ADDITIVE_LAST_FIRST= 0x200;
		private const int FLAG_SEMI_ADDITIVE_RANGE= 0x400;
		private const int FLAG_GLOBALSPACE= UnifiedSettings.CARDINALITY;
		/// <summary>
		/// These row-count values reuse the numbers 1 and 2 and are not tested against Flag
		/// anywhere in this struct.
		/// </summary>
		internal const int FLAG_SINGLE_ROW= 1;
		internal const int FLAG_MULTI_ROW= 2;
		/// <summary>
		/// Each protect bit is its value bit shifted 16 places, so read-only 0x1 becomes 0x10000;
		/// while it is set, ApplyFlag leaves the value bit alone.
		/// </summary>
		internal const int PROTECT_READONLY = FLAG_READONLY << 16;
		private const int PROTECT_ALLOW_SAVE = FLAG_ALLOW_SAVE << 16;
		private const int PROTECT_NOT_EXPAND_SPACE = FLAG_NOT_EXPAND_SPACE << 16;
		private const int PROTECT_CARTESIAN_PRODUCT = FLAG_CARTESIAN_PRODUCT << 16;
		private const int PROTECT_IGNORE_NULL = FLAG_IGNORE_NULL << 16;
		private const int PROTECT_DECIDE_TO_SAVE_ROW = FLAG_DECIDE_TO_SAVE_ROW << 16;
		private const int PROTECT_DECIDE_TO_DELETE = FLAG_DECIDE_TO_DELETE << 16;
		private const int PROTECT_PARENT_CHILD_CALCULATION = FLAG_PARENT_CHILD_CALCULATION << 16;
		private const int PROTECT_SEMI_ADDITIVE = FLAG_SEMI_ADDITIVE << 16;
		private const int PROTECT_SEMI_ADDITIVE_LAST_FIRST = FLAG_SEMI_ADDITIVE_LAST_FIRST << 16;
		private const int PROTECT_SEMI_ADDITIVE_RANGE = FLAG_SEMI_ADDITIVE_RANGE << 16;
		/// <summary>
		/// Value 0x30001: read-only set and protected, allow-to-save cleared and protected, so
		/// ApplyFlag can change neither.
		/// </summary>
		internal const int LOCK_COLUMN_TO_CHANGE_AND_SAVE= FLAG_READONLY | PROTECT_READONLY | PROTECT_ALLOW_SAVE;
		internal int Flag;

		internal bool IsReadOnly 
		{ 
			get { return ((this.Flag & FLAG_READONLY) == FLAG_READONLY); } 
		}
		internal bool AllowToSave
		{
			get { return ((this.Flag & FLAG_ALLOW_SAVE) == FLAG_ALLOW_SAVE); }
		}
		internal bool IgnoreNULL
		{
			get { return ((this.Flag & FLAG_IGNORE_NULL) == FLAG_IGNORE_NULL); }
		}
		internal bool IsSpaceExpander
		{
			// Inverted test: a column expands the space unless the not-expand bit 0x4 is set, so a
			// zero Flag counts as an expander.
			get { return ((this.Flag & FLAG_NOT_EXPAND_SPACE) != FLAG_NOT_EXPAND_SPACE); }
		}
		internal bool DecideToRowSave
		{
			get { return ((this.Flag & FLAG_DECIDE_TO_SAVE_ROW) == FLAG_DECIDE_TO_SAVE_ROW); }
		}
		internal bool DecideToDelete
		{
			get { return ((this.Flag & FLAG_DECIDE_TO_DELETE) == FLAG_DECIDE_TO_DELETE); }
		}
		/// <summary>
		/// Replaces Flag wholesale, keeping only the not-expand-space bit; every other value bit,
		/// every protection and the GlobalState field are dropped. Example: Flag 0x806 becomes
		/// 0x30001 | 0x4 = 0x30005.
		/// </summary>
		internal void CorrectAuditSettings()
		{
			int f1= this.Flag & FLAG_NOT_EXPAND_SPACE;
			this.Flag= ColumnSettings.LOCK_COLUMN_TO_CHANGE_AND_SAVE | f1;
		}
		internal bool IsParentChildCalculated
		{
			get { return ((this.Flag & FLAG_PARENT_CHILD_CALCULATION) != 0); }
		}
		internal bool IsSemiAdditiveModel
		{
			get { return ((this.Flag & FLAG_SEMI_ADDITIVE) != 0); }
		}
		internal bool IsSemiAdditiveFirst
		{
			get { return ((this.Flag & FLAG_SEMI_ADDITIVE_LAST_FIRST) != 0); }
		}
		internal bool IsSemiAdditiveRange
		{
			get { return ((this.Flag & FLAG_SEMI_ADDITIVE_RANGE) != 0); }
		}
		internal int GlobalState
		{
			// Bits 11 and 12 shifted down give a value from 0 to 3; 0x1000 alone yields 2.
			get { return ((this.Flag & FLAG_GLOBALSPACE) >> 11); }
		}

		/// <summary>
		/// For each of the eleven value bits, a clear protect bit lets the bit from settings
		/// replace the current one, whether set or cleared; protect bits and GlobalState bits in
		/// settings are ignored. Each step tests only protect bits, which no step changes, so the
		/// order of steps does not matter. Example: Flag 0x30001 with settings 0x12 stays read-only
		/// and unsaved but gains IgnoreNULL, giving 0x30011.
		/// </summary>
		internal void ApplyFlag(int settings)
		{
			// web properties role
			if ((this.Flag & PROTECT_READONLY) == 0) this.Flag= (this.Flag & ~FLAG_READONLY) | (settings & FLAG_READONLY);
			if ((this.Flag & PROTECT_ALLOW_SAVE) == 0) this.Flag= (this.Flag & ~FLAG_ALLOW_SAVE) | (settings & FLAG_ALLOW_SAVE);
			if ((this.Flag & PROTECT_NOT_EXPAND_SPACE) == 0) this.Flag= (this.Flag & ~FLAG_NOT_EXPAND_SPACE) | (settings & FLAG_NOT_EXPAND_SPACE);
			if ((this.Flag & PROTECT_CARTESIAN_PRODUCT) == 0) this.Flag= (this.Flag & ~FLAG_CARTESIAN_PRODUCT) | (settings & FLAG_CARTESIAN_PRODUCT);
			if ((this.Flag & PROTECT_IGNORE_NULL) == 0) this.Flag= (this.Flag & ~FLAG_IGNORE_NULL) | (settings & FLAG_IGNORE_NULL);
			if ((this.Flag & PROTECT_DECIDE_TO_SAVE_ROW) == 0) this.Flag= (this.Flag & ~FLAG_DECIDE_TO_SAVE_ROW) | (settings & FLAG_DECIDE_TO_SAVE_ROW);
			if ((this.Flag & PROTECT_DECIDE_TO_DELETE) == 0) this.Flag= (this.Flag & ~FLAG_DECIDE_TO_DELETE) | (settings & FLAG_DECIDE_TO_DELETE);
			if ((this.Flag & PROTECT_PARENT_CHILD_CALCULATION) == 0) this.Flag= (this.Flag & ~FLAG_PARENT_CHILD_CALCULATION) | (settings & FLAG_PARENT_CHILD_CALCULATION);
			if ((this.Flag & PROTECT_SEMI_ADDITIVE) == 0) this.Flag= (this.Flag & ~FLAG_SEMI_ADDITIVE) | (settings & FLAG_SEMI_ADDITIVE);
			if ((this.Flag & PROTECT_SEMI_ADDITIVE_LAST_FIRST) == 0) this.Flag= (this.Flag & ~FLAG_SEMI_ADDITIVE_LAST_FIRST) | (settings & FLAG_SEMI_ADDITIVE_LAST_FIRST);
			if ((this.Flag & PROTECT_SEMI_ADDITIVE_RANGE) == 0) this.Flag= (this.Flag & ~FLAG_SEMI_ADDITIVE_RANGE) | (settings & FLAG_SEMI_ADDITIVE_RANGE);
		}

    /// <summary>
    /// Builds a Flag holding only what is pinned: each protected value bit with its protect bit,
    /// plus the GlobalState bits; unprotected value bits are dropped. Example: 0x30805 gives
    /// 0x30801, losing the unprotected not-expand bit 0x4.
    /// </summary>
    internal int MinimalFlag()
    {
      int min= 0;
			if ((this.Flag & PROTECT_READONLY) != 0) min |= PROTECT_READONLY | (this.Flag & FLAG_READONLY);
			if ((this.Flag & PROTECT_ALLOW_SAVE) != 0) min |= PROTECT_ALLOW_SAVE | (this.Flag & FLAG_ALLOW_SAVE);
			if ((this.Flag & PROTECT_NOT_EXPAND_SPACE) != 0) min |= PROTECT_NOT_EXPAND_SPACE | (this.Flag & FLAG_NOT_EXPAND_SPACE);
			if ((this.Flag & PROTECT_CARTESIAN_PRODUCT) != 0) min |= PROTECT_CARTESIAN_PRODUCT | (this.Flag & FLAG_CARTESIAN_PRODUCT);
			if ((this.Flag & PROTECT_IGNORE_NULL) != 0) min |= PROTECT_IGNORE_NULL | (this.Flag & FLAG_IGNORE_NULL);
			if ((this.Flag & PROTECT_DECIDE_TO_SAVE_ROW) != 0) min |= PROTECT_DECIDE_TO_SAVE_ROW | (this.Flag & FLAG_DECIDE_TO_SAVE_ROW);
			if ((this.Flag & PROTECT_DECIDE_TO_DELETE) != 0) min |= PROTECT_DECIDE_TO_DELETE | (this.Flag & FLAG_DECIDE_TO_DELETE);
			if ((this.Flag & PROTECT_PARENT_CHILD_CALCULATION) != 0) min |= PROTECT_PARENT_CHILD_CALCULATION | (this.Flag & FLAG_PARENT_CHILD_CALCULATION);
			if ((this.Flag & PROTECT_SEMI_ADDITIVE) != 0) min |= PROTECT_SEMI_ADDITIVE | (this.Flag & FLAG_SEMI_ADDITIVE);
			if ((this.Flag & PROTECT_SEMI_ADDITIVE_LAST_FIRST) != 0) min |= PROTECT_SEMI_ADDITIVE_LAST_FIRST | (this.Flag & FLAG_SEMI_ADDITIVE_LAST_FIRST);
			if ((this.Flag & PROTECT_SEMI_ADDITIVE_RANGE) != 0) min |= PROTECT_SEMI_ADDITIVE_RANGE | (this.Flag & FLAG_SEMI_ADDITIVE_RANGE);
			if ((this.Flag & FLAG_GLOBALSPACE) != 0) min |= (this.Flag & FLAG_GLOBALSPACE);
			return min;
    }
  }
}
