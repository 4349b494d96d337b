/*
 * ExternalSpace holds a list of ExternalSource entries and a field collection, along with layout
 * settings for the formatted document: levels, default column width and visual form. ReadFromXml
 * fills sources, fields and levels from child elements. The three writers emit sources and fields
 * in different combinations. GetSequencer finds the highest id across the space, its sources and
 * its fields. SetSequencer gives each zero id the next number in the same order. Passing
 * GetSequencer's result into SetSequencer keeps the space's new id above the ids that already
 * exist. Find looks up the space itself, its fields or its direct sources by id.
 */
using System.Collections.Generic;
using System.Xml;
using CyraVex.Document.Template.ExternalFormatedDocument;

namespace CyraVex.Document.Template.ExternalDataSpace
{
	public abstract class ExternalSpace : ExternalElement
	{
		#region Conctructors
		public ExternalSpace() : base()
		{
			sources = new List<ExternalSource>();
			fields = new ExternalFieldCollection();
		}

		/// <summary>
		/// Chaining to this() creates both collections before ReadFromXml calls Add, which would
		/// otherwise fail on null lists.
		/// </summary>
		public ExternalSpace(XmlReader xml)
			: this()
		{
			ReadFromXml(xml);
		}
		#endregion

		#region Save & Load template file methods
		internal void WriteToXml(XmlWriter xml, bool writeFields)
		{
			// <Source>
			foreach (ExternalSource source in Sources)	{ source.WriteToXml(xml); }

			// <Field>
			if (writeFields)
				foreach (ExternalField field in fields) { field.WriteToXml(xml); }
		}

		/// <summary>
		/// The formatted document's form: sources only when saveSources is set, fields always.
		/// </summary>
		internal void WriteFormatedToXml(XmlWriter xml, bool saveSources)
		{
			if (saveSources)
			{
				foreach (var source in this.Sources)
					source.WriteToXml(xml);
			}
			foreach (var field in this.fields)
				field.WriteToXml(xml);
		}

		internal void WriteAsExternal(XmlWriter xml)
		{
			foreach (var source in this.Sources)
				source.WriteToXml(xml);
			foreach (var field in this.fields)
				field.WriteAsExternal(xml);
		}

		internal void ReadFromXml(XmlReader xml)
		{
			// The name of the starting element is kept so the loop can stop at its matching end
			// node. Child elements with other names are skipped.
			string nodeName = xml.Name;

			while (xml.Read())
			{
				if (xml.NodeType == XmlNodeType.Element)
					switch (xml.Name)
					{
						case "Source": Add(new ExternalSource(xml)); break;
						case "Field": Add(new ExternalField(xml)); break;
						// Each Levels element replaces the previous collection rather than merging
						// into it.
						case ExternalLevelCollection.XML_LEVELS: levels = new ExternalLevelCollection(xml); break;
					}
				else if (xml.Name == nodeName)
					break;
			}
		}
		#endregion

		internal void Dispose()
		{
			sources.Clear();
			fields.Clear();
			parent = null;
		}

		#region Data source spaces
		private List<ExternalSource> sources;
		public List<ExternalSource> Sources
		{
			get { return sources; }
			set { sources = value; }
		}

		public ExternalSource Add(ExternalSource source)
		{
			sources.Add(source);
			// Only sources get a back-reference to this space. Fields are added without one.
			source.Parent = this;
			return source;
		}
		#endregion

		#region Data source fields
		private ExternalFieldCollection fields;
		public ExternalFieldCollection Fields
		{
			get { return fields; }
			set { fields = value; }
		}

		public ExternalField Add(ExternalField field)
		{
			fields.Add(field);
			return field;
		}
		#endregion

		#region Methods
		public ExternalElement Find(int id)
		{
			ExternalField e;

			// The search order is the space, then its fields, then its sources. Only top-level
			// sources are checked, not anything nested inside them.
			if (this.Id == id) return this;
			else if ((e = Fields.FindById(id)) != null) return e;

			foreach (ExternalSource s in this.Sources)
				if (s.Id == id)
					return s;

			return null;
		}

