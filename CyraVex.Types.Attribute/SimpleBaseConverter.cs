/*
 * Supplies type converters that let a property grid show common value types with localized labels.
 * CreateFrom copies a descriptor's metadata into a SimpleAttributes object. The Point, Size,
 * Rectangle and Padding converters then overwrite each member's display name and description with
 * strings from Text.GetLocal and wrap the member in a SimpleDescriptor. Int, Boolean, Array and
 * Collection change how values are parsed or shown as text, and Collection builds one index-named
 * descriptor per list element. SimpleDescriptor.Converter picks these classes when a property's
 * base converter is exactly the matching framework converter.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using CyraVex.Resources;

namespace CyraVex.Types.Attribute
{
	public class SimpleBaseConverter
	{
		/// <summary>
		/// Copies the five metadata values that SimpleDescriptor reads back (category, description,
		/// display name, browsable, read-only) under the same name. Callers can then change one
		/// field, such as DisplayName, without touching the source descriptor.
		/// </summary>
		public static SimpleAttributes CreateFrom(PropertyDescriptor pd)
		{
			return new SimpleAttributes(pd.Name)
			{
				Category = pd.Category,
				Description = pd.Description,
				DisplayName = pd.DisplayName,
				IsBrowsable = pd.IsBrowsable,
				IsReadOnly = pd.IsReadOnly
			};
		}

		public class Int : Int32Converter
		{
			/// <summary>
			/// Null and the empty string become 0 before the base parser sees them, so clearing the
			/// value sets zero. Any other input, including whitespace-only text, goes to
			/// Int32Converter unchanged.
			/// </summary>
			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				if (value == null || (value is string && string.IsNullOrEmpty((string)value)))
				{
					return 0;
				}
				return base.ConvertFrom(context, culture, value);
			}
		}

		public class Point : PointConverter
		{
			/// <summary>
			/// Replaces the X and Y descriptors with wrapped copies that carry localized names and
			/// descriptions, and leaves any other entry as it is.
			/// </summary>
			public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
			{
				PropertyDescriptorCollection pdc = base.GetProperties(context, value, attributes);
				for (int i = 0; i < pdc.Count; i++)
				{
					PropertyDescriptor pd = pdc[i];
					switch (pd.Name)
					{
						case "X":
						{
							// RemoveAt followed by Insert at the same index keeps the member in
							// its original position and the count unchanged, so the loop's next i
							// lands on the following original entry. For [X, Y] the result is
							// still two entries, with X at 0 and Y at 1.
							pdc.RemoveAt(i);
							SimpleAttributes atr = SimpleBaseConverter.CreateFrom(pd);
							// Resource keys follow the pattern Property.<Type>.<Member> for the
							// name, and the same key plus .Description for the description text.
							atr.DisplayName = Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Point.X");
							atr.Description = Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Point.X.Description");
							pdc.Insert(i, new SimpleDescriptor(pd, atr));
							break;
						}
						case "Y":
						{
							pdc.RemoveAt(i);
							SimpleAttributes atr = SimpleBaseConverter.CreateFrom(pd);
							atr.DisplayName = Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Point.Y");
							atr.Description = Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Point.Y.Description");
							pdc.Insert(i, new SimpleDescriptor(pd, atr));
							break;
						}
					}
					
				}
				return pdc;
			}
		}

		public class Size : SizeConverter
		{
			/// <summary>
			/// Same replace-in-place scheme as Point, applied to Width and Height, with keys under
			/// Property.Size.
			/// </summary>
			public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
			{
				PropertyDescriptorCollection pdc = base.GetProperties(context, value, attributes);
				for (int i = 0; i < pdc.Count; i++)
				{
					PropertyDescriptor pd = pdc[i];
					switch (pd.Name)
					{
						case "Height":
						{
							pdc.RemoveAt(i);
							SimpleAttributes atr = SimpleBaseConverter.CreateFrom(pd);
							atr.DisplayName = Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Size.Height");
							atr.Description = Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Size.Height.Description");
							pdc.Insert(i, new SimpleDescriptor(pd, atr));
							break;
						}
						case "Width":
						{
							pdc.RemoveAt(i);
							SimpleAttributes atr = SimpleBaseConverter.CreateFrom(pd);
							atr.DisplayName = Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Size.Width");
							atr.Description = Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Size.Width.Description");
							pdc.Insert(i, new SimpleDescriptor(pd, atr));
							break;
						}
					}
					
				}
				return pdc;
			}
		}

		public class Rectangle : RectangleConverter
		{
			/// <summary>
			/// Same scheme for the four Rectangle members. The keys sit under Property.Rectangle,
			/// apart from the Point and Size keys, so each type's members can be worded separately.
			/// </summary>
			public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
			{
				PropertyDescriptorCollection pdc = base.GetProperties(context, value, attributes);
				for (int i = 0; i < pdc.Count; i++)
				{
					PropertyDescriptor pd = pdc[i];
					switch (pd.Name)
					{
						case "Height":
						{
							pdc.RemoveAt(i);
							SimpleAttributes atr = SimpleBaseConverter.CreateFrom(pd);
							atr.DisplayName = Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Rectangle.Height");
							atr.Description = Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Rectangle.Height.Description");
							pdc.Insert(i, new SimpleDescriptor(pd, atr));
							break;
						}
						case "Width":
						{
							pdc.RemoveAt(i);
							SimpleAttributes atr = SimpleBaseConverter.CreateFrom(pd);
							atr.DisplayName = Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Rectangle.Width");
							atr.Description = Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Rectangle.Width.Description");
							pdc.Insert(i, new SimpleDescriptor(pd, atr));
							break;
						}
						case "X":
						{
							pdc.RemoveAt(i);
							SimpleAttributes atr = SimpleBaseConverter.CreateFrom(pd);
							atr.DisplayName = Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Rectangle.X");
							atr.Description = Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Rectangle.X.Description");
							pdc.Insert(i, new SimpleDescriptor(pd, atr));
							break;
						}
						case "Y":
						{
							pdc.RemoveAt(i);
							SimpleAttributes atr = SimpleBaseConverter.CreateFrom(pd);
							atr.DisplayName = Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Rectangle.Y");
							atr.Description = Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Rectangle.Y.Description");
							pdc.Insert(i, new SimpleDescriptor(pd, atr));
							break;
						}
					}

				}
				return pdc;
			}
		}

		public class Padding : PaddingConverter
		{
			/// <summary>
			/// Same replace-in-place scheme as Point for the five Padding members, including All, on
			/// a copy (Mono's PaddingConverter gives a read-only collection).
			/// </summary>
			public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
			{
				PropertyDescriptorCollection pdc = new PropertyDescriptorCollection(new PropertyDescriptor[0]);
				foreach (PropertyDescriptor item in base.GetProperties(context, value, attributes))
					pdc.Add(item);
				// Replacement works only on the copy, so the collection returned by the base class
				// is not modified.
				for (int i = 0; i < pdc.Count; i++)
				{
					PropertyDescriptor pd = pdc[i];
					switch (pd.Name)
					{
						case "All":
						{
							pdc.RemoveAt(i);
							SimpleAttributes atr = SimpleBaseConverter.CreateFrom(pd);
							atr.DisplayName = Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Padding.All");
							atr.Description = Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Padding.All.Description");
							pdc.Insert(i, new SimpleDescriptor(pd, atr));
							break;
						}
						case "Right":
						{
							pdc.RemoveAt(i);
							SimpleAttributes atr = SimpleBaseConverter.CreateFrom(pd);
							atr.DisplayName = Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Padding.Right");
							atr.Description = Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Padding.Right.Description");
							pdc.Insert(i, new SimpleDescriptor(pd, atr));
							break;
						}
						case "Bottom":
						{
							pdc.RemoveAt(i);
							SimpleAttributes atr = SimpleBaseConverter.CreateFrom(pd);
							atr.DisplayName = Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Padding.Bottom");
							atr.Description = Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Padding.Bottom.Description");
							pdc.Insert(i, new SimpleDescriptor(pd, atr));
							break;
						}
						case "Left":
						{
							pdc.RemoveAt(i);
							SimpleAttributes atr = SimpleBaseConverter.CreateFrom(pd);
							atr.DisplayName = Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Padding.Left");
							atr.Description = Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Padding.Left.Description");
							pdc.Insert(i, new SimpleDescriptor(pd, atr));
							break;
						}
						case "Top":
						{
							pdc.RemoveAt(i);
							SimpleAttributes atr = SimpleBaseConverter.CreateFrom(pd);
							atr.DisplayName = Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Padding.Top");
							atr.Description = Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Padding.Top.Description");
							pdc.Insert(i, new SimpleDescriptor(pd, atr));
							break;
						}
					}

				}
				return pdc;
			}
		}

		public class Boolean : BooleanConverter
		{
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				// Only conversion to string is advertised. ConvertTo below ignores destinationType
				// and always returns one of the two localized strings.
				return destinationType == typeof(string);
			}
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				// value.ToString() goes through bool.Parse, so a bool or its text form such as
				// "true" works. A null value gives the False text.
				return value != null && bool.Parse(value.ToString()) ? Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Boolean.True") : Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Boolean.False");
			}
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				return sourceType == typeof(string);
			}
			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				// Matching is an exact string comparison against the localized True text. Any
				// other string, including the False text, yields false.
				return (string)value == Text.GetLocal(Assembly.GetExecutingAssembly(), "Property.Boolean.True") ? true : false;
			}
		}

		public class Array : ArrayConverter
		{
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				return destinationType == typeof(string);
			}

			/// <summary>
			/// The row for the array itself shows blank text; its elements are listed through
			/// GetProperties.
			/// </summary>
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				return string.Empty;
			}

			/// <summary>
			/// Copies each element descriptor from ArrayConverter into a new collection and labels
			/// it with its 1-based position. The element at index 0 shows as "1" and index 4 as
			/// "5".
			/// </summary>
			public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
			{
				PropertyDescriptorCollection pdc = base.GetProperties(context, value, attributes);
				// Constructed with null, this is an empty collection that Add can fill.
				PropertyDescriptorCollection pdc2 = new PropertyDescriptorCollection(null);

				for (int i = 0; i < pdc.Count; i++)
				{
					PropertyDescriptor pd = pdc[i];
					SimpleAttributes atr = SimpleBaseConverter.CreateFrom(pd);
					atr.DisplayName = (i + 1).ToString();
					pdc2.Add(new SimpleDescriptor(pd, atr));
				}
				return pdc2;
			}
		}

		public class Collection : CollectionConverter
		{
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				return destinationType == typeof(string);
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				return string.Empty;
			}

			/// <summary>
			/// Expansion is offered only when a context is given and the property's current value
			/// on context.Instance is an IList, matching the IList cast in GetProperties.
			/// </summary>
			public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
				return context != null && context.PropertyDescriptor.GetValue(context.Instance) is IList;
			}

			public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
			{
				CollectionPropertyDescriptorCollection pdc = new CollectionPropertyDescriptorCollection();
				if (value != null)
				{
					IList tValue = (IList)value;
					for (int i = 0; i < tValue.Count; i++)
					{
						// Each element gets a descriptor named "[i]" whose component type is the
						// list type itself. Its property type is the element's runtime type, or
						// object for a null element, so each element can get its own converter.
						// For i = 2 the name is "[2]" and the label set below is "3".
						PropertyDescriptor pd = TypeDescriptor.CreateProperty(tValue.GetType(), "[" + i.ToString() + "]", tValue[i] != null ? tValue[i].GetType() : typeof(object), null);
						SimpleAttributes atr = SimpleBaseConverter.CreateFrom(pd);
						atr.DisplayName = (i + 1).ToString();
						pdc.Add(new CollectionSimpleDescriptor(pd, atr));
					}
				}
				return pdc;
			}
		}

		/// <summary>
		/// Every Sort overload returns this same instance unchanged, so callers that sort the
		/// properties still get the elements in list order.
		/// </summary>
		public class CollectionPropertyDescriptorCollection : PropertyDescriptorCollection
		{
			public CollectionPropertyDescriptorCollection()
				: base(null)
			{
			}
			public override PropertyDescriptorCollection Sort()
			{
				return this;
			}
			public override PropertyDescriptorCollection Sort(IComparer comparer)
			{
				return this;
			}
			public override PropertyDescriptorCollection Sort(string[] names)
			{
				return this;
			}
			public override PropertyDescriptorCollection Sort(string[] names, IComparer comparer)
			{
				return this;
			}
		}

		/// <summary>
		/// Reads and writes list elements by index rather than through the created property,
		/// decoding the index from the name built in Collection.GetProperties.
		/// </summary>
		public class CollectionSimpleDescriptor : SimpleDescriptor
		{
			public override object GetValue(object component)
			{
				// Strips the first and last characters of the name: "[12]" becomes "12", which
				// parses to index 12. The component is used as the list itself.
				return ((IList)component)[int.Parse(Name.Substring(1, Name.Length - 2))];
			}

			/// <summary>
			/// This override does not call SimpleDescriptor.SetValue, so element edits add no entry
			/// to PropertyChangeHistory.
			/// </summary>
			public override void SetValue(object component, object value)
			{
				((IList)component)[int.Parse(Name.Substring(1, Name.Length - 2))] = value;
			}

			public CollectionSimpleDescriptor(PropertyDescriptor pd, SimpleAttributes at)
				: base(pd, at)
			{

			}
		}
	}
}
