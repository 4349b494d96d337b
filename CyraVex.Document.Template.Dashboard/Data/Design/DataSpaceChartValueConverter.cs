/*
 * Gives a chart value the text it shows in a property grid, and offers no expandable
 * sub-properties. A value counts as defined only when it has a measure, at least one category and
 * at least one series. Anything less shows as null.
 */
using System;
using System.Reflection;
using System.Globalization;
using System.ComponentModel;
using CyraVex.Resources;
using CyraVex.Document.Template.Dashboard.Data.Def;
using CyraVex.Document.Template.Dashboard.Data.Design.Forms;

namespace CyraVex.Document.Template.Dashboard.Data.Design
{
	// DataSpaceChartValueConverter 클래스
	public class DataSpaceChartValueConverter : TypeConverter
	{
		// 속성 값의 변환 지원 표시
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			// Returning false stops the grid from expanding the value into child properties.
			return false;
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
				DataSpaceChartValue dataValue= (DataSpaceChartValue)value;
				// For example, a measure with two categories but zero series fails this test and
				// falls through to null.
				if ((dataValue.Measure != null) && (dataValue.Categories.Count > 0) && (dataValue.Series.Count > 0)) {
					if (!string.IsNullOrEmpty(dataValue.Measure.Text)) {
						return dataValue.Measure.Text;
					}
					// A measure with empty or null text is shown as a localized placeholder read
					// from this assembly's resources.
					return Text.GetLocal(Assembly.GetExecutingAssembly(), "Design.DataSpaceChartValueConverter.Defined");
				}
			}
			return null;
		}
	}
}
