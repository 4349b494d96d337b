/*
 * Type converters that give the report designer's property grid its drop-down lists. Most derive
 * from StringValuesConverter, which asks GetValues for a fresh list on every request and lets
 * Exclusive decide whether free text is still accepted. The element-based ones read the instance
 * from the descriptor context and return empty or fixed lists when it is not an element with a
 * layout. LanguageValuesConverter and EmbeddedImageTypeConverter also map between what is stored
 * and what is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using CyraVex.Designer.RDLReport.Element;
using CyraVex.Types.Attribute;
using RdlDataSet = CyraVex.Document.Template.RDLReport.DataSet;

namespace CyraVex.Designer.RDLReport.TypeConverters
{
	/// <summary>
	/// A string property with a drop-down list of values; free text stays allowed unless the
	/// list is exclusive.
	/// </summary>
	public abstract class StringValuesConverter : StringConverter
	{
		/// <summary>
		/// Looked up once from this assembly's localized texts and offered as a list entry by
		/// several converters below.
		/// </summary>
		protected static readonly string ExpressionPrompt = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.<Expression...>");

		protected abstract IEnumerable<string> GetValues(ITypeDescriptorContext context);

		protected virtual bool Exclusive
		{
			get { return false; }
		}

		protected static BaseElement Element(ITypeDescriptorContext context)
		{
			// Null when there is no context or the grid's instance is not a BaseElement; callers
			// then fall back to their fixed entries.
			return context == null ? null : context.Instance as BaseElement;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return Exclusive;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// Copied into a new list each time, so the values follow the document as it changes.
			return new StandardValuesCollection(new List<string>(GetValues(context)));
		}
	}

	/// <summary>
	/// The expression editor entry and the fields of the element's data set.
	/// </summary>
	public class BaseElementFieldValuesConverter : StringValuesConverter
	{
		protected override IEnumerable<string> GetValues(ITypeDescriptorContext context)
		{
			// The prompt always comes first, so an element whose data set is not found still
			// offers it.
			List<string> values = new List<string> { ExpressionPrompt };
			BaseElement element = Element(context);
			if (element != null && element.ReportLayout != null)
			{
				// Matches the element's DataSetName exactly; a field named Amount yields
				// =Fields!Amount.Value.
				RdlDataSet set = element.ReportLayout.Document.Report.DataSets.Find(s => s.Name == element.DataSetName);
				if (set != null)
					foreach (CyraVex.Document.Template.RDLReport.Field field in set.Fields)
						values.Add("=Fields!" + field.Name + ".Value");
			}
			return values;
		}
	}

	/// <summary>
	/// The report's data sets.
	/// </summary>
	public class BaseElementDataSetNamesValuesConverter : StringValuesConverter
	{
		/// <summary>
		/// Exclusive, so only existing data set names can be entered.
		/// </summary>
		protected override bool Exclusive
		{
			get { return true; }
		}

		protected override IEnumerable<string> GetValues(ITypeDescriptorContext context)
		{
			BaseElement element = Element(context);
			return element == null || element.ReportLayout == null ? new List<string>() : element.ReportLayout.Document.GetAllDataSets();
		}
	}

	/// <summary>
	/// Scopes of the element: data sets, data regions and groups.
	/// </summary>
	public class BaseElementDataSetNameValuesConverter : StringValuesConverter
	{
		protected override IEnumerable<string> GetValues(ITypeDescriptorContext context)
		{
			BaseElement element = Element(context);
			if (element == null || element.ReportLayout == null)
				return new List<string>();
			// Data set names come first, then the scopes GetHideDuplicatesScope gives for the
			// item; text outside the list stays allowed.
			List<string> values = element.ReportLayout.Document.GetAllDataSets();
			values.AddRange(element.ReportLayout.Document.GetHideDuplicatesScope(element.Item, null));
			return values;
		}
	}

	/// <summary>
	/// Data regions an item can repeat with.
	/// </summary>
	public class RepeatWithTypeConverter : StringValuesConverter
	{
		protected override IEnumerable<string> GetValues(ITypeDescriptorContext context)
		{
			BaseElement element = Element(context);
			// Offers what GetRepeatWithItems returns for the item, or nothing without a layout.
			return element == null || element.ReportLayout == null ? new List<string>() : element.ReportLayout.Document.GetRepeatWithItems(element.Item);
		}
	}

	/// <summary>
	/// A fixed list given when the converter is made.
	/// </summary>
	public class ListValuesConverter : StringValuesConverter
	{
		readonly List<string> values;

		public ListValuesConverter(List<string> values)
		{
			// A null list becomes empty; otherwise the given list is kept, not copied, so later
			// changes to it show up.
			this.values = values ?? new List<string>();
		}

		protected override IEnumerable<string> GetValues(ITypeDescriptorContext context)
		{
			return values;
		}
	}

	/// <summary>
	/// None, Collapsed or an expression.
	/// </summary>
	public class InitialToggleStateConverter : StringValuesConverter
	{
		protected override IEnumerable<string> GetValues(ITypeDescriptorContext context)
		{
			// The enum values' names, followed by the expression prompt.
			return new string[] { CyraVex.Document.Template.RDLReport.ToogleImageState.None.ToString(), CyraVex.Document.Template.RDLReport.ToogleImageState.Collapsed.ToString(), ExpressionPrompt };
		}
	}

	public class VisibilityTypeExpressionConverter : StringValuesConverter
	{
		protected override IEnumerable<string> GetValues(ITypeDescriptorContext context)
		{
			return new string[] { ExpressionPrompt, "=true", "=false" };
		}
	}

	public class ExpressionValuesConverter : StringValuesConverter
	{
		protected override IEnumerable<string> GetValues(ITypeDescriptorContext context)
		{
			return new string[] { ExpressionPrompt };
		}
	}

	/// <summary>
	/// The font families installed.
	/// </summary>
	public class FontFamiliesConverter : StringValuesConverter
	{
		protected override IEnumerable<string> GetValues(ITypeDescriptorContext context)
		{
			List<string> names = new List<string>();
			// Names come in the order FontFamily.Families gives them; the list is not exclusive.
			foreach (FontFamily family in FontFamily.Families)
				names.Add(family.Name);
			return names;
		}
	}

	/// <summary>
	/// The calendars of RDL.
	/// </summary>
	public class CalendarValuesConverter : StringValuesConverter
	{
		/// <summary>
		/// Exclusive: only these names can be entered.
		/// </summary>
		protected override bool Exclusive
		{
			get { return true; }
		}

		protected override IEnumerable<string> GetValues(ITypeDescriptorContext context)
		{
			return new string[] { "Gregorian", "GregorianArabic", "GregorianMiddleEastFrench", "GregorianTransliteratedEnglish", "GregorianTransliteratedFrench", "GregorianUSEnglish", "Hebrew", "Hijri", "Japanese", "Korea", "Taiwan", "ThaiBuddhist" };
		}
	}

	/// <summary>
	/// Specific cultures: names stored, display names shown.
	/// </summary>
	public class LanguageValuesConverter : TypeConverter
	{
		/// <summary>
		/// Keyed by display name, so the dictionary sorts by what the user sees; two cultures with
		/// the same display name keep only the later one.
		/// </summary>
		static readonly SortedDictionary<string, string> displayNameToName = new SortedDictionary<string, string>();

		static LanguageValuesConverter()
		{
			foreach (CultureInfo ci in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
				displayNameToName[ci.DisplayName] = ci.Name;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// The stored culture names, ordered by their display names; ConvertTo turns each into
			// its display name for the list.
			return new StandardValuesCollection(new List<string>(displayNameToName.Values));
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string name;
			// A display name maps to its culture name; anything else, such as a name typed
			// directly, passes through unchanged.
			return value != null && displayNameToName.TryGetValue(value.ToString(), out name) ? name : value;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value != null)
			{
				// A linear search by value; an unknown name falls through to the base conversion.
				foreach (KeyValuePair<string, string> pair in displayNameToName)
					if (pair.Value == value.ToString())
						return pair.Key;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// The report's embedded images by name.
	/// </summary>
	public class EmbeddedImageTypeConverter : TypeConverter
	{
		static ReportDocumentLayout Document(ITypeDescriptorContext context)
		{
			// The document comes from a BaseElement's layout, or else from a BackgroundImageType's
			// Layout; anything else gives null.
			if (context == null)
				return null;
			BaseElement element = context.Instance as BaseElement;
			if (element != null && element.ReportLayout != null)
				return element.ReportLayout.Document;
			Types.BackgroundImageType background = context.Instance as Types.BackgroundImageType;
			return background == null ? null : background.Layout;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			ReportDocumentLayout document = Document(context);
			// The values are EmbeddedImageInfo objects, shown through ConvertTo as their names.
			return new StandardValuesCollection(document == null ? new List<EmbeddedImageInfo>() : document.EmbeddedImages);
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			ReportDocumentLayout document = Document(context);
			// Looks the image up by name; with no document or no value the result is null.
			return document == null || value == null ? null : document.GetEmbeddedImage(value.ToString());
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
				return value == null ? string.Empty : ((EmbeddedImageInfo)value).Name;
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// Expandable in the property grid: the toggle image, border colours, padding.
	/// </summary>
	public class ToggleImageTypeConverter : SimpleTypeConverter
	{
	}

	public class BorderColorConverter : SimpleTypeConverter
	{
	}

	public class PaddingConverter : SimpleTypeConverter
	{
	}
}
