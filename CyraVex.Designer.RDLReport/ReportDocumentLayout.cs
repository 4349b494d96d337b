using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using CyraVex.Client;
using CyraVex.Designer.RDLReport.Element;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Objects;
using CyraVex.Types.Data;
using CyraVex.Types.Objects;
using Microsoft.Reporting.WinForms;
using Report = CyraVex.Document.Template.RDLReport.Report;
using DataSet = CyraVex.Document.Template.RDLReport.DataSet;
using Languages = CyraVex.Resources.Text.Languages;

namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// The report document behind the RDL designer: the RDL report itself plus what the designer
	/// keeps beside it (data space, render type, wizard data, styles, filters, description).
	/// Written as a CyraVexReport element holding the RDL Report element, so the RDL model
	/// (Report.LoadFromStream) reads a saved document directly.
	/// </summary>
	public class ReportDocumentLayout : IDisposable
	{
		public const string CyraVexClientParameterName = "CyraVexClient";
		public const string CyraVexUserParameterName = "CyraVexUser";
		/// <summary>
		/// Report function that fetches a repository document's content (UserEvents).
		/// </summary>
		public const string DocumentFunctionPrefix = "CyraVex.Designer.RDLReport.UserEvents.GetDocumentContent";
		/// <summary>
		/// The code module reports name for DocumentFunctionPrefix.
		/// </summary>
		public static readonly string EventsAssemblyName = typeof(UserEvents).Assembly.GetName().Name;

		const string XML_TAG = RDLDocument.XML_TAG;
		const string DataSourceName = "CyraVexDataSource";

		public enum RenderTypeEnum
		{
			NotSet,
			CyraVex
		}

		public delegate void DataSpaceChangedDelegate();
		public event DataSpaceChangedDelegate DataSpaceChanged;
		public event EventHandler SizeChange;

		Report report = NewReport();
		CyraVexClient client;
		CyraVexDataSpace dataSpace;
		WizardsData wizardsData = new WizardsData();
		List<NamedStyle> styleList = new List<NamedStyle>();
		RDLExtensions extensions = new RDLExtensions(null);
		List<string> visibilityToggleItems = new List<string>();

		/// <summary>
		/// The repository document this report was opened from.
		/// </summary>
		public CyraVexDocument document;

		public ReportDocumentLayout(CyraVexClient client)
		{
			this.client = client;
			Version = RDLVersion.Version.RDL2005;
			DataLanguage = CyraVex.Resources.Text.CurrentLanguage;
			Filters = new FilterSets();
			ReportDataSources = new List<ReportDataSource>();
		}

		public ReportDocumentLayout(CyraVexDocument document, CyraVexClient client)
			: this(client)
		{
			Open(document);
		}

		public ReportDocumentLayout(Stream stream, CyraVexClient client)
			: this(client)
		{
			Deserialize(stream);
		}

		#region Properties

		public Report Report
		{
			get { return report; }
			set { report = value; }
		}

		public CyraVexClient Client
		{
			get { return client; }
			set { client = value; }
		}

		public RDLVersion.Version Version { get; set; }
		public RenderTypeEnum RenderType { get; set; }
		public string Description { get; set; }
		public Languages DataLanguage { get; set; }
		public bool SaveWithData { get; set; }
		public bool ShowParametersOnRight { get; set; }
		public bool DisableExportToExcel { get; set; }
		public bool DisableExportToPDF { get; set; }
		public bool DisableExportToWord { get; set; }
		public FilterSets Filters { get; set; }
		public ReportElement ReportElement { get; set; }
		public List<ReportDataSource> ReportDataSources { get; private set; }

		/// <summary>
		/// True when the opened document carried its data (saved with SaveWithData).
		/// </summary>
		public bool WithDataContent { get; private set; }

		/// <summary>
		/// The loaded data the preview works on.
		/// </summary>
		public CyraVex.DataEngine.DataSpace ProcesingDataSpace { get; set; }

		public List<NamedStyle> StyleList
		{
			get { return styleList; }
		}

		/// <summary>
		/// The data space the report reads. Setting it rebuilds the data sets from its columns.
		/// </summary>
		public CyraVexDataSpace DataSpace
		{
			get { return dataSpace; }
			set
			{
				dataSpace = value;
				ProcesingDataSpace = null;
				CreateDataSourceAndDataSet();
				if (DataSpaceChanged != null)
					DataSpaceChanged();
			}
		}

		/// <summary>
		/// The report's embedded images as pictures; setting replaces the report's list.
		/// </summary>
		public List<EmbeddedImageInfo> EmbeddedImages
		{
			get
			{
				List<EmbeddedImageInfo> list = new List<EmbeddedImageInfo>();
				if (report.EmbeddedImages != null)
					foreach (EmbeddedImage image in report.EmbeddedImages)
						list.Add(new EmbeddedImageInfo(image.Name, EmbeddedImage.GetImageFromBase64(image.Base64Image), image.MIMEType));
				return list;
			}
			set
			{
				EmbeddedImageCollection images = new EmbeddedImageCollection();
				if (value != null)
					foreach (EmbeddedImageInfo info in value)
						images.Add(EmbeddedImage.CreateEmbeddedImage(info.Name, info.MimeType, info.Image));
				report.EmbeddedImages = images.Count > 0 ? images : null;
			}
		}

		#endregion

		#region Open, save, serialize

		static Report NewReport()
		{
			return new Report(new CyraVex.Designer.Controls.Unit.Unit(16, CyraVex.Designer.Controls.Unit.Unit.UnitType.Cm),
				new CyraVex.Designer.Controls.Unit.Unit(5, CyraVex.Designer.Controls.Unit.Unit.UnitType.Cm));
		}

		public void Open(CyraVexDocument d)
		{
			document = d;
			if (d != null && d.Content != null)
				Deserialize(new MemoryStream(d.Content));
		}

		public void Save(CyraVexDocument d)
		{
			document = d;
			MemoryStream stream = new MemoryStream();
			Serialize(stream, SaveWithData);
			d.Content = stream.ToArray();
		}

		/// <summary>
		/// Writes the document; withData keeps the loaded data (ProcesingDataSpace) inside it.
		/// </summary>
		public void Serialize(Stream stream, bool withData)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = new UTF8Encoding(false);
			settings.Indent = true;
			XmlWriter writer = XmlWriter.Create(stream, settings);
			writer.WriteStartElement(XML_TAG);
			writer.WriteAttributeString("Version", Version.ToString());
			writer.WriteAttributeString("RenderType", RenderType.ToString());
			writer.WriteAttributeString("DataLanguage", DataLanguage.ToString());
			writer.WriteAttributeString("SaveWithData", SaveWithData.ToString());
			writer.WriteAttributeString("ShowParametersOnRight", ShowParametersOnRight.ToString());
			writer.WriteAttributeString("DisableExportToExcel", DisableExportToExcel.ToString());
			writer.WriteAttributeString("DisableExportToPDF", DisableExportToPDF.ToString());
			writer.WriteAttributeString("DisableExportToWord", DisableExportToWord.ToString());
			if (Description != null)
				writer.WriteAttributeString("Description", Description);

			report.SerializeAsTag(writer, Version);

			if (dataSpace != null)
				dataSpace.ToXml(writer);
			wizardsData.ToXml(writer);
			if (Filters != null)
			{
				writer.WriteStartElement("FilterSets");
				Filters.ToXml(writer);
				writer.WriteEndElement();
			}
			writer.WriteStartElement("StyleList");
			foreach (NamedStyle namedStyle in styleList)
			{
				writer.WriteStartElement("NamedStyle");
				writer.WriteAttributeString("Name", namedStyle.Name);
				namedStyle.Style.Write(writer, Version);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			if (ReportElement != null)
				KeepCharts(ReportElement);
			extensions.WriteXml(writer);
			if (withData && ProcesingDataSpace != null)
			{
				MemoryStream data = new MemoryStream();
				ProcesingDataSpace.Serialize(data);
				writer.WriteElementString("Data", Convert.ToBase64String(data.ToArray()));
			}
			writer.WriteEndElement();
			writer.Flush();
		}

		public void Deserialize(Stream stream)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(stream);
			XmlElement root = doc.DocumentElement;

			// A bare RDL file (root Report) opens as well.
			XmlNode reportNode = root.Name == "Report" ? root : null;
			wizardsData = new WizardsData();
			styleList = new List<NamedStyle>();
			extensions = new RDLExtensions(null);
			Filters = new FilterSets();
			WithDataContent = false;

			if (root.Name == XML_TAG)
			{
				Version = ParseEnum(root.GetAttribute("Version"), RDLVersion.Version.RDL2005);
				RenderType = ParseEnum(root.GetAttribute("RenderType"), RenderTypeEnum.NotSet);
				DataLanguage = ParseEnum(root.GetAttribute("DataLanguage"), DataLanguage);
				SaveWithData = root.GetAttribute("SaveWithData") == bool.TrueString;
				ShowParametersOnRight = root.GetAttribute("ShowParametersOnRight") == bool.TrueString;
				DisableExportToExcel = root.GetAttribute("DisableExportToExcel") == bool.TrueString;
				DisableExportToPDF = root.GetAttribute("DisableExportToPDF") == bool.TrueString;
				DisableExportToWord = root.GetAttribute("DisableExportToWord") == bool.TrueString;
				Description = root.HasAttribute("Description") ? root.GetAttribute("Description") : null;

				foreach (XmlNode node in root.ChildNodes)
				{
					if (node.NodeType != XmlNodeType.Element)
						continue;
					switch (node.Name)
					{
						case "Report":
							reportNode = node;
							break;
						case CyraVexDataSpace.XML_TAG:
							dataSpace = new CyraVexDataSpace(new XmlNodeReader(node));
							break;
						case "WizardsData":
							wizardsData = new WizardsData(new XmlNodeReader(node));
							break;
						case "FilterSets":
							Filters = new FilterSets(new XmlNodeReader(node));
							break;
						case "StyleList":
							foreach (XmlNode named in node.ChildNodes)
								if (named.Name == "NamedStyle")
									styleList.Add(new NamedStyle(((XmlElement)named).GetAttribute("Name"), new Style(named.FirstChild)));
							break;
						case RDLExtensions.XML_TAG:
							extensions = new RDLExtensions(new XmlNodeReader(node));
							break;
						case "Data":
							ProcesingDataSpace = CyraVex.DataEngine.DataSpace.CreateDataSpace(new MemoryStream(Convert.FromBase64String(node.InnerText)), false);
							WithDataContent = true;
							break;
					}
				}
			}
			else if (reportNode != null)
			{
				Version = reportNode.NamespaceURI == RDLVersion.RDL2008 ? RDLVersion.Version.RDL2008 : RDLVersion.Version.RDL2005;
			}

			report = reportNode != null ? Report.StaticLoadFromXML(reportNode) : NewReport();
			LoadDataSpaceMetaData();
			UpdateVisibilityToggleItems();
		}

		static T ParseEnum<T>(string text, T def) where T : struct
		{
			T value;
			return Enum.TryParse(text, out value) ? value : def;
		}

		#endregion

		#region Data space and data

		/// <summary>
		/// One data source for the data space and one data set per measure of it.
		/// </summary>
		public void CreateDataSourceAndDataSet()
		{
			if (report.DataSources.Find(s => s.Name == DataSourceName) == null)
			{
				DataSource source = new DataSource(DataSourceName);
				report.DataSources.Add(source);
			}
			LoadDataSpaceMetaData();
		}

		/// <summary>
		/// Fills the data sets (fields, names and texts) from the data space's scheme.
		/// </summary>
		public void LoadDataSpaceMetaData()
		{
			if (dataSpace == null || dataSpace.Data == null)
				return;
			CyraVex.DataEngine.DataSpace scheme = ProcesingDataSpace ?? CyraVex.DataSpace.Manager.DataSpaceManager.CreateDataSpace(dataSpace.Type, dataSpace.Data, true);
			if (scheme == null)
				return;
			for (int m = 0; m < scheme.LoadedMeasures; m++)
			{
				CyraVex.DataEngine.MeasureSpace measure = scheme.Measures[m];
				string name = Simple_CLS_Compliant_Normalizator(measure.Name, true);
				DataSet set = report.DataSets.Find(s => s.Name == name);
				if (set == null)
				{
					set = new DataSet(name, measure.Text ?? measure.Name, DataSourceName, measure.Name);
					report.DataSets.Add(set);
				}
				set.Text = measure.Text ?? measure.Name;
				set.Name2Text.Clear();
				set.Text2Name.Clear();
				for (int c = 0; c < measure.LoadedColumns; c++)
				{
					CyraVex.DataEngine.ColumnBase column = measure.Columns[c];
					string fieldName = Simple_CLS_Compliant_Normalizator(column.Name, true);
					string fieldText = column.Text ?? column.Name;
					if (set.Name2Text.ContainsKey(fieldName) || set.Text2Name.ContainsKey(fieldText))
						continue;
					set.Name2Text.Add(fieldName, fieldText);
					set.Text2Name.Add(fieldText, fieldName);
					if (set.Fields.Find(f => f.Name == fieldName) == null)
						set.Fields.Add(new Field(fieldName, column.Name));
				}
			}
		}

		/// <summary>
		/// Loads the data of the selection into ProcesingDataSpace.
		/// </summary>
		public void LoadData(DataSelection selection)
		{
			LoadProcesingDataSpace(selection);
		}

		public void LoadProcesingDataSpace(DataSelection selection)
		{
			if (dataSpace == null || dataSpace.Data == null || client == null)
				return;
			CyraVex.DataEngine.DataSpace loaded = CyraVex.DataSpace.Manager.DataSpaceManager.CreateDataSpace(dataSpace.Type, dataSpace.Data, false);
			if (loaded == null)
				return;
			new CyraVex.DataSpace.Manager.DataSpaceManager(client).Load(loaded, selection ?? dataSpace.Selection, DataLanguage, delegate(object sender, CyraVex.DataSpace.Manager.OperationErrorArgs args)
			{
				// Its warnings tell of the load's steps; an error is shown as the other loaders show theirs.
				if (args.Type != CyraVex.DataSpace.Manager.OperationErrorArgs.ErrorType.ApplicationWarning)
					CyraVex.Forms.Messages.SimpleExceptionBox.Show(args.Message, Convert.ToString(args.Object));
			});
			ProcesingDataSpace = loaded;
			WithDataContent = false;
		}

		/// <summary>
		/// The selection to load for a drill-through: the data space's default one.
		/// </summary>
		public bool GetDataSelection(ref DataSelection selection)
		{
			if (selection == null && dataSpace != null)
				selection = dataSpace.Selection;
			return selection != null;
		}

		/// <summary>
		/// The drill-through's selection with the parts the target sets itself taken from it.
		/// </summary>
		public DataSelection MergeSelection(DataSelection selection, DataSelection target)
		{
			if (selection == null)
				return target;
			if (target == null)
				return selection;
			DataSelection merged = (DataSelection)selection.Clone();
			if (target.Time != null)
				merged.Time = target.Time;
			if (target.Object != null)
				merged.Object = target.Object;
			return merged;
		}

		/// <summary>
		/// Columns of the data set (ColumnObject) for the wizards.
		/// </summary>
		public List<object> GetColumnObjectsList(string dataSetText)
		{
			List<object> list = new List<object>();
			if (dataSpace == null || dataSpace.Data == null)
				return list;
			CyraVex.DataEngine.DataSpace scheme = ProcesingDataSpace ?? CyraVex.DataSpace.Manager.DataSpaceManager.CreateDataSpace(dataSpace.Type, dataSpace.Data, true);
			for (int m = 0; scheme != null && m < scheme.LoadedMeasures; m++)
			{
				CyraVex.DataEngine.MeasureSpace measure = scheme.Measures[m];
				if ((measure.Text ?? measure.Name) != dataSetText)
					continue;
				for (int c = 0; c < measure.LoadedColumns; c++)
				{
					CyraVex.DataEngine.ColumnBase column = measure.Columns[c];
					list.Add(new ColumnObject(Simple_CLS_Compliant_Normalizator(column.Name, true), column.Text ?? column.Name, 0, c, column.DataType, column.ExternalType, column.Dictionary != null));
				}
			}
			return list;
		}

		/// <summary>
		/// Data tables for Microsoft's viewer, which is not available: one empty table per data
		/// set with its fields as columns.
		/// </summary>
		public void LoadReportDataSourcesWinForms()
		{
			ReportDataSources.Clear();
			foreach (DataSet set in report.DataSets)
			{
				System.Data.DataTable table = new System.Data.DataTable(set.Name);
				foreach (Field field in set.Fields)
					table.Columns.Add(field.Name);
				ReportDataSources.Add(new ReportDataSource(set.Name, table));
			}
		}

		#endregion

		#region Microsoft preview (not available)

		public void PreviewInitEvents(ReportViewer viewer)
		{
		}

		/// <summary>
		/// Microsoft's viewer is not available; the report's own preview shows reports.
		/// </summary>
		public bool PreviewGenerate(ReportViewer viewer, bool showErrors)
		{
			if (showErrors)
				System.Windows.Forms.MessageBox.Show(ReportViewer.NotAvailable);
			return false;
		}

		public void PreviewDisposeEvents(ReportViewer viewer)
		{
		}

		public void ConfigureAppDomain(LocalReport localReport)
		{
		}

		#endregion

		#region Names

		/// <summary>
		/// Makes an identifier of text: letters, digits and '_' stay, other characters become '_'
		/// (replace) or are dropped; a leading digit gets a '_' before it.
		/// </summary>
		public static string Simple_CLS_Compliant_Normalizator(string text, bool replace)
		{
			if (string.IsNullOrEmpty(text))
				return text;
			StringBuilder sb = new StringBuilder();
			foreach (char c in text)
			{
				if (char.IsLetterOrDigit(c) || c == '_')
					sb.Append(c);
				else if (replace)
					sb.Append('_');
			}
			if (sb.Length > 0 && char.IsDigit(sb[0]))
				sb.Insert(0, '_');
			return sb.ToString();
		}

		/// <summary>
		/// Every named item and group of the report (body, header, footer), by name.
		/// </summary>
		MultiValuesDictionary GetAllNamed()
		{
			MultiValuesDictionary dict = new MultiValuesDictionary();
			foreach (ReportItemCollection items in new ReportItemCollection[] {
				report.Body == null ? null : report.Body.ReportItems,
				report.PageHeader == null ? null : report.PageHeader.ReportItems,
				report.PageFooter == null ? null : report.PageFooter.ReportItems })
			{
				if (items == null)
					continue;
				foreach (ReportItem item in items)
				{
					dict.Add(item.Name, item);
					item.AddChildReportItems(dict);
				}
			}
			return dict;
		}

		static IEnumerable<object> Values(MultiValuesDictionary dict, string key)
		{
			object value = dict[key];
			List<object> list = value as List<object>;
			return list != null ? list : new List<object> { value };
		}

		List<T> GetAll<T>() where T : class
		{
			List<T> list = new List<T>();
			MultiValuesDictionary dict = GetAllNamed();
			foreach (string key in dict.GetKeys())
				foreach (object o in Values(dict, key))
					if (o is T)
						list.Add((T)o);
			return list;
		}

		public string CreateUniqueElementName(string typeName)
		{
			MultiValuesDictionary dict = GetAllNamed();
			int i = 1;
			while (dict.ContainsKey(typeName + i))
				i++;
			return typeName + i;
		}

		public string CreateUniqueElementName(BaseElement element)
		{
			return CreateUniqueElementName(element.ToString());
		}

		public bool CheckReportItemNameIsUnique(string name, object item)
		{
			MultiValuesDictionary dict = GetAllNamed();
			if (!dict.ContainsKey(name))
				return true;
			foreach (object o in Values(dict, name))
				if (o != item)
					return false;
			return true;
		}

		public string CreateUniqueGroupName(string baseName, object group)
		{
			MultiValuesDictionary dict = GetAllNamed();
			string prefix = baseName + "_Group";
			int i = 1;
			while (dict.ContainsKey(prefix + i))
				i++;
			return prefix + i;
		}

		public bool CheckGroupNameIsUnique(string name, object group)
		{
			return CheckReportItemNameIsUnique(name, group);
		}

		public List<string> GetAllBookmarks()
		{
			List<string> list = new List<string>();
			foreach (ReportItem item in GetAll<ReportItem>())
				if (!string.IsNullOrEmpty(item.Bookmark) && !list.Contains(item.Bookmark))
					list.Add(item.Bookmark);
			return list;
		}

		/// <summary>
		/// Text boxes that can toggle the visibility of other items; refreshed by
		/// UpdateVisibilityToggleItems.
		/// </summary>
		public List<string> GetVisibilityToggleItems(object item)
		{
			List<string> list = new List<string>(visibilityToggleItems);
			ReportItem reportItem = item as ReportItem;
			if (reportItem != null)
				list.Remove(reportItem.Name);
			return list;
		}

		public void UpdateVisibilityToggleItems()
		{
			visibilityToggleItems = new List<string>();
			foreach (Textbox textbox in GetAll<Textbox>())
				visibilityToggleItems.Add(textbox.Name);
			visibilityToggleItems.Sort();
		}

		List<string> GetDataRegionNames()
		{
			List<string> list = new List<string>();
			foreach (DataRegion region in GetAll<DataRegion>())
				list.Add(region.Name);
			list.Sort();
			return list;
		}

		List<string> GetGroupNames()
		{
			List<string> list = new List<string>();
			foreach (Grouping grouping in GetAll<Grouping>())
				list.Add(grouping.Name);
			list.Sort();
			return list;
		}

		public List<string> GetRepeatWithItems(object item)
		{
			return GetDataRegionNames();
		}

		public List<string> GetHideDuplicatesScope(object textbox, object region)
		{
			List<string> list = GetDataRegionNames();
			list.AddRange(GetGroupNames());
			return list;
		}

		public List<string> GetSortTarget(object textbox)
		{
			return GetDataRegionNames();
		}

		public List<string> GetSortTarget(object region, object textbox)
		{
			return GetSortTarget(textbox);
		}

		public List<string> GetSortExpressionScope(object textbox)
		{
			List<string> list = GetDataRegionNames();
			list.AddRange(GetGroupNames());
			return list;
		}

		public List<string> GetSortExpressionScope(object region, object textbox)
		{
			return GetSortExpressionScope(textbox);
		}

		/// <summary>
		/// Text boxes by name with their value in display text, for the expression editor.
		/// </summary>
		public SortedDictionary<string, string> GetTextBoxValues(string dataSetText, object parent)
		{
			SortedDictionary<string, string> values = new SortedDictionary<string, string>();
			foreach (Textbox textbox in GetAll<Textbox>())
				if (textbox != parent && !values.ContainsKey(textbox.Name))
					values.Add(textbox.Name, ConvertValues2Texts(dataSetText, textbox.Value));
			return values;
		}

		public void UpdateTextboxReferences(string oldName, string newName)
		{
			Replace("ReportItems!" + oldName + ".", "ReportItems!" + newName + ".");
		}

		public void UpdateReportParameterNames(Dictionary<string, string> changedParameters)
		{
			foreach (KeyValuePair<string, string> pair in changedParameters)
				Replace("Parameters!" + pair.Key + ".", "Parameters!" + pair.Value + ".");
		}

		void Replace(string oldText, string newText)
		{
			foreach (Textbox textbox in GetAll<Textbox>())
				if (textbox.Value != null && textbox.Value.Contains(oldText))
					textbox.Value = textbox.Value.Replace(oldText, newText);
		}

		#endregion

		#region Data sets, fields and expressions

		public List<string> GetAllDataSets()
		{
			return report.DataSets.ConvertAll(s => s.Name);
		}

		public List<string> GetAllDataSetsTexts()
		{
			return report.DataSets.ConvertAll(s => s.Text);
		}

		public Dictionary<string, string> GetDataSetsName2Text()
		{
			Dictionary<string, string> dict = new Dictionary<string, string>();
			foreach (DataSet set in report.DataSets)
				dict[set.Name] = set.Text;
			return dict;
		}

		public Dictionary<string, string> GetDataSetsText2Name()
		{
			Dictionary<string, string> dict = new Dictionary<string, string>();
			foreach (DataSet set in report.DataSets)
				if (set.Text != null)
					dict[set.Text] = set.Name;
			return dict;
		}

		DataSet GetDataSetByText(string text)
		{
			return report.DataSets.Find(s => s.Text == text);
		}

		public string ConvertDataSetName2Text(string name)
		{
			DataSet set = report.DataSets.Find(s => s.Name == name);
			return set == null ? name : set.Text;
		}

		public string ConvertDataSetText2Name(string text)
		{
			DataSet set = GetDataSetByText(text);
			return set == null ? text : set.Name;
		}

		public string ConvertFieldName2Text(string dataSetText, string fieldName)
		{
			DataSet set = GetDataSetByText(dataSetText);
			string text;
			return set != null && fieldName != null && set.Name2Text.TryGetValue(fieldName, out text) ? text : fieldName;
		}

		public string ConvertFieldText2Name(string dataSetText, string fieldText)
		{
			DataSet set = GetDataSetByText(dataSetText);
			string name;
			return set != null && fieldText != null && set.Text2Name.TryGetValue(fieldText, out name) ? name : fieldText;
		}

		public List<string> GetFieldTextsListForDataSetText(string dataSetText)
		{
			DataSet set = GetDataSetByText(dataSetText);
			return set == null ? new List<string>() : new List<string>(set.Text2Name.Keys);
		}

		/// <summary>
		/// The data set's fields as "[Text]", or wrapped in the function of prefix (with the
		/// client parameter) when one is given.
		/// </summary>
		public List<string> GetFieldSymbolsList(string dataSetText, string prefix)
		{
			List<string> list = new List<string>();
			foreach (string text in GetFieldTextsListForDataSetText(dataSetText))
				list.Add(string.IsNullOrEmpty(prefix) ? "[" + text + "]"
					: "= " + prefix + "([" + text + "],Parameters!" + CyraVexClientParameterName + ".Value)");
			return list;
		}

		/// <summary>
		/// Display text to RDL: "{Data set text}" becomes the quoted data set name and binds the
		/// nearest "[Field]" before it to that set; the other "[Field]"s are fields of dataSetText.
		/// </summary>
		public string ConvertTexts2Values(string dataSetText, string text)
		{
			if (string.IsNullOrEmpty(text))
				return text;
			string res = text;
			foreach (DataSet set in report.DataSets)
			{
				if (set.Text == null)
					continue;
				string setValue = "{" + set.Text + "}";
				int index;
				while ((index = res.IndexOf(setValue)) != -1)
				{
					res = res.Substring(0, index) + "\"" + set.Name + "\"" + res.Substring(index + setValue.Length);
					int start = res.LastIndexOf('[', index);
					if (start < 0)
						continue;
					foreach (KeyValuePair<string, string> field in set.Text2Name)
					{
						string fieldValue = "[" + field.Key + "]";
						if (string.CompareOrdinal(res, start, fieldValue, 0, fieldValue.Length) == 0)
						{
							res = res.Substring(0, start) + "Fields!" + field.Value + ".Value" + res.Substring(start + fieldValue.Length);
							break;
						}
					}
				}
			}
			DataSet current = GetDataSetByText(dataSetText);
			if (current != null)
				foreach (KeyValuePair<string, string> field in current.Text2Name)
					res = res.Replace("[" + field.Key + "]", "Fields!" + field.Value + ".Value");
			return res;
		}

		/// <summary>
		/// RDL to display text, the reverse of ConvertTexts2Values.
		/// </summary>
		public string ConvertValues2Texts(string dataSetText, string value)
		{
			if (string.IsNullOrEmpty(value))
				return value;
			string res = value;
			foreach (DataSet set in report.DataSets)
			{
				string setValue = "\"" + set.Name + "\"";
				int index;
				while (set.Text != null && (index = res.IndexOf(setValue)) != -1)
				{
					res = res.Substring(0, index) + "{" + set.Text + "}" + res.Substring(index + setValue.Length);
					int start = res.LastIndexOf("Fields!", index);
					if (start < 0)
						continue;
					foreach (KeyValuePair<string, string> field in set.Name2Text)
					{
						string fieldValue = "Fields!" + field.Key + ".Value";
						if (string.CompareOrdinal(res, start, fieldValue, 0, fieldValue.Length) == 0)
						{
							res = res.Substring(0, start) + "[" + field.Value + "]" + res.Substring(start + fieldValue.Length);
							break;
						}
					}
				}
			}
			return ConvertSimpleValues2Texts(dataSetText, res);
		}

		/// <summary>
		/// Only the field references of dataSetText: "Fields!Name.Value" becomes "[Text]".
		/// </summary>
		public string ConvertSimpleValues2Texts(string dataSetText, string value)
		{
			DataSet current = GetDataSetByText(dataSetText);
			if (string.IsNullOrEmpty(value) || current == null)
				return value;
			foreach (KeyValuePair<string, string> field in current.Name2Text)
				value = value.Replace("Fields!" + field.Key + ".Value", "[" + field.Value + "]");
			return value;
		}

		#endregion

		#region Wizard data

		/// <summary>
		/// The wizard data of the element; null for an element without any (or without a name).
		/// </summary>
		object GetWizardData(string name)
		{
			object data;
			return name != null && wizardsData.TryGetValue(name, out data) ? data : null;
		}

		public bool TableWizardDataExists(string name)
		{
			return GetWizardData(name) is TableWizardData;
		}

		public bool MatrixWizardDataExists(string name)
		{
			return GetWizardData(name) is MatrixWizardData;
		}

		public bool ListWizardDataExists(string name)
		{
			return GetWizardData(name) is ListWizardData;
		}

		/// <summary>
		/// The element's table wizard data; a new wizard's defaults (not stored until
		/// SetTableWizardData) when it has none.
		/// </summary>
		public TableWizardData GetTableWizardData(string name)
		{
			return GetWizardData(name) as TableWizardData ?? new TableWizardData { ElementName = name };
		}

		public MatrixWizardData GetMatrixWizardData(string name)
		{
			return GetWizardData(name) as MatrixWizardData ?? new MatrixWizardData { ElementName = name };
		}

		public ListWizardData GetListWizardData(string name)
		{
			return GetWizardData(name) as ListWizardData ?? new ListWizardData { ElementName = name };
		}

		public void SetTableWizardData(TableWizardData data)
		{
			wizardsData[data.ElementName] = data;
		}

		public void SetMatrixWizardData(MatrixWizardData data)
		{
			wizardsData[data.ElementName] = data;
		}

		public void SetListWizardData(ListWizardData data)
		{
			wizardsData[data.ElementName] = data;
		}

		public void RemoveWizardData(string name)
		{
			if (name != null)
				wizardsData.Remove(name);
		}

		/// <summary>
		/// The element was renamed: its wizard data follows.
		/// </summary>
		public void ChangeWizardDataName(string oldName, string newName)
		{
			object data = GetWizardData(oldName);
			if (oldName == newName || data == null || newName == null)
				return;
			wizardsData.Remove(oldName);
			SetElementName(data, newName);
			wizardsData[newName] = data;
		}

		/// <summary>
		/// A copy of the element's wizard data for the element copyName.
		/// </summary>
		public void CopyWizardData(string name, string copyName)
		{
			object data = GetWizardData(name);
			if (data == null || copyName == null)
				return;
			object copy = ((ICloneable)data).Clone();
			SetElementName(copy, copyName);
			wizardsData[copyName] = copy;
		}

		static void SetElementName(object data, string name)
		{
			if (data is TableWizardData) ((TableWizardData)data).ElementName = name;
			else if (data is MatrixWizardData) ((MatrixWizardData)data).ElementName = name;
			else if (data is ListWizardData) ((ListWizardData)data).ElementName = name;
		}

		#endregion

		#region Items

		/// <summary>
		/// An element put on the layout's top level: its item joins the report body.
		/// </summary>
		public void AddElement(CyraVex.Designer.Controls.Layout.IElement element)
		{
			BaseElement baseElement = element as BaseElement;
			if (baseElement == null || baseElement is ReportElement || baseElement.Item == null || report.Body == null)
				return;
			if (!report.Body.ReportItems.Contains(baseElement.Item))
				report.Body.ReportItems.Add(baseElement.Item);
		}

		public void RemoveItem(ReportItem item)
		{
			foreach (ReportItemCollection items in new ReportItemCollection[] {
				report.Body == null ? null : report.Body.ReportItems,
				report.PageHeader == null ? null : report.PageHeader.ReportItems,
				report.PageFooter == null ? null : report.PageFooter.ReportItems })
				if (items != null)
					items.Remove(item);
			RemoveWizardData(item.Name);
		}

		/// <summary>
		/// The chart that was edited under name is the report's item of that name again.
		/// </summary>
		public void UpdateChartProperties(string name, ReportItem chart)
		{
			foreach (ReportItemCollection items in new ReportItemCollection[] {
				report.Body == null ? null : report.Body.ReportItems,
				report.PageHeader == null ? null : report.PageHeader.ReportItems,
				report.PageFooter == null ? null : report.PageFooter.ReportItems })
			{
				if (items == null)
					continue;
				int index = items.FindIndex(i => i.Name == name);
				if (index >= 0 && items[index] != chart)
					items[index] = chart;
			}
		}

		/// <summary>
		/// Drops the kept extensions (chart templates by item name) of items no longer in the
		/// report, and brings the charts' dashboard charts up to date from them (a chart without
		/// one gets a default one).
		/// </summary>
		public void UpdateExtensions(bool create)
		{
			MultiValuesDictionary dict = GetAllNamed();
			foreach (string key in new List<string>(extensions.Items.Keys))
				if (!dict.ContainsKey(key))
					extensions.Items.Remove(key);
			if (ReportElement != null)
				ActualizeCharts(ReportElement);
		}

		/// <summary>
		/// What was set on the charts' dashboard charts (the property grid edits them) goes back
		/// to the ones the extensions keep, which are saved.
		/// </summary>
		void KeepCharts(BaseElement element)
		{
			foreach (BaseElement child in element.Childs)
			{
				ChartElement chart = child as ChartElement;
				System.Xml.Serialization.IXmlSerializable kept;
				if (chart != null && chart.ActualChart != null && extensions.Items.TryGetValue(chart.Name, out kept))
					ChartElement.RDLChartItem.Copy(chart.ActualChart, kept as CyraVex.Document.Template.Dashboard.Item.ChartItem);
				KeepCharts(child);
			}
		}

		static void ActualizeCharts(BaseElement element)
		{
			foreach (BaseElement child in element.Childs)
			{
				if (child is ChartElement)
					((ChartElement)child).ActualizeChartRDL2Dashboard();
				ActualizeCharts(child);
			}
		}

		/// <summary>
		/// The objects kept beside the report's items (dashboard charts by chart name).
		/// </summary>
		public RDLExtensions Extensions
		{
			get { return extensions; }
		}

		public EmbeddedImageInfo GetEmbeddedImage(string name)
		{
			return EmbeddedImages.Find(i => i.Name == name);
		}

		/// <summary>
		/// The report's size changed.
		/// </summary>
		public void Resize()
		{
			if (SizeChange != null)
				SizeChange(this, EventArgs.Empty);
		}

		/// <summary>
		/// The property grid edits report colours with the designer's colour editor.
		/// </summary>
		public void RegisterEditors()
		{
			if (!CyraVex.Types.Attribute.SimpleDescriptor.EditorDictionary.ContainsKey(typeof(ReportColor)))
				CyraVex.Types.Attribute.SimpleDescriptor.EditorDictionary.Add(typeof(ReportColor), new TypeEditors.ReportColorTypeEditor());
		}

		public void Dispose()
		{
			ProcesingDataSpace = null;
			ReportDataSources.Clear();
			ReportElement = null;
		}

		#endregion
	}
}
