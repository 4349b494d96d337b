/*
 * Builds the property list a property grid shows when it expands an object. For each property it
 * creates SimpleAttributes, passes them to the method chosen by any SimpleMethodAttribute, and
 * keeps only browsable properties, wrapped in SimpleDescriptor and sorted. When several objects
 * are selected, it works out once per selection array which names are browsable on every object,
 * caches that list in two fields and uses it as the display order. Static helpers resolve resource
 * keys against the assembly of a component or enum type and fall back to the global text table;
 * the localize converters call them.
 */
namespace CyraVex.Types.Attribute
{
    #region Header

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Reflection;

    #endregion Header

    /// <summary>Supports standard Visual Studio attributes for expandable controls.</summary>
    public class SimpleTypeConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// Last multi-selection array processed, compared by reference, so repeated calls for the
        /// same selection reuse multiArray instead of reflecting over every object again.
        /// </summary>
        private Object multiObject;
        /// <summary>
        /// Sorted names browsable on every object of multiObject; null when no selected object
        /// yielded a value.
        /// </summary>
        private List<String> multiArray;
        
        /// <summary>Overriding can convert from.</summary>
        public override Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Accepts strings as well as whatever ExpandableObjectConverter accepts.
            return sourceType == typeof(String) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>Overriding get properties.</summary>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, Object value, Attribute[] attributes)
        {
            // Stays null for a single object; for a selection it becomes the running intersection
            // of browsable names, which later sets the sort order.
            List<String> list = null;
            if (context != null && context.Instance is Object[])
            {
                if (this.multiObject != context.Instance)
                {
                    // When a nested property is expanded, each selected object is replaced by its
                    // value of that property, found by name through reflection; if there is no
                    // such public property, the object itself is used.
                    Object[] objectArray = (Object[])context.Instance;
                    for (Int32 i = 0; i < objectArray.Length; i++)
                    {
                        Object o = objectArray[i];
                        if (context.PropertyDescriptor != null) 
                        {
                            PropertyInfo info = objectArray[i].GetType().GetProperty(context.PropertyDescriptor.Name);
                            if (info != null)
                            {
                                o = info.GetValue(objectArray[i], null);
                            }
                        }
                        // Null values are skipped and don't shrink the intersection.
                        if (o != null)
                        {
                            List<SimpleAttributes> browsableAttributes = new List<SimpleAttributes>();
                            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(o, attributes);
                            for (Int32 j = 0; j < properties.Count; j++)
                            {
                                SimpleAttributes propertyAttributes = this.GetPropertyAttributes(properties[j]);
                                SimpleMethodAttribute attribute = (SimpleMethodAttribute)properties[j].Attributes[typeof(SimpleMethodAttribute)];
                                if (attribute != null)
                                {
                                    // The method returned for this object receives the
                                    // SimpleAttributes as its only argument before IsBrowsable is
                                    // read, so it runs per object and per property.
                                    MethodInfo methodInfo = attribute.GetDynamicMethod(o);
                                    if (methodInfo != null)
                                    {
                                        Object[] dynamicArguments = new Object[] { propertyAttributes };
                                        methodInfo.Invoke(o, dynamicArguments);
                                    }
                                }
                                if (propertyAttributes.IsBrowsable)
                                {
                                    browsableAttributes.Add(propertyAttributes);
                                }
                            }
                            // Ordering uses the default comparison of SimpleAttributes.
                            browsableAttributes.Sort();
                            List<String> objectNames = new List<String>(browsableAttributes.Count);
                            for (Int32 j = 0; j < browsableAttributes.Count; j++)
                            {
                                objectNames.Add(browsableAttributes[j].Name);
                            }
                            if (list != null)
                            {
                                // Keeps names, in the current object's sorted order, that also
                                // appeared for earlier objects; for example [X, Y, Z] followed by
                                // [Y, Z, W] leaves [Y, Z].
                                List<String> commonNames = new List<String>();
                                for (Int32 j = 0; j < objectNames.Count; j++)
                                {
                                    if (list.Contains(objectNames[j]))
                                    {
                                        commonNames.Add(objectNames[j]);
                                    }
                                }
                                list = commonNames;
                            }
                            else
                            {
                                list = objectNames;
                            }
                        }
                    }
                    // The cache is stored only after the whole array has been processed.
                    this.multiObject = context.Instance;
                    multiArray = list;
                }
                else
                {
                    list = this.multiArray;
                }
            }
            // Descriptors are built for value itself, the object being expanded, whichever branch
            // ran above.
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(value, attributes);
            PropertyDescriptorCollection browsableProperties = new PropertyDescriptorCollection(null);
            for (Int32 k = 0; k < props.Count; k++)
            {
                SimpleAttributes propertyAttribute;
                PropertyInfo propertyInfo;
                if (context != null && context.Instance is Object[] &&
                    (context.PropertyDescriptor == null || !context.PropertyDescriptor.ComponentType.IsArray))
                {
                    // In a multi-selection, unless the expanded property belongs to an array type,
                    // properties marked MergableProperty(false) are dropped before any other
                    // processing.
                    MergablePropertyAttribute mergableAttribute = (MergablePropertyAttribute)props[k].Attributes[typeof(MergablePropertyAttribute)];
                    if (mergableAttribute != null && !mergableAttribute.AllowMerge)
                    {
                        continue;
                    }
                }
                propertyAttribute = this.GetPropertyAttributes(props[k]);
                // Null when the runtime type has no public property of that name, which skips the
                // read-only and converter/editor checks below.
                propertyInfo = value.GetType().GetProperty(props[k].Name);
                // Under a read-only parent, a child stays editable only if its own
                // ReadOnlyAttribute says false; without that attribute it becomes read-only.
                // context may be null when the converter is queried directly.
                if (propertyInfo != null && context != null && context.PropertyDescriptor != null && context.PropertyDescriptor.IsReadOnly) 
                {
                    // Only attributes declared directly on the property count, because inherit is
                    // false.
                    ReadOnlyAttribute[] readOnlyAttributes = (ReadOnlyAttribute[])propertyInfo.GetCustomAttributes(typeof(ReadOnlyAttribute), false);
                    if (readOnlyAttributes.Length > 0)
                    {
                        propertyAttribute.IsReadOnly = readOnlyAttributes[0].IsReadOnly;
                    } 
                    else
                    {
                        propertyAttribute.IsReadOnly = true;
                    }
                }
                // Same hook as in the multi-selection pass, now invoked on value after the
                // read-only rule, so the method sees the adjusted IsReadOnly.
                SimpleMethodAttribute methodAttribute = (SimpleMethodAttribute)props[k].Attributes[typeof(SimpleMethodAttribute)];
                if (methodAttribute != null)
                {
                    MethodInfo dynamicMethod = methodAttribute.GetDynamicMethod(value);
                    if (dynamicMethod != null)
                    {
                        Object[] dynamicArguments = new Object[] { propertyAttribute };
                        dynamicMethod.Invoke(value, dynamicArguments);
                    }
                }
                if (propertyAttribute.IsBrowsable)
                {
                    // hasConverter and hasEditor tell SimpleDescriptor whether the property declares its own
                    // converter or editor.
                    Boolean hasConverter = false;
                    if (propertyInfo != null)
                    {
                        TypeConverterAttribute[] converterAttributes = (TypeConverterAttribute[])propertyInfo.GetCustomAttributes(typeof(TypeConverterAttribute), false);
                        if (converterAttributes.Length > 0)
                        {
                            hasConverter = true;
                        }
                    }
                    Boolean hasEditor = false;
                    if (propertyInfo != null)
                    {
                        EditorAttribute[] editorAttributes = (EditorAttribute[])propertyInfo.GetCustomAttributes(typeof(EditorAttribute), false);
                        if (editorAttributes.Length > 0)
                        {
                            hasEditor = true;
                        }
                    }
                    browsableProperties.Add(new SimpleDescriptor(props[k], propertyAttribute, hasConverter, hasEditor));
                }
            }
            if (list != null)
            {
                // For a selection, the common names set the order;
                // PropertyDescriptorCollection.Sort puts names from the array first, in that
                // order, and sorts the rest alphabetically.
                return browsableProperties.Sort(list.ToArray());
            }
            // Single object: the order follows the sorted SimpleAttributes of the descriptors just
            // built, read back from each SimpleDescriptor.
            List<SimpleAttributes> orderedAttributes = new List<SimpleAttributes>();
            for (Int32 k = 0; k < browsableProperties.Count; k++)
            {
                orderedAttributes.Add(((SimpleDescriptor)browsableProperties[k]).SimpleAttributes);
            }
            orderedAttributes.Sort();
            List<String> names = new List<String>(orderedAttributes.Count);
            for (Int32 k = 0; k < orderedAttributes.Count; k++)
            {
                names.Add(orderedAttributes[k].Name);
            }
            return browsableProperties.Sort(names.ToArray());
        }

        /// <summary>Get the simple attributes for this property.</summary>
        protected virtual SimpleAttributes GetPropertyAttributes(PropertyDescriptor propertyDescriptor)
        {
            // Default factory; SimpleBrowseTypeConverter overrides it to change IsBrowsable.
            return SimpleAttributes.Create(propertyDescriptor);
        }

        /// <summary>
        /// Resolves key against the assembly that declares the property's component type, falling
        /// back to the global table when there is no descriptor or no component type.
        /// </summary>
        internal static String GetAssemblyString(PropertyDescriptor propertyDescriptor, String key)
        {
            if (propertyDescriptor != null && propertyDescriptor.ComponentType != null)
            {
                return GetAssemblyEnumString(propertyDescriptor.ComponentType, key);
            }
            return CyraVex.Resources.Text.Get(key);
        }

        /// <summary>
        /// Like GetAssemblyString, but uses the property's own type, and only when that type is an
        /// enum.
        /// </summary>
        internal static String GetAssemblyEnumString(PropertyDescriptor propertyDescriptor, String key)
        {
            if (propertyDescriptor != null && propertyDescriptor.PropertyType != null && propertyDescriptor.PropertyType.IsEnum)
            {
                return GetAssemblyEnumString(propertyDescriptor.PropertyType, key);
            }
            return CyraVex.Resources.Text.Get(key);
        }

        internal static String GetAssemblyEnumString(Type type, String key)
        {
            if (type != null)
            {
                // A result equal to key is treated as not found in that assembly, so the global
                // table is tried next.
                String local = CyraVex.Resources.Text.GetLocal(type.Assembly, key);
                if (local != key)
                {
                    return local;
                }
            }
            return CyraVex.Resources.Text.Get(key);
        }
    }
}