		internal int GetSequencer(int sequencer)
		{
			// For example, with a sequencer of 5 and an Id of 8, the result becomes 8 before the
			// children are scanned.
			if (this.Id > sequencer) sequencer = this.Id;

			foreach (ExternalSource s in sources)
				sequencer = s.GetSequencer(sequencer);

			sequencer = fields.GetSequencer(sequencer);

			return sequencer;
		}

		internal int SetSequencer(int sequencer)
		{
			// Only an unset id of 0 is renumbered. For example, a sequencer of 8 gives Id 9 and
			// passes 9 on.
			if (this.Id == 0)
				this.Id = ++sequencer;

			foreach (ExternalSource s in sources)
				sequencer = s.SetSequencer(sequencer);

			sequencer = fields.SetSequencer(sequencer);
			return sequencer;
		}

		internal bool Update()
		{
			bool result = false;

			// The |= operator runs Update on every source, even after one has already returned
			// true.
			foreach (ExternalSource s in sources)
				result |= s.Update();

			// The method also reports true when no source did but the fields' IsValidSource is
			// false.
			if (!result && !fields.IsValidSource)
				result = true;

			return result;
		}

		public List<ExternalMacro> GetDynamicMacros()
		{
			List<ExternalMacro> list = new List<ExternalMacro>();
			// Parent must be set here, or reading Macros throws.
			ExternalMacroCollection macros = Parent.Macros;
			
			ExternalMeasureSpace me = this as ExternalMeasureSpace;

			if (me != null)
			{
				ExternalSource.CollectDynamicMacros(me.InitBlock, list, macros);
				ExternalSource.CollectDynamicMacros(me.FilterBlock, list, macros);
				ExternalSource.CollectDynamicMacros(me.FinalBlock, list, macros);
			}

			foreach (ExternalSource s in Sources)
				s.GetDynamicMacros(list, macros);
			
			return list;
		}
		#endregion

		private ExternalDataSpace parent;
		public ExternalDataSpace Parent
		{
			get { return parent; }
			set { parent = value; }
		}

		#region Formatted document layout
		private ExternalLevelCollection levels;
		private int defaultColumnWidth;
		internal int visualForm;

		public ExternalLevelCollection Levels
		{
			get { return this.levels; }
			set { this.levels = value; }
		}

		public int DefaultColumnWidth
		{
			get { return this.defaultColumnWidth; }
			set { this.defaultColumnWidth = value; }
		}

		public int VisualForm
		{
			get { return this.visualForm; }
			set { this.visualForm = value; }
		}

		internal string Summary { get; set; }

		internal List<ExternalField> OrderFields(bool selectAllFields)
		{
			List<ExternalField> fields = this.Fields.ToList();
			for (int i = 0; i < fields.Count; i++)
			{
				if (fields[i].ColOrder == -1)
				{
					// A field with no order sorts after the ordered ones and keeps its list
					// position. For example, index 3 gets 100002.
					fields[i].ColOrder = 99999 + i;
				}
			}
			for (int i = 0; i < fields.Count; i++)
			{
				if (fields[i].Width < 0)
				{
					// Negative widths take the default first. So when selectAllFields is false, a
					// default of 0 or less also drops those fields.
					fields[i].Width = this.defaultColumnWidth;
				}
			}
			if (!selectAllFields)
			{
				for (int i = 0; i < fields.Count; i++)
				{
					if (fields[i].Width <= 0)
					{
						// Decrementing i makes the next pass re-check the element that has shifted
						// into the removed slot.
						fields.RemoveAt(i--);
					}
				}
			}
			fields.Sort(((a, b) => { return a.ColOrder - b.ColOrder; }));
			return fields;
		}
		#endregion

		private string category;
		public string Category
		{
			get { return category; }
			set { category = value; }
		}
	}
}
