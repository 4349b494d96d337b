/*
 * Supplies internal data. When a connection text is present, it reads the source's in-memory Data
 * through FileDataReader, using that text as the column definition. Otherwise it returns either a
 * reader over one empty row or null.
 */
using System;
using System.Data;
using System.Data.Common;

namespace CyraVex.Document.Template.ExternalDataSpace
{
	internal class ExternalInnerLayer : ExternalAbstractDBLayer
	{
		public override DbDataReader GetData(CommandBehavior state)
		{
			if (source != null && !String.IsNullOrEmpty(source.SourceConnection))
			{
				try
				{
					return new FileDataReader(source.SourceConnection, source.GetParams((int)FileDataReader.EParams.TableDefinition), source.Data);
				}
				catch (Exception e) { SendMessage(e.Source, e.Message); }
				return null;
			}
			ExternalMeasureSpace external = source.Parent as ExternalMeasureSpace;
			// The one-empty-row reader is used when bit value 4 of UnifiedSettings is clear or
			// bits 11 and 12 equal 1. It is not used when a space in the same parent has a
			// reference that adds rows with this space as its master.
			Boolean transposed = external != null && ((external.UnifiedSettings & 4) == 0 || (external.UnifiedSettings >> 11 & 3) == 1);
			if (external != null && external.Parent != null)
			{
				if (transposed)
				{
					foreach (ExternalMeasureSpace another in external.Parent.Spaces)
					{
						foreach (ExternalReference r in another.References)
							if (r.AddRows && r.MasterMeasure == external)
								transposed = false;
					}
				}
			}
			if (transposed)
			{
				DataTable table = new DataTable();
				table.Rows.Add(table.NewRow());
				return table.CreateDataReader();
			}
			return null;
		}
	}
}
