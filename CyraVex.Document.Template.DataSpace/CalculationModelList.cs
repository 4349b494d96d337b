/*
 * Collects the calculation models of a VariableDescriptor and wraps them in a CalculationModel XML
 * element. ReadXml builds each entry straight from the reader. MakeCopy rebuilds the entries so
 * that they point at the new list.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.ComponentModel;

namespace CyraVex.Document.Template.DataSpace
{
	public sealed class CalculationModelList : List<CalculationModelData>, IXmlSerializable
	{
		internal const string XML_ELEM_CALCULATIONMODEL = "CalculationModel";

		private readonly VariableDescriptor parent;

		[Browsable(false)]
		public VariableDescriptor Parent
		{
			get { return parent; }
		}

		public CalculationModelList(VariableDescriptor parent)
		{
			this.parent = parent;
		}

		#region IXmlSerializable Members

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			if (reader == null)
				throw new ArgumentNullException("reader");

			if (reader.NodeType != XmlNodeType.Element || reader.Name != XML_ELEM_CALCULATIONMODEL)
				return;

			// An empty CalculationModel element leaves the current entries in place; only a
			// non-empty one clears them first.
			if (!reader.IsEmptyElement)	{
				this.Clear();

				// Reads forward until the matching end tag, and entries built here have no parent
				// list set.
				while (reader.Read()) {
					if (reader.NodeType == XmlNodeType.Element && reader.Name == CalculationModelData.XML_ELEM_CALCULATION) {
						CalculationModelData data = new CalculationModelData(reader);
						this.Add(data);
					}

					else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == XML_ELEM_CALCULATIONMODEL)
						break;
				}
			}
		}

		public void WriteXml(XmlWriter writer)
		{
			if (writer == null)
				throw new ArgumentNullException("writer");

			// The wrapper is written only if at least one entry has a name, and
			// CalculationModelData.WriteXml skips the unnamed ones.
			if (Exists(model => { return !string.IsNullOrEmpty(model.Name); })) {
				writer.WriteStartElement(XML_ELEM_CALCULATIONMODEL);

				foreach (CalculationModelData model in this)
					model.WriteXml(writer);

				writer.WriteFullEndElement();
			}
		}

		internal CalculationModelList MakeCopy(VariableDescriptor targetParent)
		{
			CalculationModelList copy = new CalculationModelList(targetParent);
			CalculationModelData copyItem;

			foreach (CalculationModelData item in this) {
				// Each entry is rebuilt with the copy as its parent list.
				copyItem = new CalculationModelData(copy, item.Name, item.Text, item.DimId, item.DimText, item.ModelType);
				copy.Add(copyItem);
			}

			return copy;
		}

		#endregion
	}
}
