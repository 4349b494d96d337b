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
        /// Identity of the last multi-selection array whose common property order was computed;
        /// compared by reference so the order is rebuilt only when the grid hands over a new array.
        /// </summary>
        private Object multiObject;
        /// <summary>
        /// Cached common property order for multiObject; null when no object in the selection
        /// yielded a value.
        /// </summary>
        private List<String> multiArray;
        
        /// <summary>Overriding can convert from.</summary>
        public override Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(String) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>Overriding get properties.</summary>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, Object value, Attribute[] attributes)
        {
            // Stays null for a single selection, in which case the result is ordered by this
            // value's own attributes further below.
            List<String> list = null;
            if (context != null && context.Instance is Object[])
            {
                // Reuses the cached order when the same array instance is asked again, which the
                // grid does for every expanded level.
                if (this.multiObject != context.Instance)
                {
                    Object[] objectArray = (Object[])context.Instance;
                    for (Int32 i = 0; i < (Int32)objectArray.Length; i++)
                    {
                        Object o = objectArray[i];
                        if (context.PropertyDescriptor != null) 
                        {
                            // When expanding a nested property, each selected object is replaced
                            // by its value of that property, so the names are gathered from the
                            // nested objects.
                            PropertyInfo info = objectArray[i].GetType().GetProperty(context.PropertyDescriptor.Name);
                            if (info != null)
                            {
                                o = info.GetValue(objectArray[i], null);
                            }
                        }
                        if (o != null)
                        {
                            List<SimpleAttributes> list1 = new List<SimpleAttributes>();
                            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(o, attributes);
                            for (Int32 j = 0; j < properties.Count; j++)
                            {
                                SimpleAttributes propertyAttributes = this.GetPropertyAttributes(properties[j]);
                                SimpleMethodAttribute attribute = (SimpleMethodAttribute)properties[j].Attributes[typeof(SimpleMethodAttribute)];
                                if (attribute != null)
                                {
                                    // The dynamic method may change the attributes, including
                                    // IsBrowsable, so it runs before the visibility test.
                                    MethodInfo methodInfo = attribute.GetDynamicMethod(o);
                                    if (methodInfo != null)
                                    {
                                        Object[] o1 = new Object[] { propertyAttributes };
                                        methodInfo.Invoke(o, o1);
                                    }
                                }
                                if (propertyAttributes.IsBrowsable)
                                {
                                    list1.Add(propertyAttributes);
                                }
                            }
                            list1.Sort();
                            List<String> strs = new List<String>(list1.Count);
                            for (Int32 j = 0; j < list1.Count; j++)
                            {
                                strs.Add(list1[j].Name);
                            }
                            // Keeps only names present in every object so far, in the order of the
                            // current object; for example {A,B,C} then {B,C,D} leaves {B,C}.
                            if (list != null)
                            {
                                List<String> strs1 = new List<String>();
                                for (Int32 j = 0; j < strs.Count; j++)
                                {
                                    if (list.Contains(strs[j]))
                                    {
                                        strs1.Add(strs[j]);
                                    }
                                }
                                list = strs1;
                            }
                            else
                            {
                                list = strs;
                            }
                        }
                    }
                    // Stored even when list is null, so a selection where every object was null is
                    // not scanned again.
                    this.multiObject = context.Instance;
                    multiArray = list;
                }
                else
                {
                    list = this.multiArray;
                }
            }
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(value, attributes);
            PropertyDescriptorCollection properties1 = new PropertyDescriptorCollection(null);
            for (Int32 k = 0; k < props.Count; k++)
            {
                SimpleAttributes propertyAttribute;
                PropertyInfo type;
                // Unmergeable properties are dropped only for a multi-selection, and not when the
                // nested property belongs to an array type.
                if (context != null && context.Instance is Object[] &&
                    (context.PropertyDescriptor == null || !context.PropertyDescriptor.ComponentType.IsArray))
                {
                    MergablePropertyAttribute attribute1 = (MergablePropertyAttribute)props[k].Attributes[typeof(MergablePropertyAttribute)];
                    if (attribute1 != null && !attribute1.AllowMerge)
                    {
                        continue;
                    }
                }
                propertyAttribute = this.GetPropertyAttributes(props[k]);
                type = value.GetType().GetProperty(props[k].Name);
                // Under a read-only parent, a child stays editable only if its own
                // ReadOnlyAttribute says false; without that attribute it becomes read-only.
                // context may be null when the converter is queried directly.
                if (type != null && context != null && context.PropertyDescriptor != null && context.PropertyDescriptor.IsReadOnly) 
                {
                    ReadOnlyAttribute[] attributeArray2 = (ReadOnlyAttribute[])type.GetCustomAttributes(typeof(ReadOnlyAttribute), false);
                    if (attributeArray2.Length > 0)
                    {
                        propertyAttribute.IsReadOnly = attributeArray2[0].IsReadOnly;
                    } 
                    else
                    {
                        propertyAttribute.IsReadOnly = true;
                    }
                }
                SimpleMethodAttribute attribute2 = (SimpleMethodAttribute)props[k].Attributes[typeof(SimpleMethodAttribute)];
                if (attribute2 != null)
                {
                    MethodInfo info5 = attribute2.GetDynamicMethod(value);
                    if (info5 != null)
                    {
                        Object[] objArray2 = new Object[] { propertyAttribute };
                        info5.Invoke(value, objArray2);
                    }
                }
                if (propertyAttribute.IsBrowsable)
                {
                    // flag and flag2 tell SimpleDescriptor whether the property declares its own
                    // converter or editor.
                    Boolean flag = false;
                    if (type != null)
                    {
                        TypeConverterAttribute[] attributeArray3 = (TypeConverterAttribute[])type.GetCustomAttributes(typeof(TypeConverterAttribute), false);
                        if (attributeArray3.Length > 0)
                        {
                            flag = true;
                        }
                    }
                    Boolean flag2 = false;
                    if (type != null)
                    {
                        EditorAttribute[] attributeArray4 = (EditorAttribute[])type.GetCustomAttributes(typeof(EditorAttribute), false);
                        if (attributeArray4.Length > 0)
                        {
                            flag2 = true;
                        }
                    }
                    properties1.Add(new SimpleDescriptor(props[k], propertyAttribute, flag, flag2));
                }
            }
            if (list != null)
            {
                // Names in list that this value lacks are skipped by Sort; properties missing from
                // list follow the listed ones.
                return properties1.Sort(list.ToArray());
            }
            // Single selection: order by the Sort order of SimpleAttributes.
            List<SimpleAttributes> list2 = new List<SimpleAttributes>();
            for (Int32 k = 0; k < properties1.Count; k++)
            {
                list2.Add(((SimpleDescriptor)properties1[k]).SimpleAttributes);
            }
            list2.Sort();
            List<String> names = new List<String>(list2.Count);
            for (Int32 k = 0; k < list2.Count; k++)
            {
                names.Add(list2[k].Name);
            }
            return properties1.Sort(names.ToArray());
        }

        /// <summary>Get the simple attributes for this property.</summary>
        protected virtual SimpleAttributes GetPropertyAttributes(PropertyDescriptor propertyDescriptor)
        {
            return SimpleAttributes.Create(propertyDescriptor);
        }

        /// <summary>
        /// Looks the key up in the assembly of the owning component, falling back to the shared
        /// text table.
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
        /// Uses the enum type's assembly only for enum properties; any other property goes straight
        /// to the shared text table.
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
                String local = CyraVex.Resources.Text.GetLocal(type.Assembly, key);
                // GetLocal returns the key unchanged when nothing is found, which is taken as a
                // miss, so the shared table is tried next.
                if (local != key)
                {
                    return local;
                }
            }
            return CyraVex.Resources.Text.Get(key);
        }
    }
}
