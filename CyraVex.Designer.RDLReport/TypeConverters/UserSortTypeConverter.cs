/*
 * Makes a UserSort value expandable in a property grid and replaces three of its properties with
 * descriptors whose drop-down choices come from the report document being edited. GetProperties
 * walks from the selected element to its layout context, document and report. For a text box, it
 * also reads the data set name of the owner element. Sort expression choices are that data set's
 * fields, headed by an expression entry, while the scope and target choices come from the document
 * for that text box. The collapsed value shows as empty text.
 */
namespace CyraVex.Designer.RDLReport.TypeConverters
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using CyraVex.Designer.RDLReport.Element;
    using CyraVex.Document.Template.RDLReport;
    using CyraVex.Resources;
    public class UserSortTypeConverter : TypeConverter
    {
        /// <summary>
        /// 呼び出し元のオブジェクトでは、指定したコンテキストのプロパティ値を返す
        /// GetProperties プロパティ メソッドを呼び出すことができます
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // UserSort のプロパティを取得
            PropertyDescriptorCollection propertyOfBase = TypeDescriptor.GetProperties(typeof(UserSort));

            PropertyDescriptorCollection collection = new PropertyDescriptorCollection(null);

            // Each step uses null-conditional access. If the instance is not a BaseElement inside
            // a ReportTemplateElementContext, document stays null, and every choice list below
            // falls back to empty.
            var element = context.Instance as BaseElement;
            var editElement = element?.Context as ReportTemplateElementContext;
            var document = editElement?.Layout?.Document;
            var rdlReport = document?.Report;

            // Only a TextBoxElement yields a data set name; for any other element, textBoxWork and
            // dataSetName stay null.
            var textBoxWork = element as TextBoxElement;
            var dataSetName = textBoxWork?.OwnerElement?.DataSetName;
            // The converted display name is used both to look up fields and to build each
            // replacement descriptor; without a document it is an empty string.
            var datasetDisplayName = document != null ? document.ConvertDataSetName2Text(dataSetName) : "";

            for (int i = 0; i < propertyOfBase.Count; i++)
            {
                var item = propertyOfBase[i];
                ListValuesConverter c5 = null;
                string name = item.DisplayName;
                string des = item.Description;

                switch (item.Name)
                {
                    // Each handled case swaps in a localized name and description and wraps the
                    // original descriptor, so the grid lists the choices while the value still
                    // belongs to UserSort.
                    case "SortExpression":
                        // フィールド一覧を取得する
                        var field = document == null ? new List<string>() : document.GetFieldSymbolsList(datasetDisplayName, "");
                        // Inserting at index 0 puts the localized expression entry ahead of every
                        // field symbol in the list.
                        field.Insert(0, Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.<Expression...>"));

                        name = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Property.Data.UserSort.SortExpression");
                        des = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Property.Data.UserSort.SortExpression.Description");
                        c5 = new ListValuesConverter(field);
                        collection.Add(new VirtualPropertyDescriptor(item, c5, name, des, rdlReport, datasetDisplayName));
                        break;
                    case "SortExpressionScope":
                        // textBoxWork is passed as it stands, so for an element that is not a text
                        // box the document receives null.
                        var scope = document == null ? new List<string>() : document.GetSortExpressionScope(textBoxWork);

                        name = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Property.Data.UserSort.SortExpressionScope");
                        des = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Property.Data.UserSort.SortExpressionScope.Description");
                        c5 = new ListValuesConverter(scope);
                        collection.Add(new VirtualPropertyDescriptor(item, c5, name, des, rdlReport, datasetDisplayName));
                        break;
                    case "SortTarget":
                        var target = document == null ? new List<string>() : document.GetSortTarget(textBoxWork);

                        name = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Property.Data.UserSort.SortTarget");
                        des = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Property.Data.UserSort.SortTarget.Description");
                        c5 = new ListValuesConverter(target);
                        collection.Add(new VirtualPropertyDescriptor(item, c5, name, des, rdlReport, datasetDisplayName));
                        break;
                    // Every other UserSort property keeps its own descriptor, name and
                    // description.
                    default:
                        collection.Add(item);
                        break;
                }
            }

            return collection;
        }

        /// <summary>
        /// An empty string leaves the collapsed UserSort row blank, while its children stay
        /// editable; other destination types go to the base converter.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return "";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
