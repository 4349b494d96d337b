/*
 * Hosts a WinForms report viewer for a local RDL report, builds input controls for the report's
 * parameters, and pushes their values into the report before it renders. PrepareParameterControls
 * turns each parameter in the definition into a label and an input on the top or right panel.
 * SetParametersFromControls reads those inputs back, adds the client and user parameters, and
 * calls SetParameters. The Generate buttons and the load handler refresh the report only after
 * that step succeeds. Drillthrough loads the target document, builds its data selection and data
 * sources, and pushes an entry onto drillThroughBackList; Back pops one and rebuilds the inputs
 * for the entry now on top.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using DalnoVo.Controls;
using CyraVex.Client;
using CyraVex.Designer.RDLReport.Types;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Log;
using CyraVex.Objects;
using CyraVex.Resources;
using CyraVex.Types;
using CyraVex.Types.Data;
using CyraVex.Types.Objects;
using Microsoft.Reporting.WinForms;
using DataTable = System.Data.DataTable;
using ReportParameter = Microsoft.Reporting.WinForms.ReportParameter;

namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// Implements ILocalizable through Localize, which reloads texts and viewer messages.
	/// </summary>
	public class ReportViewerControl: UserControl, ILocalizable
	{
		/// <summary>
		/// Orders keys with string.CompareTo, which compares by the current culture, so the sorted
		/// dictionaries in PrepareParameterControls list entries in that order rather than in
		/// definition or data order. A null x would throw. Inside this class the name hides
		/// System.StringComparer.
		/// </summary>
		public class StringComparer: IComparer<string>
		{			
			public int Compare(string x, string y)
			{
				return x.CompareTo(y);
			}
		}
		/// <summary>
		/// Pixel spacing for the parameter layout: margin pads the panel edges and separates rows,
		/// parameterHeight is one input row, valueWidth is the width of each input, and
		/// maxParameterPanelHeight caps the top panel's height.
		/// </summary>
		private int margin = 10;
		private int parameterHeight = 20;
		private int valueWidth = 150;
		private int maxParameterPanelHeight = 150;
		/// <summary>
		/// Assigned to the viewer in SetMessages, on load and on each Localize.
		/// </summary>
		private CustomReportViewerMessages customMessages = new CustomReportViewerMessages();
		/// <summary>
		/// Stack of report and layout pairs. Load pushes the root entry, each drillthrough pushes
		/// one, and Back pops one and reuses the new last entry, so the last item matches the
		/// report the viewer is showing.
		/// </summary>
		private List<DrillThroughParameters> drillThroughBackList = new List<DrillThroughParameters>();
		/// <summary>
		/// One entry per parameter in the definition, hidden ones included.
		/// PrepareParameterControls builds it and SetParametersFromControls reads it.
		/// </summary>
		private List<ParameterControlItem> parametersControls = new List<ParameterControlItem>();
		/// <summary>
		/// The layout this control was opened with. Drillthrough and the client parameter take the
		/// client and connection from this field, while activeReportDocumentLayout follows the
		/// report on screen.
		/// </summary>
		private ReportDocumentLayout reportDocumentLayout;
		private ReportDocumentLayout activeReportDocumentLayout;
		/// <summary>
		/// When true, Load builds the inputs from the definition defaults, applies them and renders
		/// without waiting for Generate.
		/// </summary>
		private bool refreshOnLoad;
		public List<DrillThroughParameters> DrillThroughBackList
		{
			get
			{
				return drillThroughBackList;
			}
		}
		public Microsoft.Reporting.WinForms.ReportViewer ReportViewer
		{
			get
			{
				return reportViewer;
			}
		}
		public ReportDocumentLayout ReportDocumentLayout
		{
			get
			{
				return reportDocumentLayout;
			}
			set
			{
				reportDocumentLayout = value;
			}
		}
		/// <summary>
		/// Set in Load, drillthrough and Back; the export menu reads its export flags.
		/// </summary>
		public ReportDocumentLayout ActiveReportDocumentLayout
		{
			get
			{
				return activeReportDocumentLayout;
			}
			set
			{
				activeReportDocumentLayout = value;
			}
		}
		public List<ParameterControlItem> ParametersControls
		{
			get
			{
				return parametersControls;
			}
		}
		public bool RefreshOnLoad
		{
			get
			{
				return refreshOnLoad;
			}
			set
			{
				refreshOnLoad = value;
			}
		}

		/// <summary>
		/// Both parameter panels start hidden; PrepareParameterControls shows one of them once
		/// there is at least one visible parameter.
		/// </summary>
		public ReportViewerControl()
		{
			InitializeComponent();
			LoadTextResources();
			panelTop.Visible = false;
			splitterTop.Visible = false;
			panelRight.Visible = false;
			splitterRight.Visible = false;
		}
		/// <summary>
		/// The viewer's built-in export toolbar button, found by name in Load so its items can be
		/// enabled per format; it stays null if not found.
		/// </summary>
		private ToolStripDropDownButton exportDropDownButton;
		/// <summary>
		/// Rebuilds the parameter inputs for report into the given list, placing them on the top
		/// panel, or on the right panel when showOnRight is set. When rpic is not null, its current
		/// values (after drillthrough or Back) take precedence over the definition defaults. The
		/// data sources of localReport supply dataset-backed defaults and valid values. Every path
		/// returns true, so callers' checks on the result always pass.
		/// </summary>
		public bool PrepareParameterControls(Microsoft.Reporting.WinForms.LocalReport localReport, Document.Template.RDLReport.Report report, List<ParameterControlItem> parametersControls, ReportParameterInfoCollection rpic, bool showOnRight = false)
		{
			Panel panelControls = showOnRight ? panelRight : panelTop;
			// Both panels are emptied whatever showOnRight is, keeping only their Generate
			// buttons, so switching sides between reports leaves no stale inputs. Walking
			// backwards keeps the indices valid while removing.
			parametersControls.Clear();
			for (int j = panelTop.Controls.Count - 1; j >= 0; j--)
			{
				Control c = panelTop.Controls[j];

				if (c != btnGenerateTop)
				{
					panelTop.Controls.Remove(c);
				}
			}
			for (int j = panelRight.Controls.Count - 1; j >= 0; j--)
			{
				Control c = panelRight.Controls[j];

				if (c != btnGenerateRight)
				{
					panelRight.Controls.Remove(c);
				}
			}
			panelRight.Visible = false;
			splitterRight.Visible = false;
			panelTop.Visible = false;
			splitterTop.Visible = false;
			// values holds the current parameter's default values as keys, and mso_labelsAndValues
			// maps a display label to a choice. Both are sorted with the nested comparer, so the
			// first default and the item order follow that sort, not source order.
			SortedDictionary<string, string> values = new SortedDictionary<string, string>(new StringComparer());
			SortedDictionary<string, MultiSelectionObject> mso_labelsAndValues = new SortedDictionary<string, MultiSelectionObject>(new StringComparer());
			bool addAllValues = false;
			int parametersCount = 0;
			int maxPromptWidthInOneLine = 1;
			// When the widest prompt is more than half the panel minus two margins, labels are
			// clamped to that width and given extra text lines. Example: a panel width of 689
			// gives a limit of 689/2 - 20 = 324. A 500-pixel prompt then gets width 324 and
			// 500/324 + 1 = 2 lines, so each row is 40 pixels high.
			int maxPromptWidth = CalculateMaxPromptWidth(report);
			if (maxPromptWidth > panelControls.Width / 2 - 2 * margin)
			{
				int totalPromptWidth = maxPromptWidth;
				maxPromptWidth = panelControls.Width / 2 - 2 * margin;
				maxPromptWidthInOneLine = totalPromptWidth / maxPromptWidth + 1;
			}
			int top = margin;

			// On the right, rows start below the Generate button, and the panel is sized to one
			// input column plus margins.
			if (showOnRight)
			{
				top = btnGenerateRight.Top + btnGenerateRight.Height + 2*margin;
				panelRight.Width = valueWidth + 2 * margin;
			}
			if (report != null && report.ReportParameters != null)
			{
				foreach (Document.Template.RDLReport.ReportParameter rp in report.ReportParameters)
				{
					values.Clear();
					mso_labelsAndValues.Clear();
					addAllValues = false;
					// fill values for using in controls
					if (rp.DefaultValue != null)
					{
						// Defaults come either from a dataset column or from literal values. If
						// the defaults and the valid values name the same dataset and value field,
						// every dataset choice is preselected later (addAllValues) and the default
						// dataset is not scanned.
						if (rp.DefaultValue.DataSetReference != null && !string.IsNullOrEmpty(rp.DefaultValue.DataSetReference.DataSetName))
						{
							addAllValues = false;
							if (rp.ValidValues != null && rp.ValidValues.DataSetReference != null && rp.ValidValues.DataSetReference.DataSetName == rp.DefaultValue.DataSetReference.DataSetName
								&& rp.ValidValues.DataSetReference.ValueField == rp.DefaultValue.DataSetReference.ValueField)
							{
								addAllValues = true;
							}
							if (!addAllValues)
							{
								// Only a data source whose name equals the dataset name is used.
								// Its value is cast to DataTable, and each distinct cell text of
								// the value field becomes a default.
								foreach (ReportDataSource rds in localReport.DataSources)
								{
									if (rds.Name == rp.DefaultValue.DataSetReference.DataSetName)
									{
										DataTable dt = rds.Value as DataTable;
										DataColumn dcValue = dt.Columns[rp.DefaultValue.DataSetReference.ValueField];
										if (dcValue != null)
										{
											foreach (DataRow dr in dt.Rows)
											{
												string strValue = dr[dcValue].ToString();
												if (!values.ContainsKey(strValue))
												{
													values.Add(strValue, "");
												}
											}
										}
									}
								}
							}
						}
						else if (rp.DefaultValue.Values != null)
						{
							foreach (string s in rp.DefaultValue.Values)
							{
								string strValue = s;
								// Float literals accept a comma as the decimal separator: "2,5"
								// becomes "2.5", parses invariantly to 2.5, and ToString then
								// formats it in the current culture. Valid values go through the
								// same steps, so the key lookups below compare like with like.
								if (rp.DataType == DataTypeEnum.Float)
								{
									strValue = strValue.Replace(",", ".");
									float fValue = float.Parse(strValue, System.Globalization.CultureInfo.InvariantCulture);
									strValue = fValue.ToString();
								}
								if (!values.ContainsKey(strValue))
								{
									values.Add(strValue, "");
								}
							}
						}
					}
					// Valid values fill mso_labelsAndValues. Entries with empty values are skipped
					// except for Boolean parameters, an empty label falls back to the value, and
					// when two entries share a label only the first is kept.
					if (rp.ValidValues != null)
					{
						if (rp.ValidValues.Values != null)
						{
							foreach (Document.Template.RDLReport.ParameterValue pv in rp.ValidValues.Values)
							{
								string label = pv.Label;
								string value = pv.Value;

								if (rp.DataType == DataTypeEnum.Float)
								{
									value = value.Replace(",", ".");
									value = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture).ToString();
								}
								if (rp.DataType==DataTypeEnum.Boolean || !string.IsNullOrEmpty(value))
								{
									if (string.IsNullOrEmpty(label))
									{
										label = value;
									}
									// Literal valid values are preselected only when their value
									// is among the defaults; addAllValues does not apply here.
									bool selected = value != null && values.ContainsKey(value);
									MultiSelectionObject mso = new MultiSelectionObject(label, value, selected);
									if (!mso_labelsAndValues.ContainsKey(label))
									{
										mso_labelsAndValues.Add(label, mso);
									}
								}
							}
						}
						else if (rp.ValidValues.DataSetReference != null)
						{
							foreach (ReportDataSource rds in localReport.DataSources)
							{
								if (rds.Name == rp.ValidValues.DataSetReference.DataSetName)
								{
									DataTable dt = rds.Value as DataTable;
									// The label and value columns are looked up by name and may be
									// absent. A missing value column yields no choices, and a
									// missing label column shows the value text instead.
									DataColumn dcLabel = null;
									if (rp.ValidValues.DataSetReference.LabelField != null)
									{
										if (dt.Columns.Contains(rp.ValidValues.DataSetReference.LabelField))
										{
											dcLabel = dt.Columns[rp.ValidValues.DataSetReference.LabelField];
										}
									}
									DataColumn dcValue = null;
									if (rp.ValidValues.DataSetReference.ValueField != null)
									{
										if (dt.Columns.Contains(rp.ValidValues.DataSetReference.ValueField))
										{
											dcValue = dt.Columns[rp.ValidValues.DataSetReference.ValueField];
										}
									}
									if (dcValue != null)
									{
										if (dcLabel == null)
										{
											dcLabel = dcValue;
										}
										foreach (DataRow dr in dt.Rows)
										{
											string label = dr[dcLabel].ToString();
											string value = dr[dcValue].ToString();
											if (rp.DataType == DataTypeEnum.Boolean || !string.IsNullOrEmpty(value))
											{
												if (string.IsNullOrEmpty(label))
												{
													label = value;
												}
												// Dataset choices are preselected when addAllValues
												// is set or when the value is one of the defaults.
												bool selected = addAllValues || values.ContainsKey(value);
												MultiSelectionObject mso = new MultiSelectionObject(label, value, selected);
												if (!mso_labelsAndValues.ContainsKey(label))
												{
													mso_labelsAndValues.Add(label, mso);
												}
											}
										}
									}

								}
							}
						}
					}

					Label label1 = new Label();
					label1.Text = rp.Prompt;
					// Choice of input: with no valid values (null, or no dataset reference and an
					// empty list), a DateTime parameter gets a date picker and any other type a
					// text box. Otherwise a single-value parameter gets a combo box and a
					// multi-value parameter a checked combo.
					Control c1 = null;
					if (rp.ValidValues == null || ((rp.ValidValues.DataSetReference == null) && (rp.ValidValues.Values == null || rp.ValidValues.Values.Count == 0)))
					{
						if (rp.DataType == DataTypeEnum.DateTime)
						{
							DateTimePicker dtp = new DateTimePicker();
							dtp.Format = DateTimePickerFormat.Short;
							c1 = dtp;

							// The first value from rpic wins. Otherwise the first sorted default
							// is tried, and if it does not parse the picker keeps its initial
							// value.
							if (rpic != null && rpic[rp.Name] != null && rpic[rp.Name].Values.Count > 0)
							{
								DateTime time;
								if (DateTime.TryParse(rpic[rp.Name].Values[0], out time))
								{
									dtp.Value = time;
								}
							}
							else if (values.Count > 0)
							{
								foreach (string s in values.Keys)
								{
									DateTime time;
									if (!DateTime.TryParse(s, out time))
									{
										break;
									}
									dtp.Value = time;
									break;
								}
							}
						}
						else
						{
							TextBox tb = new TextBox();
							c1 = tb;

							if (rpic != null && rpic[rp.Name] != null && rpic[rp.Name].Values.Count > 0)
							{
								 ReportParameterInfo reportParameterInfo =rpic[rp.Name];
								tb.Text = reportParameterInfo.Values[0];
							}
							else if (values.Count > 0)
							{
								foreach (string s in values.Keys)
								{
									tb.Text = s;
									break;
								}
							}
						}
					}
					else
					{
						if (rp.ValidValues != null && !rp.MultiValue)
						{
							ComboBox cb = new ComboBox();
							c1 = cb;
							bool selectedItemFound = false;
							// When rpic has a value, only an item whose Value equals rpic's first
							// value is selected, and the preselection from the definition is not
							// consulted. With no rpic value, the first preselected item is chosen.
							// If nothing matches, the combo starts with no selection.
							foreach (MultiSelectionObject mso in mso_labelsAndValues.Values)
							{
								int index = cb.Items.Add(mso);
								if (selectedItemFound == false && rpic != null && rpic[rp.Name] != null && rpic[rp.Name].Values.Count > 0)
								{
									 ReportParameterInfo reportParameterInfo =rpic[rp.Name];

									if (mso.Value == reportParameterInfo.Values[0])
									{
										cb.SelectedIndex = index;
										selectedItemFound = true;
									}
								}
								else if (mso.Selected && !selectedItemFound)
								{
									cb.SelectedIndex = index;
									selectedItemFound = true;
								}
							}
						}
						else if (rp.ValidValues != null && rp.MultiValue)
						{
							CheckedComboBox ccb = new CheckedComboBox();

							c1 = ccb;
							foreach (MultiSelectionObject mso in mso_labelsAndValues.Values)
							{
								// Items are checked from rpic's values when it has any, otherwise
								// from the preselection computed above.
								if (rpic != null && rpic[rp.Name] != null && rpic[rp.Name].Values.Count > 0)
								{
									if (rpic[rp.Name].Values.Contains(mso.Value))
									{
										ccb.CheckedListBox.Items.Add(mso, true);
									}
									else
									{
										ccb.CheckedListBox.Items.Add(mso, false);
									}
								}
								else
								{
									ccb.CheckedListBox.Items.Add(mso, mso.Selected);
								}
							}
						}
					}
					// Hidden parameters still get a control and a list entry but no parent, so
					// SetParametersFromControls still sends their default or passed-in values
					// without showing them.
					if (!rp.Hidden)
					{
						parametersCount++;
						label1.Parent = panelControls;
						c1.Parent = panelControls;
						// The right layout stacks each label above its input. The top layout puts
						// the label on the left at the shared prompt width, with the input after
						// it. Example for the top layout with single-line prompts: rows start at
						// 10 and each adds 20 + 10, so three visible parameters end at top = 100.
						if (showOnRight)
						{
							label1.Left = margin;
							label1.Top = top;
							label1.AutoSize = true;

							top += label1.Height + margin / 2;
							c1.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
							c1.Left = margin;
							c1.Top = top;
							c1.Width = valueWidth;
							c1.Height = parameterHeight;
							top += parameterHeight + margin;

						}
						else
						{
							label1.Left = margin;
							label1.Top = top + 3;
							label1.Width = maxPromptWidth;
							label1.Height = parameterHeight*maxPromptWidthInOneLine;
							c1.Left = label1.Left + label1.Width + margin;
							c1.Top = top;
							c1.Width = valueWidth;
							c1.Height = parameterHeight;
							top += parameterHeight * maxPromptWidthInOneLine + margin;
						}
					}
					parametersControls.Add(new ParameterControlItem(label1, c1, rp));
				}
			}
			// A panel is shown only if some parameter is visible. The top panel takes the
			// accumulated height capped at 150, so five single-line rows reach 160 and are capped.
			if (parametersCount != 0)
			{
				if (showOnRight)
				{
					panelRight.Visible = true;
					splitterRight.Visible = true;
				}
				else
				{
					panelTop.Height = Math.Min(top, maxParameterPanelHeight);
					panelTop.Visible = true;
					splitterTop.Visible = true;
				}
			}
			return true;
		}
		/// <summary>
		/// Builds the full parameter list for localReport and applies it in one SetParameters call.
		/// Returns false when a required input is empty, a multi-value input has nothing selected,
		/// or SetParameters throws (the error is shown). In the first two cases the parameters that
		/// were set are still applied.
		/// </summary>
		public bool SetParametersFromControls(List<ParameterControlItem> parametersControls, Microsoft.Reporting.WinForms.LocalReport localReport)
		{
			bool allParametersSet = true;
			List<ReportParameter> reportParameters = new List<ReportParameter>();

			// The client object is serialized with BinaryFormatter and passed as Base64 text in a
			// reserved parameter, together with the connection's user name. Without a client, both
			// reserved parameters are sent as empty strings.
			if (reportDocumentLayout.Client != null)
			{
				MemoryStream memoryStream = new MemoryStream();
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				binaryFormatter.Serialize(memoryStream, reportDocumentLayout.Client);
				string base64String = Convert.ToBase64String(memoryStream.ToArray());
				reportParameters.Add(new ReportParameter(ReportDocumentLayout.CyraVexClientParameterName, base64String));
				reportParameters.Add(new ReportParameter(ReportDocumentLayout.CyraVexUserParameterName, reportDocumentLayout.Client.Connection.UserInfo.Name));
			}
			else
			{
				reportParameters.Add(new ReportParameter(ReportDocumentLayout.CyraVexClientParameterName, ""));
				reportParameters.Add(new ReportParameter(ReportDocumentLayout.CyraVexUserParameterName, ""));
			}
			if (parametersControls.Count > 0)
			{
				foreach (ParameterControlItem pci in parametersControls)
				{
					// Inputs with the reserved names are skipped, so those values are not
					// overridden or set twice.
					if (pci.Parameter.Name != ReportDocumentLayout.CyraVexClientParameterName
						&& pci.Parameter.Name != ReportDocumentLayout.CyraVexUserParameterName
						)
					{
						if (pci.Parameter.MultiValue)
						{
							string[] values = GetMultiValueParameterValues(pci);
							if (values.Length == 0)
							{
								allParametersSet = false;
							}
							else
							{
								reportParameters.Add(new ReportParameter(pci.Parameter.Name, values));
							}
						}
						else
						{
							string value = GetSingleValueParameterValue(pci);
							// An empty single value counts as missing unless AllowBlank is set;
							// when it is allowed, it is sent as null rather than as an empty
							// string.
							if (!pci.Parameter.AllowBlank && string.IsNullOrEmpty(value))
							{
								allParametersSet = false;
							}
							else
							{
								if (string.IsNullOrEmpty(value))
								{
									value = null;
								}
								reportParameters.Add(new ReportParameter(pci.Parameter.Name, value));
							}
						}
					}
				}
			}
			try
			{
				localReport.SetParameters(reportParameters);
			}
			catch (Exception ex)
			{
				DisplayError(ex);
				allParametersSet = false;
			}
			return allParametersSet;
		}
		/// <summary>
		/// Any exception from assigning the messages is ignored, so Load and Localize carry on.
		/// </summary>
		public void SetMessages()
		{
			try
			{
				this.reportViewer.Messages = customMessages;
			}
			catch (Exception)
			{
			}

		}
		/// <summary>
		/// Reapplies the localized button and caption texts and the viewer messages after a
		/// language change at run time.
		/// </summary>
		public void Localize()
		{
			LoadTextResources();
			SetMessages();
		}
		/// <summary>
		/// Logs the exception at fatal level and shows its full text in a message box captioned
		/// with this control's Text.
		/// </summary>
		private void DisplayError(Exception e)
		{
			Logger.Fatal(e);
			System.Windows.Forms.MessageBox.Show(e.ToString(), this.Text, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
		}
		/// <summary>
		/// Both Generate buttons share one resource key; Text is also used as the error box
		/// caption.
		/// </summary>
		private void LoadTextResources()
		{
			this.btnGenerateTop.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.PreviewForm.Generate");
			this.btnGenerateRight.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.PreviewForm.Generate");
			this.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.PreviewForm.Caption");
		}
		/// <summary>
		/// Measures each visible, non-empty prompt in a default Label font, adds 10 pixels, and
		/// returns the widest result times 1.1, rounded. Example: a widest prompt of 200 pixels
		/// gives 210, then 231. Returns 0 when no prompt qualifies.
		/// </summary>
		private int CalculateMaxPromptWidth(CyraVex.Document.Template.RDLReport.Report report)
		{
			System.Drawing.Graphics g = this.CreateGraphics();
			System.Windows.Forms.Label l = new Label();
			float width = 0;
			if (report != null && report.ReportParameters != null)
			{
				foreach (Document.Template.RDLReport.ReportParameter rp in report.ReportParameters)
				{
					if (!rp.Hidden)
					{
						string prompt = rp.Prompt;
						if (!string.IsNullOrEmpty(prompt))
						{
							SizeF size = g.MeasureString(prompt, l.Font);
							width = Math.Max(width, size.Width+10);
						}
					}
				}
			}
			g.Dispose();
			return Convert.ToInt32(1.1*width);
		}

		/// <summary>
		/// Reads a single value from whichever input PrepareParameterControls created. A date
		/// picker yields its date at midnight as text in the current culture's format. A combo box
		/// yields the chosen item's Value, or the typed text when no item is chosen. Any other
		/// control yields null, which counts as empty.
		/// </summary>
		private string GetSingleValueParameterValue(ParameterControlItem pci)
		{
			TextBox tb = pci.Control as TextBox;
			if (tb != null)
			{
				return tb.Text;
			}
			DateTimePicker dtp = pci.Control as DateTimePicker;
			if (dtp != null)
			{
				DateTime dt = new DateTime(dtp.Value.Year, dtp.Value.Month, dtp.Value.Day);
				return dt.ToString();
			}
			ComboBox cb = pci.Control as ComboBox;
			if(cb!=null)
			{
				MultiSelectionObject mso = cb.SelectedItem as MultiSelectionObject;
				if (mso != null)
				{
					return mso.Value;
				}
				else
				{
					return cb.Text;
				}
			}
			return null;
		}
		/// <summary>
		/// Returns the values of the checked items of a checked combo, or the picker's date as one
		/// value. Any other control gives an empty array, which the caller treats as not set.
		/// </summary>
		private string[] GetMultiValueParameterValues(ParameterControlItem pci)
		{
			List<string> values = new List<string>();
			CheckedComboBox ccb = pci.Control as CheckedComboBox;
			if (ccb != null)
			{
				foreach (MultiSelectionObject mso in ccb.CheckedListBox.CheckedItems)
				{
					values.Add(mso.Value);
				}
			}
			else
			{
				DateTimePicker dtp = pci.Control as DateTimePicker;
				if (dtp != null)
				{
					DateTime dt = new DateTime(dtp.Value.Year, dtp.Value.Month, dtp.Value.Day);
					values.Add(dt.ToString());
				}
			}
			return values.ToArray();
		}
		/// <summary>
		/// Collects c and all its descendants depth-first, each parent before its children.
		/// </summary>
		private void AddChilds(List<Control> list, Control c)
		{
			list.Add(c);

			if (c.Controls != null)
			{
				foreach (Control child in c.Controls)
				{
					AddChilds(list, child);
				}
			}
		}

		/// <summary>
		/// Order matters here: the inputs are applied before RefreshReport, and the root entry is
		/// pushed onto the back list before the drillthrough and back handlers are attached, since
		/// Back reads the entry below the one it pops.
		/// </summary>
		private void ReportViewerControl_Load(object sender, EventArgs e)
		{
			SetMessages();
			try
			{
				// rpic is null here, so the inputs start from the definition defaults.
				if (RefreshOnLoad && reportDocumentLayout != null && reportDocumentLayout.Report != null)
				{
					if (PrepareParameterControls(ReportViewer.LocalReport, reportDocumentLayout.Report, parametersControls, null, reportDocumentLayout.ShowParametersOnRight))
					{
						if (SetParametersFromControls(parametersControls, ReportViewer.LocalReport))
						{
							reportViewer.RefreshReport();
						}
					}
				}
				// The export button belongs to the viewer's own toolbar, so it is found by walking
				// the whole control tree for a ToolStrip named toolStrip1 and its item named
				// export.
				List<Control> list = new List<Control>();
				AddChilds(list, this);
				foreach (Control c in list)
				{
					if (c.Name == "toolStrip1")
					{
						ToolStrip ts = c as ToolStrip;
						if (ts != null)
						{
							foreach (ToolStripItem tsi in ts.Items)
							{
								if (tsi.Name == "export")
								{
									exportDropDownButton = tsi as ToolStripDropDownButton;
									exportDropDownButton.DropDownOpening += new EventHandler(exportDropDownButton_DropDownOpening);
								}
							}
						}
					}
				}
				drillThroughBackList.Add(new DrillThroughParameters(ReportViewer.LocalReport, reportDocumentLayout));
				ActiveReportDocumentLayout = reportDocumentLayout;
				reportViewer.Drillthrough += reportViewer_Drillthrough;
				reportViewer.Back += reportViewer_Back;
			}
			catch (Exception ex)
			{
				DisplayError(ex);
			}
		}
		/// <summary>
		/// Runs each time the export menu opens, so the enabled formats follow the layout active at
		/// that moment, including after drillthrough or Back. Items are matched by lowercase text,
		/// and any other item keeps its state.
		/// </summary>
		private void exportDropDownButton_DropDownOpening(object sender, EventArgs e)
		{
			ToolStripDropDownButton tsddb = sender as ToolStripDropDownButton;
			if (tsddb != null)
			{
				if (ActiveReportDocumentLayout != null)
				{
					if (tsddb.DropDownItems != null)
					{
						foreach (ToolStripItem tsi in tsddb.DropDownItems)
						{
							switch (tsi.Text.ToLower())
							{
								case "excel":
									{
										tsi.Enabled = !ActiveReportDocumentLayout.DisableExportToExcel;
										break;
									}
								case "pdf":
									{
										tsi.Enabled = !ActiveReportDocumentLayout.DisableExportToPDF;
										break;
									}
								case "word":
									{
										tsi.Enabled = !ActiveReportDocumentLayout.DisableExportToWord;
										break;
									}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Detaches the handlers attached in Load.
		/// </summary>
		private void ReportViewerControl_Disposed(object sender, EventArgs e)
		{
			if (exportDropDownButton != null)
			{
				exportDropDownButton.DropDownOpening -= exportDropDownButton_DropDownOpening;
			}
			reportViewer.Drillthrough -= reportViewer_Drillthrough;
			reportViewer.Back -= reportViewer_Back;
		}
		/// <summary>
		/// Detaches the current inputs, pops the entry of the report being left, and rebuilds the
		/// inputs for the entry now last, seeded with the parent report's current parameter values.
		/// The list needs at least two entries here: the root pushed in Load and the drillthrough
		/// being left.
		/// </summary>
		private void reportViewer_Back(object sender, BackEventArgs e)
		{
			foreach (ParameterControlItem pci in ParametersControls)
			{
				pci.Control.Parent = null;
				pci.Label.Parent = null;
			}
			drillThroughBackList.RemoveAt(drillThroughBackList.Count - 1);
			DrillThroughParameters dtp = drillThroughBackList[drillThroughBackList.Count - 1];
			ActiveReportDocumentLayout = dtp.ReportDocumentLayout;
			PrepareParameterControls(dtp.LocalReport, dtp.ReportDocumentLayout.Report, ParametersControls, e.ParentReport.GetParameters(), dtp.ReportDocumentLayout.ShowParametersOnRight);
		}
		/// <summary>
		/// Makes the start of every time in every dimension of ds an absolute time based at time. A
		/// null part at any level skips the rest.
		/// </summary>
		private void SetBaseTime(CyraVex.Types.Data.DataSelection ds, DateTime time)
		{
			if (ds != null)
			{
				if (ds.Time != null)
				{
					if (ds.Time.Dimensions != null)
					{
						if (ds.Time.Dimensions.Count > 0)
						{
							foreach (TimeSelection.DimensionSelection dsel in ds.Time.Dimensions)
							{
								if (dsel.Times != null)
								{
									foreach (CyraVexTime t in dsel.Times)
									{
										t.TimeStart.Type = CyraVexTime.TimeType.Absolute;
										t.TimeStart.BaseTime = time;
									}
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Matches by name against the definition. The first match decides, and unknown names are
		/// not query parameters.
		/// </summary>
		private bool IsQueryParameter(ReportParameterInfo rpi, Document.Template.RDLReport.ReportParameterCollection rpc)
		{
			if (rpi == null || rpc == null || rpc.Count == 0)
			{
				return false;
			}
			foreach (Document.Template.RDLReport.ReportParameter rp in rpc)
			{
				if (rpi.Name == rp.Name)
				{
					return rp.UsedInQuery == BooleanEnum.True;
				}
			}
			return false;
		}
		/// <summary>
		/// Returns the prompt of the first parameter with a matching name, or empty text when none
		/// matches or an input is missing.
		/// </summary>
		private string GetPrompt(ReportParameterInfo rpi, Document.Template.RDLReport.ReportParameterCollection rpc)
		{
			if (rpi == null || rpc == null || rpc.Count == 0)
			{
				return string.Empty;
			}
			foreach (Document.Template.RDLReport.ReportParameter rp in rpc)
			{
				if (rpi.Name == rp.Name)
				{
					return rp.Prompt;
				}
			}
			return string.Empty;
		}
		/// <summary>
		/// Applies one value to the object group named by psg, creating the object selection,
		/// dimension and group as needed. An empty space name, group id or value leaves ds
		/// untouched. An existing group has its object list cleared first, so for an IdStr group
		/// holding A and B the value C leaves just C; for Name groups the value becomes the object
		/// filter instead.
		/// </summary>
		private void SetObjectSelection(CyraVex.Types.Data.DataSelection ds, ParameterSelectionGroup psg, string value)
		{
			if (string.IsNullOrEmpty(psg.DimensionSpaceName))
			{
				return;
			}
			if (string.IsNullOrEmpty(psg.GroupIdStr))
			{
				return;
			}
			if (string.IsNullOrEmpty(value))
			{
				return;
			}
			if (ds.Object == null)
			{
				ds.Object = new CyraVex.Types.Data.ObjectSelection();
			}
			ObjectSelection.DimensionSelection dsel = ds.Object.Dimensions[psg.DimensionSpaceName];
			if (dsel == null)
			{
				dsel = new ObjectSelection.DimensionSelection(psg.DimensionSpaceName);
				ds.Object.Dimensions.Add(dsel);
			}
			ObjectSelection.GroupSelection gsel = dsel.Groups[psg.GroupIdStr];
			if (gsel == null)
			{
				gsel = new ObjectSelection.GroupSelection();
				gsel.IdStr = psg.GroupIdStr;
				dsel.Groups.Add(gsel);
				if (psg.ValueType == ParameterSelectionGroup.ObjectSelectionValueType.IdStr)
				{
					gsel.Objects.Add(value);
				}
				else
				{
					if (psg.ValueType == ParameterSelectionGroup.ObjectSelectionValueType.Name)
					{
						gsel.ObjectFilter = value;
					}
				}
			}
			else
			{
				gsel.Objects.Clear();
				if (psg.ValueType == ParameterSelectionGroup.ObjectSelectionValueType.IdStr)
				{
					gsel.Objects.Add(value);
				}
				else
				{
					if (psg.ValueType == ParameterSelectionGroup.ObjectSelectionValueType.Name)
					{
						gsel.ObjectFilter = value;
					}
				}
			}
		}
		/// <summary>
		/// Loads the drillthrough target into the new LocalReport the viewer supplies. It fetches
		/// the document through the root layout's connection, builds the data selection from query
		/// parameters, loads the data sources, pushes the target onto the back list and rebuilds
		/// the inputs. Exceptions are shown without cancelling the event.
		/// </summary>
		private void reportViewer_Drillthrough(object sender, DrillthroughEventArgs e)
		{
			try
			{
				Microsoft.Reporting.WinForms.LocalReport lr = (LocalReport)e.Report;
				string reportPath = e.ReportPath;
				// When the path contains the drillthrough URI prefix, the first prefix-length
				// characters are dropped to get the document path.
				if (reportPath.Contains(Document.Template.RDLReport.Drillthrough.URIPrefix))
				{
					reportPath = reportPath.Substring(Document.Template.RDLReport.Drillthrough.URIPrefix.Length);
				}
				ReportDocumentLayout drillThroughReportDocumentLayout = new ReportDocumentLayout(CyraVexDocument.GetDocument(reportDocumentLayout.Client.Connection, reportPath, false, true, false), reportDocumentLayout.Client);
				CyraVex.Types.Data.DataSelection ds = null;
				// Without a processing data space or data content, a data selection must be
				// obtained first; a false result cancels the drillthrough before anything is
				// pushed.
				if (drillThroughReportDocumentLayout.ProcesingDataSpace == null || !drillThroughReportDocumentLayout.WithDataContent)
				{

					if (!drillThroughReportDocumentLayout.GetDataSelection(ref ds))
					{
						e.Cancel = true;
						return;
					}
				}

				drillThroughBackList.Add(new DrillThroughParameters(lr, drillThroughReportDocumentLayout));
				ActiveReportDocumentLayout = drillThroughReportDocumentLayout;
				// The definition is loaded here so that lr.GetParameters below reads the
				// parameters of the new report.
				String xml = drillThroughReportDocumentLayout.Report.GenerateXML(drillThroughReportDocumentLayout.Version);
				if (xml != null)
				{
					MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(xml));
					lr.LoadReportDefinition(ms);
					ms.Close();
				}

				if (drillThroughReportDocumentLayout.ProcesingDataSpace == null || !drillThroughReportDocumentLayout.WithDataContent)
				{
					CyraVex.Types.Data.DataSelection ds1 = null;
					ReportParameterInfoCollection rpic = lr.GetParameters();
					if (rpic != null && rpic.Count > 0)
					{
						// Query parameters feed the data selection. A DateTime value sets the base
						// time of ds, and a bad date only shows a message. A String value becomes
						// an object selection in ds1, keyed by the parameter's prompt. ds1 is
						// merged into ds before the data space is loaded.
						foreach (ReportParameterInfo rpi in rpic)
						{
							bool isQueryParameter = IsQueryParameter(rpi, drillThroughReportDocumentLayout.Report.ReportParameters);
							if (isQueryParameter && rpi.DataType == ParameterDataType.DateTime && rpi.Values.Count > 0)
							{
								try
								{
									DateTime baseTime = DateTime.Parse(rpi.Values[0]);
									SetBaseTime(ds, baseTime);
								}
								catch (Exception)
								{
									System.Windows.Forms.MessageBox.Show(string.Format(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.PreviewForm.ParameterContainsWrongDateValue"), rpi.Name));
								}
							}
							else
							{
								if (isQueryParameter && rpi.DataType == ParameterDataType.String && rpi.Values.Count > 0)
								{
									ParameterSelectionGroup psg = new ParameterSelectionGroup(GetPrompt(rpi, drillThroughReportDocumentLayout.Report.ReportParameters));
									if (ds1 == null)
									{
										ds1 = new CyraVex.Types.Data.DataSelection();
									}
									SetObjectSelection(ds1, psg, rpi.Values[0]);
								}
							}
						}
					}
					if (ds1 != null)
					{
						ds = drillThroughReportDocumentLayout.MergeSelection(ds, ds1);
					}

					drillThroughReportDocumentLayout.LoadProcesingDataSpace(ds);
				}
				// Dataset names are captured before CreateDataSourceAndDataSet. If any of them is
				// gone afterwards, the definition is regenerated and reloaded, once per missing
				// name.
				List<string> reportDataSetNames = new List<string>();
				foreach (Document.Template.RDLReport.DataSet drillThroughDataSet in drillThroughReportDocumentLayout.Report.DataSets)
				{
					reportDataSetNames.Add(drillThroughDataSet.Name);

				}
				drillThroughReportDocumentLayout.CreateDataSourceAndDataSet();
				drillThroughReportDocumentLayout.LoadReportDataSourcesWinForms();
				foreach (ReportDataSource rds in drillThroughReportDocumentLayout.ReportDataSources)
				{
					lr.DataSources.Add(rds);
				}
				foreach (string s in reportDataSetNames)
				{
					bool found = false;
					foreach (Document.Template.RDLReport.DataSet drillThroughDataSet in drillThroughReportDocumentLayout.Report.DataSets)
					{
						if (s == drillThroughDataSet.Name)
						{
							found = true;
							break;
						}
					}
					if (!found)
					{
						String xml1 = drillThroughReportDocumentLayout.Report.GenerateXML(drillThroughReportDocumentLayout.Version);
						if (xml1 != null)
						{
							MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(xml1));
							lr.LoadReportDefinition(ms);
							ms.Close();
						}
					}

				}
				// The old inputs are detached before PrepareParameterControls rebuilds the list
				// for the new report, seeded with the parameters just loaded.
				foreach (ParameterControlItem pci in ParametersControls)
				{
					pci.Control.Parent = null;
					pci.Label.Parent = null;
				}

				if (PrepareParameterControls(lr, drillThroughReportDocumentLayout.Report, ParametersControls, lr.GetParameters(), drillThroughReportDocumentLayout.ShowParametersOnRight))
				{
					SetParametersFromControls(ParametersControls, lr);
				}
			}
			catch (Exception ex)
			{
				DisplayError(ex);

			}
		}
		/// <summary>
		/// Shared by both Generate buttons; renders only when every parameter was set.
		/// </summary>
		private void btnGenerate_Click(object sender, EventArgs e)
		{
			try
			{
				if (SetParametersFromControls(parametersControls, reportViewer.LocalReport))
				{
					reportViewer.RefreshReport();
				}
			}
			catch (Exception ex)
			{
				DisplayError(ex);
			}
		}

		/// <summary>
		/// Clears the back list and the data sources and disposes the viewer before the designer
		/// components; reportDocumentLayout is dropped but not disposed here.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				drillThroughBackList.Clear();
				reportViewer.LocalReport.DataSources.Clear();
				reportViewer.Parent = null;
				reportViewer.Dispose();
				reportDocumentLayout = null;
				parametersControls.Clear();
			}
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer fields: panelAll holds the viewer, the top splitter and the top panel, and the
		/// right panel and its splitter sit beside it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panelRight;
		private System.Windows.Forms.Button btnGenerateRight;
		private DalnoVo.Controls.Splitter splitterRight;
		private System.Windows.Forms.Panel panelAll;
		private Microsoft.Reporting.WinForms.ReportViewer reportViewer;
		private DalnoVo.Controls.Splitter splitterTop;
		private System.Windows.Forms.Panel panelTop;
		private System.Windows.Forms.Button btnGenerateTop;

		/// <summary>
		/// Controls added later dock first, so panelRight takes the right edge, splitterRight sits
		/// next to it, and panelAll fills the rest. Inside panelAll, panelTop docks at the top,
		/// splitterTop below it, and the viewer fills the remainder. Both Generate buttons share
		/// btnGenerate_Click, and the Load and Disposed handlers are hooked here.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelRight = new System.Windows.Forms.Panel();
			this.btnGenerateRight = new System.Windows.Forms.Button();
			this.splitterRight = new DalnoVo.Controls.Splitter();
			this.panelAll = new System.Windows.Forms.Panel();
			this.reportViewer = new Microsoft.Reporting.WinForms.ReportViewer();
			this.splitterTop = new DalnoVo.Controls.Splitter();
			this.panelTop = new System.Windows.Forms.Panel();
			this.btnGenerateTop = new System.Windows.Forms.Button();
			this.panelRight.SuspendLayout();
			this.panelAll.SuspendLayout();
			this.panelTop.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelRight
			// 
			this.panelRight.Controls.Add(this.btnGenerateRight);
			this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelRight.Location = new System.Drawing.Point(695, 0);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(97, 266);
			this.panelRight.TabIndex = 2;
			// 
			// btnGenerateRight
			// 
			this.btnGenerateRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnGenerateRight.Location = new System.Drawing.Point(19, 6);
			this.btnGenerateRight.Name = "btnGenerateRight";
			this.btnGenerateRight.Size = new System.Drawing.Size(75, 23);
			this.btnGenerateRight.TabIndex = 2;
			this.btnGenerateRight.Text = "Generate";
			this.btnGenerateRight.UseVisualStyleBackColor = true;
			this.btnGenerateRight.Click += new System.EventHandler(this.btnGenerate_Click);
			// 
			// splitterRight
			// 
			this.splitterRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitterRight.FrameColor = System.Drawing.SystemColors.ControlDark;
			this.splitterRight.HotSpotEnabled = true;
			this.splitterRight.HotSpotHighlight = System.Drawing.Color.FromArgb(70, 51, 153, 255);
			this.splitterRight.Location = new System.Drawing.Point(689, 0);
			this.splitterRight.Name = "splitterRight";
			this.splitterRight.Size = new System.Drawing.Size(6, 266);
			this.splitterRight.SplitControlVisible = true;
			this.splitterRight.TabIndex = 3;
			this.splitterRight.TabStop = false;
			// 
			// panelAll
			// 
			this.panelAll.Controls.Add(this.reportViewer);
			this.panelAll.Controls.Add(this.splitterTop);
			this.panelAll.Controls.Add(this.panelTop);
			this.panelAll.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelAll.Location = new System.Drawing.Point(0, 0);
			this.panelAll.Name = "panelAll";
			this.panelAll.Size = new System.Drawing.Size(689, 266);
			this.panelAll.TabIndex = 4;
			// 
			// reportViewer
			// 
			this.reportViewer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.reportViewer.LocalReport.EnableExternalImages = true;
			this.reportViewer.LocalReport.EnableHyperlinks = true;
			this.reportViewer.Location = new System.Drawing.Point(0, 38);
			this.reportViewer.Name = "reportViewer";
			this.reportViewer.Size = new System.Drawing.Size(689, 228);
			this.reportViewer.TabIndex = 2;
			// 
			// splitterTop
			// 
			this.splitterTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitterTop.FrameColor = System.Drawing.SystemColors.ControlDark;
			this.splitterTop.HotSpotEnabled = true;
			this.splitterTop.HotSpotHighlight = System.Drawing.Color.FromArgb(70, 51, 153, 255);
			this.splitterTop.Location = new System.Drawing.Point(0, 32);
			this.splitterTop.Name = "splitterTop";
			this.splitterTop.Size = new System.Drawing.Size(689, 6);
			this.splitterTop.SplitControlVisible = true;
			this.splitterTop.TabIndex = 1;
			this.splitterTop.TabStop = false;
			// 
			// panelTop
			// 
			this.panelTop.Controls.Add(this.btnGenerateTop);
			this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTop.Location = new System.Drawing.Point(0, 0);
			this.panelTop.Name = "panelTop";
			this.panelTop.Size = new System.Drawing.Size(689, 32);
			this.panelTop.TabIndex = 0;
			// 
			// btnGenerateTop
			// 
			this.btnGenerateTop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnGenerateTop.Location = new System.Drawing.Point(611, 6);
			this.btnGenerateTop.Name = "btnGenerateTop";
			this.btnGenerateTop.Size = new System.Drawing.Size(75, 23);
			this.btnGenerateTop.TabIndex = 1;
			this.btnGenerateTop.Text = "Generate";
			this.btnGenerateTop.UseVisualStyleBackColor = true;
			this.btnGenerateTop.Click += new System.EventHandler(this.btnGenerate_Click);
			// 
			// ReportViewerControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelAll);
			this.Controls.Add(this.splitterRight);
			this.Controls.Add(this.panelRight);
			this.Name = "ReportViewerControl";
			this.Size = new System.Drawing.Size(792, 266);
			this.Load += new System.EventHandler(this.ReportViewerControl_Load);
			this.Disposed += new System.EventHandler(this.ReportViewerControl_Disposed);
			this.panelRight.ResumeLayout(false);
			this.panelAll.ResumeLayout(false);
			this.panelTop.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
