/*
 * Builds the display metadata for one property from a PropertyDescriptor so that property entries
 * can be shown and sorted. Create first copies the descriptor's category, display name and
 * description. It then walks the descriptor's attributes and lets DisplayNameAttribute,
 * SimpleLocalizeAttribute and SimpleOrderAttribute replace those values, with a later matching
 * attribute overwriting an earlier one. Instances sort by Order and then by display name through
 * IComparable.
 */
using System;
using System.ComponentModel;

namespace CyraVex.Types.Attribute {
    /// <summary>
    /// プロパティ関連のデータを収めるクラス
    /// </summary>
    public class SimpleAttributes : IComparable {
        private string category;
        private string description;
        private string displayName;
        private bool isBrowsable;
        private bool isReadOnly;
        private string name;
        /// <summary>
        /// Stays 0 unless a SimpleOrderAttribute is found, so all unordered properties share order
        /// 0 and sort among themselves by display name.
        /// </summary>
        private int order;

        /// <summary>
        /// カテゴリ名
        /// </summary>
        public string Category {
            get { return category; }
            set { category = value; }
        }

        /// <summary>
        /// プロパティの説明
        /// </summary>
        public string Description {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// プロパティ名
        /// </summary>
        public string DisplayName {
            get { return displayName; }
            set { displayName = value; }
        }

        /// <summary>
        /// 表示されるか?
        /// </summary>
        public bool IsBrowsable {
            get { return isBrowsable; }
            set { isBrowsable = value; }
        }

        /// <summary>
        /// 編集可能か?
        /// </summary>
        public bool IsReadOnly {
            get { return isReadOnly; }
            set { isReadOnly = value; }
        }

        /// <summary>
        /// 実際につけた名前
        /// </summary>
        public string Name {
            // There is no setter, so the constructor sets this once. It keeps the descriptor's
            // Name even when DisplayName is replaced.
            get { return name; }
        }

        /// <summary>
        /// プロパティの並び順
        /// </summary>
        public int Order {
            get { return order; }
            set { order = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="name">プロパティ名</param>
        public SimpleAttributes(string name) {
            this.name = name;
        }

        /// <summary>
        /// IComparableの実装
        /// </summary>
        /// <param name="obj">比較オブジェクト</param>
        /// <returns>比較結果</returns>
        int IComparable.CompareTo(object obj) {
            // The argument must be a SimpleAttributes. The cast throws for any other type, and a
            // null argument fails when its order is read.
            SimpleAttributes attributes = (SimpleAttributes)obj;
            // Order decides first: orders 1 and 3 give -1, and 3 and 1 give 1. Only equal orders
            // fall through to String.Compare on the display names, which places a null name before
            // any string.
            if (order != attributes.order) {
                if (order < attributes.order) {
                    return -1;
                } else {
                    return 1;
                }
            } else {
                return String.Compare(displayName, attributes.displayName);
            }
        }

        /// <summary>
        /// SimpleAttributesインスタンス生成
        /// </summary>
        /// <param name="propertyDescriptor">PropertyDescriptor</param>
        /// <returns>Simpleattributesインスタンス</returns>
        public static SimpleAttributes Create(
            PropertyDescriptor propertyDescriptor) {
            SimpleAttributes simpleAttribute = new SimpleAttributes(
                propertyDescriptor.Name);
            simpleAttribute.Category = propertyDescriptor.Category;
            simpleAttribute.DisplayName = propertyDescriptor.DisplayName;
            simpleAttribute.Description = propertyDescriptor.Description;
            // Attributes are handled in collection order, and each match overwrites whatever
            // earlier steps set.
            for (int index = 0; index < propertyDescriptor.Attributes.Count; index++) {
                // GetType().Equals is an exact type match, so subclasses of these attribute types
                // are not recognized.
                Type type = propertyDescriptor.Attributes[index].GetType();
                if (type.Equals(typeof(DisplayNameAttribute))) {
                    // DisplayName属性が使用されていた場合
                    DisplayNameAttribute attribute =
                        (DisplayNameAttribute)propertyDescriptor.Attributes[index];
                    // If the attribute's DisplayName is null, the descriptor's display name is
                    // used instead.
                    simpleAttribute.DisplayName = attribute.DisplayName ?? propertyDescriptor.DisplayName;
                } else if (type.Equals(typeof(SimpleLocalizeAttribute))) {
                    // For each of the three keys, a non-null key passes the descriptor and key to
                    // SimpleTypeConverter.GetAssemblyString and stores the result. A null key
                    // resets the value to the descriptor's own, which discards any earlier
                    // override. For example, a DisplayNameAttribute seen before this attribute
                    // loses its name when DisplayNameKey is null.
                    SimpleLocalizeAttribute attribute =
                        (SimpleLocalizeAttribute)propertyDescriptor.Attributes[index];
                    // 関連するリソースから読み込み
                    simpleAttribute.Category =
                        attribute.CategoryKey == null ? simpleAttribute.Category =
                        propertyDescriptor.Category :
                        SimpleTypeConverter.GetAssemblyString(propertyDescriptor,
                        attribute.CategoryKey);
                    simpleAttribute.DisplayName = attribute.DisplayNameKey == null ?
                        simpleAttribute.DisplayName = propertyDescriptor.DisplayName
                        : SimpleTypeConverter.GetAssemblyString(
                        propertyDescriptor, attribute.DisplayNameKey);
                    simpleAttribute.Description = attribute.DescriptionKey == null ?
                        simpleAttribute.Description = propertyDescriptor.Description
                        : SimpleTypeConverter.GetAssemblyString(
                        propertyDescriptor, attribute.DescriptionKey);
                } else if (type.Equals(typeof(SimpleOrderAttribute))) {
                    // Order属性
                    SimpleOrderAttribute attribute =
                        (SimpleOrderAttribute)propertyDescriptor.Attributes[index];
                    // 設定を反映
                    simpleAttribute.Order = attribute.Order;
                }
            }
            // The read-only and browsable flags come straight from the descriptor, and no
            // attribute in the loop changes them.
            simpleAttribute.IsReadOnly = propertyDescriptor.IsReadOnly;
            simpleAttribute.IsBrowsable = propertyDescriptor.IsBrowsable;
            return simpleAttribute;
        }
    }
}
