/*
 * Hides properties unless they opt in. When the base SimpleAttributes agrees with the descriptor
 * on browsability, the property is shown only if a SimpleBrowseAttribute with Browse true is
 * present.
 */
namespace CyraVex.Types.Attribute.Strict
{
    #region Header

    using System;
    using System.ComponentModel;

    #endregion Header

    public class SimpleBrowseTypeConverter : SimpleTypeConverter
    {
        protected override SimpleAttributes GetPropertyAttributes(PropertyDescriptor propertyDescriptor)
        {
            SimpleAttributes attributes = base.GetPropertyAttributes(propertyDescriptor);
            // If the base result differs from the descriptor, it is kept as it is.
            if (propertyDescriptor.IsBrowsable == attributes.IsBrowsable)
            {
                attributes.IsBrowsable = false;
                for (Int32 i = 0; i < propertyDescriptor.Attributes.Count; ++i)
                {
                    System.Attribute item = propertyDescriptor.Attributes[i];
                    // Exact type match, so subclasses of SimpleBrowseAttribute don't count.
                    if ((item.GetType().Equals(typeof(SimpleBrowseAttribute)))
                        && ((SimpleBrowseAttribute)item).Browse)
                    {
                        attributes.IsBrowsable = true;
                        break;
                    }
                }
            }
            return attributes;
        }
    }
}
