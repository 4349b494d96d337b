/*
 * Edits the report's parameters on a copy made by writing them to XML and parsing them back, and
 * hands that copy to the report only when the dialog closes with OK, passing any renames on to the
 * layout. The constructor clones the parameters, fills the list box and the dataset and dimension
 * combo boxes, and selects the first listed entry. Each selection change runs CheckParameter on
 * the outgoing parameter and SelectParameter on the new one. SelectParameter pushes the
 * parameter's state into the controls, and their handlers write every change straight back into
 * the field parameter, so loading a parameter raises the same handlers that editing does. Two
 * grids stay index-aligned with the available and default value lists, and a dataspace-loading
 * mode stores a dimension, group and value-type choice in the parameter's prompt string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using System.IO;
using System.Text;
using System.Reflection;
using System.Xml;

using CyraVex.Resources;

using CyraVex.Document.Template.RDLReport;

using CyraVex.Client;

using CyraVex.Objects;
using CyraVex.Designer.RDLReport.Types;

namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// The parameterless constructor leaves parameters and reportDocumentLayout null, so the
	/// handlers that read them need the constructor taking a ReportLayout.
	/// </summary>
	public class ReportParameters : Form
	{
		/// <summary>
		/// Used only after an OK close with renames, to refresh the layout view.
		/// </summary>
		private ReportLayout reportLayout;
		
		/// <summary>
		/// Supplies the report, the datasets, the client connection and the dataspace, and converts
		/// dataset and field names to display texts and back.
		/// </summary>
		private ReportDocumentLayout reportDocumentLayout;
		
		/// <summary>
		/// The working collection for the whole dialog. It holds listed and unlisted parameters
		/// alike, and the list box items are these same objects.
		/// </summary>
		private ReportParameterCollection parameters;
		
		/// <summary>
		/// The parameter loaded in the editor, or null when none is selected. Control handlers
		/// write into this object, and CheckParameter runs on it when the selection moves away or
		/// OK is pressed.
		/// </summary>
		private ReportParameter parameter;
		
		/// <summary>
		/// Display texts of all datasets, read once in the constructor to fill both dataset combo
		/// boxes.
		/// </summary>
		private List<string> dataSetTexts;
		
		/// <summary>
		/// While true, SelectParameter returns at once, so reordering or refreshing list items does
		/// not reload the editor or reset its radio buttons.
		/// </summary>
		private bool FreezData = false;
		
		/// <summary>
		/// While true, grid cell edits are not copied back. This matters while the grid is filled
		/// from DefaultValue.Values: writing into that List&lt;string&gt; during the foreach would
		/// change its version and make the enumeration throw.
		/// </summary>
		private bool FreezRow = false;
        /// <summary>
        /// Filled once in the constructor and read only in FormClosing, where it is used to build
        /// the map of renames.
        /// </summary>
        Dictionary<string, ReportParameter> parameterNames = new Dictionary<string, ReportParameter>();
        
        /// <summary>
        /// Holds the dimension space, group and value type of the selected parameter. Whenever it
        /// changes, its string form is written into the parameter's prompt.
        /// </summary>
        ParameterSelectionGroup selectionGroup = new ParameterSelectionGroup();
        /// <summary>
        /// The client connection's groups, kept so CbDimensionSpaceNameSelectedIndexChanged can
        /// filter them by DimensionId. It is null when there is no client.
        /// </summary>
        List<CyraVexGroup> groups;

		/// <summary>
		/// Builds the controls and applies localized texts and icons only. No report data is
		/// loaded, so parameters stays null until the other constructor sets it.
		/// </summary>
		public ReportParameters()
		{
			
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			
			// textresources
			LoadTextResources();
			LoadImageResources();
			
		}
		
		/// <summary>
		/// Chaining to this() first makes sure every control exists before the combo boxes and the
		/// list box are filled.
		/// </summary>
		public ReportParameters(ReportLayout reportLayout) : this()
		{
			
			this.reportLayout = reportLayout;
			reportDocumentLayout = reportLayout.Document;
			
			// Edits are made on this XML copy, so Cancel leaves the report untouched; only an OK
			// close assigns the copy back to the report.
			parameters = CloneReportParameters(reportDocumentLayout.Report.ReportParameters);
			
			// The same texts go to the available-value and the default-value dataset combos, so
			// both offer identical choices.
			dataSetTexts = reportDocumentLayout.GetAllDataSetsTexts();
			foreach (string s in dataSetTexts)
			{
				
				cbAvailableValuesDataSet.Items.Add(s);
				cbDefaultValuesDataSet.Items.Add(s);
				
			}
			
			foreach (ReportParameter param in parameters)
			{
                
                // The client and user parameters stay in the collection and in parameterNames but
                // are never listed. List positions and collection positions can therefore differ,
                // which is why the Up/Down handlers look up both separately.
                if (param.Name != ReportDocumentLayout.CyraVexClientParameterName && param.Name != ReportDocumentLayout.CyraVexUserParameterName)
				    lbParameters.Items.Add(param);
                
                // Keys are the names at load time and values are the same objects the dialog
                // edits, so a renamed parameter shows up at close as key != p.Name. Duplicate
                // names in the loaded report would make Add throw here.
                parameterNames.Add(param.Name, param);
			}
			
            // Needs reportDocumentLayout set first. Without a client connection, groups stays null
            // and the dimension list stays empty.
            LoadDimensionSpaces();
			
			// Selecting the first entry runs LbParametersSelectedIndexChanged, which fills the
			// editor. With no listed parameters the property box stays disabled, as set in the
			// designer.
			if (lbParameters.Items.Count > 0)
			{
				// Index 0 is the first listed parameter, which need not be the first in the
				// collection when an unlisted one precedes it.
				lbParameters.SelectedIndex = 0;
			}
			
		}
        
        // dimensions and groups
        private void LoadDimensionSpaces()
        {
            

            // Only the groups need the live connection; the dataspace below is read from the
            // layout either way.
            if (reportDocumentLayout.Client != null)
				groups = CyraVexGroup.GetGroups(reportDocumentLayout.Client.Connection);
            
			// Keyed by group IdStr, which is the value a dimension space's Group is matched
			// against below. Two groups with the same IdStr would make Add throw.
			Dictionary<string, CyraVexGroup> groupsByName = new Dictionary<string, CyraVexGroup>();
			
			if (groups != null)
			{
				foreach (CyraVexGroup grp in groups)
				{
					groupsByName.Add(grp.IdStr, grp);
				}
			}
			
			// The dataspace definition is parsed from the layout's stored data to find which
			// dimension spaces the measure spaces reference.
			CyraVex.Document.Template.DataSpace.DataSpaceTemplate ds = new CyraVex.Document.Template.DataSpace.DataSpaceTemplate(reportDocumentLayout.DataSpace.Data);
			
			HashSet<string> baseReferenceColumns = new HashSet<string>();
			HashSet<string> otherReferenceColumns = new HashSet<string>();
			
			// Every reference column that points at a dimension space goes into the base or the
			// non-base set; columns of other object types are ignored.
			foreach (CyraVex.Document.Template.DataSpace.MeasureSpaceDef msp in ds.MeasureSpaces)
			{
				foreach (CyraVex.Document.Template.DataSpace.ReferenceColumn refCol in msp.RefColumns)
				{
					if (refCol.IsBaseReference && refCol.RefObjectType == CyraVex.Document.Template.DataSpace.DataSpaceObjectTypeEnum.DimensionSpace)
					{
						baseReferenceColumns.Add(refCol.Reference);
					}
					else if (!refCol.IsBaseReference && refCol.RefObjectType == CyraVex.Document.Template.DataSpace.DataSpaceObjectTypeEnum.DimensionSpace)
					{
						otherReferenceColumns.Add(refCol.Reference);
					}
				}
			}
			
			// drop dimensions that are also referenced by a non-base reference column
			foreach (string dimName in otherReferenceColumns)
			{
				// Example: measure space A base-references D1 and D2, and measure space B
				// references D2 as non-base. D2 is removed here and only D1 stays a candidate.
				baseReferenceColumns.Remove(dimName);
			}
			
			// remaining dimensions whose group is known
			foreach (string dimName in baseReferenceColumns)
			{
				// The name taken from the reference column is looked up among the dataspace's
				// dimension spaces to reach its text and group.
				CyraVex.Document.Template.DataSpace.DimensionSpaceDef dimDef = ds.DimensionSpaces[dimName];
				CyraVexGroup grp = null;
				// Dimensions whose group is not among the connection's groups are left out, since
				// their DimensionId could not be resolved.
				if (groupsByName.TryGetValue(dimDef.Group, out grp))
				{
					// Text is what the combo box shows. Name is matched against the selection
					// group's DimensionSpaceName, and the group's DimensionId later filters
					// cbGroupName.
					cbDimensionSpaceName.Items.Add(new SimpleDimensionSpaceDef(dimDef.Text, dimDef.Name, grp.DimensionId));
				}
			}
			
        }
		
		/// <summary>
		/// With all false, only DateTime and Text are offered; this is used while the parameter is
		/// used in loading the dataspace.
		/// </summary>
		private void LoadDataTypes(bool all)
		{
			// Clearing also drops the current selection, so callers select a type again after the
			// refill.
			cbDataType.Items.Clear();
			foreach (SimpleDataType.SimpleDataTypeEnum dt in Enum.GetValues(typeof(SimpleDataType.SimpleDataTypeEnum)))
			{
				
				// Example: with all false, only the DateTime and Text entries are added and
				// Numeric is left out.
				if (all || dt == SimpleDataType.SimpleDataTypeEnum.DateTime || dt == SimpleDataType.SimpleDataTypeEnum.Text)
					cbDataType.Items.Add(new SimpleDataType(dt));
				
			}
		}
		
		
		/// <summary>
		/// Returns one more than the highest numeric suffix. Example: Parameter_2, Parameter_7 and
		/// Parameter_x give Parameter_8. A suffix that fails int.Parse counts as 0, so with no
		/// matching names the result is Parameter_1.
		/// </summary>
		private string GetNewParameterName()
		{
			
			int max = 0;
			for (int i = 0; i < parameters.Count; i++)
			{
				
				string s = parameters[i].Name;
				
				// Names without this exact prefix are skipped; the comparison is case-sensitive,
				// so parameter_5 does not count.
				if (s.StartsWith("Parameter_"))
				{
					
					int index = 0;
					// 10 is the length of "Parameter_".
					s = s.Substring(10);
					
					try
					{
						index = int.Parse(s);
					}
					catch (Exception)
					{
					}
					
					if (index > max)
					{
						max = index;
					}
					
				}
				
			}
			
			max++;
			
			return "Parameter_" + max.ToString();
			
		}
		
		private void AddParameter()
		{
			
			// The new parameter starts as String, which the editor shows as Text, and its prompt
			// starts equal to its generated name.
			ReportParameter param = new ReportParameter(GetNewParameterName(), DataTypeEnum.String);
			param.Prompt = param.Name;
			param.AllowBlank = true;
			param.Nullable = false;
			param.Hidden = false;
			
			// Empty containers are created here, so the editor's grid and value handlers find
			// non-null collections for the new parameter.
			param.ValidValues = new ValidValues();
			param.ValidValues.Values = new ParameterValueCollection();
			
			param.DefaultValue = new DefaultValue();
			
			// It is added to the collection first and then to the list. Setting SelectedIndex
			// raises LbParametersSelectedIndexChanged, which checks the previous parameter and
			// loads this one.
			parameters.Add(param);
			lbParameters.SelectedIndex = lbParameters.Items.Add(param);
			
		}
		
		/// <summary>
		/// Clears whichever value source the radio buttons do not select, so at most one of Values
		/// and DataSetReference survives for available and default values. Always returns true, so
		/// callers never block.
		/// </summary>
		private bool CheckParameter(ReportParameter parameter)
		{
			
			// Each pair of radio buttons maps to one value source, and a source whose button is
			// unchecked is dropped. Example: with Non-queried checked for available values,
			// DataSetReference is cleared and Values is kept.
			if (!rbFromQuery.Checked)
			{
				parameter.ValidValues.DataSetReference = null;
			}
			
			if (!rbNonQueried.Checked)
			{
				parameter.ValidValues.Values = null;
			}
			
			if (!rbDefaultValuesFromQuery.Checked)
			{
				parameter.DefaultValue.DataSetReference = null;
			}
			
			if (!rbDefaultValuesNonQueried.Checked)
			{
				// With the Null default checked, both default sources end up cleared, because
				// neither of their buttons is checked.
				parameter.DefaultValue.Values = null;
			}
			
			// An internal parameter is saved without a prompt.
			if (chbInternal.Checked)
			{
				parameter.Prompt = null;
			}
			
			return true;
			
		}
		
		/// <summary>
		/// clones the list of report parameters.
		/// </summary>
		/// <param name="source">list of report parameters</param>
		/// <returns>copy of list of report parameters</returns>
		internal static ReportParameterCollection CloneReportParameters(ReportParameterCollection source)
		{
			
			// A null source gives an empty collection rather than null, so callers can always
			// enumerate the result.
			if (source == null)
				return new ReportParameterCollection();
			
			// The parameters are serialized to text and parsed back, so the result holds objects
			// separate from the report's own.
			StringBuilder sb1 = new StringBuilder();
			
			XmlWriterSettings settings1 = new XmlWriterSettings();
			settings1.Indent = true;
			settings1.NewLineOnAttributes = true;
			settings1.Encoding = Encoding.UTF8;
			XmlWriter writer1 = XmlWriter.Create(sb1, settings1);
			
			// The copy carries only what Write emits in the RDL2005 form, since it is rebuilt from
			// this XML alone.
			source.Write(writer1, RDLVersion.Version.RDL2005);
			writer1.Flush();
			// Closing completes the document in sb1 before it is parsed.
			writer1.Close();
			
			XmlDocument doc1 = new XmlDocument();
			try
			{
				
				// If the written XML does not parse, the exception is swallowed and doc1 stays
				// empty.
				doc1.LoadXml(sb1.ToString());
				
			}
			catch
			{
			}
			
			// The new collection is built from the root element of the parsed text.
			return new ReportParameterCollection(doc1.DocumentElement);
			
		}
		
		/// <summary>
		/// After removal the selection stays at the same position, else moves to the previous item,
		/// else to the first. Example: removing item 2 of 3 selects the new item 2; removing the
		/// last of 3 selects item 1.
		/// </summary>
		private void DeleteParameter()
		{
			
			// The position is read before removal because the new selection is chosen relative to
			// it.
			int pos = lbParameters.SelectedIndex;
			
			ReportParameter param = lbParameters.SelectedItem as ReportParameter;
			
			// The parameter leaves both the collection and the list, but its parameterNames entry
			// stays; FormClosing skips it through parameters.Contains.
			parameters.Remove(param);
			lbParameters.Items.Remove(param);
			
			if (pos < lbParameters.Items.Count)
			{
				
				lbParameters.SelectedIndex = pos;
				
			}
			else if (pos > 0)
			{
				
				lbParameters.SelectedIndex = pos - 1;
				
			}
			else if (lbParameters.Items.Count > 0)
			{
				
				lbParameters.SelectedIndex = 0;
				
			}
			
		}
		
		/// <summary>
		/// The Up, Down, Add and Delete icons come from this assembly and are reused for the
		/// parameter list and both value grids.
		/// </summary>
		private void LoadImageResources()
		{
			
			btnAvailableValuesUp.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Up.ico").ToBitmap();
			btnAvailableValuesDown.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Down.ico").ToBitmap();
			btnAvailableValueAdd.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Add.ico").ToBitmap();
			btnAvailableValuesRemove.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Delete.ico").ToBitmap();
			
			btnDefaultValuesAdd.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Add.ico").ToBitmap();
			btnDefaultValuesDelete.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Delete.ico").ToBitmap();
			
			btnParametersUp.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Up.ico").ToBitmap();
			btnParametersDown.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Down.ico").ToBitmap();
			
		}
		
		/// <summary>
		/// Replaces the designer's English captions with localized texts. A colon is appended in
		/// code to the field labels that need one.
		/// </summary>
		private void LoadTextResources()
		{
			
			btnOK.Text = CyraVex.Resources.Text.Get("OK");
			btnCancel.Text = CyraVex.Resources.Text.Get("CANCEL");
			
			lblParameters.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Parameters");
			
			btnParametersAdd.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Add");
			btnParametersRemove.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Remove");
			
			gbProperties.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Properties");
			
			rbDefaultValuesNull.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportParameters.Null");
			rbDefaultValuesFromQuery.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportParameters.FromQuery");
			rbDefaultValuesNonQueried.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportParameters.Non-queried");
			
			lblAvailableValues.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportParameters.AvailableValues");
			lblDefaultValues.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportParameters.DefaultValues");
			
			rbFromQuery.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportParameters.FromQuery");
			rbNonQueried.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportParameters.Non-queried");
			chbAllowBlankValue.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportParameters.AllowBlankValue");
			chbAllowNullValue.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportParameters.AllowNullValue");
			chbMultiValue.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportParameters.Multi-value");
			chbInternal.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportParameters.Internal");
			chbHidden.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Hidden");
			
			lblPrompt.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportParameters.Prompt");
			// The colon is added here rather than taken from the resource text.
			lblDataType.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportParameters.DataType") + ":";
			lblName.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Name") + ":";
			dgvcolumnAvailableValuesLabel.HeaderText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportParameters.Label");
			dgvcolumnAvailableValuesValue.HeaderText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Value");
			lblAvailableValuesLabelField.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportParameters.LabelField") + ":";
			lblAvailableValuesValueField.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportParameters.ValueField") + ":";
			lblAvailableValuesDataSet.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportParameters.Dataset") + ":";
			dgvcolumnDefaultValues.HeaderText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Value");
			lblDefaultValuesValueField.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportParameters.ValueField") + ":";
			lblDefaultValuesDataSet.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportParameters.Dataset") + ":";
			
            chbUseInLoadingDataspace.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportParameters.UsedInLoadingDataspace");
            lblDimensionSpaceName.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportParameters.DimensionSpaceName") + ":";
            lblGroupName.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportParameters.GroupName") + ":";
            rbObjectName.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportParameters.ObjectName");
            rbObjectIdentifier.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportParameters.ObjectIdentifier");		
			
			// The window title comes from its own resource key.
			this.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportParameters");
			
		}
		
		/// <summary>
		/// Runs on every close. Only an OK result validates and writes back, and Cancel discards
		/// the copy.
		/// </summary>
		void ReportParameters_FormClosing(object sender, FormClosingEventArgs e)
		{
			
			// Any result other than OK skips all checks and writes, so the report keeps its
			// parameters as they were.
			if (this.DialogResult == DialogResult.OK)
			{
				
				bool allowOk = true;
				
				// Example: names A, B, A block OK, because the two A entries are different objects
				// with equal names. A single A only meets itself and passes.
				foreach (ReportParameter p in parameters)
				{
					
					// An empty name blocks OK. The check compares every pair, so any duplicate
					// name also blocks, including the unlisted client and user parameters.
					if (string.IsNullOrEmpty(p.Name))
					{
						
						allowOk = false;
						break;
						
					}
					
					foreach (ReportParameter p2 in parameters)
					{
						
						if (!object.ReferenceEquals(p, p2) && p.Name == p2.Name)
						{
							
							allowOk = false;
							
						}
						
					}
					
				}
				
				if (!allowOk)
				{
					MessageBox.Show(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportParameters.ParameterNamesMustBeUnique"));
					// Cancelling the close keeps the dialog open with every edit intact, so the
					// user can fix the names.
					e.Cancel = true;
					return;
				}
				
				// The parameter shown in the editor has not been through CheckParameter yet, since
				// that only runs when the selection changes.
				if (parameter != null)
				{
					if (!CheckParameter(parameter))
					{
						e.Cancel = true;
						return;
					}
				}
				
				// Assigned before renaming so UpdateReportParameterNames works against the edited
				// collection.
				reportDocumentLayout.Report.ReportParameters = parameters;
				
                // finding all values to be changed
                Dictionary<string, string> changedParameters = new Dictionary<string, string>();
                // Example: a loaded Parameter_1 renamed to Region gives the entry Parameter_1 to
                // Region. Parameters added in the dialog have no key here and are never mapped.
                foreach (string key in parameterNames.Keys)
                {
                    ReportParameter p = parameterNames[key];
                    // parameters.Contains skips parameters deleted in the dialog. The empty-name
                    // checks keep a blank name from being mapped.
                    if (parameters.Contains(p) && !string.IsNullOrEmpty(p.Name) && !string.IsNullOrEmpty(key) && p.Name != key)
                    {
                        changedParameters.Add(key, p.Name);
                    }
                }
                // change them
                if (changedParameters.Count > 0)
                {
                    // Keys are old names and values new names. The layout is refreshed only when
                    // something was renamed.
                    reportDocumentLayout.UpdateReportParameterNames(changedParameters);
                    reportLayout.RefreshReportLayout();
                    
                }
			}
		}
		
		/// <summary>
		/// Loads a parameter into the editor, or blanks and disables the editor for null. The
		/// control assignments raise their handlers, which write back into the parameter, so the
		/// order of the steps decides what state each handler sees.
		/// </summary>
		private void SelectParameter(ReportParameter parameter)
		{
			
			if (FreezData)
				return;
			
			this.parameter = parameter;
			
			// Clearing all four radio buttons makes the later Checked = true assignments raise
			// CheckedChanged, so the matching panels and grids are refilled even when the same
			// option was checked before.
			rbFromQuery.Checked = false;
			rbNonQueried.Checked = false;
			
			rbDefaultValuesNonQueried.Checked = false;
			rbDefaultValuesFromQuery.Checked = false;
			
			// Reloading the type list clears and refills cbDataType, so the matching type must be
			// reselected afterwards.
			LoadDataTypes((parameter == null || (parameter.UsedInQuery != BooleanEnum.True)));
			
			
			if (parameter == null)
			{
				
				// Unchecking raises the checkbox handler, which with a null parameter only updates
				// the panels.
				chbUseInLoadingDataspace.Checked = false;
				
				gbProperties.Enabled = false;
				
				tbName.Text = "";
				// With a null parameter every type is offered, so the Text entry is always found.
				foreach (SimpleDataType dt in cbDataType.Items)
				{
					
					// SimpleDataType == compares the wrapped enum value, not the instance.
					if (dt == SimpleDataType.SimpleDataTypeEnum.Text)
						cbDataType.SelectedItem = dt;
					
				}
				tbPrompt.Text = "";
				
				chbHidden.Checked = false;
				chbInternal.Checked = false;
				
				chbMultiValue.Checked = false;
				
				chbAllowNullValue.Checked = false;
				chbAllowBlankValue.Checked = false;
				
				rbNonQueried.Checked = false;
				rbFromQuery.Checked = false;
				
				rbDefaultValuesNonQueried.Checked = false;
				rbDefaultValuesFromQuery.Checked = false;
				rbDefaultValuesNull.Checked = false;
				
			}
			else
			{
				
				gbProperties.Enabled = true;
				
                // The prompt is saved first, because checking the box rewrites it with an empty
                // selection group, and unchecking it sets it to the name through tbPrompt.
                string rawPrompt = parameter.Prompt;
                
				// Setting this checkbox raises its CheckedChanged handler, which for a true value
				// resets prompt, values and defaults.
				chbUseInLoadingDataspace.Checked = (parameter.UsedInQuery == BooleanEnum.True);

                // Restoring the saved prompt keeps a stored selection group, which is parsed again
                // further down. An empty saved prompt is not restored.
                if (!string.IsNullOrEmpty(rawPrompt)) parameter.Prompt = rawPrompt;
                
				// Setting the text raises TbNameTextChanged, which stores the normalized form, so
				// merely selecting a parameter can already change its name.
				tbName.Text = parameter.Name;
				
				// With UsedInQuery true, only DateTime and Text are listed, so a parameter whose
				// type maps to Numeric finds no match and no type stays selected.
				SimpleDataType dt2 = new SimpleDataType(parameter.DataType);
				foreach (SimpleDataType dt in cbDataType.Items)
				{
					
					// Selecting the item raises CbDataTypeSelectedIndexChanged, which writes the
					// type back. Because SimpleDataType maps Integer and Empty to Numeric, such a
					// parameter is stored as Numeric once selected.
					if (dt == dt2)
						cbDataType.SelectedItem = dt;
					
				}
				// Raises TbPromptTextChanged, which writes the same text back to the prompt.
				tbPrompt.Text = parameter.Prompt;
				
				chbHidden.Checked = parameter.Hidden;
				
				// Set before the default-value radio buttons. When Non-queried is checked below,
				// UpdateDefaultValuesNonQueried then fills the single or the multi panel that
				// matches this flag.
				chbMultiValue.Checked = parameter.MultiValue;
				
				chbAllowNullValue.Checked = parameter.Nullable;
				chbAllowBlankValue.Checked = parameter.AllowBlank;
				
				if (parameter.ValidValues != null && parameter.ValidValues.DataSetReference != null)
				{
					
					// Clearing first makes the next assignment raise CheckedChanged even if the
					// button was already checked, so the query panel is always refilled.
					rbFromQuery.Checked = false;
					rbFromQuery.Checked = true;
					
				}
				else
				{
					
					// Raises RbNonQueriedCheckedChanged, which creates any missing value
					// containers and rebuilds the available-values grid.
					rbNonQueried.Checked = true;
					
				}
				
				if (parameter.DefaultValue == null)
				{
					// The default value branches below and CheckParameter require a DefaultValue
					// object.
					parameter.DefaultValue = new DefaultValue();
				}
				
				// Typed values win over a dataset reference when both are present; with neither,
				// Null is selected.
				if (parameter.DefaultValue.Values != null)
				{
					
					// Raises RbDefaultValuesNonQueriedCheckedChanged, which fills the grid or the
					// single-value text box.
					rbDefaultValuesNonQueried.Checked = true;
					
				}
				else if (parameter.DefaultValue.DataSetReference != null)
				{
					
					rbDefaultValuesFromQuery.Checked = false;
					rbDefaultValuesFromQuery.Checked = true;
					
				}
				else
				{
					
					rbDefaultValuesNull.Checked = true;
					
				}
				
				// Only Text parameters use the selection group. Its state is parsed back out of
				// the prompt string written by the selection handlers.
				if (parameter.UsedInQuery == BooleanEnum.True && parameter.DataType == DataTypeEnum.String)
				{
					
					// This replaces the empty group that CbDataTypeSelectedIndexChanged created
					// when the type was selected above, so it must come after the type selection.
					selectionGroup = new ParameterSelectionGroup(parameter.Prompt);
					
					// The dimension space is selected before the group because its handler fills
					// cbGroupName, which the next loop then searches.
					foreach (SimpleDimensionSpaceDef dimDef in cbDimensionSpaceName.Items)
					{
						
						if (dimDef != null)
						{
							
							if (dimDef.Name == selectionGroup.DimensionSpaceName)
							{
								
								cbDimensionSpaceName.SelectedItem = dimDef;
								break;
								
							}
							
						}
						
					}
					
					foreach (SimpleGroupDef grpDef in cbGroupName.Items)
					{
						
						if (grpDef != null)
						{
							
							// No break here, so the last group with the matching IdStr is the one
							// selected.
							if (grpDef.IdStr == selectionGroup.GroupIdStr)
							{
								
								cbGroupName.SelectedItem = grpDef;
								
							}
							
						}
						
					}
					
					// Any value type other than Name selects the identifier option.
					switch (selectionGroup.ValueType)
					{
						// Checking one radio button unchecks the other. If the choice changes, the
						// newly checked button's handler writes the value type into the prompt.
						case ParameterSelectionGroup.ObjectSelectionValueType.Name: { rbObjectName.Checked = true; break; }
						default: { rbObjectIdentifier.Checked = true; break; }
					}
					
				}
				
			}
		}
		
		/// <summary>
		/// Only acts when non-queried defaults are selected. Multi-value shows all values in the
		/// grid. Single value keeps exactly one entry, adding "" if empty and dropping the rest.
		/// Example: [a, b, c] becomes [a], shown in the text box.
		/// </summary>
		private void UpdateDefaultValuesNonQueried()
		{
			
			if (rbDefaultValuesNonQueried.Checked)
			{
				
				if (chbMultiValue.Checked)
				{
					
					// The grid is rebuilt from scratch so that row i holds value i.
					dgvDefaultValuesNonQueried.Rows.Clear();
					
					if (parameter.DefaultValue.Values == null)
					{
						
						parameter.DefaultValue.Values = new List<string>();
						
					}
					
					// The flag wraps only the filling loop; user edits afterwards are copied back
					// as normal.
					FreezRow = true;
					foreach (string val in parameter.DefaultValue.Values)
					{
						
						int rnr = dgvDefaultValuesNonQueried.Rows.Add();
						dgvDefaultValuesNonQueried.Rows[rnr].Cells[0].Value = val;
						
					}
					FreezRow = false;
					
				}
				else
				{
					
					if (parameter.DefaultValue.Values == null)
					{
						
						parameter.DefaultValue.Values = new List<string>();
						
					}
					
					if (parameter.DefaultValue.Values.Count == 0)
					{
						
						parameter.DefaultValue.Values.Add("");
						
					}
					
					// Switching from multi to single value drops every value after the first from
					// the working copy, not just from the view.
					if (parameter.DefaultValue.Values.Count > 1)
					{
						
						// Removes from the end down to index 1 so earlier indexes stay valid.
						for (int i = parameter.DefaultValue.Values.Count - 1; i > 0; i--)
						{
							
							parameter.DefaultValue.Values.RemoveAt(i);
							
						}
						
					}
					
					// Raises TbDefaultValuesValueTextChanged, which writes the same text back into
					// slot 0.
					tbDefaultValuesValue.Text = parameter.DefaultValue.Values[0];
					
				}
				
			}
			
		}
		
		/// <summary>
		/// In dataspace-loading mode the prompt, available values and default values are hidden,
		/// and the selection panel shows only for a Text parameter.
		/// </summary>
		private void UpdatePanels()
		{
			
			// Every panel's visibility is derived from the checked radio buttons and checkboxes,
			// so handlers call this after a change instead of toggling panels themselves.
			bool normal = !chbUseInLoadingDataspace.Checked;
			
			pAvailableValuesFromQuery.Visible = rbFromQuery.Checked && normal;
			pAvailableValuesNonQueried.Visible = rbNonQueried.Checked && normal;
			
			pDefaultValuesFromQuery.Visible = rbDefaultValuesFromQuery.Checked && normal;
			pDefaultValuesNonQueriedMultiValue.Visible = rbDefaultValuesNonQueried.Checked && chbMultiValue.Checked && normal;
			// Example: Non-queried defaults with Multi-value on show the grid panel; with
			// Multi-value off the single text box panel shows instead. Both sit at the same place
			// in the group box.
			pDefaultValuesNonQueriedSingleValue.Visible = rbDefaultValuesNonQueried.Checked && !chbMultiValue.Checked && normal;
			
			lblAvailableValues.Visible = normal;
			lblSeparator1.Visible = normal;
			
			lblDefaultValues.Visible = normal;
			lblSeparator2.Visible = normal;
			
			pPrompt.Visible = normal;
			
			pAvailableValuesRadioButtons.Visible = normal;
			pDefaultValuesRadioButtons.Visible = normal;
			
			if (parameter != null)
			{
			    // Example: loading mode with DateTime selected hides this panel and the normal
			    // sections too, which leaves only the name and type.
			    pUsedInLoadingDataspace.Visible = (!normal && (cbDataType.SelectedItem != null) && (((SimpleDataType)cbDataType.SelectedItem) == SimpleDataType.SimpleDataTypeEnum.Text));
            }
            else
            {
                pUsedInLoadingDataspace.Visible = false;
            }
		}
		
		void AddParameterButtonClick(object sender, EventArgs e)
		{
			
			AddParameter();
			
			// The enabled state follows the size of the whole collection, unlisted entries
			// included.
			btnParametersRemove.Enabled = parameters.Count > 0;
			
		}
		
		void RemoveParameterButtonClick(object sender, EventArgs e)
		{
			
			DeleteParameter();
			
			// Same rule as after adding, recomputed after the removal.
			btnParametersRemove.Enabled = parameters.Count > 0;
			
		}
		
		/// <summary>
		/// Validates the outgoing parameter before switching. If validation failed, the previous
		/// item would be reselected.
		/// </summary>
		void LbParametersSelectedIndexChanged(object sender, EventArgs e)
		{
			
			// Reselecting the parameter already loaded skips the check, which is the case when
			// TbNameTextChanged reassigns the item.
			if (lbParameters.SelectedItem != parameter)
			{
				
				if (parameter != null)
				{
					
					if (!CheckParameter(parameter))
					{
						
						lbParameters.SelectedItem = parameter;
						return;
						
					}
					
				}
				
			}
			
			// With FreezData set, this returns at once, but the button states below are still
			// recomputed.
			SelectParameter(lbParameters.SelectedItem as ReportParameter);

			// Up needs a list entry above the selection.
			btnParametersUp.Enabled = lbParameters.SelectedIndex > 0;
			btnParametersDown.Enabled = (lbParameters.SelectedIndex > -1) && (lbParameters.SelectedIndex < (parameters.Count - 3));
			// The remove button needs a selected item.
			btnParametersRemove.Enabled = (lbParameters.SelectedIndex > -1) && (parameters.Count > 0);
			
		}

		void BtnParametersUpClick(object sender, EventArgs e)
		{
			
			// The collection index is looked up separately because the unlisted client and user
			// parameters can shift collection positions. Example: the list item at 1 may be at
			// collection index 3.
			FreezData = true;
			
			int pos = lbParameters.SelectedIndex;
			
			ReportParameter item = lbParameters.SelectedItem as ReportParameter;
			
			// Assumes a selected item that is not first; the button is enabled only when
			// SelectedIndex > 0.
			int itempos = parameters.IndexOf(item);
			
			parameters.Remove(item);
			// Removing first and then inserting at itempos - 1 puts the item one place earlier.
			// Example: at collection index 3, it is removed and reinserted at 2.
			parameters.Insert(itempos - 1, item);
			
			lbParameters.Items.Remove(item);
			lbParameters.Items.Insert(pos - 1, item);
			
			// Setting the index raises the selection handler once more, which recomputes the
			// button states for the new position.
			lbParameters.SelectedIndex = pos - 1;
			
			FreezData = false;
			
		}
		
		void BtnParametersDownClick(object sender, EventArgs e)
		{
			
			// Same as moving up, with both the list and the collection shifting one place later.
			FreezData = true;
			
			int pos = lbParameters.SelectedIndex;
			
			ReportParameter item = lbParameters.SelectedItem as ReportParameter;
			
			int itempos = parameters.IndexOf(item);
			
			parameters.Remove(item);
			// Example: collection [a, b, c, d] with b at index 1 becomes [a, c, d] and then [a, c,
			// b, d].
			parameters.Insert(itempos + 1, item);
			
			lbParameters.Items.Remove(item);
			lbParameters.Items.Insert(pos + 1, item);
			
			lbParameters.SelectedIndex = pos + 1;
			
			FreezData = false;
			
		}
		
		/// <summary>
		/// Switching on makes the parameter hidden and single-valued, with blank allowed. It
		/// rewrites the prompt with an empty selection group, clears typed available and default
		/// values, and selects non-queried available values with a Null default. Switching off
		/// restores the prompt to the name.
		/// </summary>
		void ChbUseInLoadingDataspaceCheckedChanged(object sender, EventArgs e)
		{
			if (parameter != null)
			{
				
				// The flag is stored first because LoadDataTypes and the branches below read it
				// from the parameter.
				parameter.UsedInQuery = chbUseInLoadingDataspace.Checked ? BooleanEnum.True : BooleanEnum.False;
				
				// The allowed types depend on the new UsedInQuery value, so the list is rebuilt
				// before the panels update.
				LoadDataTypes((parameter == null || (parameter.UsedInQuery != BooleanEnum.True)));
				
				// If the value changes, this raises ChbHiddenCheckedChanged, which stores Hidden
				// and disables the prompt box.
				chbHidden.Checked = (parameter.UsedInQuery == BooleanEnum.True);

                // If the value changes, this raises ChbMultiValueCheckedChanged, which stores
                // MultiValue false and switches the default-value panels.
                chbMultiValue.Checked = false;
				
				if (parameter.UsedInQuery == BooleanEnum.True)
				{
					
					selectionGroup = new CyraVex.Designer.RDLReport.Types.ParameterSelectionGroup();
					
					// The prompt is written directly, not through tbPrompt, so the text box keeps
					// its old text while the prompt panel is hidden.
					parameter.Prompt = selectionGroup.ToString();
					
					// If the value changes, this raises RbNonQueriedCheckedChanged, which rebuilds
					// the grid from the values still present. The values are emptied below, so the
					// grid is cleared again afterwards.
					rbNonQueried.Checked = true;
					
					// free available values
					if ((parameter.ValidValues != null) && (parameter.ValidValues.Values != null))
						parameter.ValidValues.Values.Clear();

					dgvAvailableValues.Rows.Clear();
					
					
					// Checking Null unchecks the other default-value buttons, and their handlers
					// update the panels.
					rbDefaultValuesNull.Checked = true;
					
					// free default values
					if ((parameter.DefaultValue != null) && (parameter.DefaultValue.Values != null))
						parameter.DefaultValue.Values.Clear();

					dgvDefaultValuesNonQueried.Rows.Clear();
					
					// Raises ChbAllowBlankValueCheckedChanged, which stores AllowBlank true on the
					// parameter.
					chbAllowBlankValue.Checked = true;
					
					
				}
				else
				{
					
					// Raises TbPromptTextChanged, which replaces the stored selection-group string
					// with the name.
					tbPrompt.Text = parameter.Name;
					
				}
				
				
				
			}
			
			// This runs for a null parameter too, so the panels always follow the checkbox.
			UpdatePanels();
			
		}
		
		void CbDataTypeSelectedIndexChanged(object sender, EventArgs e)
		{
			
			// Blank values apply only to Text; other types also clear the checkbox.
			chbAllowBlankValue.Enabled = ((SimpleDataType)cbDataType.SelectedItem) == SimpleDataType.SimpleDataTypeEnum.Text;
			chbAllowBlankValue.Checked = chbAllowBlankValue.Checked && chbAllowBlankValue.Enabled;
			
			if (parameter != null)
			{
				
				// Through the shared enum values, Numeric is stored as Float, Text as String and
				// DateTime as DateTime.
				parameter.DataType = ((SimpleDataType)cbDataType.SelectedItem).ToDataTypeEnum();
				
                // reset the selection group
                cbDimensionSpaceName.SelectedItem = null;
                cbGroupName.Items.Clear();
                cbGroupName.SelectedItem = null;
                // Setting the dimension to null above raises its handler, which empties the
                // groups. The prompt keeps its old string until a new dimension, group or value
                // type is written.
                selectionGroup = new ParameterSelectionGroup();
			}
			
			UpdatePanels();
			
			
		}
		
		/// <summary>
		/// Refills the groups with those whose DimensionId matches the chosen dimension space. The
		/// old group choice is dropped with the list.
		/// </summary>
		void CbDimensionSpaceNameSelectedIndexChanged(object sender, EventArgs e)
		{
			
			// The list is cleared first, so a null selection leaves no stale groups.
			cbGroupName.Items.Clear();
			
			if (cbDimensionSpaceName.SelectedItem != null)
			{
				
				SimpleDimensionSpaceDef dimDef = (SimpleDimensionSpaceDef)cbDimensionSpaceName.SelectedItem;
				
				// Only the dimension's Name enters the selection group; its DimensionId is used
				// for the group filter below.
				selectionGroup.DimensionSpaceName = dimDef.Name;
				// The prompt carries the selection group in string form; every part chosen here is
				// written back at once.
				parameter.Prompt = selectionGroup.ToString();
				
				if (groups != null)
				{
					
					foreach (CyraVexGroup grp in groups)
					{
						
						// Example: a dimension space whose group has DimensionId 4 offers every
						// connection group with DimensionId 4, that group included.
						if (grp.DimensionId == dimDef.DimensionId)
							cbGroupName.Items.Add(new SimpleGroupDef(grp.Name, grp.IdStr));
						
					}
					
				}
				
			}
			
		}
		
		/// <summary>
		/// Stores only the chosen group's IdStr in the selection group and rewrites the prompt with
		/// it. parameter is not checked for null; these controls sit in gbProperties, which is
		/// disabled while no parameter is loaded.
		/// </summary>
		void CbGroupNameSelectedIndexChanged(object sender, EventArgs e)
		{
			
			if (cbGroupName.SelectedItem != null)
			{
				
				SimpleGroupDef grpDef = (SimpleGroupDef)cbGroupName.SelectedItem;
				
				selectionGroup.GroupIdStr = grpDef.IdStr;
				parameter.Prompt = selectionGroup.ToString();
				
			}
			
		}
		
		/// <summary>
		/// Acts only when this button becomes checked. Unchecking does nothing here, because the
		/// other button's handler then writes its own type.
		/// </summary>
		void RbObjectNameCheckedChanged(object sender, EventArgs e)
		{
			
			if (rbObjectName.Checked)
			{
				
				selectionGroup.ValueType = ParameterSelectionGroup.ObjectSelectionValueType.Name;
				parameter.Prompt = selectionGroup.ToString();
				
			}
			
		}
		
		/// <summary>
		/// The counterpart of RbObjectNameCheckedChanged: it stores the IdStr value type and
		/// rewrites the prompt.
		/// </summary>
		void RbObjectIdentifierCheckedChanged(object sender, EventArgs e)
		{
			
			if (rbObjectIdentifier.Checked)
			{
				
				selectionGroup.ValueType = ParameterSelectionGroup.ObjectSelectionValueType.IdStr;
				parameter.Prompt = selectionGroup.ToString();
				
			}
			
		}
		
		void ChbHiddenCheckedChanged(object sender, EventArgs e)
		{
			
			// A hidden parameter's prompt cannot be edited in the box.
			tbPrompt.Enabled = !chbHidden.Checked;
			
			// An empty prompt falls back to the parameter name so a hidden parameter still carries
			// a prompt.
			if (string.IsNullOrEmpty(tbPrompt.Text))
			{
				
				tbPrompt.Text = tbName.Text;
				
			}
			
			if (parameter != null)
			{
				
				parameter.Hidden = chbHidden.Checked;
				
			}
			
		}
		
		/// <summary>
		/// Internal only hides the prompt box; the prompt itself is cleared later by
		/// CheckParameter.
		/// </summary>
		void ChbInternalCheckedChanged(object sender, EventArgs e)
		{
			
			tbPrompt.Visible = !chbInternal.Checked;
			
			if (string.IsNullOrEmpty(tbPrompt.Text))
			{
				
				tbPrompt.Text = tbName.Text;
				
			}
			
		}
		
		void ChbMultiValueCheckedChanged(object sender, EventArgs e)
		{
			
			// Panels are updated before the values so the matching single- or multi-value panel is
			// visible when it is filled.
			UpdatePanels();
			
			if (parameter != null)
			{
				
				parameter.MultiValue = chbMultiValue.Checked;
				
			}
			
			// Reshapes the stored default values for the new mode, as described at
			// UpdateDefaultValuesNonQueried.
			UpdateDefaultValuesNonQueried();
			
		}
		
		void ChbAllowNullValueCheckedChanged(object sender, EventArgs e)
		{
			
			if (parameter != null)
			{
				
				// chbAllowNullValue is hidden in the designer, so this runs only when
				// SelectParameter loads the flag.
				parameter.Nullable = chbAllowNullValue.Checked;
				
			}
			
		}
		
		void ChbAllowBlankValueCheckedChanged(object sender, EventArgs e)
		{
			
			if (parameter != null)
			{
				
				// CbDataTypeSelectedIndexChanged unchecks this box for non-Text types, and that
				// change is stored here too.
				parameter.AllowBlank = chbAllowBlankValue.Checked;
				
			}
			
		}
		
		void TbNameTextChanged(object sender, EventArgs e)
		{
			
			if (parameter != null)
			{
				
				// The name is normalized before storing, so the stored name can differ from the
				// typed text.
				parameter.Name = ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(tbName.Text, true);
				
				FreezData = true;
				// Reassigning the item makes the list box redraw its text with the new name.
				// FreezData stops the resulting selection change from reloading the editor
				// mid-typing.
				lbParameters.Items[lbParameters.SelectedIndex] = parameter;
				FreezData = false;
				
			}
			
		}
		
		void TbPromptTextChanged(object sender, EventArgs e)
		{
			
			if (parameter != null)
			{
				
				// Each keystroke overwrites the prompt, including a stored selection-group string.
				parameter.Prompt = tbPrompt.Text;
				
			}
			
		}

		/// <summary>
		/// Rebuilds the grid from ValidValues.Values and creates missing containers, so grid row i
		/// always matches value i.
		/// </summary>
		void RbNonQueriedCheckedChanged(object sender, EventArgs e)
		{
			
			UpdatePanels();
			
			// Only the newly checked button does the data work; the unchecked side just updates
			// the panels.
			if (rbNonQueried.Checked)
			{
				
				dgvAvailableValues.Rows.Clear();
				
				if (parameter.ValidValues == null)
				{
					
					parameter.ValidValues = new ValidValues();
					
				}
				
				if (parameter.ValidValues.Values == null)
				{
					
					parameter.ValidValues.Values = new ParameterValueCollection();
					
				}
				
				foreach (ParameterValue item in parameter.ValidValues.Values)
				{
					
					int nr = dgvAvailableValues.Rows.Add();
					
					dgvAvailableValues.Rows[nr].Cells[0].Value = item.Label;
					dgvAvailableValues.Rows[nr].Cells[1].Value = item.Value;
					
				}
				
			}
			
		}
		
		void RbFromQueryCheckedChanged(object sender, EventArgs e)
		{
			
			UpdatePanels();
			
			if (rbFromQuery.Checked)
			{
				
				// A missing reference gets the first dataset, or "" when the report has none.
				if (parameter.ValidValues.DataSetReference == null)
				{
					
					List<string> allDataSets = reportDocumentLayout.GetAllDataSets();
					// Example: with datasets named Sales and Costs, the new reference points at
					// Sales.
					string defaultDataSetName = allDataSets.Count > 0 ? allDataSets[0] : "";
					
					parameter.ValidValues.DataSetReference = new DataSetReference(defaultDataSetName, "");
					
				}
				
				// Names are shown as texts and then converted back, so the stored reference uses
				// the names that match what the combo boxes show.
				cbAvailableValuesDataSet.Text = reportDocumentLayout.ConvertDataSetName2Text(parameter.ValidValues.DataSetReference.DataSetName);
				// The field texts are converted relative to the dataset text just shown, so a
				// field name is looked up in the dataset it belongs to.
				cbAvailableValuesLabelField.Text = reportDocumentLayout.ConvertFieldName2Text(cbAvailableValuesDataSet.Text, parameter.ValidValues.DataSetReference.LabelField);
				cbAvailableValuesValueField.Text = reportDocumentLayout.ConvertFieldName2Text(cbAvailableValuesDataSet.Text, parameter.ValidValues.DataSetReference.ValueField);
				
				parameter.ValidValues.DataSetReference.DataSetName = reportDocumentLayout.ConvertDataSetText2Name(cbAvailableValuesDataSet.Text);
				parameter.ValidValues.DataSetReference.LabelField = reportDocumentLayout.ConvertFieldText2Name(cbAvailableValuesDataSet.Text, cbAvailableValuesLabelField.Text);
				parameter.ValidValues.DataSetReference.ValueField = reportDocumentLayout.ConvertFieldText2Name(cbAvailableValuesDataSet.Text, cbAvailableValuesValueField.Text);
				
			}
			
		}
		
		/// <summary>
		/// The field list is rebuilt on each drop-down from the dataset text currently typed, so it
		/// follows dataset changes.
		/// </summary>
		void CbAvailableValuesValueFieldDropDown(object sender, EventArgs e)
		{
			
			cbAvailableValuesValueField.Items.Clear();
			
			foreach (string s in reportDocumentLayout.GetFieldTextsListForDataSetText(cbAvailableValuesDataSet.Text))
			{
				
				cbAvailableValuesValueField.Items.Add(s);
				
			}
			
		}
		
		void CbAvailableValuesLabelFieldDropDown(object sender, EventArgs e)
		{
			
			// The same refresh as for the value field, from the same dataset text.
			cbAvailableValuesLabelField.Items.Clear();
			
			foreach (string s in reportDocumentLayout.GetFieldTextsListForDataSetText(cbAvailableValuesDataSet.Text))
			{
				
				cbAvailableValuesLabelField.Items.Add(s);
				
			}
			
		}
		
		/// <summary>
		/// Relies on DataSetReference existing, which RbFromQueryCheckedChanged ensures when From
		/// query is selected.
		/// </summary>
		void CbAvailableValuesDataSetTextChanged(object sender, EventArgs e)
		{
			
			if (parameter != null)
			{
				
				parameter.ValidValues.DataSetReference.DataSetName = reportDocumentLayout.ConvertDataSetText2Name(cbAvailableValuesDataSet.Text);
				
			}
			
		}
		
		void CbAvailableValuesValueFieldTextChanged(object sender, EventArgs e)
		{
			
			if (parameter != null)
			{
				
				// The field text is converted relative to the dataset text currently shown, so the
				// same field text can map to a different name after the dataset changes.
				parameter.ValidValues.DataSetReference.ValueField = reportDocumentLayout.ConvertFieldText2Name(cbAvailableValuesDataSet.Text, cbAvailableValuesValueField.Text);
				
			}
			
		}
		
		void CbAvailableValuesLabelFieldTextChanged(object sender, EventArgs e)
		{
			
			if (parameter != null)
			{
				
				// Like the value field, the label field is converted against the current dataset
				// text.
				parameter.ValidValues.DataSetReference.LabelField = reportDocumentLayout.ConvertFieldText2Name(cbAvailableValuesDataSet.Text, cbAvailableValuesLabelField.Text);
				
			}
			
		}
		
		/// <summary>
		/// Grid rows and ValidValues.Values share indexes, so both are moved in the same step. Only
		/// a single selected cell is acted on.
		/// </summary>
		void BtnAvailableValuesUpClick(object sender, EventArgs e)
		{
			
			if ((parameter != null) && (dgvAvailableValues.SelectedCells.Count == 1))
			{
				
				// The row object is captured before removal, so the same row with its cell values
				// is reinserted.
				DataGridViewRow row = dgvAvailableValues.Rows[dgvAvailableValues.SelectedCells[0].RowIndex];
				int rownr = dgvAvailableValues.SelectedCells[0].RowIndex;
				int colnr = dgvAvailableValues.SelectedCells[0].ColumnIndex;
				
				if (rownr > 0)
				{
					
					dgvAvailableValues.Rows.Remove(row);
					dgvAvailableValues.Rows.Insert(rownr - 1, row);
					
					// The value is read at the old index before removal; removing then inserting
					// one place earlier swaps it with its predecessor.
					ParameterValue pv = parameter.ValidValues.Values[rownr];
					
					parameter.ValidValues.Values.Remove(pv);
					parameter.ValidValues.Values.Insert(rownr - 1, pv);
					
					// The moved cell is reselected, so repeated clicks keep moving the same entry.
					dgvAvailableValues.Rows[rownr - 1].Cells[colnr].Selected = true;
					
				}
				
			}
			
		}
		
		void BtnAvailableValuesDownClick(object sender, EventArgs e)
		{
			
			if ((parameter != null) && (dgvAvailableValues.SelectedCells.Count == 1))
			{
				
				DataGridViewRow row = dgvAvailableValues.Rows[dgvAvailableValues.SelectedCells[0].RowIndex];
				int rownr = dgvAvailableValues.SelectedCells[0].RowIndex;
				int colnr = dgvAvailableValues.SelectedCells[0].ColumnIndex;
				
				// The last row cannot move down.
				if (rownr < dgvAvailableValues.Rows.Count - 1)
				{
					
					dgvAvailableValues.Rows.Remove(row);
					dgvAvailableValues.Rows.Insert(rownr + 1, row);
					
					// Example: values [a, b, c] with b at row 1 become [a, c, b] in both the grid
					// and the list.
					ParameterValue pv = parameter.ValidValues.Values[rownr];
					
					parameter.ValidValues.Values.Remove(pv);
					parameter.ValidValues.Values.Insert(rownr + 1, pv);
					
					dgvAvailableValues.Rows[rownr + 1].Cells[colnr].Selected = true;
					
				}
				
			}
			
		}
		
		void BtnAvailableValueAddClick(object sender, EventArgs e)
		{
			
			if (parameter != null)
			{
				
				// The new row's first cell is selected, so the next move or remove acts on it.
				dgvAvailableValues.Rows.Add();
				dgvAvailableValues.Rows[dgvAvailableValues.Rows.Count - 1].Cells[0].Selected = true;
				
				// Adds a matching empty value so grid and list keep the same length.
				parameter.ValidValues.Values.Add(new ParameterValue());
				
			}
			
		}
		
		void BtnAvailableValuesRemoveClick(object sender, EventArgs e)
		{
			
			if ((parameter != null) && (dgvAvailableValues.SelectedCells.Count == 1))
			{
				
				int k = dgvAvailableValues.SelectedCells[0].RowIndex;
				
				// Exactly one selected cell is required, and its row index addresses both the grid
				// and the list.
				dgvAvailableValues.Rows.RemoveAt(k);
				
				// Removes the same index from the grid and the list to keep them aligned.
				parameter.ValidValues.Values.RemoveAt(k);
				
			}
			
		}
		
		void DgvAvailableValuesCellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			
			if ((e.RowIndex >= 0) && (e.ColumnIndex >= 0) && (parameter != null))
			{
				
				// Indexes past the list end are ignored, which covers rows the grid holds before
				// the list is extended.
				if (e.RowIndex < parameter.ValidValues.Values.Count)
				{
					
					if (e.ColumnIndex == 0)
					{
						
						// Column 0 is the label and any other column is the value, matching the
						// grid's two columns.
						parameter.ValidValues.Values[e.RowIndex].Label = dgvAvailableValues.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
						
					}
					else
					{
						
						parameter.ValidValues.Values[e.RowIndex].Value = dgvAvailableValues.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
						
					}
					
				}
				
			}
			
		}
		
		void RbDefaultValuesNonQueriedCheckedChanged(object sender, EventArgs e)
		{
			
			UpdatePanels();
			// As in ChbMultiValueCheckedChanged, the panels are updated first and then the values.
			UpdateDefaultValuesNonQueried();
			
		}
		
		void RbDefaultValuesFromQueryCheckedChanged(object sender, EventArgs e)
		{
			
			UpdatePanels();
			
			if (rbDefaultValuesFromQuery.Checked)
			{
				
				// Same defaulting as for available values: the first dataset, or "" when none
				// exists.
				if (parameter.DefaultValue.DataSetReference == null)
				{
					
					List<string> allDataSets = reportDocumentLayout.GetAllDataSets();
					string defaultDataSetName = allDataSets.Count > 0 ? allDataSets[0] : "";
					
					// The same defaulting as for available values, without a label field.
					parameter.DefaultValue.DataSetReference = new DataSetReference(defaultDataSetName, "");
					
				}
				
				cbDefaultValuesDataSet.Text = reportDocumentLayout.ConvertDataSetName2Text(parameter.DefaultValue.DataSetReference.DataSetName);
				cbDefaultValuesValueField.Text = reportDocumentLayout.ConvertFieldName2Text(cbDefaultValuesDataSet.Text, parameter.DefaultValue.DataSetReference.ValueField);
				
				// The same name-to-text-to-name pass as for available values, so the stored names
				// match what the combo boxes show.
				parameter.DefaultValue.DataSetReference.DataSetName = reportDocumentLayout.ConvertDataSetText2Name(cbDefaultValuesDataSet.Text);
				parameter.DefaultValue.DataSetReference.ValueField = reportDocumentLayout.ConvertFieldText2Name(cbDefaultValuesDataSet.Text, cbDefaultValuesValueField.Text);
				
			}
			
		}
		
		void RbDefaultValuesNullCheckedChanged(object sender, EventArgs e)
		{
			
			// Null needs no data work; CheckParameter clears both default sources when this
			// parameter is left or OK is pressed.
			UpdatePanels();
			
		}
		
		void CbDefaultValuesValueFieldDropDown(object sender, EventArgs e)
		{
			
			cbDefaultValuesValueField.Items.Clear();
			
			foreach (string s in reportDocumentLayout.GetFieldTextsListForDataSetText(cbDefaultValuesDataSet.Text))
			{
				
				cbDefaultValuesValueField.Items.Add(s);
				
			}
			
		}
		
		void CbDefaultValuesDataSetTextChanged(object sender, EventArgs e)
		{
			
			if (parameter != null)
			{
				
				// Relies on DefaultValue.DataSetReference existing, which
				// RbDefaultValuesFromQueryCheckedChanged creates when From query is selected.
				parameter.DefaultValue.DataSetReference.DataSetName = reportDocumentLayout.ConvertDataSetText2Name(cbDefaultValuesDataSet.Text);
				
			}
			
		}
		
		void CbDefaultValuesValueFieldTextChanged(object sender, EventArgs e)
		{
			
			if (parameter != null)
			{
				
				// The field text is converted against the default-value dataset text, not the
				// available-value one.
				parameter.DefaultValue.DataSetReference.ValueField = reportDocumentLayout.ConvertFieldText2Name(cbDefaultValuesDataSet.Text, cbDefaultValuesValueField.Text);
				
			}
			
		}
		
		void TbDefaultValuesValueTextChanged(object sender, EventArgs e)
		{
			
			if (parameter != null)
			{
				
				// Writes into slot 0, which UpdateDefaultValuesNonQueried creates when
				// single-value defaults are shown.
				parameter.DefaultValue.Values[0] = tbDefaultValuesValue.Text;
				
			}
			
		}
		
		void BtnDefaultValuesAddClick(object sender, EventArgs e)
		{
			
			if (parameter != null)
			{
				
				dgvDefaultValuesNonQueried.Rows.Add();
				// The new row's cell is selected, so Delete can act on it right away.
				dgvDefaultValuesNonQueried.Rows[dgvDefaultValuesNonQueried.Rows.Count - 1].Cells[0].Selected = true;
				
				// Keeps DefaultValue.Values the same length as the grid.
				parameter.DefaultValue.Values.Add("");
				
			}
			
		}
		
		void BtnDefaultValuesDeleteClick(object sender, EventArgs e)
		{
			
			if ((parameter != null) && (dgvDefaultValuesNonQueried.SelectedCells.Count == 1))
			{
				
				int k = dgvDefaultValuesNonQueried.SelectedCells[0].RowIndex;
				
				dgvDefaultValuesNonQueried.Rows.RemoveAt(k);
				
				// The grid row and the value at the same index are removed together, so later rows
				// keep their pairing.
				parameter.DefaultValue.Values.RemoveAt(k);
				
			}
			
		}
		
		void DgvDefaultValuesNonQueriedCellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			
			// Skips the write-back while UpdateDefaultValuesNonQueried fills the grid.
			if (!FreezRow)
			{
				if ((e.RowIndex >= 0) && (e.ColumnIndex >= 0) && (parameter != null))
				{
					
					if (e.RowIndex < parameter.DefaultValue.Values.Count)
					{
						
						// Example: editing row 2 to x sets Values[2] to x.
						parameter.DefaultValue.Values[e.RowIndex] = dgvDefaultValuesNonQueried.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
						
					}
					
				}
			}
			
		}
		
		/// <summary>
		/// Closing is driven by btnOK's DialogResult and by FormClosing, so the click needs no code
		/// of its own.
		/// </summary>
		void BtnOKClick(object sender, EventArgs e)
		{
			
		}
		
		/// <summary>
		/// List item for a dimension space. Shows Text, and Name and DimensionId link it to the
		/// selection group and its groups.
		/// </summary>
		class SimpleDimensionSpaceDef
		{
			
			public string Text = string.Empty;
			
			public string Name = string.Empty;
			/// <summary>
			/// -1 marks an unset id; the only constructor always overwrites it.
			/// </summary>
			public int DimensionId = -1;
			
			public SimpleDimensionSpaceDef(string text, string name, int dimensionId)
			{
				
				Text = text;
				Name = name;
				DimensionId = dimensionId;
				
			}
			
			public override string ToString()
			{
				
				// The combo box shows the dimension's display text.
				return this.Text;
				
			}
			
		}
		
		/// <summary>
		/// List item for a group. Shows Text, and IdStr is what the selection group stores.
		/// </summary>
		class SimpleGroupDef
		{
			
			public string Text = string.Empty;
			
			/// <summary>
			/// IdStr is the key stored in the selection group and matched in SelectParameter.
			/// </summary>
			public string IdStr = string.Empty;
			
			public SimpleGroupDef(string text, string idStr)
			{
				
				Text = text;
				IdStr = idStr;
				
			}
			
			public override string ToString()
			{
				
				// The combo box shows the group's name.
				return this.Text;
				
			}
			
		}
		
		/// <summary>
		/// Wraps the three data types the dialog offers. The enum values equal the matching
		/// DataTypeEnum values, so ToDataTypeEnum is a plain cast.
		/// </summary>
		class SimpleDataType
		{
			
			/// <summary>
			/// Holds one of the three enum values, or any other DataTypeEnum value cast in
			/// unchanged by the constructor.
			/// </summary>
			private SimpleDataTypeEnum value;
			
			public SimpleDataType(DataTypeEnum d)
			{
				
				// Empty and Integer have no entry of their own and are shown as Numeric.
				if ((d == DataTypeEnum.Boolean) || (d == DataTypeEnum.Integer))
				{
					
					// A Boolean or Integer parameter is shown as Numeric, and once that entry is
					// selected it is written back as Float.
					this.value = SimpleDataTypeEnum.Numeric;
					
				}
				else
				{
					
					// Other types are cast unchanged, so DateTime, Float and String land on their
					// matching entries.
					this.value = (SimpleDataTypeEnum)d;
					
				}
				
			}
			
			public SimpleDataType(SimpleDataTypeEnum d)
			{
				
				this.value = d;
				
			}
			
			public enum SimpleDataTypeEnum
			{
				
				/// <summary>
				/// Each entry takes its DataTypeEnum value, so Numeric shares Float's value and
				/// converting a Numeric selection yields Float.
				/// </summary>
				DateTime = (int)DataTypeEnum.DateTime,
				Numeric = (int)DataTypeEnum.Float,
				Text = (int)DataTypeEnum.String
				
			}
			
			public DataTypeEnum ToDataTypeEnum()
			{
				
				return (DataTypeEnum)this.value;
				
			}
			
			/// <summary>
			/// Builds the localized caption shown in cbDataType; any value other than DateTime or
			/// Numeric gets the Text caption.
			/// </summary>
			public override string ToString()
			{
				
				Assembly asm = Assembly.GetExecutingAssembly();
				
				switch (value)
				{
					
					case SimpleDataTypeEnum.DateTime:
						return CyraVex.Resources.Text.GetLocal(asm, "Parameter_Type_Date");
						
					case SimpleDataTypeEnum.Numeric:
						return CyraVex.Resources.Text.GetLocal(asm, "Parameter_Type_Numeric");
						
					default:
						return CyraVex.Resources.Text.GetLocal(asm, "Parameter_Type_Text");
						
				}
				
			}
			
			/// <summary>
			/// Compares the wrapped type. Equals and GetHashCode stay reference based, so combo
			/// boxes still tell item instances apart.
			/// </summary>
			public static bool operator ==(SimpleDataType d, SimpleDataType.SimpleDataTypeEnum dt)
			{
				
				// Used to test an item's type in SelectParameter, UpdatePanels and
				// CbDataTypeSelectedIndexChanged.
				return d.value == dt;
				
			}
			
			public static bool operator !=(SimpleDataType d, SimpleDataType.SimpleDataTypeEnum dt)
			{
				
				return d.value != dt;
				
			}
			
			public override bool Equals(object obj)
			{
				// Left to object equality, which the combo box relies on when it looks up
				// SelectedItem.
				return base.Equals(obj);
			}
			
			public override int GetHashCode()
			{
				return base.GetHashCode();
			}
			
			public static bool operator ==(SimpleDataType d, SimpleDataType dt)
			{
				
				// Example: two separate Text wrappers compare equal here, while Equals still tells
				// them apart.
				return d.value == dt.value;
				
			}
			
			public static bool operator !=(SimpleDataType d, SimpleDataType dt)
			{
				
				return d.value != dt.value;
				
			}
			
		}
		
		/// <summary>
		/// Disposes the designer components when disposing; the controls themselves are released
		/// through the base form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Creates and lays out every control, sets the designer defaults such as hidden panels and
		/// the disabled property box, and wires all event handlers. The constructor calls it before
		/// loading texts and icons, which assign to controls created here.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblParameters = new System.Windows.Forms.Label();
			this.lbParameters = new System.Windows.Forms.ListBox();
			this.btnParametersUp = new System.Windows.Forms.Button();
			this.btnParametersDown = new System.Windows.Forms.Button();
			this.btnParametersAdd = new System.Windows.Forms.Button();
			this.btnParametersRemove = new System.Windows.Forms.Button();
			this.gbProperties = new System.Windows.Forms.GroupBox();
			this.pUsedInLoadingDataspace = new System.Windows.Forms.Panel();
			this.cbGroupName = new System.Windows.Forms.ComboBox();
			this.cbDimensionSpaceName = new System.Windows.Forms.ComboBox();
			this.rbObjectIdentifier = new System.Windows.Forms.RadioButton();
			this.rbObjectName = new System.Windows.Forms.RadioButton();
			this.lblGroupName = new System.Windows.Forms.Label();
			this.lblDimensionSpaceName = new System.Windows.Forms.Label();
			this.pPrompt = new System.Windows.Forms.Panel();
			this.lblPrompt = new System.Windows.Forms.Label();
			this.tbPrompt = new System.Windows.Forms.TextBox();
			this.chbHidden = new System.Windows.Forms.CheckBox();
			this.chbInternal = new System.Windows.Forms.CheckBox();
			this.chbMultiValue = new System.Windows.Forms.CheckBox();
			this.chbAllowNullValue = new System.Windows.Forms.CheckBox();
			this.chbAllowBlankValue = new System.Windows.Forms.CheckBox();
			this.chbUseInLoadingDataspace = new System.Windows.Forms.CheckBox();
			this.pDefaultValuesRadioButtons = new System.Windows.Forms.Panel();
			this.rbDefaultValuesNull = new System.Windows.Forms.RadioButton();
			this.rbDefaultValuesFromQuery = new System.Windows.Forms.RadioButton();
			this.rbDefaultValuesNonQueried = new System.Windows.Forms.RadioButton();
			this.lblAvailableValues = new System.Windows.Forms.Label();
			this.lblDefaultValues = new System.Windows.Forms.Label();
			this.lblSeparator2 = new System.Windows.Forms.Label();
			this.pAvailableValuesRadioButtons = new System.Windows.Forms.Panel();
			this.rbFromQuery = new System.Windows.Forms.RadioButton();
			this.rbNonQueried = new System.Windows.Forms.RadioButton();
			this.cbDataType = new System.Windows.Forms.ComboBox();
			this.lblDataType = new System.Windows.Forms.Label();
			this.tbName = new System.Windows.Forms.TextBox();
			this.lblName = new System.Windows.Forms.Label();
			this.lblSeparator1 = new System.Windows.Forms.Label();
			this.pDefaultValuesNonQueriedSingleValue = new System.Windows.Forms.Panel();
			this.tbDefaultValuesValue = new System.Windows.Forms.TextBox();
			this.pDefaultValuesFromQuery = new System.Windows.Forms.Panel();
			this.cbDefaultValuesValueField = new System.Windows.Forms.ComboBox();
			this.lblDefaultValuesValueField = new System.Windows.Forms.Label();
			this.cbDefaultValuesDataSet = new System.Windows.Forms.ComboBox();
			this.lblDefaultValuesDataSet = new System.Windows.Forms.Label();
			this.pDefaultValuesNonQueriedMultiValue = new System.Windows.Forms.Panel();
			this.btnDefaultValuesDelete = new System.Windows.Forms.Button();
			this.btnDefaultValuesAdd = new System.Windows.Forms.Button();
			this.dgvDefaultValuesNonQueried = new System.Windows.Forms.DataGridView();
			this.dgvcolumnDefaultValues = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.pAvailableValuesNonQueried = new System.Windows.Forms.Panel();
			this.btnAvailableValuesRemove = new System.Windows.Forms.Button();
			this.btnAvailableValueAdd = new System.Windows.Forms.Button();
			this.btnAvailableValuesDown = new System.Windows.Forms.Button();
			this.btnAvailableValuesUp = new System.Windows.Forms.Button();
			this.dgvAvailableValues = new System.Windows.Forms.DataGridView();
			this.dgvcolumnAvailableValuesLabel = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dgvcolumnAvailableValuesValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.pAvailableValuesFromQuery = new System.Windows.Forms.Panel();
			this.cbAvailableValuesLabelField = new System.Windows.Forms.ComboBox();
			this.lblAvailableValuesLabelField = new System.Windows.Forms.Label();
			this.cbAvailableValuesValueField = new System.Windows.Forms.ComboBox();
			this.lblAvailableValuesValueField = new System.Windows.Forms.Label();
			this.cbAvailableValuesDataSet = new System.Windows.Forms.ComboBox();
			this.lblAvailableValuesDataSet = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.gbProperties.SuspendLayout();
			this.pUsedInLoadingDataspace.SuspendLayout();
			this.pPrompt.SuspendLayout();
			this.pDefaultValuesRadioButtons.SuspendLayout();
			this.pAvailableValuesRadioButtons.SuspendLayout();
			this.pDefaultValuesNonQueriedSingleValue.SuspendLayout();
			this.pDefaultValuesFromQuery.SuspendLayout();
			this.pDefaultValuesNonQueriedMultiValue.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvDefaultValuesNonQueried)).BeginInit();
			this.pAvailableValuesNonQueried.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvAvailableValues)).BeginInit();
			this.pAvailableValuesFromQuery.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblParameters
			// 
			this.lblParameters.AutoSize = true;
			this.lblParameters.Location = new System.Drawing.Point(13, 13);
			this.lblParameters.Name = "lblParameters";
			this.lblParameters.Size = new System.Drawing.Size(60, 13);
			this.lblParameters.TabIndex = 0;
			this.lblParameters.Text = "Parameters";
			// 
			// lbParameters
			// 
			this.lbParameters.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left)));
			this.lbParameters.FormattingEnabled = true;
			this.lbParameters.Location = new System.Drawing.Point(16, 30);
			this.lbParameters.Name = "lbParameters";
			this.lbParameters.Size = new System.Drawing.Size(135, 381);
			this.lbParameters.TabIndex = 1;
			this.lbParameters.SelectedIndexChanged += new System.EventHandler(this.LbParametersSelectedIndexChanged);
			// 
			// btnParametersUp
			// 
			this.btnParametersUp.Enabled = false;
			this.btnParametersUp.Location = new System.Drawing.Point(158, 30);
			this.btnParametersUp.Name = "btnParametersUp";
			this.btnParametersUp.Size = new System.Drawing.Size(22, 23);
			this.btnParametersUp.TabIndex = 2;
			this.btnParametersUp.UseVisualStyleBackColor = true;
			this.btnParametersUp.Click += new System.EventHandler(this.BtnParametersUpClick);
			// 
			// btnParametersDown
			// 
			this.btnParametersDown.Enabled = false;
			this.btnParametersDown.Location = new System.Drawing.Point(158, 59);
			this.btnParametersDown.Name = "btnParametersDown";
			this.btnParametersDown.Size = new System.Drawing.Size(22, 23);
			this.btnParametersDown.TabIndex = 3;
			this.btnParametersDown.UseVisualStyleBackColor = true;
			this.btnParametersDown.Click += new System.EventHandler(this.BtnParametersDownClick);
			// 
			// btnParametersAdd
			// 
			this.btnParametersAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnParametersAdd.Location = new System.Drawing.Point(29, 443);
			this.btnParametersAdd.Name = "btnParametersAdd";
			this.btnParametersAdd.Size = new System.Drawing.Size(111, 23);
			this.btnParametersAdd.TabIndex = 4;
			this.btnParametersAdd.Text = "Add";
			this.btnParametersAdd.UseVisualStyleBackColor = true;
			this.btnParametersAdd.Click += new System.EventHandler(this.AddParameterButtonClick);
			// 
			// btnParametersRemove
			// 
			this.btnParametersRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnParametersRemove.Enabled = false;
			this.btnParametersRemove.Location = new System.Drawing.Point(29, 472);
			this.btnParametersRemove.Name = "btnParametersRemove";
			this.btnParametersRemove.Size = new System.Drawing.Size(111, 23);
			this.btnParametersRemove.TabIndex = 5;
			this.btnParametersRemove.Text = "Remove";
			this.btnParametersRemove.UseVisualStyleBackColor = true;
			this.btnParametersRemove.Click += new System.EventHandler(this.RemoveParameterButtonClick);
			// 
			// gbProperties
			// 
			this.gbProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.gbProperties.Controls.Add(this.pPrompt);
			this.gbProperties.Controls.Add(this.chbUseInLoadingDataspace);
			this.gbProperties.Controls.Add(this.pDefaultValuesRadioButtons);
			this.gbProperties.Controls.Add(this.lblAvailableValues);
			this.gbProperties.Controls.Add(this.lblDefaultValues);
			this.gbProperties.Controls.Add(this.lblSeparator2);
			this.gbProperties.Controls.Add(this.pAvailableValuesRadioButtons);
			this.gbProperties.Controls.Add(this.cbDataType);
			this.gbProperties.Controls.Add(this.lblDataType);
			this.gbProperties.Controls.Add(this.tbName);
			this.gbProperties.Controls.Add(this.lblName);
			this.gbProperties.Controls.Add(this.lblSeparator1);
			this.gbProperties.Controls.Add(this.pDefaultValuesNonQueriedSingleValue);
			this.gbProperties.Controls.Add(this.pDefaultValuesFromQuery);
			this.gbProperties.Controls.Add(this.pDefaultValuesNonQueriedMultiValue);
			this.gbProperties.Controls.Add(this.pAvailableValuesNonQueried);
			this.gbProperties.Controls.Add(this.pAvailableValuesFromQuery);
			this.gbProperties.Controls.Add(this.pUsedInLoadingDataspace);
			this.gbProperties.Enabled = false;
			this.gbProperties.Location = new System.Drawing.Point(201, 13);
			this.gbProperties.Name = "gbProperties";
			this.gbProperties.Size = new System.Drawing.Size(482, 482);
			this.gbProperties.TabIndex = 6;
			this.gbProperties.TabStop = false;
			this.gbProperties.Text = "Properties";
			// 
			// pUsedInLoadingDataspace
			// 
			this.pUsedInLoadingDataspace.Controls.Add(this.cbGroupName);
			this.pUsedInLoadingDataspace.Controls.Add(this.cbDimensionSpaceName);
			this.pUsedInLoadingDataspace.Controls.Add(this.rbObjectIdentifier);
			this.pUsedInLoadingDataspace.Controls.Add(this.rbObjectName);
			this.pUsedInLoadingDataspace.Controls.Add(this.lblGroupName);
			this.pUsedInLoadingDataspace.Controls.Add(this.lblDimensionSpaceName);
			this.pUsedInLoadingDataspace.Location = new System.Drawing.Point(5, 98);
			this.pUsedInLoadingDataspace.Name = "pUsedInLoadingDataspace";
			this.pUsedInLoadingDataspace.Size = new System.Drawing.Size(466, 126);
			this.pUsedInLoadingDataspace.TabIndex = 22;
			this.pUsedInLoadingDataspace.Visible = false;
			// 
			// cbGroupName
			// 
			this.cbGroupName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbGroupName.FormattingEnabled = true;
			this.cbGroupName.Location = new System.Drawing.Point(153, 41);
			this.cbGroupName.Name = "cbGroupName";
			this.cbGroupName.Size = new System.Drawing.Size(312, 21);
			this.cbGroupName.TabIndex = 5;
			this.cbGroupName.SelectedIndexChanged += new System.EventHandler(this.CbGroupNameSelectedIndexChanged);
			// 
			// cbDimensionSpaceName
			// 
			this.cbDimensionSpaceName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.cbDimensionSpaceName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDimensionSpaceName.FormattingEnabled = true;
			this.cbDimensionSpaceName.Location = new System.Drawing.Point(153, 14);
			this.cbDimensionSpaceName.Name = "cbDimensionSpaceName";
			this.cbDimensionSpaceName.Size = new System.Drawing.Size(312, 21);
			this.cbDimensionSpaceName.TabIndex = 4;
			this.cbDimensionSpaceName.SelectedIndexChanged += new System.EventHandler(this.CbDimensionSpaceNameSelectedIndexChanged);
			// 
			// rbObjectIdentifier
			// 
			this.rbObjectIdentifier.AutoSize = true;
			this.rbObjectIdentifier.Location = new System.Drawing.Point(16, 100);
			this.rbObjectIdentifier.Name = "rbObjectIdentifier";
			this.rbObjectIdentifier.Size = new System.Drawing.Size(98, 17);
			this.rbObjectIdentifier.TabIndex = 3;
			this.rbObjectIdentifier.TabStop = true;
			this.rbObjectIdentifier.Text = "Object identifier";
			this.rbObjectIdentifier.UseVisualStyleBackColor = true;
			this.rbObjectIdentifier.CheckedChanged += new System.EventHandler(this.RbObjectIdentifierCheckedChanged);
			// 
			// rbObjectName
			// 
			this.rbObjectName.AutoSize = true;
			this.rbObjectName.Checked = true;
			this.rbObjectName.Location = new System.Drawing.Point(16, 70);
			this.rbObjectName.Name = "rbObjectName";
			this.rbObjectName.Size = new System.Drawing.Size(84, 17);
			this.rbObjectName.TabIndex = 2;
			this.rbObjectName.TabStop = true;
			this.rbObjectName.Text = "ObjectName";
			this.rbObjectName.UseVisualStyleBackColor = true;
			this.rbObjectName.CheckedChanged += new System.EventHandler(this.RbObjectNameCheckedChanged);
			// 
			// lblGroupName
			// 
			this.lblGroupName.AutoSize = true;
			this.lblGroupName.Location = new System.Drawing.Point(13, 44);
			this.lblGroupName.Name = "lblGroupName";
			this.lblGroupName.Size = new System.Drawing.Size(68, 13);
			this.lblGroupName.TabIndex = 1;
			this.lblGroupName.Text = "Group name:";
			// 
			// lblDimensionSpaceName
			// 
			this.lblDimensionSpaceName.AutoSize = true;
			this.lblDimensionSpaceName.Location = new System.Drawing.Point(13, 14);
			this.lblDimensionSpaceName.Name = "lblDimensionSpaceName";
			this.lblDimensionSpaceName.Size = new System.Drawing.Size(91, 13);
			this.lblDimensionSpaceName.TabIndex = 0;
			this.lblDimensionSpaceName.Text = "Dimension space:";
			// 
			// pPrompt
			// 
			this.pPrompt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.pPrompt.Controls.Add(this.lblPrompt);
			this.pPrompt.Controls.Add(this.tbPrompt);
			this.pPrompt.Controls.Add(this.chbHidden);
			this.pPrompt.Controls.Add(this.chbInternal);
			this.pPrompt.Controls.Add(this.chbMultiValue);
			this.pPrompt.Controls.Add(this.chbAllowNullValue);
			this.pPrompt.Controls.Add(this.chbAllowBlankValue);
			this.pPrompt.Location = new System.Drawing.Point(3, 96);
			this.pPrompt.Name = "pPrompt";
			this.pPrompt.Size = new System.Drawing.Size(470, 89);
			this.pPrompt.TabIndex = 21;
			// 
			// lblPrompt
			// 
			this.lblPrompt.AutoSize = true;
			this.lblPrompt.Location = new System.Drawing.Point(15, 12);
			this.lblPrompt.Name = "lblPrompt";
			this.lblPrompt.Size = new System.Drawing.Size(43, 13);
			this.lblPrompt.TabIndex = 4;
			this.lblPrompt.Text = "Prompt:";
			// 
			// tbPrompt
			// 
			this.tbPrompt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tbPrompt.Location = new System.Drawing.Point(155, 9);
			this.tbPrompt.Name = "tbPrompt";
			this.tbPrompt.Size = new System.Drawing.Size(312, 20);
			this.tbPrompt.TabIndex = 5;
			this.tbPrompt.TextChanged += new System.EventHandler(this.TbPromptTextChanged);
			// 
			// chbHidden
			// 
			this.chbHidden.AutoSize = true;
			this.chbHidden.Location = new System.Drawing.Point(18, 35);
			this.chbHidden.Name = "chbHidden";
			this.chbHidden.Size = new System.Drawing.Size(60, 17);
			this.chbHidden.TabIndex = 6;
			this.chbHidden.Text = "Hidden";
			this.chbHidden.UseVisualStyleBackColor = true;
			this.chbHidden.CheckedChanged += new System.EventHandler(this.ChbHiddenCheckedChanged);
			// 
			// chbInternal
			// 
			this.chbInternal.AutoSize = true;
			this.chbInternal.Location = new System.Drawing.Point(337, 35);
			this.chbInternal.Name = "chbInternal";
			this.chbInternal.Size = new System.Drawing.Size(61, 17);
			this.chbInternal.TabIndex = 8;
			this.chbInternal.Text = "Internal";
			this.chbInternal.UseVisualStyleBackColor = true;
			this.chbInternal.Visible = false;
			this.chbInternal.CheckedChanged += new System.EventHandler(this.ChbInternalCheckedChanged);
			// 
			// chbMultiValue
			// 
			this.chbMultiValue.AutoSize = true;
			this.chbMultiValue.Location = new System.Drawing.Point(18, 58);
			this.chbMultiValue.Name = "chbMultiValue";
			this.chbMultiValue.Size = new System.Drawing.Size(77, 17);
			this.chbMultiValue.TabIndex = 10;
			this.chbMultiValue.Text = "Multi-value";
			this.chbMultiValue.UseVisualStyleBackColor = true;
			this.chbMultiValue.CheckedChanged += new System.EventHandler(this.ChbMultiValueCheckedChanged);
			// 
			// chbAllowNullValue
			// 
			this.chbAllowNullValue.AutoSize = true;
			this.chbAllowNullValue.Location = new System.Drawing.Point(206, 58);
			this.chbAllowNullValue.Name = "chbAllowNullValue";
			this.chbAllowNullValue.Size = new System.Drawing.Size(99, 17);
			this.chbAllowNullValue.TabIndex = 7;
			this.chbAllowNullValue.Text = "Allow null value";
			this.chbAllowNullValue.UseVisualStyleBackColor = true;
			this.chbAllowNullValue.Visible = false;
			this.chbAllowNullValue.CheckedChanged += new System.EventHandler(this.ChbAllowNullValueCheckedChanged);
			// 
			// chbAllowBlankValue
			// 
			this.chbAllowBlankValue.AutoSize = true;
			this.chbAllowBlankValue.Location = new System.Drawing.Point(206, 35);
			this.chbAllowBlankValue.Name = "chbAllowBlankValue";
			this.chbAllowBlankValue.Size = new System.Drawing.Size(111, 17);
			this.chbAllowBlankValue.TabIndex = 9;
			this.chbAllowBlankValue.Text = "Allow empty value";
			this.chbAllowBlankValue.UseVisualStyleBackColor = true;
			this.chbAllowBlankValue.CheckedChanged += new System.EventHandler(this.ChbAllowBlankValueCheckedChanged);
			// 
			// chbUseInLoadingDataspace
			// 
			this.chbUseInLoadingDataspace.AutoSize = true;
			this.chbUseInLoadingDataspace.Location = new System.Drawing.Point(21, 17);
			this.chbUseInLoadingDataspace.Name = "chbUseInLoadingDataspace";
			this.chbUseInLoadingDataspace.Size = new System.Drawing.Size(146, 17);
			this.chbUseInLoadingDataspace.TabIndex = 20;
			this.chbUseInLoadingDataspace.Text = "Use in loading dataspace";
			this.chbUseInLoadingDataspace.UseVisualStyleBackColor = true;
			this.chbUseInLoadingDataspace.CheckedChanged += new System.EventHandler(this.ChbUseInLoadingDataspaceCheckedChanged);
			// 
			// pDefaultValuesRadioButtons
			// 
			this.pDefaultValuesRadioButtons.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pDefaultValuesRadioButtons.Controls.Add(this.rbDefaultValuesNull);
			this.pDefaultValuesRadioButtons.Controls.Add(this.rbDefaultValuesFromQuery);
			this.pDefaultValuesRadioButtons.Controls.Add(this.rbDefaultValuesNonQueried);
			this.pDefaultValuesRadioButtons.Location = new System.Drawing.Point(6, 364);
			this.pDefaultValuesRadioButtons.Name = "pDefaultValuesRadioButtons";
			this.pDefaultValuesRadioButtons.Size = new System.Drawing.Size(142, 112);
			this.pDefaultValuesRadioButtons.TabIndex = 14;
			// 
			// rbDefaultValuesNull
			// 
			this.rbDefaultValuesNull.AutoSize = true;
			this.rbDefaultValuesNull.Location = new System.Drawing.Point(15, 83);
			this.rbDefaultValuesNull.Name = "rbDefaultValuesNull";
			this.rbDefaultValuesNull.Size = new System.Drawing.Size(43, 17);
			this.rbDefaultValuesNull.TabIndex = 2;
			this.rbDefaultValuesNull.Text = "Null";
			this.rbDefaultValuesNull.UseVisualStyleBackColor = true;
			this.rbDefaultValuesNull.CheckedChanged += new System.EventHandler(this.RbDefaultValuesNullCheckedChanged);
			// 
			// rbDefaultValuesFromQuery
			// 
			this.rbDefaultValuesFromQuery.AutoSize = true;
			this.rbDefaultValuesFromQuery.Location = new System.Drawing.Point(15, 43);
			this.rbDefaultValuesFromQuery.Name = "rbDefaultValuesFromQuery";
			this.rbDefaultValuesFromQuery.Size = new System.Drawing.Size(77, 17);
			this.rbDefaultValuesFromQuery.TabIndex = 1;
			this.rbDefaultValuesFromQuery.Text = "From query";
			this.rbDefaultValuesFromQuery.UseVisualStyleBackColor = true;
			this.rbDefaultValuesFromQuery.CheckedChanged += new System.EventHandler(this.RbDefaultValuesFromQueryCheckedChanged);
			// 
			// rbDefaultValuesNonQueried
			// 
			this.rbDefaultValuesNonQueried.AutoSize = true;
			this.rbDefaultValuesNonQueried.Location = new System.Drawing.Point(15, 3);
			this.rbDefaultValuesNonQueried.Name = "rbDefaultValuesNonQueried";
			this.rbDefaultValuesNonQueried.Size = new System.Drawing.Size(83, 17);
			this.rbDefaultValuesNonQueried.TabIndex = 0;
			this.rbDefaultValuesNonQueried.Text = "Non-queried";
			this.rbDefaultValuesNonQueried.UseVisualStyleBackColor = true;
			this.rbDefaultValuesNonQueried.CheckedChanged += new System.EventHandler(this.RbDefaultValuesNonQueriedCheckedChanged);
			// 
			// lblAvailableValues
			// 
			this.lblAvailableValues.AutoSize = true;
			this.lblAvailableValues.Location = new System.Drawing.Point(18, 188);
			this.lblAvailableValues.Name = "lblAvailableValues";
			this.lblAvailableValues.Size = new System.Drawing.Size(84, 13);
			this.lblAvailableValues.TabIndex = 12;
			this.lblAvailableValues.Text = "Available values";
			// 
			// lblDefaultValues
			// 
			this.lblDefaultValues.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblDefaultValues.AutoSize = true;
			this.lblDefaultValues.Location = new System.Drawing.Point(18, 346);
			this.lblDefaultValues.Name = "lblDefaultValues";
			this.lblDefaultValues.Size = new System.Drawing.Size(75, 13);
			this.lblDefaultValues.TabIndex = 13;
			this.lblDefaultValues.Text = "Default values";
			// 
			// lblSeparator2
			// 
			this.lblSeparator2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lblSeparator2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblSeparator2.Location = new System.Drawing.Point(21, 355);
			this.lblSeparator2.Name = "lblSeparator2";
			this.lblSeparator2.Size = new System.Drawing.Size(450, 2);
			this.lblSeparator2.TabIndex = 17;
			// 
			// pAvailableValuesRadioButtons
			// 
			this.pAvailableValuesRadioButtons.Controls.Add(this.rbFromQuery);
			this.pAvailableValuesRadioButtons.Controls.Add(this.rbNonQueried);
			this.pAvailableValuesRadioButtons.Location = new System.Drawing.Point(6, 198);
			this.pAvailableValuesRadioButtons.Name = "pAvailableValuesRadioButtons";
			this.pAvailableValuesRadioButtons.Size = new System.Drawing.Size(142, 73);
			this.pAvailableValuesRadioButtons.TabIndex = 11;
			// 
			// rbFromQuery
			// 
			this.rbFromQuery.AutoSize = true;
			this.rbFromQuery.Location = new System.Drawing.Point(15, 43);
			this.rbFromQuery.Name = "rbFromQuery";
			this.rbFromQuery.Size = new System.Drawing.Size(77, 17);
			this.rbFromQuery.TabIndex = 1;
			this.rbFromQuery.Text = "From query";
			this.rbFromQuery.UseVisualStyleBackColor = true;
			this.rbFromQuery.CheckedChanged += new System.EventHandler(this.RbFromQueryCheckedChanged);
			// 
			// rbNonQueried
			// 
			this.rbNonQueried.AutoSize = true;
			this.rbNonQueried.Location = new System.Drawing.Point(15, 3);
			this.rbNonQueried.Name = "rbNonQueried";
			this.rbNonQueried.Size = new System.Drawing.Size(83, 17);
			this.rbNonQueried.TabIndex = 0;
			this.rbNonQueried.Text = "Non-queried";
			this.rbNonQueried.UseVisualStyleBackColor = true;
			this.rbNonQueried.CheckedChanged += new System.EventHandler(this.RbNonQueriedCheckedChanged);
			// 
			// cbDataType
			// 
			this.cbDataType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.cbDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDataType.FormattingEnabled = true;
			this.cbDataType.Location = new System.Drawing.Point(158, 69);
			this.cbDataType.Name = "cbDataType";
			this.cbDataType.Size = new System.Drawing.Size(312, 21);
			this.cbDataType.TabIndex = 3;
			this.cbDataType.SelectedIndexChanged += new System.EventHandler(this.CbDataTypeSelectedIndexChanged);
			// 
			// lblDataType
			// 
			this.lblDataType.AutoSize = true;
			this.lblDataType.Location = new System.Drawing.Point(18, 72);
			this.lblDataType.Name = "lblDataType";
			this.lblDataType.Size = new System.Drawing.Size(56, 13);
			this.lblDataType.TabIndex = 2;
			this.lblDataType.Text = "Data type:";
			// 
			// tbName
			// 
			this.tbName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tbName.Location = new System.Drawing.Point(158, 43);
			this.tbName.Name = "tbName";
			this.tbName.Size = new System.Drawing.Size(312, 20);
			this.tbName.TabIndex = 1;
			this.tbName.TextChanged += new System.EventHandler(this.TbNameTextChanged);
			// 
			// lblName
			// 
			this.lblName.AutoSize = true;
			this.lblName.Location = new System.Drawing.Point(18, 46);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(38, 13);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "Name:";
			// 
			// lblSeparator1
			// 
			this.lblSeparator1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lblSeparator1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblSeparator1.Location = new System.Drawing.Point(21, 195);
			this.lblSeparator1.Name = "lblSeparator1";
			this.lblSeparator1.Size = new System.Drawing.Size(450, 2);
			this.lblSeparator1.TabIndex = 12;
			// 
			// pDefaultValuesNonQueriedSingleValue
			// 
			this.pDefaultValuesNonQueriedSingleValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.pDefaultValuesNonQueriedSingleValue.Controls.Add(this.tbDefaultValuesValue);
			this.pDefaultValuesNonQueriedSingleValue.Location = new System.Drawing.Point(155, 364);
			this.pDefaultValuesNonQueriedSingleValue.Name = "pDefaultValuesNonQueriedSingleValue";
			this.pDefaultValuesNonQueriedSingleValue.Size = new System.Drawing.Size(321, 112);
			this.pDefaultValuesNonQueriedSingleValue.TabIndex = 15;
			this.pDefaultValuesNonQueriedSingleValue.Visible = false;
			// 
			// tbDefaultValuesValue
			// 
			this.tbDefaultValuesValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tbDefaultValuesValue.Location = new System.Drawing.Point(3, 2);
			this.tbDefaultValuesValue.Name = "tbDefaultValuesValue";
			this.tbDefaultValuesValue.Size = new System.Drawing.Size(312, 20);
			this.tbDefaultValuesValue.TabIndex = 0;
			this.tbDefaultValuesValue.TextChanged += new System.EventHandler(this.TbDefaultValuesValueTextChanged);
			// 
			// pDefaultValuesFromQuery
			// 
			this.pDefaultValuesFromQuery.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.pDefaultValuesFromQuery.Controls.Add(this.cbDefaultValuesValueField);
			this.pDefaultValuesFromQuery.Controls.Add(this.lblDefaultValuesValueField);
			this.pDefaultValuesFromQuery.Controls.Add(this.cbDefaultValuesDataSet);
			this.pDefaultValuesFromQuery.Controls.Add(this.lblDefaultValuesDataSet);
			this.pDefaultValuesFromQuery.Location = new System.Drawing.Point(155, 364);
			this.pDefaultValuesFromQuery.Name = "pDefaultValuesFromQuery";
			this.pDefaultValuesFromQuery.Size = new System.Drawing.Size(321, 112);
			this.pDefaultValuesFromQuery.TabIndex = 18;
			this.pDefaultValuesFromQuery.Visible = false;
			// 
			// cbDefaultValuesValueField
			// 
			this.cbDefaultValuesValueField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.cbDefaultValuesValueField.FormattingEnabled = true;
			this.cbDefaultValuesValueField.Location = new System.Drawing.Point(3, 61);
			this.cbDefaultValuesValueField.Name = "cbDefaultValuesValueField";
			this.cbDefaultValuesValueField.Size = new System.Drawing.Size(312, 21);
			this.cbDefaultValuesValueField.TabIndex = 2;
			this.cbDefaultValuesValueField.DropDown += new System.EventHandler(this.CbDefaultValuesValueFieldDropDown);
			this.cbDefaultValuesValueField.TextChanged += new System.EventHandler(this.CbDefaultValuesValueFieldTextChanged);
			// 
			// lblDefaultValuesValueField
			// 
			this.lblDefaultValuesValueField.AutoSize = true;
			this.lblDefaultValuesValueField.Location = new System.Drawing.Point(3, 45);
			this.lblDefaultValuesValueField.Name = "lblDefaultValuesValueField";
			this.lblDefaultValuesValueField.Size = new System.Drawing.Size(59, 13);
			this.lblDefaultValuesValueField.TabIndex = 1;
			this.lblDefaultValuesValueField.Text = "Value field:";
			// 
			// cbDefaultValuesDataSet
			// 
			this.cbDefaultValuesDataSet.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.cbDefaultValuesDataSet.FormattingEnabled = true;
			this.cbDefaultValuesDataSet.Location = new System.Drawing.Point(3, 21);
			this.cbDefaultValuesDataSet.Name = "cbDefaultValuesDataSet";
			this.cbDefaultValuesDataSet.Size = new System.Drawing.Size(312, 21);
			this.cbDefaultValuesDataSet.TabIndex = 0;
			this.cbDefaultValuesDataSet.TextChanged += new System.EventHandler(this.CbDefaultValuesDataSetTextChanged);
			// 
			// lblDefaultValuesDataSet
			// 
			this.lblDefaultValuesDataSet.AutoSize = true;
			this.lblDefaultValuesDataSet.Location = new System.Drawing.Point(3, 5);
			this.lblDefaultValuesDataSet.Name = "lblDefaultValuesDataSet";
			this.lblDefaultValuesDataSet.Size = new System.Drawing.Size(47, 13);
			this.lblDefaultValuesDataSet.TabIndex = 0;
			this.lblDefaultValuesDataSet.Text = "Dataset:";
			// 
			// pDefaultValuesNonQueriedMultiValue
			// 
			this.pDefaultValuesNonQueriedMultiValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.pDefaultValuesNonQueriedMultiValue.Controls.Add(this.btnDefaultValuesDelete);
			this.pDefaultValuesNonQueriedMultiValue.Controls.Add(this.btnDefaultValuesAdd);
			this.pDefaultValuesNonQueriedMultiValue.Controls.Add(this.dgvDefaultValuesNonQueried);
			this.pDefaultValuesNonQueriedMultiValue.Location = new System.Drawing.Point(155, 364);
			this.pDefaultValuesNonQueriedMultiValue.Name = "pDefaultValuesNonQueriedMultiValue";
			this.pDefaultValuesNonQueriedMultiValue.Size = new System.Drawing.Size(321, 112);
			this.pDefaultValuesNonQueriedMultiValue.TabIndex = 19;
			this.pDefaultValuesNonQueriedMultiValue.Visible = false;
			// 
			// btnDefaultValuesDelete
			// 
			this.btnDefaultValuesDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDefaultValuesDelete.Location = new System.Drawing.Point(293, 32);
			this.btnDefaultValuesDelete.Name = "btnDefaultValuesDelete";
			this.btnDefaultValuesDelete.Size = new System.Drawing.Size(22, 23);
			this.btnDefaultValuesDelete.TabIndex = 1;
			this.btnDefaultValuesDelete.UseVisualStyleBackColor = true;
			this.btnDefaultValuesDelete.Click += new System.EventHandler(this.BtnDefaultValuesDeleteClick);
			// 
			// btnDefaultValuesAdd
			// 
			this.btnDefaultValuesAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDefaultValuesAdd.Location = new System.Drawing.Point(293, 3);
			this.btnDefaultValuesAdd.Name = "btnDefaultValuesAdd";
			this.btnDefaultValuesAdd.Size = new System.Drawing.Size(22, 23);
			this.btnDefaultValuesAdd.TabIndex = 0;
			this.btnDefaultValuesAdd.UseVisualStyleBackColor = true;
			this.btnDefaultValuesAdd.Click += new System.EventHandler(this.BtnDefaultValuesAddClick);
			// 
			// dgvDefaultValuesNonQueried
			// 
			this.dgvDefaultValuesNonQueried.AllowUserToAddRows = false;
			this.dgvDefaultValuesNonQueried.AllowUserToDeleteRows = false;
			this.dgvDefaultValuesNonQueried.AllowUserToResizeRows = false;
			this.dgvDefaultValuesNonQueried.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.dgvDefaultValuesNonQueried.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.dgvDefaultValuesNonQueried.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvDefaultValuesNonQueried.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.dgvcolumnDefaultValues});
			this.dgvDefaultValuesNonQueried.Location = new System.Drawing.Point(3, 3);
			this.dgvDefaultValuesNonQueried.MultiSelect = false;
			this.dgvDefaultValuesNonQueried.Name = "dgvDefaultValuesNonQueried";
			this.dgvDefaultValuesNonQueried.RowHeadersVisible = false;
			this.dgvDefaultValuesNonQueried.RowHeadersWidth = 30;
			this.dgvDefaultValuesNonQueried.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.dgvDefaultValuesNonQueried.Size = new System.Drawing.Size(286, 106);
			this.dgvDefaultValuesNonQueried.TabIndex = 2;
			this.dgvDefaultValuesNonQueried.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.DgvDefaultValuesNonQueriedCellValueChanged);
			// 
			// dgvcolumnDefaultValues
			// 
			this.dgvcolumnDefaultValues.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.dgvcolumnDefaultValues.HeaderText = "Value";
			this.dgvcolumnDefaultValues.Name = "dgvcolumnDefaultValues";
			this.dgvcolumnDefaultValues.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvcolumnDefaultValues.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// pAvailableValuesNonQueried
			// 
			this.pAvailableValuesNonQueried.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.pAvailableValuesNonQueried.Controls.Add(this.btnAvailableValuesRemove);
			this.pAvailableValuesNonQueried.Controls.Add(this.btnAvailableValueAdd);
			this.pAvailableValuesNonQueried.Controls.Add(this.btnAvailableValuesDown);
			this.pAvailableValuesNonQueried.Controls.Add(this.btnAvailableValuesUp);
			this.pAvailableValuesNonQueried.Controls.Add(this.dgvAvailableValues);
			this.pAvailableValuesNonQueried.Location = new System.Drawing.Point(155, 198);
			this.pAvailableValuesNonQueried.Name = "pAvailableValuesNonQueried";
			this.pAvailableValuesNonQueried.Size = new System.Drawing.Size(321, 152);
			this.pAvailableValuesNonQueried.TabIndex = 15;
			this.pAvailableValuesNonQueried.Visible = false;
			// 
			// btnAvailableValuesRemove
			// 
			this.btnAvailableValuesRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAvailableValuesRemove.Location = new System.Drawing.Point(293, 87);
			this.btnAvailableValuesRemove.Name = "btnAvailableValuesRemove";
			this.btnAvailableValuesRemove.Size = new System.Drawing.Size(22, 23);
			this.btnAvailableValuesRemove.TabIndex = 4;
			this.btnAvailableValuesRemove.UseVisualStyleBackColor = true;
			this.btnAvailableValuesRemove.Click += new System.EventHandler(this.BtnAvailableValuesRemoveClick);
			// 
			// btnAvailableValueAdd
			// 
			this.btnAvailableValueAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAvailableValueAdd.Location = new System.Drawing.Point(293, 59);
			this.btnAvailableValueAdd.Name = "btnAvailableValueAdd";
			this.btnAvailableValueAdd.Size = new System.Drawing.Size(22, 23);
			this.btnAvailableValueAdd.TabIndex = 3;
			this.btnAvailableValueAdd.UseVisualStyleBackColor = true;
			this.btnAvailableValueAdd.Click += new System.EventHandler(this.BtnAvailableValueAddClick);
			// 
			// btnAvailableValuesDown
			// 
			this.btnAvailableValuesDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAvailableValuesDown.Location = new System.Drawing.Point(293, 32);
			this.btnAvailableValuesDown.Name = "btnAvailableValuesDown";
			this.btnAvailableValuesDown.Size = new System.Drawing.Size(22, 23);
			this.btnAvailableValuesDown.TabIndex = 2;
			this.btnAvailableValuesDown.UseVisualStyleBackColor = true;
			this.btnAvailableValuesDown.Click += new System.EventHandler(this.BtnAvailableValuesDownClick);
			// 
			// btnAvailableValuesUp
			// 
			this.btnAvailableValuesUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAvailableValuesUp.Location = new System.Drawing.Point(293, 3);
			this.btnAvailableValuesUp.Name = "btnAvailableValuesUp";
			this.btnAvailableValuesUp.Size = new System.Drawing.Size(22, 23);
			this.btnAvailableValuesUp.TabIndex = 1;
			this.btnAvailableValuesUp.UseVisualStyleBackColor = true;
			this.btnAvailableValuesUp.Click += new System.EventHandler(this.BtnAvailableValuesUpClick);
			// 
			// dgvAvailableValues
			// 
			this.dgvAvailableValues.AllowUserToAddRows = false;
			this.dgvAvailableValues.AllowUserToDeleteRows = false;
			this.dgvAvailableValues.AllowUserToResizeRows = false;
			this.dgvAvailableValues.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.dgvAvailableValues.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.dgvAvailableValues.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvAvailableValues.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.dgvcolumnAvailableValuesLabel,
			this.dgvcolumnAvailableValuesValue});
			this.dgvAvailableValues.Location = new System.Drawing.Point(3, 3);
			this.dgvAvailableValues.MultiSelect = false;
			this.dgvAvailableValues.Name = "dgvAvailableValues";
			this.dgvAvailableValues.RowHeadersVisible = false;
			this.dgvAvailableValues.RowHeadersWidth = 30;
			this.dgvAvailableValues.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.dgvAvailableValues.Size = new System.Drawing.Size(286, 146);
			this.dgvAvailableValues.TabIndex = 0;
			this.dgvAvailableValues.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.DgvAvailableValuesCellValueChanged);
			// 
			// dgvcolumnAvailableValuesLabel
			// 
			this.dgvcolumnAvailableValuesLabel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.dgvcolumnAvailableValuesLabel.HeaderText = "Label";
			this.dgvcolumnAvailableValuesLabel.Name = "dgvcolumnAvailableValuesLabel";
			this.dgvcolumnAvailableValuesLabel.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvcolumnAvailableValuesLabel.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.dgvcolumnAvailableValuesLabel.Width = 150;
			// 
			// dgvcolumnAvailableValuesValue
			// 
			this.dgvcolumnAvailableValuesValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.dgvcolumnAvailableValuesValue.HeaderText = "Value";
			this.dgvcolumnAvailableValuesValue.Name = "dgvcolumnAvailableValuesValue";
			this.dgvcolumnAvailableValuesValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// pAvailableValuesFromQuery
			// 
			this.pAvailableValuesFromQuery.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.pAvailableValuesFromQuery.Controls.Add(this.cbAvailableValuesLabelField);
			this.pAvailableValuesFromQuery.Controls.Add(this.lblAvailableValuesLabelField);
			this.pAvailableValuesFromQuery.Controls.Add(this.cbAvailableValuesValueField);
			this.pAvailableValuesFromQuery.Controls.Add(this.lblAvailableValuesValueField);
			this.pAvailableValuesFromQuery.Controls.Add(this.cbAvailableValuesDataSet);
			this.pAvailableValuesFromQuery.Controls.Add(this.lblAvailableValuesDataSet);
			this.pAvailableValuesFromQuery.Location = new System.Drawing.Point(155, 198);
			this.pAvailableValuesFromQuery.Name = "pAvailableValuesFromQuery";
			this.pAvailableValuesFromQuery.Size = new System.Drawing.Size(321, 152);
			this.pAvailableValuesFromQuery.TabIndex = 14;
			this.pAvailableValuesFromQuery.Visible = false;
			// 
			// cbAvailableValuesLabelField
			// 
			this.cbAvailableValuesLabelField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.cbAvailableValuesLabelField.FormattingEnabled = true;
			this.cbAvailableValuesLabelField.Location = new System.Drawing.Point(3, 103);
			this.cbAvailableValuesLabelField.Name = "cbAvailableValuesLabelField";
			this.cbAvailableValuesLabelField.Size = new System.Drawing.Size(312, 21);
			this.cbAvailableValuesLabelField.TabIndex = 4;
			this.cbAvailableValuesLabelField.DropDown += new System.EventHandler(this.CbAvailableValuesLabelFieldDropDown);
			this.cbAvailableValuesLabelField.TextChanged += new System.EventHandler(this.CbAvailableValuesLabelFieldTextChanged);
			// 
			// lblAvailableValuesLabelField
			// 
			this.lblAvailableValuesLabelField.AutoSize = true;
			this.lblAvailableValuesLabelField.Location = new System.Drawing.Point(3, 87);
			this.lblAvailableValuesLabelField.Name = "lblAvailableValuesLabelField";
			this.lblAvailableValuesLabelField.Size = new System.Drawing.Size(58, 13);
			this.lblAvailableValuesLabelField.TabIndex = 3;
			this.lblAvailableValuesLabelField.Text = "Label field:";
			// 
			// cbAvailableValuesValueField
			// 
			this.cbAvailableValuesValueField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.cbAvailableValuesValueField.FormattingEnabled = true;
			this.cbAvailableValuesValueField.Location = new System.Drawing.Point(3, 61);
			this.cbAvailableValuesValueField.Name = "cbAvailableValuesValueField";
			this.cbAvailableValuesValueField.Size = new System.Drawing.Size(312, 21);
			this.cbAvailableValuesValueField.TabIndex = 2;
			this.cbAvailableValuesValueField.DropDown += new System.EventHandler(this.CbAvailableValuesValueFieldDropDown);
			this.cbAvailableValuesValueField.TextChanged += new System.EventHandler(this.CbAvailableValuesValueFieldTextChanged);
			// 
			// lblAvailableValuesValueField
			// 
			this.lblAvailableValuesValueField.AutoSize = true;
			this.lblAvailableValuesValueField.Location = new System.Drawing.Point(3, 45);
			this.lblAvailableValuesValueField.Name = "lblAvailableValuesValueField";
			this.lblAvailableValuesValueField.Size = new System.Drawing.Size(59, 13);
			this.lblAvailableValuesValueField.TabIndex = 1;
			this.lblAvailableValuesValueField.Text = "Value field:";
			// 
			// cbAvailableValuesDataSet
			// 
			this.cbAvailableValuesDataSet.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.cbAvailableValuesDataSet.FormattingEnabled = true;
			this.cbAvailableValuesDataSet.Location = new System.Drawing.Point(3, 21);
			this.cbAvailableValuesDataSet.Name = "cbAvailableValuesDataSet";
			this.cbAvailableValuesDataSet.Size = new System.Drawing.Size(312, 21);
			this.cbAvailableValuesDataSet.TabIndex = 0;
			this.cbAvailableValuesDataSet.TextChanged += new System.EventHandler(this.CbAvailableValuesDataSetTextChanged);
			// 
			// lblAvailableValuesDataSet
			// 
			this.lblAvailableValuesDataSet.AutoSize = true;
			this.lblAvailableValuesDataSet.Location = new System.Drawing.Point(3, 5);
			this.lblAvailableValuesDataSet.Name = "lblAvailableValuesDataSet";
			this.lblAvailableValuesDataSet.Size = new System.Drawing.Size(47, 13);
			this.lblAvailableValuesDataSet.TabIndex = 0;
			this.lblAvailableValuesDataSet.Text = "Dataset:";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(527, 501);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 7;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.BtnOKClick);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(608, 501);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 8;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// ReportParameters
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(693, 536);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.gbProperties);
			this.Controls.Add(this.btnParametersRemove);
			this.Controls.Add(this.btnParametersAdd);
			this.Controls.Add(this.btnParametersDown);
			this.Controls.Add(this.btnParametersUp);
			this.Controls.Add(this.lbParameters);
			this.Controls.Add(this.lblParameters);
			this.KeyPreview = true;
			this.MinimumSize = new System.Drawing.Size(697, 533);
			this.Name = "ReportParameters";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ReportParameters";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ReportParameters_FormClosing);
			this.gbProperties.ResumeLayout(false);
			this.gbProperties.PerformLayout();
			this.pUsedInLoadingDataspace.ResumeLayout(false);
			this.pUsedInLoadingDataspace.PerformLayout();
			this.pPrompt.ResumeLayout(false);
			this.pPrompt.PerformLayout();
			this.pDefaultValuesRadioButtons.ResumeLayout(false);
			this.pDefaultValuesRadioButtons.PerformLayout();
			this.pAvailableValuesRadioButtons.ResumeLayout(false);
			this.pAvailableValuesRadioButtons.PerformLayout();
			this.pDefaultValuesNonQueriedSingleValue.ResumeLayout(false);
			this.pDefaultValuesNonQueriedSingleValue.PerformLayout();
			this.pDefaultValuesFromQuery.ResumeLayout(false);
			this.pDefaultValuesFromQuery.PerformLayout();
			this.pDefaultValuesNonQueriedMultiValue.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvDefaultValuesNonQueried)).EndInit();
			this.pAvailableValuesNonQueried.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvAvailableValues)).EndInit();
			this.pAvailableValuesFromQuery.ResumeLayout(false);
			this.pAvailableValuesFromQuery.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		
		// generated by designer
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Its caption is replaced in LoadTextResources.
		/// </summary>
		private System.Windows.Forms.Label lblParameters;
		/// <summary>
		/// Its items are the ReportParameter objects themselves, except the client and user
		/// parameters.
		/// </summary>
		private System.Windows.Forms.ListBox lbParameters;
		/// <summary>
		/// Enabled only when a list entry above the selection exists.
		/// </summary>
		private System.Windows.Forms.Button btnParametersUp;
		private System.Windows.Forms.Button btnParametersDown;
		private System.Windows.Forms.Button btnParametersAdd;
		/// <summary>
		/// Disabled in the designer until a parameter is listed and selected.
		/// </summary>
		private System.Windows.Forms.Button btnParametersRemove;
		/// <summary>
		/// Disabled in the designer and by SelectParameter while no parameter is loaded, which
		/// keeps the editing handlers from running without one.
		/// </summary>
		private System.Windows.Forms.GroupBox gbProperties;
		
		/// <summary>
		/// Toggling it disables the prompt box and stores Hidden on the parameter.
		/// </summary>
		private System.Windows.Forms.CheckBox chbHidden;
		/// <summary>
		/// Its text is written into the parameter's prompt on every change.
		/// </summary>
		private System.Windows.Forms.TextBox tbPrompt;
		private System.Windows.Forms.Label lblPrompt;
		/// <summary>
		/// Holds SimpleDataType items, rebuilt by LoadDataTypes whenever the loading mode changes.
		/// </summary>
		private System.Windows.Forms.ComboBox cbDataType;
		private System.Windows.Forms.Label lblDataType;
		/// <summary>
		/// Its text is normalized into the parameter's name on every change.
		/// </summary>
		private System.Windows.Forms.TextBox tbName;
		private System.Windows.Forms.Label lblName;
		
		/// <summary>
		/// Its DialogResult of OK is what makes FormClosing validate and write back.
		/// </summary>
		private System.Windows.Forms.Button btnOK;
		/// <summary>
		/// Set as the form's CancelButton, so Escape closes without writing.
		/// </summary>
		private System.Windows.Forms.Button btnCancel;
		
		private System.Windows.Forms.Label lblAvailableValues;
		
		private System.Windows.Forms.CheckBox chbAllowBlankValue;
		/// <summary>
		/// Hidden in the designer.
		/// </summary>
		private System.Windows.Forms.CheckBox chbAllowNullValue;
		private System.Windows.Forms.CheckBox chbMultiValue;
		/// <summary>
		/// Hidden in the designer; when checked, CheckParameter clears the prompt.
		/// </summary>
		private System.Windows.Forms.CheckBox chbInternal;
		
		private System.Windows.Forms.Label lblSeparator1;
		
		/// <summary>
		/// Shares its place with pAvailableValuesNonQueried; UpdatePanels shows at most one of the
		/// two.
		/// </summary>
		private System.Windows.Forms.Panel pAvailableValuesFromQuery;
		
		private System.Windows.Forms.Panel pAvailableValuesRadioButtons;
		private System.Windows.Forms.RadioButton rbFromQuery;
		private System.Windows.Forms.RadioButton rbNonQueried;
		
		/// <summary>
		/// Holds the grid and its move, add and remove buttons.
		/// </summary>
		private System.Windows.Forms.Panel pAvailableValuesNonQueried;
		/// <summary>
		/// Row i mirrors ValidValues.Values[i], with the label in column 0 and the value in column
		/// 1.
		/// </summary>
		private System.Windows.Forms.DataGridView dgvAvailableValues;
		
		private System.Windows.Forms.Label lblDefaultValues;
		private System.Windows.Forms.Label lblSeparator2;
		
		private System.Windows.Forms.ComboBox cbAvailableValuesLabelField;
		private System.Windows.Forms.Label lblAvailableValuesLabelField;
		private System.Windows.Forms.ComboBox cbAvailableValuesValueField;
		private System.Windows.Forms.Label lblAvailableValuesValueField;
		/// <summary>
		/// Filled once with the dataset texts; a typed text is converted to a dataset name on every
		/// change.
		/// </summary>
		private System.Windows.Forms.ComboBox cbAvailableValuesDataSet;
		private System.Windows.Forms.Label lblAvailableValuesDataSet;
		private System.Windows.Forms.Button btnAvailableValueAdd;
		private System.Windows.Forms.Button btnAvailableValuesDown;
		private System.Windows.Forms.Button btnAvailableValuesUp;
		
		/// <summary>
		/// Shares its place with the two non-queried default panels.
		/// </summary>
		private System.Windows.Forms.Panel pDefaultValuesFromQuery;
		private System.Windows.Forms.ComboBox cbDefaultValuesValueField;
		private System.Windows.Forms.Label lblDefaultValuesValueField;
		private System.Windows.Forms.ComboBox cbDefaultValuesDataSet;
		private System.Windows.Forms.Label lblDefaultValuesDataSet;
		private System.Windows.Forms.Panel pDefaultValuesRadioButtons;
		private System.Windows.Forms.RadioButton rbDefaultValuesNull;
		private System.Windows.Forms.RadioButton rbDefaultValuesFromQuery;
		private System.Windows.Forms.RadioButton rbDefaultValuesNonQueried;
		/// <summary>
		/// Shown only for non-queried defaults with Multi-value checked.
		/// </summary>
		private System.Windows.Forms.Panel pDefaultValuesNonQueriedMultiValue;
		private System.Windows.Forms.Button btnDefaultValuesDelete;
		private System.Windows.Forms.Button btnDefaultValuesAdd;
		/// <summary>
		/// Row i mirrors DefaultValue.Values[i].
		/// </summary>
		private System.Windows.Forms.DataGridView dgvDefaultValuesNonQueried;
		/// <summary>
		/// Shown only for non-queried defaults with Multi-value unchecked.
		/// </summary>
		private System.Windows.Forms.Panel pDefaultValuesNonQueriedSingleValue;
		/// <summary>
		/// Edits slot 0 of DefaultValue.Values.
		/// </summary>
		private System.Windows.Forms.TextBox tbDefaultValuesValue;
		private System.Windows.Forms.Button btnAvailableValuesRemove;
		
		private System.Windows.Forms.DataGridViewTextBoxColumn dgvcolumnAvailableValuesLabel;
		private System.Windows.Forms.DataGridViewTextBoxColumn dgvcolumnAvailableValuesValue;
		private System.Windows.Forms.DataGridViewTextBoxColumn dgvcolumnDefaultValues;
		/// <summary>
		/// Switches the editor into the dataspace-loading mode handled by
		/// ChbUseInLoadingDataspaceCheckedChanged.
		/// </summary>
		private System.Windows.Forms.CheckBox chbUseInLoadingDataspace;
        /// <summary>
        /// Hidden in loading mode together with the value sections.
        /// </summary>
        private System.Windows.Forms.Panel pPrompt;
        /// <summary>
        /// Shown by UpdatePanels only in loading mode with a Text type.
        /// </summary>
        private System.Windows.Forms.Panel pUsedInLoadingDataspace;
        private System.Windows.Forms.Label lblDimensionSpaceName;
        private System.Windows.Forms.Label lblGroupName;
        /// <summary>
        /// Checked in the designer, so the Name value type is the starting choice.
        /// </summary>
        private System.Windows.Forms.RadioButton rbObjectName;
        private System.Windows.Forms.RadioButton rbObjectIdentifier;
        /// <summary>
        /// Refilled by CbDimensionSpaceNameSelectedIndexChanged with the groups of the chosen
        /// dimension space.
        /// </summary>
        private System.Windows.Forms.ComboBox cbGroupName;
        /// <summary>
        /// Filled once by LoadDimensionSpaces and stays empty without a client connection.
        /// </summary>
        private System.Windows.Forms.ComboBox cbDimensionSpaceName;
	}
}
