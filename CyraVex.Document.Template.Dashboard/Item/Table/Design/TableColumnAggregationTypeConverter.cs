/*
 * Builds the list of AggregationType values offered in the grid for one or more selected table
 * columns, narrowed by the data type of the source data each column is bound to. For each column
 * it finds the column's index in its item's Columns array, takes the data column at the same index
 * in Value.Columns, and classifies it through DataSpaceOperation. The classes are merged into one:
 * Date outranks everything, String (recorded as Unknown) outranks Number, and Number is the
 * starting value. Conversion and display come from SimpleEnumLocalizeConverter.
 */
using System;
using System.Collections.Generic;
using CyraVex.Document.Template.Dashboard.Enums.Data;
using CyraVex.Document.Template.Dashboard.Util;
using CyraVex.Document.Template.Dashboard.Item.Table;
using CyraVex.DataEngine;

namespace CyraVex.Document.Template.Dashboard.Item.Table.Design
{
	public class TableColumnAggregationTypeConverter : CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter
	{
		#region Constructor

		public TableColumnAggregationTypeConverter()
			: base(typeof(AggregationType))
		{
		}

		#endregion

		#region Methods

		/// <include file="TypeConverter.xml" path='TypeConverter/GetProperties/Method/*'/>
		public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			// Always true, so the grid offers a list of values instead of free text only.
			return true;
		}

		/// <include file="TypeConverter.xml" path='TypeConverter/GetProperties/Method/*'/>
		public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
		{
			List<TableColumn> columnList = new List<TableColumn>();
			// With several columns selected, the grid passes an object[] of instances; each entry
			// is cast to TableColumn, and a non-TableColumn throws.
			if (context.Instance is object[])
			{
				foreach (object o in ((object[])context.Instance))
				{
					columnList.Add((TableColumn)o);
				}
			}
			else
			{
				columnList.Add((TableColumn)context.Instance);
			}

			// Starts at Number, so columns whose data cannot be resolved leave the full enum list
			// in place.
			DataSpaceOperation.ColumnType allType = DataSpaceOperation.ColumnType.Number;
			foreach (TableColumn column in columnList)
			{
				if (column != null && column.Item != null && column.Item.Columns != null)
				{
					for (int i = 0; i < column.Item.Columns.Length; i++)
					{
						// Matched by reference; the index i pairs the display column with the data
						// column at the same position.
						if (column.Item.Columns[i] == column)
						{
							// When any part of the binding is missing, the search for this column
							// stops and the column adds nothing to the merged type.
							if (column.Item.Value == null || column.Item.Value.Columns == null || i >= column.Item.Value.Columns.Count || column.Item.Context == null || column.Item.Context.Data == null || column.Item.Value.Columns[i] == null)
							{
								break;
							}

							ColumnBase cb = DataSpaceOperation.GetColumnBase(column.Item.Context.Data, column.Item.Value.Columns[i].Name);
							if (cb == null)
							{
								break;
							}

							DataSpaceOperation.ColumnType dataType = DataSpaceOperation.GetDataType(cb);
							// Example: a Number column and then a String column give Unknown. A
							// Date column followed by any other type stays Date. A String column
							// followed by a Number column stays Unknown.
							switch (dataType)
							{
								case DataSpaceOperation.ColumnType.Date:
									{
										allType = DataSpaceOperation.ColumnType.Date;
										break;
									}
								case DataSpaceOperation.ColumnType.String:
									{
										if (allType == DataSpaceOperation.ColumnType.Date)
										{
											break;
										}

										allType = DataSpaceOperation.ColumnType.Unknown;
										break;
									}
								case DataSpaceOperation.ColumnType.Number:
									{
										if (allType == DataSpaceOperation.ColumnType.Date || allType == DataSpaceOperation.ColumnType.Unknown)
										{
											break;
										}

										allType = DataSpaceOperation.ColumnType.Number;
										break;
									}
								default:
									break;
							}
							// Leaves the index loop once the matching column has been handled.
							break;
						}
					}
				}
			}

			// For a date column only None, Maximum and Minimum apply. String (recorded as Unknown)
			// gets the counting list, and Number falls through to the full enum list.
			if (allType != DataSpaceOperation.ColumnType.Unknown)
			{
				if (allType == DataSpaceOperation.ColumnType.Date)
				{
					return new System.ComponentModel.TypeConverter.StandardValuesCollection(new AggregationType[]
					{ 
						AggregationType.None, 
						AggregationType.Maximum, 
						AggregationType.Minimum, 
					});
				}
			}
			else
			{
				return new System.ComponentModel.TypeConverter.StandardValuesCollection(new AggregationType[] 
				{ 
					AggregationType.None, 
					AggregationType.Count, 
					AggregationType.CountNotNull, 
					AggregationType.Maximum, 
					AggregationType.Minimum, 
				});
			}
			// Reached only for Number, which gives the full enum list from the base converter.
			return base.GetStandardValues(context);
		}
		#endregion
	}
}
