/*
 * Wraps VariableDescriptor for the property grid. Each exposed property passes straight through to
 * the base and adds localized name, description and category keys. Each also carries a
 * SimpleMethod attribute naming an empty virtual controller that takes SimpleAttributes, and
 * subclasses can override those controllers and the virtual properties. Granularity is the one
 * property stored here rather than in the base. DateDescriptionConverter and DateDescriptionEditor
 * read it together with DateDescription.
 */
#pragma warning disable 1591
using System;
using System.Xml;
using CyraVex.Types.Data;
using CyraVex.Types.Time;
using CyraVex.Types.Attribute;
using System.Collections.Generic;

namespace CyraVex.Types.Design.Variable
{
	public class VariableDescriptorDesigner : VariableDescriptor
	{
		/// <summary>
		/// The value is held only in this class and starts at Year. The constructor passes the
		/// reader to the base alone, so a designer built from XML has Year until it is set.
		/// </summary>
		[CLSCompliant(false)]
		protected Granularity granularity = Granularity.Year;

		public VariableDescriptorDesigner(XmlReader reader)
			: base(reader)
		{
		}

		/// <summary>
		/// Each SimpleMethod attribute names its controller by the method's exact name as a string,
		/// and the two are kept identical.
		/// </summary>
		protected virtual void DataSetNameController(SimpleAttributes sa)
		{
		}

		[SimpleLocalize("VariableDescriptor.DataSet.Name", "VariableDescriptor.DataSet.Description", "Category.Common")]
		[SimpleMethod("DataSetNameController")]
		public virtual string DataSetName
		{
			get { return base.DataSetName; }
			set { base.DataSetName = value; }
		}

		protected virtual void DateRangeDescriptorController(SimpleAttributes sa)
		{
		}

		/// <summary>
		/// The converter and editor attributes tie this property to DateDescriptionConverter and
		/// DateDescriptionEditor, which read this designer's Granularity alongside the range.
		/// </summary>
		[SimpleLocalize("VariableDescriptor.DateDescription.Name", "VariableDescriptor.DateDescription.Description", "Category.Common")]
		[SimpleMethod("DateRangeDescriptorController")]
		[System.ComponentModel.TypeConverter(typeof(Data.DateDescriptionConverter))]
		[System.ComponentModel.Editor(typeof(Data.DateDescriptionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public virtual DateRangeDescriptor DateDescription
		{
			get { return base.DateDescription; }
			set { base.DateDescription = value; }
		}

		protected virtual void VariableGroupController(SimpleAttributes sa)
		{

		}

		[SimpleLocalize("VariableDescriptor.GroupId.Name", "VariableDescriptor.GroupId.Description", "Category.Common")]
		[SimpleMethod("VariableGroupController")]
		public virtual string VariableGroup
		{
			get { return base.VariableGroup; }
			set { base.VariableGroup = value; }
		}

		protected virtual void ExpressionController(SimpleAttributes sa)
		{
		}

		[SimpleLocalize("VariableDescriptor.Expression.Name", "VariableDescriptor.Expression.Description", "Category.Common")]
		[SimpleMethod("ExpressionController")]
		public virtual string Expression
		{
			get { return base.Expression; }
			set { base.Expression = value; }
		}

		protected virtual void ConditionController(SimpleAttributes sa)
		{
		}

		[SimpleLocalize("VariableDescriptor.Condition.Name", "VariableDescriptor.Condition.Description", "Category.Common")]
		[SimpleMethod("ConditionController")]
		public virtual string Condition
		{
			get { return base.Condition; }
			set { base.Condition = value; }
		}

		protected virtual void AggregationController(SimpleAttributes sa)
		{
		}

		[SimpleLocalize("VariableDescriptor.Aggregation.Name", "VariableDescriptor.Aggregation.Description", "Category.Common")]
		[SimpleMethod("AggregationController")]
		public virtual VariableAggregation Aggregation
		{
			get { return base.Aggregation; }
			set { base.Aggregation = value; }
		}

		protected virtual void ObjectContextController(SimpleAttributes sa)
		{
		}

		/// <summary>
		/// This property is shown under the name ObjectContext but reads and writes the base's
		/// DirectObjects.
		/// </summary>
		[SimpleLocalize("VariableDescriptor.ObjectContext.Name", "VariableDescriptor.ObjectContext.Description", "Category.Common")]
		[SimpleMethod("ObjectContextController")]
		public virtual List<string> ObjectContext
		{
			get { return base.DirectObjects; }
			set { base.DirectObjects = value; }
		}

		protected virtual void ParentChildsController(SimpleAttributes sa)
		{
		}

		[SimpleLocalize("VariableDescriptor.ParentChilds.Name", "VariableDescriptor.ParentChilds.Description", "Category.Common")]
		[SimpleMethod("ParentChildsController")]
		public virtual ParentChildList ParentChilds
		{
			get { return base.ParentChilds; }
			set { base.ParentChilds = value; }
		}

		protected virtual void GranularityController(SimpleAttributes sa)
		{
		}

		/// <summary>
		/// Granularity.None makes DateDescriptionEditor refuse a multi-select edit. The converter
		/// uses this value to decide whether the start or stop of the range counts as set.
		/// </summary>
		[SimpleLocalize("VariableDescriptor.Granularity.Name", "VariableDescriptor.Granularity.Description", "Category.Common")]
		[SimpleMethod("GranularityController")]
		public virtual Granularity Granularity
		{
			get { return granularity; }
			set { granularity = value; }
		}

		protected virtual void IsValidController(SimpleAttributes sa)
		{
		}

		/// <summary>
		/// The property is read-only because only a getter is given, and it returns the base's
		/// result unchanged.
		/// </summary>
		[SimpleMethod("IsValidController")]
		public override bool IsValid
		{
			get { return base.IsValid; }
		}
	}
}
#pragma warning restore 1591
