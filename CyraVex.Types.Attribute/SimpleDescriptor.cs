/*
 * Wraps an existing property descriptor so that its category, description, display name, browsable
 * and read-only values come from a SimpleAttributes object, while reads, writes and resets still
 * go to the wrapped descriptor. Unless the matching flag forces the base result, Converter and
 * GetEditor look up a replacement by exact property type: first in this instance's dictionaries,
 * then in static dictionaries shared by every instance. When nothing matches, Converter
 * substitutes a SimpleBaseConverter class for a known framework converter. Each SetValue first
 * appends the old value to the shared PropertyChangeHistory list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using CyraVex.Types.Attribute;

namespace CyraVex.Types.Attribute
{
	public class SimpleDescriptor : PropertyDescriptor
	{
		private PropertyDescriptor pd;
		private SimpleAttributes at;
		private bool typeConverterFlag;
		private bool typeEditorFlag;

		/// <summary>
		/// Shared by all instances and checked after the per-instance dictionary. It is keyed by
		/// exact property type, so an entry for a base type is not found for a derived property
		/// type.
		/// </summary>
		public static Dictionary<Type, TypeConverter> ConverterDictionary = new Dictionary<Type, TypeConverter>();
		public static Dictionary<Type, UITypeEditor> EditorDictionary = new Dictionary<Type, UITypeEditor>();
		/// <summary>
		/// This class only appends to the list, one entry per SetValue call.
		/// </summary>
		public static List<PropertyChange> PropertyChangeHistory = new List<PropertyChange>();

		/// <summary>
		/// Holds the property name, the component, and the value the property had just before a
		/// write.
		/// </summary>
		public class PropertyChange
		{
			private string name;
			public string Name { get { return name; } }
			private object source;
			public object Source { get { return source; } }
			private object value;
			public object Value { get { return value; } }
			public PropertyChange(string name, object source, object value)
			{
				this.name = name;
				this.source = source;
				this.value = value;
			}
		}

		public override string Category { get { return at.Category; } }

		public override Type ComponentType { get { return pd.ComponentType; } }

		public override TypeConverter Converter
		{
			get
			{
				// When the flag is set, registered and substitute converters are all skipped.
				if (typeConverterFlag)
				{
					return base.Converter;
				}
				if (cd.Count > 0)
				{
					TypeConverter tc = null;
					if (cd.TryGetValue(PropertyType, out tc))
					{
						return tc;
					}
				}
				if (ConverterDictionary.Count > 0)
				{
					TypeConverter tc = null;
					if (ConverterDictionary.TryGetValue(PropertyType, out tc))
					{
						return tc;
					}
				}
				// The check compares exact types, so a subclass of one of these framework
				// converters keeps its own converter. A new substitute instance is created on each
				// call.
				Type t = base.Converter.GetType();
				if (t == typeof(System.ComponentModel.Int32Converter))
				{
					return new SimpleBaseConverter.Int();
				}
				else if (t == typeof(System.Drawing.PointConverter))
				{
					return new SimpleBaseConverter.Point();
				}
				else if (t == typeof(System.Drawing.SizeConverter))
				{
					return new SimpleBaseConverter.Size();
				}
				else if (t == typeof(System.Drawing.RectangleConverter))
				{
					return new SimpleBaseConverter.Rectangle();
				}
				else if (t == typeof(System.Windows.Forms.PaddingConverter))
				{
					return new SimpleBaseConverter.Padding();
				}
				else if (t == typeof(System.ComponentModel.BooleanConverter))
				{
					return new SimpleBaseConverter.Boolean();
				}
				else if (t == typeof(System.ComponentModel.ArrayConverter))
				{
					return new SimpleBaseConverter.Array();
				}
				else if (t == typeof(System.ComponentModel.CollectionConverter))
				{
					return new SimpleBaseConverter.Collection();
				}
				return base.Converter;
			}
		}

		public override string Description { get { return at.Description; } }

		public override string DisplayName { get { return at.DisplayName; } }

		public override bool IsBrowsable { get { return at.IsBrowsable; } }

		public override bool IsReadOnly { get { return at.IsReadOnly; } }

		public override string Name { get { return pd.Name; } }

		public override Type PropertyType { get { return pd.PropertyType; } }

		public SimpleAttributes SimpleAttributes { get { return at; } }

		public SimpleDescriptor(PropertyDescriptor pd)
			: this(pd, SimpleAttributes.Create(pd), false)
		{
		}
		public SimpleDescriptor(PropertyDescriptor pd, SimpleAttributes at)
			: this(pd, at, false)
		{
		}
		public SimpleDescriptor(PropertyDescriptor pd, SimpleAttributes at, bool typeConverterFlag)
			: this(pd, at, typeConverterFlag, false)
		{
		}

		/// <summary>
		/// Per-instance converters and editors, filled by SetConverter and SetEditor and consulted
		/// before the shared dictionaries.
		/// </summary>
		private Dictionary<Type, TypeConverter> cd = new Dictionary<Type, TypeConverter>();
		private Dictionary<Type, UITypeEditor> ed = new Dictionary<Type, UITypeEditor>();
		/// <summary>
		/// base(pd) gives the base class the wrapped descriptor's name and attributes, which the
		/// base.Converter and base.GetEditor fallbacks use.
		/// </summary>
		public SimpleDescriptor(PropertyDescriptor pd, SimpleAttributes at, bool typeConverterFlag, bool typeEditorFlag)
			: base(pd)
		{
			this.pd = pd;
			this.at = at;
			this.typeConverterFlag = typeConverterFlag;
			this.typeEditorFlag = typeEditorFlag;
		}

		/// <summary>
		/// Null arguments are ignored. Registering the same type twice throws, because
		/// Dictionary.Add rejects duplicate keys.
		/// </summary>
		public void SetConverter(Type propertyType, TypeConverter typeConverter)
		{
			if (propertyType != null && typeConverter != null)
			{
				cd.Add(propertyType, typeConverter);
			}
		}

		public void SetEditor(Type propertyType, UITypeEditor typeEditor)
		{
			if (propertyType != null && typeEditor != null)
			{
				ed.Add(propertyType, typeEditor);
			}
		}

		public override object GetEditor(Type editorBaseType)
		{
			// Uses the same lookup order as Converter: flag, instance dictionary, shared
			// dictionary, then base. editorBaseType is ignored for dictionary hits.
			if (typeEditorFlag)
			{
				return base.GetEditor(editorBaseType);
			}
			if (ed.Count > 0)
			{
				UITypeEditor te = null;
				if (ed.TryGetValue(PropertyType, out te))
				{
					return te;
				}
			}
			if (EditorDictionary.Count > 0)
			{
				UITypeEditor te = null;
				if (EditorDictionary.TryGetValue(PropertyType, out te))
				{
					return te;
				}
			}
			return base.GetEditor(editorBaseType);
		}

		public override bool CanResetValue(object component)
		{
			return pd.CanResetValue(component);
		}

		public override object GetValue(object component)
		{
			return pd.GetValue(component);
		}

		public override void ResetValue(object component)
		{
			pd.ResetValue(component);
		}

		public override void SetValue(object component, object value)
		{
			// GetValue runs before the write, so the history entry stores the previous value.
			PropertyChangeHistory.Add(new PropertyChange(Name, component, GetValue(component)));
			pd.SetValue(component, value);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return pd.ShouldSerializeValue(component);
		}

	}
}
