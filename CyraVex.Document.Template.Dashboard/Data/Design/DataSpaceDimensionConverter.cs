/*
 * Offers the dimensions loaded in a data space as a drop-down list, and maps between a dimension
 * and its display text. GetStandardValues builds a new DataSpaceDimension from the name and text
 * of each loaded entry. ConvertTo shows a chosen value through its ToString result. ConvertFrom
 * maps typed text back to a dimension by finding the first loaded dimension whose Text equals it.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using CyraVex;
using CyraVex.DataEngine;
using CyraVex.Document.Template.Dashboard.Util;
using CyraVex.Document.Template.Dashboard.Data.Def;

namespace CyraVex.Document.Template.Dashboard.Data.Design
{
    using DataSpace = CyraVex.DataEngine.DataSpace;
	// DataSpaceDimensionConverter 클래스
	public class DataSpaceDimensionConverter : TypeConverter
	{
		private DataSpace dataSpace;

		public DataSpaceDimensionConverter(DataSpace dataSpace) : base()
		{
			this.dataSpace = dataSpace;
		}

		// 배타적, 표준 값 목록 지원 가능 여부 확인
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			// True turns the property into a drop-down; GetStandardValuesExclusive is not
			// overridden, so the base default of false applies.
			return true;
		}

		// 표준 값을 제공하는 컬렉션 반환
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if (this.dataSpace != null) {
				List<DataSpaceDimension> collection = new List<DataSpaceDimension>();

				// Only indexes below LoadedDimensions are read, so with LoadedDimensions 3 just
				// entries 0 to 2 are listed.
				for (int i = 0 ; i < this.dataSpace.LoadedDimensions ; i++) {
					if (DataSpaceOperation.DateType(dataSpace.Dimensions[i].GroupIdStr) == true) {
						collection.Add(new DataSpaceDimension(this.dataSpace.Dimensions[i].Name, this.dataSpace.Dimensions[i].Text));
					} else {
						collection.Add(new DataSpaceDimension(this.dataSpace.Dimensions[i].Name, this.dataSpace.Dimensions[i].Text));
					}
				}
				return new StandardValuesCollection(collection);
			}
			// Without a data space no list is returned.
			return null;
		}

		// 형식 변환 가능 여부
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return (destinationType == typeof(string));
		}

		// 형식 변환
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value != null) {
				// The grid shows DataSpaceDimension.ToString, so text typed back maps to a
				// dimension only if that string equals the dimension's Text.
				return value.ToString();
			}
			return null;
		}

		// 형식 변환 가능 여부
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return (sourceType == typeof(string));
		}

		// 형식 변환
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value != null) {
				if (this.dataSpace != null) {
					for (int i = 0 ; i < this.dataSpace.LoadedDimensions ; i++) {
						// The compare is exact and case-sensitive, and the first match wins when
						// two dimensions share a text.
						if (this.dataSpace.Dimensions[i].Text == value.ToString()) {
							return new DataSpaceDimension(this.dataSpace.Dimensions[i].Name, this.dataSpace.Dimensions[i].Text);
						}
					}
				}
			}
			// Reached for null input, a missing data space, or text that no loaded dimension has.
			return null;
		}
	}
}
