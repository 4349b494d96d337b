/*
 * Converts a responsive item's height between the int stored on the item and the text shown when
 * editing it. ConvertTo reads the height from context.Instance rather than from value: either a
 * single IResponsiveItem or an array of items when several are selected. -1 is shown as the
 * auto-height text, and a missing or mixed height comes out as empty text. ConvertFrom turns empty
 * text, the auto text (any case) or unparsable text into -1, and turns a number into its int.
 */
using System;
using System.Globalization;

using CyraVex.Document.Template.Dashboard.Item.Responsive;

namespace CyraVex.Document.Template.Dashboard.Responsive.Design
{
    public class ResponsiveHeightConverter : System.ComponentModel.TypeConverter
    {
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string);
		}

		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (value != null)
			{
				// -2 marks "no single value" and ends up as an empty string.
				int result = -2;
				
				// 1. IResponsiveItem 타입
				Item.Responsive.IResponsiveItem ri = context.Instance as Item.Responsive.IResponsiveItem;
				if (ri != null)
				{
					result = ri.Properties.Height;
				}
				
				// 2. 다중선택이고, Height값이 다 같을 때만 값 출력				
				else
				{
					object[] instances = context.Instance as object[];
					if (instances != null)
					{
						int itemHeight = -2;
						for (int i = 0; i < instances.Length; i++)
						{
							Item.Responsive.IResponsiveItem rii = (Item.Responsive.IResponsiveItem)instances[i];
							if (rii != null)
							{
								// The first non-null item sets the reference height, and the first
								// mismatch resets to -2 and stops; for example, heights 100, 100,
								// 150 give -2 and empty text.
								if (itemHeight == -2)
								{
									itemHeight = rii.Height;
								}
								else if (itemHeight != rii.Height)
								{
									itemHeight = -2;
									break;
								}
								
							}
						}
						
						if (itemHeight != -2)
						{
							result = itemHeight;
						}
					}
					
				}
				
				if (result == -2)
					return string.Empty;
				
				// -1 means auto height, so it is shown as AutoHeightText rather than "-1".
				if (result != -1)
					return result.ToString();
				else
					return ResponsiveItemProperties.AutoHeightText;
			}
			
			// A null value falls through to the base converter.
			return base.ConvertTo(context, culture, value, destinationType);
		}

		
		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
		{
			return sourceType == typeof(string);
		}

		public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			string text = value as string;
			if (text != null)
			{
				bool isResponsiveBag = false;
				
				// 1. IResponsiveItem 타입
				if (context.Instance is Item.Responsive.IResponsiveItem)
				{
					isResponsiveBag = true;
				}
				
				// 2. 다중선택일때
				else if (context.Instance is object[])
				{
					isResponsiveBag = true;
				}
				
				// Text for anything other than a responsive item or a multi-selection goes to the
				// base converter.
				if (isResponsiveBag)
				{
					// 빈칸 또는 Auto는  -1 
					if (string.IsNullOrEmpty(text) || string.Compare(ResponsiveItemProperties.AutoHeightText, text, true) == 0)
					{
						return -1;
					}
				
					int result;
					if (int.TryParse(text, out result))
					{
						return result;
					}
					
					// Unparsable text such as "abc" becomes -1 (auto height) instead of raising an
					// error.
					return -1;
				}
			}
			
			return base.ConvertFrom(context, culture, value);
		}    	
    }
}
