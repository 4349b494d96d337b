/*
 * Lets a property grid edit a column's array of progress segments through its length. The array
 * shows as its element count, and typing a new count resizes it.
 */
using System;
using System.ComponentModel;
using System.Data;
using CyraVex.Types.Attribute;

namespace CyraVex.Document.Template.Dashboard.Item.Table.Design {
  public class TableColumnProgressSegmentArrayConverter : SimpleBaseConverter.Array {        
    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
      return destinationType == typeof(string);
    }
    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {
      if (value != null) {
        return ((TableProgressSegment[]) value).Length.ToString();
      }
      else {
        // A null array shows as "0".
        return 0.ToString();
      }
    }

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
      return sourceType == typeof(string);
    }
    public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {
      if (value != null) {
        int length = -1;
        // Text that is not a number, and negative counts, fall through to the last return and keep
        // the current array.
        if (int.TryParse(value.ToString(), out length) &&
            length >= 0) {
          TableProgressSegment[] resize = new TableProgressSegment[length];
          TableProgressSegment[] old = (TableProgressSegment[]) context.PropertyDescriptor.GetValue(context.Instance);
          if (old != null) {
            // Existing segments keep their positions: growing from 3 to 5 keeps all three, and
            // shrinking to 2 drops the last one.
            System.Array.Copy(old, resize, Math.Min(old.Length, resize.Length));
          }

          for (int i = 0; i < resize.Length; i++) {
            if (resize[i] == null) {
              // New slots get fresh segments from the item factory of the owning column, so the
              // array holds no null entries. This cast assumes the edited instance is a
              // TableColumn.
              resize[i] = (TableProgressSegment) ((TableColumn) context.Instance).Item.Factory.GetSubItem("TableProgressSegment", 
                                                                                                          ((TableColumn) context.Instance).Item);
            }
          }

          return resize;
        }
      }

      return context.PropertyDescriptor.GetValue(context.Instance);
    }
  }
}
