/*
 * Attribute for properties only, carrying flags and a default aggregation for the data space value
 * editor. All three values are fixed when the attribute is constructed and exposed read-only.
 */
using System;
using CyraVex;
using CyraVex.Document.Template.Dashboard.Enums.Data;

namespace CyraVex.Document.Template.Dashboard.Data.Design
{
	// DataSpaceValueEditorAttribute 클래스
	[AttributeUsage(AttributeTargets.Property)]
	public class DataSpaceValueEditorAttribute : Attribute
	{
		private bool formatEnabled;
		private bool editableOnly;
		private AggregationType defaultAggregation;

		// 포맷 사용 여부
		public bool FormatEnabled {
			get { return this.formatEnabled; }
		}

		// 편집만 사용 여부
		public bool EditableOnly {
			get { return this.editableOnly; }
		}

		// 기본 집계 형식 반환
		public AggregationType DefaultAggregation {
			get { return this.defaultAggregation; }
		}

		public DataSpaceValueEditorAttribute(bool formatEnabled, bool editableOnly) : base()
		{
			this.formatEnabled = formatEnabled;
			this.editableOnly = editableOnly;
			// The two-argument constructor always sets the default aggregation to
			// AggregationType.None.
			this.defaultAggregation = AggregationType.None;
		}

		public DataSpaceValueEditorAttribute(bool formatEnabled, bool editableOnly, AggregationType defaultAggregation) : base()
		{
			this.formatEnabled = formatEnabled;
			this.editableOnly = editableOnly;
			// The three-argument form takes the caller's aggregation as given.
			this.defaultAggregation = defaultAggregation;
		}
	}
}
