#region << 1.3.6.3 - USINGs >>
/*
 * 1.3.6.3 - USINGs 
 * --------------------------------------------------
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Reflection;
using CyraVex;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Document.Template.DataSpace;
using CyraVex.Objects;
using CyraVex.OpenSave;
using CyraVex.Forms;
using CyraVex.Designer.RDLReport.Element;
using SkinType = CyraVex.Document.Template.RDLReport.ChartBorderSkinType;
using BorderStyle = System.Windows.Forms.BorderStyle;
using Rectangle = System.Drawing.Rectangle;
#endregion

namespace CyraVex.Designer.RDLReport
{
#region << 1.3.6.4 - Chart2008Properties >>
/*
 * 1.3.6.4 - Chart2008Properties
 * --------------------------------------------------
 */
	public class Chart2008Properties : System.Windows.Forms.Form
	{
		/// <summary>
		/// The designer element that owns the chart on the layout. The dialog uses it to clone the
		/// chart, to draw the preview image from the working clone and, on OK, to copy the clone
		/// back onto OriginalChart.
		/// </summary>
		private Chart2008Element ChartElement;
		/// <summary>
		/// The working clone that all controls and sub-dialogs edit and that the preview renders.
		/// </summary>
		private Chart2008 Chart;
		/// <summary>
		/// The chart item from the report. It is compared against for name uniqueness and receives
		/// the edits on OK.
		/// </summary>
		private Chart2008 OriginalChart;
		/// <summary>
		/// Passed to the expression editors and to every sub-dialog. EditColorExpression also
		/// searches its DataSets to find a field name for the color template.
		/// </summary>
		private Report Report;
		/// <summary>
		/// Its Document converts data set texts to names and expression values to display texts in
		/// both directions, and checks name uniqueness. The layout is invalidated after each
		/// preview render so the designer repaints.
		/// </summary>
		private ReportLayout ReportLayout;
		/// <summary>
		/// True while controls are being filled from the chart. See RenderPreview.
		/// </summary>
		private bool InLoadData = false;
		/// <summary>
		/// Shared by all instances. It holds the last closing position, and (-1000, -1000) means
		/// none is stored yet.
		/// </summary>
		private static Point initialLocation = new Point(-1000, -1000);

		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Holds seven pages in this order: General, Areas, Data, Filters, Visibility, Navigation
		/// and Border.
		/// </summary>
		private TabControl tabControl;
		private TabPage tpGeneral;
		private TabPage tpData;
		/// <summary>
		/// Its DialogResult is OK, so a click closes the form and ChartProperties_FormClosing
		/// validates the name and commits the clone.
		/// </summary>
		private Button OKButton;
		/// <summary>
		/// Set as the form's CancelButton, so Escape also closes with a Cancel result and nothing
		/// is committed.
		/// </summary>
		private Button btnCancel;
		private TabPage tpFilters;
		/// <summary>
		/// Limited to 100 characters. The text is normalized before it is checked or stored, but
		/// the default group names built on the Data tab use it as typed.
		/// </summary>
		private TextBox tbGeneralName;
		private Label lblGeneralPalette;
		private Label lblGeneralName;
		private Button btnGeneralChartAreaStyle1;
		/// <summary>
		/// A DropDownList that LoadChartProperties fills with the Palette enum names.
		/// SaveChartProperties parses the selected name back into the enum.
		/// </summary>
		private ComboBox cbGeneralPalette;
		private Label lblDataDataSetName;
		private Button btnDataValuesDown1;
		private Button btnDataValuesUp;
		/// <summary>
		/// Holds one row per value member and, by position, one row per ChartSeries. Its indexes
		/// are passed to the series dialog as series indexes.
		/// </summary>
		private ListBox lbDataValues;
		private Label lblDataValues;
		/// <summary>
		/// A DropDownList of data set display texts. Its Text is the data set that every expression
		/// conversion, filter edit and sub-dialog works against, and it is converted to a name on
		/// save.
		/// </summary>
		private ComboBox cbDataDataSetName;
		private Button btnDataValuesAdd;
		private Button btnDataSeriesGroupsRemove;
		private Button btnDataSeriesGroupsEdit;
		private Button btnDataSeriesGroupsAdd;
		private Button btnDataSeriesGroupsDown;
		private Button btnDataSeriesGroupsUp;
		/// <summary>
		/// Lists series group names from the outermost nesting level to the innermost, so a row
		/// index is the group's nesting depth as FindMember counts it.
		/// </summary>
		private ListBox lbDataSeriesGroups;
		private Label lblDataSeriesGroups;
		private Button btnDataCategoryGroupsRemove;
		private Button btnDataCategoryGroupsEdit;
		private Button btnDataCategoryGroupsAdd;
		private Button btnDataCategoryGroupsDown;
		private Button btnDataCategoryGroupsUp;
		/// <summary>
		/// Lists category group names from the outermost nesting level to the innermost, so a row
		/// index is the group's nesting depth as FindMember counts it.
		/// </summary>
		private ListBox lbDataCategoryGroups;
		private Label lblDataCategoryGroups;
		private Button btnDataValuesRemove;
		private Button btnDataValuesEdit;
		private Button btnFiltersExpression;
		private Button btnFiltersAdd;
		private Button btnFiltersDelete;
		private Button btnFiltersDown;
		private Button btnFiltersUp;
		/// <summary>
		/// Users cannot add or delete rows here directly, so rows come only from
		/// LoadChartProperties and the filter buttons. Selection is by single cell, which the
		/// button handlers read through SelectedCells[0].
		/// </summary>
		private DataGridView dataGridViewFilters;
		private DataGridViewTextBoxColumn FiltersExpression;
		/// <summary>
		/// Its items are the thirteen operator strings that LoadChartProperties and
		/// SaveChartProperties map to OperatorEnum. A change to one of them must be made in all
		/// three places.
		/// </summary>
		private DataGridViewComboBoxColumn FiltersOperator;
		private DataGridViewTextBoxColumn FiltersValue;
		private Label lblFiltersFilterGrid;
		private TabPage tpNavigation;
		private Button btnNavigationBookmarkId;
		private ComboBox cbNavigationBookmarkId;
		private Label lblBookmarkId;
		private Button btnNavigationDocumentMapLabel;
		private ComboBox cbNavigationDocumentMapLabel;
		private Label lblNavigationDocumentMapLabel;
		private Label lblToolTip;
		private CheckBox chbAddPageBreakAfter;
		private CheckBox chbAddPageBreakBefore;
		private TextBox tbToolTip;
		private TabPage tpAreas;
		private Button btnLegendRemove;
		private Button btnLegendEdit;
		private Button btnLegendAdd;
		private Button btnLegendDown;
		private Button btnLegendUp;
		/// <summary>
		/// Lists legend names in collection order, so a row index is also an index into
		/// ChartLegends.
		/// </summary>
		private ListBox lbLegends;
		private Label lblLegends;
		private Button btnTitleRemove;
		private Button btnTitleEdit;
		private Button btnTitleAdd;
		private Button btnTitleDown;
		private Button btnTitleUp;
		/// <summary>
		/// Lists title names in collection order, so a row index is also an index into ChartTitles.
		/// </summary>
		private ListBox lbTitles;
		private Label lblTitles;
		private Button btnChartAreaRemove;
		private Button btnChartAreaEdit;
		private Button btnChartAreaAdd;
		private Button btnChartAreaDown;
		private Button btnChartAreaUp;
		/// <summary>
		/// Lists chart area names in collection order, so a row index is also an index into
		/// ChartAreas.
		/// </summary>
		private ListBox lbChartAreas;
		private Label lblChartAreas;
		private TabPage tpVisibility;
		/// <summary>
		/// A free-text combo that starts disabled. The toggle check box enables it, and its text is
		/// saved as the toggle item.
		/// </summary>
		private ComboBox cbVisibilityReportItem;
		private Label lblVisibilityReportItem;
		private CheckBox cbVisibilityCanBeToggled;
		private Label lblVisibilityInitialVisibility;
		private Button btnVisibilityExpression;
		/// <summary>
		/// Holds the visibility expression as display text. It starts disabled and is enabled only
		/// while the Expression radio button is checked.
		/// </summary>
		private TextBox tbVisibilityExpression;
		private RadioButton rbVisibilityExpression;
		private RadioButton rbVisibilityHidden;
		private RadioButton rbVisibilityVisible;
		private TabPage tpBorder;
		/// <summary>
		/// Holds ChartBorderSkinType values rather than strings, so SelectedItem can be cast
		/// straight back to the enum on save.
		/// </summary>
		private ComboBox cbFrameStyle;
		private Label lblFrameStyle;
		private RadioButton rbBorderTypeSunken;
		private RadioButton rbBorderTypeFrame;
		private RadioButton rbBorderTypeRaised;
		private RadioButton rbBorderTypeEmboss;
		/// <summary>
		/// Checked by default in the designer. It stands for the skin type None.
		/// </summary>
		private RadioButton rbBorderTypeLine;
		private Label lbBorderType;
		private Label lblFrameFillColor;
		private Button btnFrameFillColorExpression;
		/// <summary>
		/// Owner-drawn with color swatches. It also takes free text and expressions, which are
		/// converted to values on save.
		/// </summary>
		private ComboBox cbFrameFillColorName;
		private Button btnFrameFillColor;
		/// <summary>
		/// A swatch whose BackColor follows the frame fill combo text through its TextChanged
		/// handler.
		/// </summary>
		private Label lblFrameFillColorColor;
		private Label lblPageColor;
		private Button btnPageColorExpression;
		/// <summary>
		/// Owner-drawn like the frame fill combo. It holds the page color as a name, a color value
		/// or an expression.
		/// </summary>
		private ComboBox cbPageColorName;
		private Button btnPageColor;
		/// <summary>
		/// A swatch whose BackColor follows the page color combo text through its TextChanged
		/// handler.
		/// </summary>
		private Label lblPageColorColor;
		private Label lblChartStyle;
		
		#region << 1.3.6.4.1 - Contructors >>
		/*
		* 1.3.6.4.1 - Contructors
		* -------------------------------------------------- 
		*/
		public Chart2008Properties()
		{
			// The controls must exist before the text and image loaders run. Those loaders replace
			// the designer's default texts and set the button images.
			InitializeComponent();
			LoadTextResources();
			LoadImageResources();
		}

		/// <summary>
		/// Edits go to a clone of the chart item. OriginalChart is only changed when OK closes the
		/// dialog, so Cancel leaves the report as it was.
		/// </summary>
		public Chart2008Properties(Chart2008Element chartElement, ReportLayout reportLayout, Report report) : this()
		{
			ChartElement = chartElement;
			OriginalChart = chartElement.Item;
			// CloneChart gives the copy that every tab and sub-dialog edits. OriginalChart stays
			// untouched until OK.
			Chart = chartElement.CloneChart(OriginalChart);
			ReportLayout = reportLayout;
			Report = report;
			
			// The blocks below fill in missing containers so later code can index and add without
			// null checks.
			if(Chart.ChartData == null)
			{
				Chart.ChartData = new ChartData2008();
			}
			if(Chart.ChartData.ChartSeriesCollection == null)
			{
				Chart.ChartData.ChartSeriesCollection = new ChartSeriesCollection();
			}
			if(Chart.ChartSeriesHierarchy == null)
			{
				Chart.ChartSeriesHierarchy = new ChartSeriesHierarchy();
			}
			if(Chart.ChartSeriesHierarchy.ChartMembers == null)
			{
				Chart.ChartSeriesHierarchy.ChartMembers = new ChartMembers();
			}
			if(Chart.ChartCategoryHierarchy == null)
			{
				Chart.ChartCategoryHierarchy = new ChartCategoryHierarchy();
			}
			if(Chart.ChartCategoryHierarchy.ChartMembers == null)
			{
				Chart.ChartCategoryHierarchy.ChartMembers = new ChartMembers();
			}
			// The category hierarchy always holds at least one member. A single member without a
			// group stands for no category grouping. Adding a category group removes it, and
			// removing the last group restores it.
			if(Chart.ChartCategoryHierarchy.ChartMembers.Count == 0)
			{
				Chart.ChartCategoryHierarchy.ChartMembers.Add(new ChartMember());
			}
			// Fills every tab from the clone. The InLoadData flag set inside it keeps the events
			// this raises from saving or rendering.
			LoadChartProperties();
			// Brings all buttons and the border controls in line with the loaded state, including
			// lists that stayed empty and so raised no selection event.
			SetEnabledButtons();

			// -1000 is the marker for no dialog closed yet. Once any instance has closed, later
			// instances open where the last one was, because the field is static.
			if(initialLocation.X != -1000 && initialLocation.Y != -1000)
			{
				// Manual is required. Under the designer's CenterScreen setting, the form would be
				// centered when shown and DesktopLocation would be ignored.
				this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
				this.DesktopLocation = initialLocation;
			}
		}
		#endregion


		#region << 1.3.6.4.2 - RenderPreview >>
		/*
		 * 1.3.6.4.2 - RenderPreview
		 * -------------------------------------------------- 
		 */
		private void RenderPreview()
		{
			// An exception from saving or rendering ends the update here without reaching the
			// event handler that called it, and the preview keeps its last image.
			try
			{
				// While LoadChartProperties fills the controls, nothing is saved or drawn.
				if (InLoadData == false)
				{
					// The controls are written into the working clone first, so the preview shows
					// the current input and not the last saved state.
					SaveChartProperties();
					// The clone is drawn, so the designer shows unsaved edits while OriginalChart
					// still holds the old values.
					ChartElement.RenderImage(Chart);
					// Makes the layout repaint with the new image.
					ReportLayout.Invalidate();
				}
			}
			catch (Exception)
			{
			}
		}
		#endregion


		#region << 1.3.6.4.3 - Colors >>
		/*
		 * 1.3.6.4.3 - Colors
		 * --------------------------------------------------
		 */
		#region << 1.3.6.4.3.1 - cbColor_DrawItem >>
		/*
		 * 1.3.6.4.3.1 - cbColor_DrawItem
		 * --------------------------------------------------
		 */
		private void cbColor_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			// Index -1 is drawn for the edit area when no item is selected. Only the background
			// and focus are drawn.
			if (e.Index < 0)
			{
				e.DrawBackground();
				e.DrawFocusRectangle();
				return;
			}

			// Each item's text is treated as a color name. Color.FromName gives a color with an
			// ARGB value of 0 for a name it does not know, so such a row shows only the black
			// outline and its text.
			ComboBox cb = (ComboBox) sender;
			Color c = Color.FromName(cb.Items[e.Index].ToString());
			// The swatch is a square as wide as the row is high, 2 px from the left and shrunk 2
			// px top and bottom. Example: a row 15 px high at top 30 gives (2, 32, 15, 11).
			Rectangle rc = new Rectangle(2, e.Bounds.Top + 2, e.Bounds.Height, e.Bounds.Height - 4);
			// The background goes first so that the swatch and the text are drawn on top of it.
			e.DrawBackground();
			e.DrawFocusRectangle();

			Brush brush;
			// Only a state of exactly Selected gets white text.
			if (e.State == DrawItemState.Selected)
			{
				brush = Brushes.White;
			}
			else
			{
				brush = Brushes.Black;
			}

			Pen pen = new Pen(c);
			Brush b = new SolidBrush(c);

			e.Graphics.DrawRectangle(pen, rc);
			e.Graphics.FillRectangle(b, rc);

			// Pen and brush are created per item and released here. The stock Pens and Brushes are
			// not disposed.
			pen.Dispose();
			b.Dispose();

			// Adds a 1 px black outline, so light colors such as White stay visible. Example: (2,
			// 32, 15, 11) becomes (1, 31, 17, 13).
			rc.Inflate(1, 1);
			e.Graphics.DrawRectangle(Pens.Black, rc);
			// Text starts 5 px after the swatch and is centered vertically. Example: row height
			// 15, font height 13 and top 30 give x 20 and y 31.
			e.Graphics.DrawString(c.Name, cb.Font, brush, (e.Bounds.Height + 5), (e.Bounds.Height - cb.Font.Height) / 2 + e.Bounds.Top);
		}
		#endregion


		#region << 1.3.6.4.3.2 - EditColor >>
		/*
		 * 1.3.6.4.3.2 - EditColor
		 * --------------------------------------------------
		 */
		private void EditColor(ComboBox cb)
		{
			// AnyColor and FullOpen show the full custom color picker.
			ColorDialog colorDialog = new ColorDialog();
			colorDialog.AnyColor = true;
			colorDialog.FullOpen = true;

			// Text that cannot be parsed gives Color.Empty.
			colorDialog.Color = new ReportColor(cb.Text, Color.Empty).Color;

			// ColorDialog has no alpha, so transparent is shown as white.
			if (colorDialog.Color == Color.Transparent)
				colorDialog.Color = Color.White;

			// On OK the picked color is written back as ReportColor text, which raises the combo's
			// TextChanged handler and updates its swatch. Cancel leaves the combo text as it was.
			if (colorDialog.ShowDialog() == DialogResult.OK)
				cb.Text = new ReportColor(colorDialog.Color).ToString();
		}
		#endregion


		#region << 1.3.6.4.3.3 - EditColorExpression >>
		/*
		 * 1.3.6.4.3.3 - EditColorExpressio
		 * --------------------------------------------------
		 */
		private void EditColorExpression(ComboBox cb)
		{
			// The editor works with the data set's display text, while the field lookup below
			// compares against its internal name.
			string dataSetText = cbDataDataSetName.Text;
			string dataSetName = ReportLayout.Document.ConvertDataSetText2Name(dataSetText);

			// Every known color name is offered to the editor as a constant.
			ArrayList constantsList = new ArrayList();
			foreach (string str in StyleNames.ColorNames)
			{
				constantsList.Add(new ColorStringValue(str));
			}

			EditExpression editExpression = new EditExpression();
			// found is true only when the combo text equals one of the known color names exactly,
			// with matching case.
			bool found = false;
			foreach (string str in StyleNames.ColorNames)
			{
				if (str == cb.Text)
				{
					found = true;
					break;
				}
			}
			// An empty combo starts the editor with "= ".
			editExpression.InitialValue = String.IsNullOrEmpty(cb.Text) ? "= " : cb.Text;

			// For a named color or an empty combo, when the chosen data set has fields, the editor
			// is prefilled with an IIf template on the first field. Example: field Amount and
			// color Blue give = IIf([Amount]<>"ChangeIt","Red","Blue").
			if (found || String.IsNullOrEmpty(cb.Text))
			{
				// Looks for the data set picked on the Data tab. The first key of its Text2Name
				// map is used as the field name in the template.
				foreach(DataSet ds in Report.DataSets)
				{
					if(ds.Name == dataSetName)
					{
						foreach (string name in ds.Text2Name.Keys)
						{
							if(ds.Name == dataSetName && ds.Text2Name.Keys.Count > 0)
							{
								editExpression.InitialValue = "= IIf([" + name + "]<>\"ChangeIt\",\"Red\",\"" + cb.Text + "\")";
								break;
							}
						}
					}
				}
			}
			// The editor gets the report, the color constants and the current data set text.
			editExpression.Report = Report;
			editExpression.ConstList = constantsList;
			editExpression.DataSetText = dataSetText;

			if (editExpression.ShowDialog() == DialogResult.OK)
			{
				// An expression of only "=" clears the color.
				if (editExpression.Value.Trim() == "=")
				{
					cb.Text = "";
					return;
				}
				// Any other result replaces the combo text as typed. SaveChartProperties converts
				// it to a value and falls back to a default color when it cannot be parsed.
				cb.Text = editExpression.Value;
			}
		}
		#endregion		
		#endregion


		#region << 1.3.6.4.4 - CheckNameIsUnique >>
		/*
		 * 1.3.6.4.4 - CheckNameIsUnique
		 * --------------------------------------------------
		 */
		private bool CheckNameIsUnique()
		{
			// The same normalizing as SaveChartProperties, so the name checked is the name that
			// gets stored. A name that normalizes to empty is rejected.
			string newName = ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(tbGeneralName.Text, true);
			if(String.IsNullOrEmpty(newName))
				return false;
			// OriginalChart is passed as the item being renamed.
			return ReportLayout.Document.CheckReportItemNameIsUnique(newName, OriginalChart);
		}
		#endregion

		
		#region << 1.3.6.4.5 - ChartProperties_FormClosing >>
		/*
		 * 1.3.6.4.5 - ChartProperties_FormClosing
		 * --------------------------------------------------
		 */
		private void ChartProperties_FormClosing(object sender, FormClosingEventArgs e)
		{
			// The position is kept on every close, including Cancel.
			initialLocation = this.DesktopLocation;
			// Any result other than OK, such as Cancel, Escape or the close box, skips the commit,
			// so OriginalChart keeps its values.
			if (this.DialogResult == DialogResult.OK)
			{
				// A name clash cancels the close and keeps the dialog open with all edits.
				if (CheckNameIsUnique() == false)
				{
					MessageBox.Show(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.NameMustBeUnique"));
					e.Cancel = true;
					return;
				}
				// Control values are saved into the clone before it is copied onto the original,
				// so the last edit is not lost.
				SaveChartProperties();
				// The edited clone is copied onto OriginalChart through the element.
				ChartElement.CopyChartData(OriginalChart, Chart);
			}
		}
		#endregion


		#region << 1.3.6.4.6 - Loads >>
		/*
		 * 1.3.6.4.6 - Loads
		 * --------------------------------------------------
		 */
		#region << 1.3.6.4.6.1 - LoadChartProperties >>
		/*
		 * 1.3.6.4.6.1 - LoadChartProperties
		 * --------------------------------------------------
		 */
		private void LoadChartProperties()
		{
			// Setting controls below raises SelectedIndexChanged and CheckedChanged events. The
			// flag makes RenderPreview ignore them, so SaveChartProperties never runs against
			// half-filled controls. It must be reset at the end.
			InLoadData = true;

			// The name is shown as stored. It is normalized again on save.
			tbGeneralName.Text = Chart.Name;

			#region General
			// SaveChartProperties parses SelectedItem back into Palette, so a palette must be
			// selected here. Items follow the enum name order.
			foreach (string palette in System.Enum.GetNames(typeof(Palette)))
			{
				// Items.Add returns the new item's index, which is used to select the entry that
				// matches the chart's palette.
				int index = cbGeneralPalette.Items.Add(palette);
				if (System.Enum.GetName(typeof(Palette), Chart.Palette) == palette)
				{
					cbGeneralPalette.SelectedItem = cbGeneralPalette.Items[index];
				}
			}
			// A null or empty tool tip is shown as an empty box and saved back as empty text.
			if(!String.IsNullOrEmpty(Chart.ToolTip))
			{
				tbToolTip.Text = Chart.ToolTip;
			}
			else
			{
				tbToolTip.Text = string.Empty;
			}
			// Both page break flags map one-to-one onto their check boxes.
			chbAddPageBreakBefore.Checked = Chart.PageBreakAtStart;
			chbAddPageBreakAfter.Checked = Chart.PageBreakAtEnd;
			
			// The chart style dialog edits Chart.Style in place, so it must exist.
			if (Chart.Style == null)
			{
				Chart.Style = new Style();
			}
			#endregion

			#region Style
			// Each of these loaders selects its first row when it has any, which raises
			// SelectedIndexChanged and so updates the buttons.
			LoadChartAreas();
			LoadTitles();
			LoadLegends();
			#endregion

			#region Data
			foreach (string text in ReportLayout.Document.GetAllDataSetsTexts())
			{
				// The data set combo lists the display text of every data set in the document.
				cbDataDataSetName.Items.Add(text);
				// The data set combo is a DropDownList, where setting Text only selects an item
				// that already exists. It is set again after each add so it takes effect once the
				// matching text has been added.
				if (Chart.DataSetName != null)
				{
					cbDataDataSetName.Text = ReportLayout.Document.ConvertDataSetName2Text(Chart.DataSetName);
				}
			}
			// cbDataDataSetName.Text must be set before this point: the filter, visibility,
			// navigation and border conversions below all convert expressions relative to that
			// data set.
			LoadDataValues();
			// Category groups are listed from the category hierarchy, and series groups from the
			// series hierarchy.
			LoadCategories();
			LoadSeriesGroups();
			// A chart without a filter collection shows an empty grid.
			if (Chart.Filters != null)
			{
				foreach (Filter filter in Chart.Filters)
				{
					// Each filter becomes one grid row. Its expression is converted from stored
					// values to display texts for the chosen data set.
					int i = dataGridViewFilters.Rows.Add();
					dataGridViewFilters.Rows[i].Cells["FiltersExpression"].Value = ReportLayout.Document.ConvertValues2Texts(cbDataDataSetName.Text, filter.FilterExpression);

					string op = "";
					// This mapping must match the operator strings in SaveChartProperties and the
					// FiltersOperator column items. An operator not listed leaves the cell empty.
					switch (filter.Operator)
					{
						case OperatorEnum.Equal:
							op = "=";
							break;

						case OperatorEnum.Like:
							op = "Like";
							break;

						case OperatorEnum.NotEqual:
							op = "!=";
							break;

						case OperatorEnum.GreaterThan:
							op = ">";
							break;

						case OperatorEnum.GreaterThanOrEqual:
							op = ">=";
							break;

						case OperatorEnum.LessThan:
							op = "<";
							break;

						case OperatorEnum.LessThanOrEqual:
							op = "<=";
							break;

						case OperatorEnum.TopN:
							op = "Top N";
							break;

						case OperatorEnum.BottomN:
							op = "Bottom N";
							break;

						case OperatorEnum.TopPercent:
							op = "Top %";
							break;

						case OperatorEnum.BottomPercent:
							op = "Bottom %";
							break;

						case OperatorEnum.In:
							op = "In";
							break;

						case OperatorEnum.Between:
							op = "Between";
							break;

						default:
							break;
					}
					// The operator text must be one of the column's items, or the combo cell
					// cannot show it.
					dataGridViewFilters.Rows[i].Cells["FiltersOperator"].Value = op;

					// Only the first filter value is shown. On save, each filter is rebuilt from
					// the grid with at most this one value.
					if (filter.FilterValues.Count > 0)
					{
						dataGridViewFilters.Rows[i].Cells["FiltersValue"].Value = ReportLayout.Document.ConvertValues2Texts(cbDataDataSetName.Text, filter.FilterValues[0]);
					}
				}
			}
			#endregion

			#region Visibility
			// A non-empty expression takes priority over the Hidden flag when choosing the radio
			// button.
			if (String.IsNullOrEmpty(Chart.Visibility.Expression) == false)
			{
				// The expression is shown as display text for the chosen data set.
				rbVisibilityExpression.Checked = true;
				tbVisibilityExpression.Text = ReportLayout.Document.ConvertValues2Texts(cbDataDataSetName.Text, Chart.Visibility.Expression);
			}
		    else if (Chart.Visibility.Hidden)
			{
				rbVisibilityHidden.Checked = true;
			}
			else
			{
				rbVisibilityVisible.Checked = true;
			}
			// A toggle item is shown only when one is set. Checking the box raises its handler,
			// which enables the report item combo.
			if (String.IsNullOrEmpty(Chart.Visibility.ToggleItem) == false)
			{
				cbVisibilityCanBeToggled.Checked = true;
				// The report item combo is not a DropDownList, so this text stays even though the
				// items are added afterwards.
				cbVisibilityReportItem.Text = Chart.Visibility.ToggleItem;
			}
			// The document supplies the report items that can toggle this chart.
			foreach (string itemName in ReportLayout.Document.GetVisibilityToggleItems(Chart))
			{
				cbVisibilityReportItem.Items.Add(itemName);
			}
			#endregion

			#region Navigation
			// Label and Bookmark are stored as values and shown as display texts for the chosen
			// data set.
			cbNavigationDocumentMapLabel.Text = ReportLayout.Document.ConvertValues2Texts(cbDataDataSetName.Text, Chart.Label);
			cbNavigationBookmarkId.Text = ReportLayout.Document.ConvertValues2Texts(cbDataDataSetName.Text, Chart.Bookmark);
			#endregion

			#region Border
			// Line, Emboss, Raised and Sunken have their own radio buttons, and None maps to Line.
			// The frame style list holds only the remaining skin types.
			cbFrameStyle.Items.Clear();
			// GetValues lists every skin type, and four of them are skipped below.
			foreach (SkinType borderSkinType in System.Enum.GetValues(typeof(SkinType)))
			{
				if (borderSkinType == SkinType.None || borderSkinType == SkinType.Emboss || borderSkinType == SkinType.Raised || borderSkinType == SkinType.Sunken)
				{
					continue;
				}
				// The enum values are added themselves, not their names.
				cbFrameStyle.Items.Add(borderSkinType);
			}
			// Preselected so that switching to Frame later already has a type to save.
			cbFrameStyle.SelectedItem = SkinType.FrameThin1;
			if (Chart.ChartBorderSkin == null)
			{
				// Defaults are a white page color and a silver frame fill. SaveChartProperties
				// uses the same colors as fallbacks.
				Chart.ChartBorderSkin = new ChartBorderSkin();
				Chart.ChartBorderSkin.Style = new Style();
				Chart.ChartBorderSkin.Style.Color = new ReportColor(Color.White);
				Chart.ChartBorderSkin.Style.BackgroundColor = new ReportColor(Color.Silver);
			}
			switch (Chart.ChartBorderSkin.ChartBorderSkinType)
			{
				case SkinType.None:
					rbBorderTypeLine.Checked = true;
					break;

				case SkinType.Emboss:
					rbBorderTypeEmboss.Checked = true;
					break;

				case SkinType.Raised:
					rbBorderTypeRaised.Checked = true;
					break;

				case SkinType.Sunken:
					rbBorderTypeSunken.Checked = true;
					break;

				// Any other skin type is a frame style, so Frame is checked and that type is
				// selected.
				default:
					rbBorderTypeFrame.Checked = true;
					cbFrameStyle.SelectedItem = Chart.ChartBorderSkin.ChartBorderSkinType;
					break;
			}
			// Cleared before the color names are added.
			cbFrameFillColorName.Items.Clear();
			// Frame fill color is the skin style's BackgroundColor. Text is set before the items
			// because the combo also accepts free text and expressions.
			cbFrameFillColorName.Text = ReportLayout.Document.ConvertValues2Texts(cbDataDataSetName.Text, Chart.ChartBorderSkin.Style.BackgroundColor.ToString());
			// Every known color name becomes an entry drawn with a swatch by cbColor_DrawItem.
			foreach (string clr in StyleNames.ColorNames)
			{
				cbFrameFillColorName.Items.Add(clr);
			}
			cbPageColorName.Items.Clear();
			// Page color is the skin style's Color.
			cbPageColorName.Text = ReportLayout.Document.ConvertValues2Texts(cbDataDataSetName.Text, Chart.ChartBorderSkin.Style.Color.ToString());
			// The same color list is used for the page color.
			foreach (string clr in StyleNames.ColorNames)
			{
				cbPageColorName.Items.Add(clr);
			}
			#endregion

			// Reset at the end so later changes preview again.
			InLoadData = false;
		}
		#endregion


		#region << 1.3.6.4.6.2 - LoadImageResources >>
		/*
		 * 1.3.6.4.6.2 - LoadImageResources
		 * --------------------------------------------------
		 */
		private void LoadImageResources()
		{
			// Every image is a 16 px icon from this assembly's resources, converted to a bitmap.
			// The Up and Down buttons of each list all share the same two icons.
			btnGeneralChartAreaStyle1.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();

			btnChartAreaUp.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Up.ico").ToBitmap();
			btnChartAreaDown.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Down.ico").ToBitmap();

			btnTitleUp.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Up.ico").ToBitmap();
			btnTitleDown.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Down.ico").ToBitmap();

			btnLegendUp.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Up.ico").ToBitmap();
			btnLegendDown.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Down.ico").ToBitmap();

			btnDataValuesUp.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Up.ico").ToBitmap();
			btnDataValuesDown1.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Down.ico").ToBitmap();

			btnDataCategoryGroupsUp.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Up.ico").ToBitmap();
			btnDataCategoryGroupsDown.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Down.ico").ToBitmap();

			btnDataSeriesGroupsUp.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Up.ico").ToBitmap();
			btnDataSeriesGroupsDown.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Down.ico").ToBitmap();

			// These replace the images InitializeComponent gave the filter buttons, because this
			// runs after it in the constructor.
			btnFiltersUp.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Up.ico").ToBitmap();
			btnFiltersDown.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Down.ico").ToBitmap();
			btnFiltersExpression.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
			btnFiltersAdd.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Add.ico").ToBitmap();
			btnFiltersDelete.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Delete.ico").ToBitmap();

			// Buttons that open the expression editor use the expression icon.
			btnVisibilityExpression.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();

			btnNavigationBookmarkId.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
			btnNavigationDocumentMapLabel.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();

			// The two color picker buttons use the style icon, and their expression buttons use
			// the expression icon.
			btnFrameFillColorExpression.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
			btnFrameFillColor.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
			btnPageColorExpression.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
			btnPageColor.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
		}
		#endregion


		#region << 1.3.6.4.6.3 - LoadTextResources >>
		/*
		 * 1.3.6.4.6.3 - LoadTextResources
		 * --------------------------------------------------
		 */
		private void LoadTextResources()
		{
			// Each text is looked up by key in this assembly's localized resources. Labels get a
			// colon appended, and Add and Edit buttons get " ..." to show that they open a dialog.
			tpGeneral.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.General");
			lblGeneralName.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Name") + ":";
			lblGeneralPalette.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Palette") + ":";
			lblToolTip.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.ToolTip") + ":";
			chbAddPageBreakBefore.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.AddPageBreakBeforeThisChart");
			chbAddPageBreakAfter.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.AddPageBreakAfterThisChart");
			lblChartStyle.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.ChartStyle") + ":";
			
			tpAreas.Text= Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Areas");
			lblChartAreas.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.ChartAreas") + ":";
			btnChartAreaAdd.Text= Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Add") + " ...";
			btnChartAreaEdit.Text= Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Edit") + " ...";
			btnChartAreaRemove.Text= Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Remove");
			
			lblTitles.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Titles") + ":";
			btnTitleAdd.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Add") + " ...";
			btnTitleEdit.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Edit") + " ...";
			btnTitleRemove.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Remove");
			
			lblLegends.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Legends") + ":";
			btnLegendAdd.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Add") + " ...";
			btnLegendEdit.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Edit") + " ...";
			btnLegendRemove.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Remove");
			
			tpData.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Data");
			lblDataDataSetName.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.DataSetName") + ":";
			lblDataValues.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Values") + ":";
			btnDataValuesAdd.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Add") + " ...";
			btnDataValuesEdit.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Edit") + " ...";
			btnDataValuesRemove.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Remove");
			lblDataCategoryGroups.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.CategoryGroups") + ":";
			btnDataCategoryGroupsAdd.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Add") + " ...";
			btnDataCategoryGroupsEdit.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Edit") + " ...";
			btnDataCategoryGroupsRemove.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Remove");
			lblDataSeriesGroups.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.DataSeriesGroups") + ":";
			btnDataSeriesGroupsAdd.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Add") + " ...";
			btnDataSeriesGroupsEdit.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Edit") + " ...";
			btnDataSeriesGroupsRemove.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Remove");
			
			tpFilters.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Filters");
			lblFiltersFilterGrid.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.FilterGrid") + ":";
			// Only the column headers are localized. The operator items stay fixed, because both
			// mappings compare against those exact strings.
			FiltersExpression.HeaderText = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Expression");
			FiltersOperator.HeaderText = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Operator");
			FiltersValue.HeaderText = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Value");
			
			tpVisibility.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Visibility");
			lblVisibilityInitialVisibility.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InitialVisibility") + ":";
			rbVisibilityVisible.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Visible");
			rbVisibilityHidden.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Hidden");
			rbVisibilityExpression.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.ConditionallyHidden");
			cbVisibilityCanBeToggled.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.VisibilityCanBeToggledByAnotherReportItem");
			lblVisibilityReportItem.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.ReportItem") + ":";
			
			tpNavigation.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Navigation");
			lblBookmarkId.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.BookmarkID") + ":";
			lblNavigationDocumentMapLabel.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.DocumentMapLabel") + ":";
			
			tpBorder.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Border");
			lbBorderType.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.BorderType");
			rbBorderTypeLine.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Line");
			rbBorderTypeEmboss.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Emboss");
			rbBorderTypeRaised.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Raised");
			rbBorderTypeFrame.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Frame");
			rbBorderTypeSunken.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Sunken");
			lblFrameStyle.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.FrameStyle") + ":";
			lblFrameFillColor.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.FrameFillColor") + ":";
			lblPageColor.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.PageColor") + ":";

			// OK and Cancel use Get with a plain key instead of GetLocal with this assembly.
			OKButton.Text = Resources.Text.Get("OK");
			btnCancel.Text = Resources.Text.Get("Cancel");
			// The window title is localized as well.
			this.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties");
		}
		#endregion
		#endregion


		#region << 1.3.6.4.7 - SaveChartProperties >>
		/*
		 * 1.3.6.4.7 - SaveChartProperties
		 * --------------------------------------------------
		 */
		private void SaveChartProperties()
		{
			// Saved on every preview as well as on OK, so this method must only read the controls
			// and rebuild the clone's values.
			Chart.Name = ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(tbGeneralName.Text, true);

			// Throws if no palette is selected. LoadChartProperties always selects one for a
			// defined Palette value.
			Chart.Palette = (Palette)System.Enum.Parse(typeof(Palette), cbGeneralPalette.SelectedItem.ToString());
			// The tool tip is stored as typed, including empty text.
			Chart.ToolTip = tbToolTip.Text;
			Chart.PageBreakAtStart = chbAddPageBreakBefore.Checked;
			Chart.PageBreakAtEnd = chbAddPageBreakAfter.Checked;

			// The chosen display text is stored as the data set's internal name.
			Chart.DataSetName = ReportLayout.Document.ConvertDataSetText2Name(cbDataDataSetName.Text);

			// Filters are rebuilt from the grid each time, so grid order is filter order.
			FilterCollection filters = new FilterCollection();
			// Rows are read in displayed order, which the filter Up and Down buttons change.
			foreach (DataGridViewRow row in dataGridViewFilters.Rows)
			{
				// Rows without an expression or an operator are not saved.
				if (row.Cells["FiltersExpression"].Value != null && row.Cells["FiltersOperator"].Value != null)
				{
					// Expression text is converted back to stored values for the selected data
					// set.
					string fe = ReportLayout.Document.ConvertTexts2Values(cbDataDataSetName.Text, row.Cells["FiltersExpression"].Value.ToString());
					string op = row.Cells["FiltersOperator"].Value.ToString();
					// An operator text not listed below is saved as Equal.
					OperatorEnum operatorEnum = OperatorEnum.Equal;
					switch (op)
					{
						case "=":
							operatorEnum = OperatorEnum.Equal;
							break;
						case "Like":
							operatorEnum = OperatorEnum.Like;
							break;
						case "!=":
							operatorEnum = OperatorEnum.NotEqual;
							break;
						case ">":
							operatorEnum = OperatorEnum.GreaterThan;
							break;
						case ">=":
							operatorEnum = OperatorEnum.GreaterThanOrEqual;
							break;
						case "<":
							operatorEnum = OperatorEnum.LessThan;
							break;
						case "<=":
							operatorEnum = OperatorEnum.LessThanOrEqual;
							break;
						case "Top N":
							operatorEnum = OperatorEnum.TopN;
							break;
						case "Bottom N":
							operatorEnum = OperatorEnum.BottomN;
							break;
						case "Top %":
							operatorEnum = OperatorEnum.TopPercent;
							break;
						case "Bottom %":
							operatorEnum = OperatorEnum.BottomPercent;
							break;
						case "In":
							operatorEnum = OperatorEnum.In;
							break;
						case "Between":
							operatorEnum = OperatorEnum.Between;
							break;
						default:
							break;
					}

					// The filter is built from the converted expression and the mapped operator.
					Filter filter = new Filter(fe, operatorEnum);
					// The filter ends up with only the value from the grid.
					filter.FilterValues.Clear();
					if (row.Cells["FiltersValue"].Value != null)
					{
						string fv = ReportLayout.Document.ConvertTexts2Values(cbDataDataSetName.Text, row.Cells["FiltersValue"].Value.ToString());
						// A value that converts to empty adds no filter value.
						if (fv != "")
						{
							filter.FilterValues.Add(fv);
						}
					}
					filters.Add(filter);
				}
			}
			// Replacing the whole collection drops filters whose rows were deleted and keeps the
			// new grid order.
			Chart.Filters = filters;

			// The expression is kept only while its radio button is checked and it has text.
			// Otherwise it is cleared and Hidden follows the Hidden radio button.
			if (rbVisibilityExpression.Checked && String.IsNullOrEmpty(tbVisibilityExpression.Text) == false)
			{
				// Only this branch writes the expression. Hidden is left as it was.
				Chart.Visibility.Expression = ReportLayout.Document.ConvertTexts2Values(cbDataDataSetName.Text, tbVisibilityExpression.Text);
			}
			else
			{
				Chart.Visibility.Expression = "";
				// Both Visible and Hidden clear any expression.
				Chart.Visibility.Hidden = rbVisibilityHidden.Checked;
			}
			// A toggle item is saved only when toggling is enabled and an item is named.
			if (cbVisibilityCanBeToggled.Checked && String.IsNullOrEmpty(cbVisibilityReportItem.Text) == false)
			{
				Chart.Visibility.ToggleItem = cbVisibilityReportItem.Text;
			}
			else
			{
				Chart.Visibility.ToggleItem = "";
			}

			// Label and Bookmark are converted back from display text in the same way as the
			// filters.
			Chart.Label = ReportLayout.Document.ConvertTexts2Values(cbDataDataSetName.Text, cbNavigationDocumentMapLabel.Text);
			Chart.Bookmark = ReportLayout.Document.ConvertTexts2Values(cbDataDataSetName.Text, cbNavigationBookmarkId.Text);

			// The radio buttons share the Border page, so checking one clears the others and one
			// branch runs.
			if (rbBorderTypeLine.Checked)
			{
				Chart.ChartBorderSkin.ChartBorderSkinType = SkinType.None;
			}
			else if (rbBorderTypeEmboss.Checked)
			{
				Chart.ChartBorderSkin.ChartBorderSkinType = SkinType.Emboss;
			}
			else if (rbBorderTypeRaised.Checked)
			{
				Chart.ChartBorderSkin.ChartBorderSkinType = SkinType.Raised;
			}
			else if (rbBorderTypeFrame.Checked)
			{
				// Frame with no style selected is saved as None, the same as Line.
				if (cbFrameStyle.SelectedItem != null)
				{
					Chart.ChartBorderSkin.ChartBorderSkinType = (SkinType)cbFrameStyle.SelectedItem;
				}
				else
				{
					Chart.ChartBorderSkin.ChartBorderSkinType = SkinType.None;
				}
			}
			else if (rbBorderTypeSunken.Checked)
			{
				Chart.ChartBorderSkin.ChartBorderSkinType = SkinType.Sunken;
			}
			// Colors that cannot be parsed fall back to Silver for the frame fill and White for
			// the page color, the same as the defaults set at load.
			Chart.ChartBorderSkin.Style.BackgroundColor = new ReportColor(ReportLayout.Document.ConvertTexts2Values(cbDataDataSetName.Text, cbFrameFillColorName.Text), Color.Silver);
			Chart.ChartBorderSkin.Style.Color = new ReportColor(ReportLayout.Document.ConvertTexts2Values(cbDataDataSetName.Text, cbPageColorName.Text), Color.White);
		}
		#endregion


		#region << 1.3.6.4.8 - SetEnabledButtons >>
		/*
		 * 1.3.6.4.8 - SetEnabledButtons
		 * --------------------------------------------------
		 */
		private void SetEnabledButtons()
		{
			// The lists follow the same rule: Up needs a row above, Down a row below, and Edit and
			// Remove a selection. Example: with three areas and row 2 selected, Up, Edit and
			// Remove are enabled, but Down is not, because 2 < 2 is false.
			int index = lbChartAreas.SelectedIndex;
			btnChartAreaUp.Enabled = index > 0;
			btnChartAreaDown.Enabled = index > -1 && index < lbChartAreas.Items.Count - 1;
			btnChartAreaEdit.Enabled = index > -1;
			// Remove needs at least two chart areas, so one always remains. Adding a value series
			// uses ChartAreas[0].
			btnChartAreaRemove.Enabled = index > -1 && lbChartAreas.Items.Count > 1;
			// Titles can all be removed, since nothing else indexes into them here.
			index = lbTitles.SelectedIndex;
			btnTitleUp.Enabled = index > 0;
			btnTitleDown.Enabled = index > -1 && index < lbTitles.Items.Count - 1;
			btnTitleEdit.Enabled = index > -1;
			btnTitleRemove.Enabled = index > -1;
			// Legends follow the same rule as titles.
			index = lbLegends.SelectedIndex;
			btnLegendUp.Enabled = index > 0;
			btnLegendDown.Enabled = index > -1 && index < lbLegends.Items.Count - 1;
			btnLegendEdit.Enabled = index > -1;
			btnLegendRemove.Enabled = index > -1;
			// Value rows follow the same Up, Down and Edit rule. Remove has the extra limit below.
			index = lbDataValues.SelectedIndex;
			btnDataValuesUp.Enabled = index > 0;
			btnDataValuesDown1.Enabled = index > -1 && index < lbDataValues.Items.Count - 1;
			btnDataValuesEdit.Enabled = index > -1;
			// Remove needs at least two values, so the chart always keeps one series.
			btnDataValuesRemove.Enabled = index > -1 && lbDataValues.Items.Count > 1;
			// Category groups can all be removed. Removing the last one puts the placeholder
			// member back.
			index = lbDataCategoryGroups.SelectedIndex;
			btnDataCategoryGroupsUp.Enabled = index > 0;
			btnDataCategoryGroupsDown.Enabled = index > -1 && index < lbDataCategoryGroups.Items.Count - 1;
			btnDataCategoryGroupsEdit.Enabled = index > -1;
			btnDataCategoryGroupsRemove.Enabled = index > -1;
			// Series groups can all be removed, and then the value members become the root
			// members.
			index = lbDataSeriesGroups.SelectedIndex;
			btnDataSeriesGroupsUp.Enabled = index > 0;
			btnDataSeriesGroupsDown.Enabled = index > -1 && index < lbDataSeriesGroups.Items.Count - 1;
			btnDataSeriesGroupsEdit.Enabled = index > -1;
			btnDataSeriesGroupsRemove.Enabled = index > -1;

			// Only the Expression column (0) and the Value column (2) take an expression. Column 1
			// is the operator combo.
			btnFiltersExpression.Enabled = dataGridViewFilters.SelectedCells.Count > 0 && (dataGridViewFilters.SelectedCells[0].ColumnIndex == 0 || dataGridViewFilters.SelectedCells[0].ColumnIndex == 2);
			// Up needs a selected cell below the first row, and Down needs one above the last row.
			// With no selected cell, both are disabled.
			btnFiltersUp.Enabled = dataGridViewFilters.SelectedCells.Count > 0 && dataGridViewFilters.SelectedCells[0].RowIndex > 0;
			btnFiltersDown.Enabled = dataGridViewFilters.SelectedCells.Count > 0 && dataGridViewFilters.SelectedCells[0].RowIndex < dataGridViewFilters.Rows.Count - 1;
			// Delete follows whether any cell is selected.
			btnFiltersDelete.Enabled = dataGridViewFilters.SelectedCells.Count > 0;

			bool enableBorder = true;

			bool enableFrame = false;

			// Line disables the page color, and only Frame enables the frame style and fill color.
			if (rbBorderTypeLine.Checked)
			{
				enableBorder = false;
			}
			if (rbBorderTypeFrame.Checked)
			{
				enableFrame = true;
			}

			// The page color controls follow enableBorder, so they are disabled only for Line.
			lblPageColor.Enabled = enableBorder;
			lblPageColorColor.Enabled = enableBorder;
			cbPageColorName.Enabled = enableBorder;
			btnPageColor.Enabled = enableBorder;
			btnPageColorExpression.Enabled = enableBorder;

			// The frame style and fill color controls follow enableFrame, so they are enabled only
			// for Frame.
			lblFrameStyle.Enabled = enableFrame;
			cbFrameStyle.Enabled = enableFrame;
			lblFrameFillColor.Enabled = enableFrame;
			lblFrameFillColorColor.Enabled = enableFrame;
			cbFrameFillColorName.Enabled = enableFrame;
			btnFrameFillColor.Enabled = enableFrame;
			btnFrameFillColorExpression.Enabled = enableFrame;
		}
		#endregion		
		#endregion

		
		#region << 1.3.6.4.9 - General >>
		/*
		 * 1.3.6.4.9 - General
		 * --------------------------------------------------
		 */
		#region << 1.3.6.4.9.1 - btnGeneralChartAreaStyle1_Click >>
		/*
		* 1.3.6.4.9.1 - btnGeneralChartAreaStyle1_Click
		* --------------------------------------------------
		*/
		private void btnGeneralChartAreaStyle1_Click(object sender, System.EventArgs e)
		{
			// The style dialog edits Chart.Style in place. It is given the data set stored on the
			// original chart, not the one currently picked on the Data tab.
			StyleProperties styleProperties = new StyleProperties(Chart.Style, StylePropertiesTabsEn.WithoutExpressionColors | StylePropertiesTabsEn.Border | StylePropertiesTabsEn.Fill | StylePropertiesTabsEn.OnlyDefault | StylePropertiesTabsEn.WithoutMargins, ReportLayout, OriginalChart.DataSetName);
			// Only an OK result triggers a new preview.
			if (styleProperties.ShowDialog() == DialogResult.OK)
			{
				RenderPreview();
			}
		}
		#endregion


		#region << 1.3.6.4.9.2 - cbGeneralPalette_SelectedIndexChanged >>
		/*
		* 1.3.6.4.9.2 - cbGeneralPalette_SelectedIndexChanged
		* --------------------------------------------------
		*/
		private void cbGeneralPalette_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// This also fires while LoadChartProperties selects the palette, and RenderPreview
			// ignores it then.
			RenderPreview();
		}
		#endregion
		#endregion


		#region << 1.3.6.4.10 - Style >>
		/*
		 * 1.3.6.4.10 - Style
		 * --------------------------------------------------
		 */
		
		#region << 1.3.6.4.10.1 - ChartAreas >>
		/*
		 * 1.3.6.4.10.1 - ChartAreas
		 * --------------------------------------------------
		 */
		#region << 1.3.6.4.10.1.1 - LoadChartAreas >>
		/*
		 * 1.3.6.4.10.1.1 - LoadChartAreas
		 * --------------------------------------------------
		 */
		private void LoadChartAreas()
		{
			// Cleared first, so each reload after add, remove or move rebuilds the list from the
			// collection.
			lbChartAreas.Items.Clear();
			if (Chart.ChartAreas == null || Chart.ChartAreas.Count == 0)
			{
				return;
			}
			foreach (ChartArea chartArea in Chart.ChartAreas)
			{
				// Each row shows the area's Name.
				lbChartAreas.Items.Add(chartArea.Name);
			}
			// The first area is selected so the buttons have a target. An empty list leaves no
			// selection.
			lbChartAreas.SelectedIndex = 0;
		}
		#endregion


		#region << 1.3.6.4.10.1.2 - lbChartAreas_SelectedIndexChanged >>
		/*
		 * 1.3.6.4.10.1.2 - lbChartAreas_SelectedIndexChanged
		 * --------------------------------------------------
		 */
		private void lbChartAreas_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Keeps Up, Down, Edit and Remove in step with the selection.
			SetEnabledButtons();
		}
		#endregion

		
		#region << 1.3.6.4.10.1.3 - btnChartAreaAdd_Click >>
		/*
		 * 1.3.6.4.10.1.3 - btnChartAreaAdd_Click
		 * --------------------------------------------------
		 */
		private void btnChartAreaAdd_Click(object sender, System.EventArgs e)
		{
			// The new area takes the next index. Its name is ChartArea plus that count, so two
			// existing areas give ChartArea2.
			int newCount = Chart.ChartAreas.Count;

			// GetNewChartArea supplies a new area. Only its name is set here.
			ChartArea chartArea = Chart2008Element.GetNewChartArea();
			chartArea.Name = "ChartArea" + newCount.ToString();
			// Added before the sub-dialog opens, because the sub-dialog edits the area at newCount
			// in the working chart. It is removed again on Cancel.
			Chart.ChartAreas.Add(chartArea);

			// Shows the new area in the preview before the sub-dialog opens.
			RenderPreview();

			// The sub-dialog gets the working chart and the new area's index, and edits the area
			// in place.
			Chart2008AreaProperties areaProperties = new Chart2008AreaProperties(newCount, ChartElement, Chart, ReportLayout, Report);
			if (areaProperties.ShowDialog() == DialogResult.OK)
			{
				LoadChartAreas();
				// The new area is last, so the last row is selected.
				lbChartAreas.SelectedIndex = lbChartAreas.Items.Count - 1;
			}
			else
			{
				// Removal by reference takes the same object out again, whatever its position.
				Chart.ChartAreas.Remove(chartArea);
			}

			// Redrawn after either outcome, so a cancelled area disappears from the preview.
			RenderPreview();
		}
		#endregion


		#region << 1.3.6.4.10.1.4 - btnChartAreaEdit_Click >>
		/*
		 * 1.3.6.4.10.1.4 - btnChartAreaEdit_Click
		 * --------------------------------------------------
		 */
		private void btnChartAreaEdit_Click(object sender, System.EventArgs e)
		{
			// The selected row is the area's index in ChartAreas.
			int index = lbChartAreas.SelectedIndex;
			Chart2008AreaProperties areaProperties = new Chart2008AreaProperties(index, ChartElement, Chart, ReportLayout, Report);
			if (areaProperties.ShowDialog() == DialogResult.OK)
			{
				LoadChartAreas();
				// Reloading selects row 0, so the edited row is selected again.
				lbChartAreas.SelectedIndex = index;
			}
			// Re-rendered whether the sub-dialog returned OK or not.
			RenderPreview();
		}
		#endregion


		#region << 1.3.6.4.10.1.5 - btnChartAreaRemove_Click >>
		/*
		 * 1.3.6.4.10.1.5 - btnChartAreaRemove_Click
		 * --------------------------------------------------
		 */
		private void btnChartAreaRemove_Click(object sender, System.EventArgs e)
		{
			int index = lbChartAreas.SelectedIndex;
			// List box index equals collection index, because LoadChartAreas lists the areas in
			// collection order.
			Chart.ChartAreas.RemoveAt(index);
			// Rebuilds the rows from the collection after the removal.
			LoadChartAreas();
			// After removing, the previous entry is selected, or the first one when the first was
			// removed.
			if (index > 0)
			{
				lbChartAreas.SelectedIndex = index - 1;
			}
			else if (lbChartAreas.Items.Count > 0)
			{
				lbChartAreas.SelectedIndex = 0;
			}
			// Redraws the chart without the removed area.
			RenderPreview();
		}
		#endregion


		#region << 1.3.6.4.10.1.6 - btnChartAreaUp_Click >>
		/*
		 * 1.3.6.4.10.1.6 - btnChartAreaUp_Click
		 * --------------------------------------------------
		 */
		private void btnChartAreaUp_Click(object sender, System.EventArgs e)
		{
			int index = lbChartAreas.SelectedIndex;
			// A move is a remove followed by an insert one place earlier. The list is then
			// reloaded and the moved entry reselected.
			if (index > 0)
			{
				// The area is kept in a local so it can be inserted again after removal.
				ChartArea areaUp = Chart.ChartAreas[index];
				Chart.ChartAreas.RemoveAt(index);
				Chart.ChartAreas.Insert(index - 1, areaUp);
				LoadChartAreas();
				lbChartAreas.SelectedIndex = index - 1;
				// Only a move that happened is previewed.
				RenderPreview();
			}
		}
		#endregion


		#region << 1.3.6.4.10.1.7 - btnChartAreaDown_Click >>
		/*
		 * 1.3.6.4.10.1.7 - btnChartAreaDown_Click
		 * --------------------------------------------------
		 */
		private void btnChartAreaDown_Click(object sender, System.EventArgs e)
		{
			int index = lbChartAreas.SelectedIndex;
			// Relies on the button being disabled when nothing is selected, since an index of -1
			// passes this check.
			if (index < lbChartAreas.Items.Count - 1)
			{
				// Same remove-then-insert move as Up, one place later.
				ChartArea areaDown = Chart.ChartAreas[index];
				Chart.ChartAreas.RemoveAt(index);
				Chart.ChartAreas.Insert(index + 1, areaDown);
				LoadChartAreas();
				lbChartAreas.SelectedIndex = index + 1;
				RenderPreview();
			}
		}
		#endregion
		#endregion


		#region << 1.3.6.4.10.2 - Titles >>
		/*
		 * 1.3.6.4.10.2 - Titles
		 * --------------------------------------------------
		 */
		#region << 1.3.6.4.10.2.1 - LoadTitles >>
		/*
		 * 1.3.6.4.10.2.1 - LoadTitles
		 * --------------------------------------------------
		 */
		private void LoadTitles()
		{
			// Cleared first, so each reload rebuilds the rows from the collection.
			lbTitles.Items.Clear();
			if (Chart.ChartTitles == null || Chart.ChartTitles.Count == 0)
			{
				return;
			}
			foreach(ChartTitle chartTitle in Chart.ChartTitles)
			{
				lbTitles.Items.Add(chartTitle.Name);
			}
			// Selects the first title so the buttons have a target. An empty list returns earlier
			// and leaves no selection.
			lbTitles.SelectedIndex = 0;
		}
		#endregion
		

		#region << 1.3.6.4.10.2.2 - lbTitles_SelectedIndexChanged >>
		/*
		 * 1.3.6.4.10.2.2 - lbTitles_SelectedIndexChanged
		 * --------------------------------------------------
		 */
		private void lbTitles_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetEnabledButtons();
		}
		#endregion

		
		#region << 1.3.6.4.10.2.3 - btnTitleAdd_Click >>
		/*
		 * 1.3.6.4.10.2.3 - btnTitleAdd_Click
		 * --------------------------------------------------
		 */
		private void btnTitleAdd_Click(object sender, System.EventArgs e)
		{
			// The title collection may be missing entirely, so it is created on the first add.
			if (Chart.ChartTitles == null)
			{
				Chart.ChartTitles = new ChartTitles();
			}
			ChartTitle chartTitle = new ChartTitle();
			// The name uses the current count. With no titles the first is ChartTitle_0.
			chartTitle.Name = "ChartTitle_" + Chart.ChartTitles.Count.ToString();
			Chart.ChartTitles.Add(chartTitle);

			// The new title is last, so its index is Count - 1.
			int index = Chart.ChartTitles.Count - 1;

			// The title is already in the collection at index. It is removed again on Cancel.
			Chart2008TitleProperties titleProperties = new Chart2008TitleProperties(index, ChartElement, Chart, ReportLayout, Report);
			// Unlike adding an area or a legend, no preview is drawn before this sub-dialog opens.
			if (titleProperties.ShowDialog() == DialogResult.OK)
			{
				LoadTitles();
				// The new title is selected after reloading, since LoadTitles selects row 0.
				lbTitles.SelectedIndex = index;
			}
			else
			{
				Chart.ChartTitles.RemoveAt(index);
			}
			// Redrawn after either outcome.
			RenderPreview();
		}
		#endregion


		#region << 1.3.6.4.10.2.4 - btnTitleEdit_Click >>
		/*
		 * 1.3.6.4.10.2.4 - btnTitleEdit_Click
		 * --------------------------------------------------
		 */
		private void btnTitleEdit_Click(object sender, System.EventArgs e)
		{
			int index = lbTitles.SelectedIndex;
			// The sub-dialog edits the title at this index in the working chart.
			Chart2008TitleProperties titleProperties = new Chart2008TitleProperties(index, ChartElement, Chart, ReportLayout, Report);
			if (titleProperties.ShowDialog() == DialogResult.OK)
			{
				LoadTitles();
				lbTitles.SelectedIndex = index;
			}
			RenderPreview();
		}
		#endregion


		#region << 1.3.6.4.10.2.5 - btnTitleRemove_Click >>
		/*
		 * 1.3.6.4.10.2.5 - btnTitleRemove_Click
		 * --------------------------------------------------
		 */
		private void btnTitleRemove_Click(object sender, System.EventArgs e)
		{
			int index = lbTitles.SelectedIndex;
			// The list mirrors the collection, so the selected row addresses the title directly.
			Chart.ChartTitles.RemoveAt(index);
			LoadTitles();
			// Selects the previous row, or row 0 when the first title was removed and any remain.
			if (index > 0)
			{
				lbTitles.SelectedIndex = index - 1;
			}
			else if (lbTitles.Items.Count > 0)
			{
				lbTitles.SelectedIndex = 0;
			}
			RenderPreview();
		}
		#endregion


		#region << 1.3.6.4.10.2.6 - btnTitleUp_Click >>
		/*
		 * 1.3.6.4.10.2.6 - btnTitleUp_Click
		 * --------------------------------------------------
		 */
		private void btnTitleUp_Click(object sender, System.EventArgs e)
		{
			int index = lbTitles.SelectedIndex;
			if (index > 0)
			{
				// Same remove-then-insert move as for chart areas.
				ChartTitle titleUp = Chart.ChartTitles[index];
				Chart.ChartTitles.RemoveAt(index);
				Chart.ChartTitles.Insert(index - 1, titleUp);
				LoadTitles();
				lbTitles.SelectedIndex = index - 1;
				RenderPreview();
			}
		}
		#endregion


		#region << 1.3.6.4.10.2.7 - btnTitleDown_Click >>
		/*
		 * 1.3.6.4.10.2.7 - btnTitleDown_Click
		 * --------------------------------------------------
		 */
		private void btnTitleDown_Click(object sender, System.EventArgs e)
		{
			int index = lbTitles.SelectedIndex;
			if (index < lbTitles.Items.Count - 1)
			{
				// The title moves one place later in the collection and in the list.
				ChartTitle titleDown = Chart.ChartTitles[index];
				Chart.ChartTitles.RemoveAt(index);
				Chart.ChartTitles.Insert(index + 1, titleDown);
				LoadTitles();
				lbTitles.SelectedIndex = index + 1;
				RenderPreview();
			}
		}
		#endregion
		#endregion


		#region << 1.3.6.4.10.3 - Legends >>
		/*
		 * 1.3.6.4.10.3 - Legends
		 * --------------------------------------------------
		 */
		#region << 1.3.6.4.10.3.1 - LoadLegends >>
		/*
		 * 1.3.6.4.10.3.1 - LoadLegends
		 * --------------------------------------------------
		 */
		private void LoadLegends()
		{
			// Cleared first, so each reload rebuilds the rows from the collection.
			lbLegends.Items.Clear();
			if (Chart.ChartLegends == null || Chart.ChartLegends.Count == 0)
			{
				return;
			}
			foreach(ChartLegend chartLegend in Chart.ChartLegends)
			{
				lbLegends.Items.Add(chartLegend.Name);
			}
			// Selects the first legend so the buttons have a target.
			lbLegends.SelectedIndex = 0;
		}
		#endregion


		#region << 1.3.6.4.10.3.2 - lbLegends_SelectedIndexChanged >>
		/*
		 * 1.3.6.4.10.3.2 - lbLegends_SelectedIndexChanged
		 * --------------------------------------------------
		 */
		private void lbLegends_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetEnabledButtons();
		}
		#endregion

		
		#region << 1.3.6.4.10.3.3 - btnLegendAdd_Click >>
		/*
		 * 1.3.6.4.10.3.3 - btnLegendAdd_Click
		 * --------------------------------------------------
		 */
		private void btnLegendAdd_Click(object sender, System.EventArgs e)
		{
			// The legend collection may be missing, so it is created on the first add.
			if (Chart.ChartLegends == null)
			{
				Chart.ChartLegends = new ChartLegends();
			}
			ChartLegend chartLegend = new ChartLegend();
			// The name uses the current count, so the first legend is ChartLegend_0.
			chartLegend.Name = "ChartLegend_" + Chart.ChartLegends.Count.ToString();
			// A new legend gets a minimum font size of 5pt, parsed from text by the designer's
			// Unit type.
			chartLegend.MinFontSize = CyraVex.Designer.Controls.Unit.Unit.Parse("5pt");
			Chart.ChartLegends.Add(chartLegend);

			int index = Chart.ChartLegends.Count - 1;
			// Rendered before the sub-dialog, so the new legend shows in the preview while it is
			// edited.
			RenderPreview();

			// The sub-dialog edits the legend at index in the working chart.
			Chart2008LegendProperties legendProperties = new Chart2008LegendProperties(index, ChartElement, Chart, ReportLayout, Report);
			if (legendProperties.ShowDialog() == DialogResult.OK)
			{
				LoadLegends();
				lbLegends.SelectedIndex = index;
			}
			else
			{
				// Cancel takes the new legend out again by index.
				Chart.ChartLegends.RemoveAt(index);
			}
			RenderPreview();
		}
		#endregion


		#region << 1.3.6.4.10.3.4 - btnLegendEdit_Click >>
		/*
		 * 1.3.6.4.10.3.4 - btnLegendEdit_Click
		 * --------------------------------------------------
		 */
		private void btnLegendEdit_Click(object sender, System.EventArgs e)
		{
			int index = lbLegends.SelectedIndex;
			// The list row is the legend's index in ChartLegends.
			Chart2008LegendProperties legendProperties = new Chart2008LegendProperties(index, ChartElement, Chart, ReportLayout, Report);
			if (legendProperties.ShowDialog() == DialogResult.OK)
			{
				LoadLegends();
				lbLegends.SelectedIndex = index;
			}
			RenderPreview();
		}
		#endregion


		#region << 1.3.6.4.10.3.5 - btnLegendRemove_Click >>
		/*
		 * 1.3.6.4.10.3.5 - btnLegendRemove_Click
		 * --------------------------------------------------
		 */
		private void btnLegendRemove_Click(object sender, System.EventArgs e)
		{
			int index = lbLegends.SelectedIndex;
			// Removes the legend at the selected position, which matches the collection order.
			Chart.ChartLegends.RemoveAt(index);
			LoadLegends();
			// Selects the previous row, or row 0 when the first legend was removed and any remain.
			if (index > 0)
			{
				lbLegends.SelectedIndex = index - 1;
			}
			else if (lbLegends.Items.Count > 0)
			{
				lbLegends.SelectedIndex = 0;
			}
			RenderPreview();
		}
		#endregion


		#region << 1.3.6.4.10.3.6 - btnLegendUp_Click >>
		/*
		 * 1.3.6.4.10.3.6 - btnLegendUp_Click
		 * --------------------------------------------------
		 */
		private void btnLegendUp_Click(object sender, System.EventArgs e)
		{
			int index = lbLegends.SelectedIndex;
			if (index > 0)
			{
				// Same remove-then-insert move as for areas and titles.
				ChartLegend legendUp = Chart.ChartLegends[index];
				Chart.ChartLegends.RemoveAt(index);
				Chart.ChartLegends.Insert(index - 1, legendUp);
				LoadLegends();
				lbLegends.SelectedIndex = index - 1;
				RenderPreview();
			}
		}
		#endregion


		#region << 1.3.6.4.10.3.7 - btnLegendDown_Click >>
		/*
		 * 1.3.6.4.10.3.7 - btnLegendDown_Click
		 * --------------------------------------------------
		 */
		private void btnLegendDown_Click(object sender, System.EventArgs e)
		{
			int index = lbLegends.SelectedIndex;
			if (index < lbLegends.Items.Count - 1)
			{
				// The legend moves one place later in the collection and in the list.
				ChartLegend legendDown = Chart.ChartLegends[index];
				Chart.ChartLegends.RemoveAt(index);
				Chart.ChartLegends.Insert(index + 1, legendDown);
				LoadLegends();
				lbLegends.SelectedIndex = index + 1;
				RenderPreview();
			}
		}
		#endregion
		#endregion
		#endregion


		#region << 1.3.6.4.11 - Data >>
		/*
		 * 1.3.6.4.11 - Data
		 * --------------------------------------------------
		 */
		#region << 1.3.6.4.11.1 - DataValues >>
		/*
		 * 1.3.6.4.11.1 - DataValues
		 * --------------------------------------------------
		 */
		#region << 1.3.6.4.11.1.1 - LoadDataValues >>
		/*
		 * 1.3.6.4.11.1.1 - LoadDataValues
		 * -------------------------------------------------- 
		 */
		private void LoadDataValues()
		{
			// idx counts the rows added, so a row is selected only when there is one.
			int idx = 0;
			lbDataValues.Items.Clear();
			// Value rows are the members without a Group at the deepest level of the series
			// hierarchy. Their order among themselves matches ChartSeriesCollection by position,
			// so list index N is series N, and every add, remove and move below keeps both in
			// step.
			foreach(ChartMember chartMember in GetLowerParentMembers(Chart.ChartSeriesHierarchy.ChartMembers))
			{
				if (chartMember.Group == null)
				{
					// The row text is the member's Label, which btnDataValuesAdd sets to the
					// series name.
					lbDataValues.Items.Add(chartMember.Label);
					idx++;
				}
			}
			if (idx > 0)
			{
				lbDataValues.SelectedIndex = 0;
			}
		}
		#endregion
		

		#region << 1.3.6.4.11.1.2 - lbDataValues_SelectedIndexChanged >>
		/*
		 * 1.3.6.4.11.1.2 - lbDataValues_SelectedIndexChanged
		 * --------------------------------------------------
		 */
		private void lbDataValues_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetEnabledButtons();
		}
		#endregion

		
		#region << 1.3.6.4.11.1.3 - btnDataValuesAdd_Click >>
		/*
		 * 1.3.6.4.11.1.3 - btnDataValuesAdd_Click
		 * --------------------------------------------------
		 */
		private void btnDataValuesAdd_Click(object sender, System.EventArgs e)
		{
			// memberNames holds every current value label, so the generated name can skip the ones
			// in use.
			List<string> memberNames = new List<string>();
			// Kept in a local because the new value member is added to this same collection
			// further down.
			ChartMembers chartMembers = GetLowerParentMembers(Chart.ChartSeriesHierarchy.ChartMembers);
			foreach (ChartMember member in chartMembers)
			{
				if (member.Group == null)
				{
					memberNames.Add(member.Label);
				}
			}

			// Names start at count plus one and step up past names already used. Example: values
			// Value1 and Value3 give count 2, Value3 is taken, so the new name is Value4.
			int seriesCount = lbDataValues.Items.Count;
			int idx = seriesCount + 1;
			// The name is also used as the member's Label, so both lists show the same text.
			string name = "Value" + idx.ToString();
			while (memberNames.Contains(name))
			{
				idx++;
				name = "Value" + idx.ToString();
			}

			// The internal data set name is passed to the series dialog.
			string dataSetName = ReportLayout.Document.ConvertDataSetText2Name(cbDataDataSetName.Text);

			// Defaults are a Column series of the Plain subtype on the Primary category axis. The
			// block below overrides type and subtype when a series already exists.
			ChartSeries chartSeries = new ChartSeries();
			chartSeries.Name = name;
			chartSeries.CategoryAxisName = "Primary";
			// Needs at least one chart area. The area Remove button keeps one.
			chartSeries.ChartAreaName = Chart.ChartAreas[0].Name;
			chartSeries.ChartDataPoints = new ChartDataPoints();
			chartSeries.Type = ChartSeriesType.Column;
			chartSeries.Subtype = ChartSeriesSubtype.Plain;
			// The new series starts with one empty data point.
			ChartDataPoint chartDataPoint = new ChartDataPoint();
			chartDataPoint.ChartDataPointValues = new ChartDataPointValues();
			chartSeries.ChartDataPoints.Add(chartDataPoint);

			// A new series copies type, subtype and custom properties from the last existing
			// series. The properties are copied one by one, so the two series share no
			// CustomProperty objects.
			if (seriesCount > 0)
			{
				// The last series by position serves as the template.
				ChartSeries otherSeries = Chart.ChartData.ChartSeriesCollection[seriesCount - 1];
				chartSeries.Type = otherSeries.Type;
				chartSeries.Subtype = otherSeries.Subtype;
				if (otherSeries.CustomProperties != null && otherSeries.CustomProperties.Count > 0)
				{
					chartSeries.CustomProperties = new CustomProperties();
					foreach (CustomProperty customProperty in otherSeries.CustomProperties)
					{
						CustomProperty cp = new CustomProperty();
						cp.Name = customProperty.Name;
						cp.Value = customProperty.Value;
						chartSeries.CustomProperties.Add(cp);
					}
				}
			}
			// The series and its value member are both added before the sub-dialog opens. Cancel
			// removes both.
			Chart.ChartData.ChartSeriesCollection.Add(chartSeries);

			ChartMember chartMember = new ChartMember();
			chartMember.Label = name;
			// The member goes into the deepest level, the collection LoadDataValues reads.
			chartMembers.Add(chartMember);

			// Shows the new series in the preview before the sub-dialog opens.
			RenderPreview();

			// seriesCount is the new series' index, which relies on the list holding one row per
			// series.
			Chart2008SeriesProperties seriesProperties = new Chart2008SeriesProperties(seriesCount, ChartElement, Chart, dataSetName, ReportLayout, Report);
			if (seriesProperties.ShowDialog() == DialogResult.OK)
			{
				LoadDataValues();
				// The new value is last, so the last row is selected.
				lbDataValues.SelectedIndex = lbDataValues.Items.Count - 1;
			}
			else
			{
				// Cancel removes the series and the member by reference, undoing both adds.
				Chart.ChartData.ChartSeriesCollection.Remove(chartSeries);
				chartMembers.Remove(chartMember);
			}

			// Redrawn after either outcome.
			RenderPreview();
		}
		#endregion


		#region << 1.3.6.4.11.1.4 - btnDataValuesEdit_Click >>
		/*
		 * 1.3.6.4.11.1.4 - btnDataValuesEdit_Click
		 * --------------------------------------------------
		 */
		private void btnDataValuesEdit_Click(object sender, System.EventArgs e)
		{
			int index = lbDataValues.SelectedIndex;
			if (index < 0)
			{
				return;
			}
			// The series dialog gets the internal data set name.
			string dataSetName = ReportLayout.Document.ConvertDataSetText2Name(cbDataDataSetName.Text);

			// The row index is passed as the series index.
			Chart2008SeriesProperties seriesProperties = new Chart2008SeriesProperties(index, ChartElement, Chart, dataSetName, ReportLayout, Report);
			if (seriesProperties.ShowDialog() == DialogResult.OK)
			{
				LoadDataValues();
				// Reloading selects row 0, so the edited row is selected again.
				lbDataValues.SelectedIndex = index;
			}
			RenderPreview();
		}
		#endregion


		#region << 1.3.6.4.11.1.5 - btnDataValuesRemove_Click >>
		/*
		 * 1.3.6.4.11.1.5 - btnDataValuesRemove_Click
		 * --------------------------------------------------
		 */
		private void btnDataValuesRemove_Click(object sender, System.EventArgs e)
		{
			int index = lbDataValues.SelectedIndex;
			if (index < 0)
			{
				return;
			}
			// The series and the index-th value member are removed together. Removing only one
			// would shift every later value onto the wrong series.
			Chart.ChartData.ChartSeriesCollection.RemoveAt(index);
			// idx counts only members without a group, so the index-th value member is found even
			// when grouped members share the collection.
			int idx = 0;
			ChartMembers chartMembers = GetLowerParentMembers(Chart.ChartSeriesHierarchy.ChartMembers);
			for (int i = 0; i < chartMembers.Count; i++)
			{
				if (chartMembers[i].Group == null)
				{
					if (idx == index)
					{
						chartMembers.RemoveAt(i);
						break;
					}
					idx++;
				}
			}
			// The row is removed, and the list is then rebuilt from the hierarchy.
			lbDataValues.Items.RemoveAt(index);
			// Reloading selects row 0, so the selection is fixed below. Example: removing row 2 of
			// three leaves two rows, and index 2 becomes 1. Removing row 1 keeps index 1.
			LoadDataValues();
			// If the last row was removed, the selection moves to the new last row. The Remove
			// button needs more than one value, so the list never becomes empty here.
			if (index >= lbDataValues.Items.Count)
				index--;
			lbDataValues.SelectedIndex = index;

			// Redraws the chart without the removed series.
			RenderPreview();
		}
		#endregion


		#region << 1.3.6.4.11.1.6 - btnDataValuesUp_Click >>
		/*
		 * 1.3.6.4.11.1.6 - btnDataValuesUp_Click
		 * --------------------------------------------------
		 */
		private void btnDataValuesUp_Click(object sender, System.EventArgs e)
		{
			int index = lbDataValues.SelectedIndex;
			if (index <= 0)
			{
				return;
			}
			
			// Series first, then the matching value member, so positions stay paired.
			ChartSeries chartSeriesUp = Chart.ChartData.ChartSeriesCollection[index];
			// The series moves one place earlier in ChartSeriesCollection.
			Chart.ChartData.ChartSeriesCollection.RemoveAt(index);
			Chart.ChartData.ChartSeriesCollection.Insert(index - 1, chartSeriesUp);
			int idx = 0;
			// prevIdx is the position in chartMembers of the previous value member, which may not
			// be the directly adjacent entry if grouped members sit between. Example: [A, B] with
			// index 1. A sets prevIdx 0, then B is removed and inserted at 0, giving [B, A].
			int prevIdx = 0;
			ChartMembers chartMembers = GetLowerParentMembers(Chart.ChartSeriesHierarchy.ChartMembers);
			for (int i = 0; i < chartMembers.Count; i++)
			{
				if (chartMembers[i].Group == null)
				{
					if (idx == index)
					{
						ChartMember chartMemberUp = chartMembers[i];
						chartMembers.RemoveAt(i);
						chartMembers.Insert(prevIdx, chartMemberUp);
						break;
					}
					idx++;
					prevIdx = i;
				}
			}

			// Reloading selects row 0, so the moved row is selected again.
			LoadDataValues();
			lbDataValues.SelectedIndex = index - 1;

			RenderPreview();
		}
		#endregion


		#region << 1.3.6.4.11.1.7 - btnDataValuesDown1_Click >>
		/*
		 * 1.3.6.4.11.1.7 - btnDataValuesDown1_Click
		 * --------------------------------------------------
		 */
		private void btnDataValuesDown1_Click(object sender, System.EventArgs e)
		{
			int index = lbDataValues.SelectedIndex;
			if (index >= lbDataValues.Items.Count - 1)
			{
				return;
			}

			// The series and the matching member are moved in the same direction so the two stay
			// aligned by position.
			ChartSeries chartSeriesDown = Chart.ChartData.ChartSeriesCollection[index];
			// The series moves one place later in ChartSeriesCollection.
			Chart.ChartData.ChartSeriesCollection.RemoveAt(index);
			Chart.ChartData.ChartSeriesCollection.Insert(index + 1, chartSeriesDown);
			int idx = 0;
			ChartMembers chartMembers = GetLowerParentMembers(Chart.ChartSeriesHierarchy.ChartMembers);
			for (int i = 0; i < chartMembers.Count; i++)
			{
				if (chartMembers[i].Group == null)
				{
					if (idx == index)
					{
						// The moved member is put after the next entry. Example: [A, B, C] with
						// index 0. Removing A gives [B, C], and inserting at 1 gives [B, A, C],
						// the same order as the series collection.
						int nextIdx = i;
						for (int j = i + 1; j < chartMembers.Count; j++)
						{
							if(chartMembers[nextIdx].Group == null)
							{
								nextIdx = j;
								break;
							}
						}
						ChartMember chartMemberDn = chartMembers[i];
						chartMembers.RemoveAt(i);
						chartMembers.Insert(nextIdx, chartMemberDn);
						break;
					}
					idx++;
				}
			}

			// Reloading selects row 0, so the moved row is selected again at its new position.
			LoadDataValues();
			lbDataValues.SelectedIndex = index + 1;
			
			RenderPreview();
		}
		#endregion
		#endregion


		#region << 1.3.6.4.11.2 - Category Groups >>
		/*
		 * 1.3.6.4.11.2 - Category Groups
		 * --------------------------------------------------
		 */
		#region << 1.3.6.4.11.2.1 - GetEditedGroupingNames >>
		/*
		 * 1.3.6.4.11.2.1 - GetEditedGroupingNames
		 * --------------------------------------------------
		 */
		private List<string> GetEditedGroupingsNames()
		{
			// Collects every category and series group name shown, so the grouping dialog can
			// check a new or edited name against both lists.
			List<string> groupingsNames = new List<string>();
			foreach (string name in lbDataCategoryGroups.Items)
			{
				groupingsNames.Add(name);
			}
			foreach (string name in lbDataSeriesGroups.Items)
			{
				groupingsNames.Add(name);
			}
			return groupingsNames;
		}
		#endregion

		
		#region << 1.3.6.4.11.2.2 - LoadCategories >>
		/*
		 * 1.3.6.4.11.2.2 - LoadCategories
		 * --------------------------------------------------
		 */
		private void AddCategories(ChartMembers members)
		{
			// Walks the hierarchy depth-first. Each member with a group adds its name and then its
			// children. Members without a group, such as the placeholder, add nothing and are not
			// descended into.
			if (members != null)
			{
				foreach (ChartMember member in members)
				{
					if (member.Group != null)
					{
						lbDataCategoryGroups.Items.Add(member.Group.Name);
						AddCategories(member.ChartMembers);
					}
				}
			}
		}

		private void LoadCategories()
		{
			lbDataCategoryGroups.Items.Clear();
			if (Chart.ChartCategoryHierarchy != null)
			{
				// With only the placeholder member, nothing is listed.
				AddCategories(Chart.ChartCategoryHierarchy.ChartMembers);
			}
			if (lbDataCategoryGroups.Items.Count > 0)
			{
				lbDataCategoryGroups.SelectedIndex = 0;
			}
		}
		#endregion


		#region << 1.3.6.4.11.2.3 - lbDataCategoryGroups_SelectedIndexChanged >>
		/*
		 * 1.3.6.4.11.2.3 - lbDataCategoryGroups_SelectedIndexChanged
		 * --------------------------------------------------
		 */
		private void lbDataCategoryGroups_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetEnabledButtons();
		}
		#endregion


		#region << 1.3.6.4.11.2.4 - GetLowerParentMembers >>
		/*
		 * 1.3.6.4.11.2.4 - GetLowerParentMembers
		 * --------------------------------------------------
		 */
		private ChartMembers GetLowerParentMembers(ChartMembers parentMembers)
		{
			// Follows the first member with a group at each level down to the first level that has
			// none, and returns that collection. Example: root [G1], G1's children [G2], G2's
			// children [V1, V2] returns [V1, V2].
			foreach (ChartMember member in parentMembers)
			{
				if (member.Group != null)
				{
					//If no ChartMembers Exist, Add a new!
					if (member.ChartMembers == null)
					{
						member.ChartMembers = new ChartMembers();
					}

					// Only the first grouped member of a level is followed, so sibling groups are
					// never visited. Empty child collections are created on the way, so a call can
					// change the hierarchy.
					return GetLowerParentMembers(member.ChartMembers);
				}
			}
			// No member at this level has a group, so this level is the deepest.
			return parentMembers;
		}
		#endregion

		
		#region << 1.3.6.4.11.2.5 - btnDataCategoryGroupsAdd_Click >>
		/*
		 * 1.3.6.4.11.2.5 - btnDataCategoryGroupsAdd_Click
		 * --------------------------------------------------
		 */
		private void btnDataCategoryGroupsAdd_Click(object sender, System.EventArgs e)
		{
			// Gathered before the dialog opens so the dialog can reject a clashing name.
			List<string> groupingsNames = GetEditedGroupingsNames();

			// The new member carries an empty child collection and a new Grouping for the dialog
			// to fill.
			ChartMember member = new ChartMember();
			member.ChartMembers = new ChartMembers();
			member.Group = new Grouping();
			int i = 0;
			// Uses the raw name text, not the normalized one. Example: name Chart1 gives
			// Chart1_CategoryGroup0, then Chart1_CategoryGroup1 if that is taken.
			member.Group.Name = tbGeneralName.Text + "_CategoryGroup" + i.ToString();
			while (groupingsNames.Contains(member.Group.Name))
			{
				i++;
				member.Group.Name = tbGeneralName.Text + "_CategoryGroup" + i.ToString();
			}

			// The dialog edits the member in place, working against the chosen data set text.
			Chart2008GroupingSortingProperties groupProps = new Chart2008GroupingSortingProperties(groupingsNames, member, ReportLayout, cbDataDataSetName.Text);
			if (groupProps.ShowDialog() == DialogResult.OK)
			{
				// The placeholder member without a group is removed first, so the new group does
				// not sit next to an empty member.
				if (Chart.ChartCategoryHierarchy.ChartMembers.Count == 1 && Chart.ChartCategoryHierarchy.ChartMembers[0].Group == null)
				{
					Chart.ChartCategoryHierarchy.ChartMembers.RemoveAt(0);
				}
				// The new group is appended at the deepest level and becomes the innermost
				// category group.
				GetLowerParentMembers(Chart.ChartCategoryHierarchy.ChartMembers).Add(member);
				
				// Rebuilds the list from the hierarchy after the insert.
				LoadCategories();
				// The new group is the innermost, so it is the last row.
				lbDataCategoryGroups.SelectedIndex = lbDataCategoryGroups.Items.Count - 1;
			}
			// Redrawn after either outcome. On Cancel the member was never added.
			RenderPreview();
		}
		#endregion


		#region << 1.3.6.4.11.2.6 - btnDataCategoryGroupsEdit_Click >>
		/*
		 * 1.3.6.4.11.2.6 - btnDataCategoryGroupsEdit_Click
		 * --------------------------------------------------
		 */
		private ChartMember FindMember(int idx, int level, ChartMembers members)
		{
			// Returns the grouped member at nesting depth idx. level counts the grouped members
			// passed on the way down, following the first one at each level. Example: idx 1 on
			// root [G1] with children [G2] passes G1 at level 0 and returns G2 at level 1.
			foreach (ChartMember member in members)
			{
				if (member.Group != null)
				{
					if (idx == level)
					{
						return member;
					}
					//Make sure there is a ChartMembers-Obj 
					if (member.ChartMembers == null)
					{
						member.ChartMembers = new ChartMembers();
					}
					// Only the first grouped member of a level is descended into, the same path
					// AddCategories and AddSeries list.
					return FindMember(idx, level + 1, member.ChartMembers);
				}
			}
			// Returns null when no member at this level has a group before idx is reached.
			return null;
		}


		private void btnDataCategoryGroupsEdit_Click(object sender, System.EventArgs e)
		{
			List<string> groupingsNames = GetEditedGroupingsNames();
			int index = lbDataCategoryGroups.SelectedIndex;
			// The row index is the nesting depth, which matches FindMember's count because the
			// list is filled in the same depth-first order.
			ChartMember chartMember = FindMember(index, 0, Chart.ChartCategoryHierarchy.ChartMembers);

			// The dialog edits the found member's grouping in place.
			Chart2008GroupingSortingProperties groupProps = new Chart2008GroupingSortingProperties(groupingsNames, chartMember, ReportLayout, cbDataDataSetName.Text);
			if (groupProps.ShowDialog() == DialogResult.OK)
			{
				// Reloading selects row 0, so the edited row is selected again.
				LoadCategories();
				lbDataCategoryGroups.SelectedIndex = index;
			}
			RenderPreview();
		}
		#endregion

		
		#region << 1.3.6.4.11.2.7 - btnDataCategoryGroupsRemove_Click >>
		/*
		 * 1.3.6.4.11.2.7 - btnDataCategoryGroupsRemove_Click
		 * --------------------------------------------------
		 */
		private ChartMember FindParent(ChartMember member, ChartMembers members)
		{
			// Searches depth-first for the member whose direct children contain the given member,
			// and returns null when none does.
			foreach (ChartMember chartMember in members)
			{
				if (chartMember.ChartMembers.Contains(member))
				{
					return chartMember;
				}
				// Descends into every member's children, grouped or not.
				ChartMember chartMemberFound = FindParent(member, chartMember.ChartMembers);
				if (chartMemberFound != null)
				{
					return chartMemberFound;
				}
			}
			return null;
		}

		private void btnDataCategoryGroupsRemove_Click(object sender, System.EventArgs e)
		{
			int index = lbDataCategoryGroups.SelectedIndex;
			if (index < 0)
			{
				return;
			}

			// The row index is the depth of the group to remove.
			ChartMember chartMember = FindMember(index, 0, Chart.ChartCategoryHierarchy.ChartMembers);
			if (index == 0)
			{
				// Removing the outermost group lifts its children to the root of the hierarchy.
				Chart.ChartCategoryHierarchy.ChartMembers = chartMember.ChartMembers;
			}
			else
			{
				ChartMember parentMember = FindParent(chartMember, Chart.ChartCategoryHierarchy.ChartMembers);
				// Removing a deeper group makes its children the parent's children, so the levels
				// below move up by one.
				parentMember.ChartMembers = chartMember.ChartMembers;
			}
			// The list now shows the groups that remain.
			LoadCategories();
			if (lbDataCategoryGroups.Items.Count > 0)
			{
				// Selects the row above the removed one, or row 0.
				lbDataCategoryGroups.SelectedIndex = index > 0 ? index - 1 : 0;
			}

			// When the last category group is gone, the same member without a group that the
			// constructor guarantees is put back.
			if (lbDataCategoryGroups.Items.Count == 0)
			{
				if (Chart.ChartCategoryHierarchy.ChartMembers == null)
				{
					Chart.ChartCategoryHierarchy.ChartMembers = new ChartMembers();
				}
				Chart.ChartCategoryHierarchy.ChartMembers.Add(new ChartMember());
			}
			// Redrawn with the new nesting.
			RenderPreview();
			// Refreshes the buttons after the list changed.
			SetEnabledButtons();
		}
		#endregion


		#region << 1.3.6.4.11.2.8 - btnDataCategoryGroupsUp_Click >>
		/*
		 * 1.3.6.4.11.2.8 - btnDataCategoryGroupsUp_Click
		 * --------------------------------------------------
		 */
		private void btnDataCategoryGroupsUp_Click(object sender, System.EventArgs e)
		{
			int index = lbDataCategoryGroups.SelectedIndex;
			if(index < 1)
			{
				return;
			}
			
			// Finds the selected group and the one a level above it.
			ChartMember chartMember = FindMember(index, 0, Chart.ChartCategoryHierarchy.ChartMembers);
			ChartMember chartMemberUp = FindMember(index - 1, 0, Chart.ChartCategoryHierarchy.ChartMembers);
			// Group, Label and SortExpressions are swapped between the two members, not the member
			// objects. The nesting and the child collections stay where they are, and only the
			// group definitions change depth.
			Grouping grouping = chartMemberUp.Group;
			string label = chartMemberUp.Label;
			Sorting sorting = chartMemberUp.SortExpressions;
			chartMemberUp.Group = chartMember.Group;
			chartMemberUp.Label = chartMember.Label;
			chartMemberUp.SortExpressions = chartMember.SortExpressions;
			chartMember.Group = grouping;
			chartMember.Label = label;
			chartMember.SortExpressions = sorting;
			// Rebuilds the names in the new order. No preview is drawn after this swap.
			LoadCategories();
			// The moved group is now one row higher.
			lbDataCategoryGroups.SelectedIndex = index - 1;
		}
		#endregion

		
		#region << 1.3.6.4.11.2.9 - btnDataCategoryGroupsDown_Click >>
		/*
		 * 1.3.6.4.11.2.9 - btnDataCategoryGroupsDown_Click
		 * --------------------------------------------------
		 */
		private void btnDataCategoryGroupsDown_Click(object sender, System.EventArgs e)
		{
			int index = lbDataCategoryGroups.SelectedIndex;
			// Returns with no selection or when the innermost group is selected, since it has
			// nothing below.
			if (index < 0 || index == lbDataCategoryGroups.Items.Count - 1)
			{
				return;
			}

			// Finds the selected group and the one a level below it.
			ChartMember chartMember = FindMember(index, 0, Chart.ChartCategoryHierarchy.ChartMembers);
			ChartMember chartMemberDown = FindMember(index + 1, 0, Chart.ChartCategoryHierarchy.ChartMembers);
			// Same swap as moving up, with the member one level deeper.
			Grouping grouping = chartMemberDown.Group;
			string label = chartMemberDown.Label;
			Sorting sorting = chartMemberDown.SortExpressions;
			chartMemberDown.Group = chartMember.Group;
			chartMemberDown.Label = chartMember.Label;
			chartMemberDown.SortExpressions = chartMember.SortExpressions;
			chartMember.Group = grouping;
			chartMember.Label = label;
			chartMember.SortExpressions = sorting;
			// Rebuilds the names in the new order.
			LoadCategories();
			// The moved group is now one row lower.
			lbDataCategoryGroups.SelectedIndex = index + 1;
		}
		#endregion
		#endregion


		#region << 1.3.6.4.11.3 - Series Groups >>
		/*
		 * 1.3.6.4.11.3 - Series Groups
		 * --------------------------------------------------
		 */
		#region << 1.3.6.4.11.3.1 - LoadSeriesGroups >>
		/*
		 * 1.3.6.4.11.3.1 - LoadSeriesGroups
		 * --------------------------------------------------
		 */
		private void AddSeries(ChartMembers members)
		{
			// Walks the series hierarchy depth-first, listing each member with a group and then
			// its children. Value members, which have no group, are not listed.
			if (members != null)
			{
				foreach (ChartMember member in members)
				{
					if (member.Group != null)
					{
						lbDataSeriesGroups.Items.Add(member.Group.Name);
						AddSeries(member.ChartMembers);
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the series group list from the hierarchy and selects the first group when there
		/// is one.
		/// </summary>
		private void LoadSeriesGroups()
		{
			lbDataSeriesGroups.Items.Clear();
			if (Chart.ChartSeriesHierarchy != null)
			{
				AddSeries(Chart.ChartSeriesHierarchy.ChartMembers);
			}
			if (lbDataSeriesGroups.Items.Count > 0)
			{
				lbDataSeriesGroups.SelectedIndex = 0;
			}
		}
		#endregion


		#region << 1.3.6.4.11.3.2 - lbDataSeriesGroups_SelectedIndexChanged >>
		/*
		 * 1.3.6.4.11.3.2 - lbDataSeriesGroups_SelectedIndexChanged
		 * --------------------------------------------------
		 */
		private void lbDataSeriesGroups_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetEnabledButtons();
		}
		#endregion


		#region << 1.3.6.4.11.3.3 - GetLowerParent >>
		/*
		 * 1.3.6.4.11.3.3 - GetLowerParent
		 * --------------------------------------------------
		 */
		private ChartMember GetLowerParent(ChartMember parentMember, ChartMembers parentMembers)
		{
			// Works like GetLowerParentMembers but returns the member that owns the deepest
			// collection instead of the collection. When the given level has no grouped member,
			// the parentMember passed in is returned, so a top-level call with null returns null.
			foreach (ChartMember member in parentMembers)
			{
				if (member.Group != null)
				{
					if (member.ChartMembers == null)
					{
						member.ChartMembers = new ChartMembers();
					}
					// The current grouped member becomes the candidate parent for the next level
					// down.
					return GetLowerParent(member, member.ChartMembers);
				}
			}
			return parentMember;
		}
		#endregion


		#region << 1.3.6.4.11.3.4 - btnDataSeriesGroupsAdd_Click >>
		/*
		 * 1.3.6.4.11.3.4 - btnDataSeriesGroupsAdd_Click
		 * --------------------------------------------------
		 */
		private void btnDataSeriesGroupsAdd_Click(object sender, System.EventArgs e)
		{
			// Gathered before the dialog so it can check the new name against both lists.
			List<string> groupingsNames = GetEditedGroupingsNames();

			// The new member gets an empty child collection and a new Grouping for the dialog to
			// fill.
			ChartMember member = new ChartMember();
			member.ChartMembers = new ChartMembers();
			member.Group = new Grouping();
			int i = 0;
			// Named like category groups. Example: Chart1_SeriesGroup0.
			member.Group.Name = tbGeneralName.Text + "_SeriesGroup" + i.ToString();
			while (groupingsNames.Contains(member.Group.Name))
			{
				i++;
				member.Group.Name = tbGeneralName.Text + "_SeriesGroup" + i.ToString();
			}

			// The dialog edits the new member in place, working against the chosen data set text.
			Chart2008GroupingSortingProperties groupProps = new Chart2008GroupingSortingProperties(groupingsNames, member, ReportLayout, cbDataDataSetName.Text);
			if (groupProps.ShowDialog() == DialogResult.OK)
			{
				// With no series groups, the new group becomes the only root member and takes the
				// current root members, the value members, as its children.
				if (lbDataSeriesGroups.Items.Count == 0)
				{
					// The old root collection, with its value members, is kept and reattached
					// under the new group.
					ChartMembers chartMembers = Chart.ChartSeriesHierarchy.ChartMembers;
					Chart.ChartSeriesHierarchy.ChartMembers = new ChartMembers();
					Chart.ChartSeriesHierarchy.ChartMembers.Add(member);
					member.ChartMembers = chartMembers;
				}
				else
				{
					// Otherwise the new group goes between the innermost group and its children. A
					// new series group is always the innermost, and value members always stay at
					// the leaf level.
					ChartMember parentMember = GetLowerParent(null, Chart.ChartSeriesHierarchy.ChartMembers);
					ChartMembers chartMembers = parentMember.ChartMembers;
					parentMember.ChartMembers = new ChartMembers();
					parentMember.ChartMembers.Add(member);
					member.ChartMembers = chartMembers;
				}
				
				// The new group is the innermost, so its row is last.
				LoadSeriesGroups();
				lbDataSeriesGroups.SelectedIndex = lbDataSeriesGroups.Items.Count - 1;
			}
			// Redrawn after either outcome. On Cancel the hierarchy is unchanged.
			RenderPreview();
		}
		#endregion


		#region << 1.3.6.4.11.3.5 - btnDataSeriesGroupsEdit_Click >>
		/*
		 * 1.3.6.4.11.3.5 - btnDataSeriesGroupsEdit_Click
		 * --------------------------------------------------
		 */
		private void btnDataSeriesGroupsEdit_Click(object sender, System.EventArgs e)
		{
			List<string> groupingsNames = GetEditedGroupingsNames();
			int index = lbDataSeriesGroups.SelectedIndex;
			// The row index is the nesting depth in the series hierarchy.
			ChartMember chartMember = FindMember(index, 0, Chart.ChartSeriesHierarchy.ChartMembers);

			Chart2008GroupingSortingProperties groupProps = new Chart2008GroupingSortingProperties(groupingsNames, chartMember, ReportLayout, cbDataDataSetName.Text);
			if (groupProps.ShowDialog() == DialogResult.OK)
			{
				LoadSeriesGroups();
				// Reloading selects row 0, so the edited row is selected again.
				lbDataSeriesGroups.SelectedIndex = index;
			}
			RenderPreview();
		}
		#endregion


		#region << 1.3.6.4.11.3.6 - btnDataSeriesGroupsRemove_Click >>
		/*
		 * 1.3.6.4.11.3.6 - btnDataSeriesGroupsRemove_Click
		 * --------------------------------------------------
		 */
		private void btnDataSeriesGroupsRemove_Click(object sender, System.EventArgs e)
		{
			int index = lbDataSeriesGroups.SelectedIndex;
			if (index < 0)
			{
				return;
			}

			// The member at the selected depth is the one to unwrap.
			ChartMember chartMember = FindMember(index, 0, Chart.ChartSeriesHierarchy.ChartMembers);
			if (index == 0)
			{
				// The old root collection is dropped and the removed group's children become the
				// root.
				Chart.ChartSeriesHierarchy.ChartMembers.Remove(chartMember);
				// The removed group's children become the new root collection.
				Chart.ChartSeriesHierarchy.ChartMembers = chartMember.ChartMembers;
			}
			else
			{
				// Finds the grouped member one level above the removed one.
				ChartMember parentMember = FindParent(chartMember, Chart.ChartSeriesHierarchy.ChartMembers);
				// The parent's children are replaced by the removed group's children, which lifts
				// the levels below by one.
				parentMember.ChartMembers = chartMember.ChartMembers;
			}
			// The list now shows the remaining groups.
			LoadSeriesGroups();
			if (lbDataSeriesGroups.Items.Count > 0)
			{
				// Selects the row above the removed one, or row 0.
				lbDataSeriesGroups.SelectedIndex = index > 0 ? index - 1 : 0;
			}
			RenderPreview();
			// Refreshes the buttons after the list changed.
			SetEnabledButtons();
		}
		#endregion


		#region << 1.3.6.4.11.3.7 - btnDataSeriesGroupsUp_Click >>
		/*
		 * 1.3.6.4.11.3.7 - btnDataSeriesGroupsUp_Click
		 * --------------------------------------------------
		 */
		private void btnDataSeriesGroupsUp_Click(object sender, System.EventArgs e)
		{
			int index = lbDataSeriesGroups.SelectedIndex;
			if (index < 1)
			{
				return;
			}

			// Finds the selected group and the one a level above it.
			ChartMember chartMember = FindMember(index, 0, Chart.ChartSeriesHierarchy.ChartMembers);
			ChartMember chartMemberUp = FindMember(index - 1, 0, Chart.ChartSeriesHierarchy.ChartMembers);
			// Group definitions are swapped as with category groups, so the tree shape is kept.
			Grouping grouping = chartMemberUp.Group;
			string label = chartMemberUp.Label;
			Sorting sorting = chartMemberUp.SortExpressions;
			chartMemberUp.Group = chartMember.Group;
			chartMemberUp.Label = chartMember.Label;
			chartMemberUp.SortExpressions = chartMember.SortExpressions;
			chartMember.Group = grouping;
			chartMember.Label = label;
			chartMember.SortExpressions = sorting;
			// Rebuilds the names in the new order. No preview is drawn after this swap.
			LoadSeriesGroups();
			lbDataSeriesGroups.SelectedIndex = index - 1;
		}
		#endregion


		#region << 1.3.6.4.11.3.8 - btnDataSeriesGroupsDown_Click >>
		/*
		 * 1.3.6.4.11.3.8 - btnDataSeriesGroupsDown_Click
		 * --------------------------------------------------
		 */
		private void btnDataSeriesGroupsDown_Click(object sender, System.EventArgs e)
		{
			int index = lbDataSeriesGroups.SelectedIndex;
			if (index < 0 || index == lbDataSeriesGroups.Items.Count - 1)
			{
				return;
			}

			// Finds the selected group and the one a level below it.
			ChartMember chartMember = FindMember(index, 0, Chart.ChartSeriesHierarchy.ChartMembers);
			ChartMember chartMemberDown = FindMember(index + 1, 0, Chart.ChartSeriesHierarchy.ChartMembers);
			// Swap with the group one level deeper.
			Grouping grouping = chartMemberDown.Group;
			string label = chartMemberDown.Label;
			Sorting sorting = chartMemberDown.SortExpressions;
			chartMemberDown.Group = chartMember.Group;
			chartMemberDown.Label = chartMember.Label;
			chartMemberDown.SortExpressions = chartMember.SortExpressions;
			chartMember.Group = grouping;
			chartMember.Label = label;
			chartMember.SortExpressions = sorting;
			// Rebuilds the names in the new order.
			LoadSeriesGroups();
			lbDataSeriesGroups.SelectedIndex = index + 1;
		}
		#endregion
		#endregion
		#endregion

		
		#region << 1.3.6.4.12 - Filters >>
		/*
		 * 1.3.6.4.12 - Filters
		 * --------------------------------------------------
		 */
		
		#region << 1.3.6.4.12.1 - Visibility >>
		/*
		 * 1.3.6.4.12.1 - Visibility
		 * --------------------------------------------------
		 */
		#region << 1.3.6.4.12.1.1 - rbVisibilityExpression_CheckedChanged >>
		/*
		 * 1.3.6.4.12.1.1 - rbVisibilityExpression_CheckedChanged
		 * --------------------------------------------------
		 */
		private void rbVisibilityExpression_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only the Expression choice enables the text box and its editor button.
			tbVisibilityExpression.Enabled = rbVisibilityExpression.Checked;
			btnVisibilityExpression.Enabled = rbVisibilityExpression.Checked;
		}
		#endregion


		#region << 1.3.6.4.12.1.2 - btnVisibilityExpression_Click >>
		/*
		 * 1.3.6.4.12.1.2 - btnVisibilityExpression_Click
		 * --------------------------------------------------
		 */
		private void btnVisibilityExpression_Click(object sender, System.EventArgs e)
		{
			// Edits the visibility expression in the shared text box editor.
			EditTextBoxExpression(tbVisibilityExpression);
		}
		#endregion


		#region << 1.3.6.4.12.1.3 - cbVisibilityCanBeToggled_CheckedChanged >>
		/*
		 * 1.3.6.4.12.1.3 - cbVisibilityCanBeToggled_CheckedChanged
		 * -------------------------------------------------- 
		 */
		private void cbVisibilityCanBeToggled_CheckedChanged(object sender, System.EventArgs e)
		{
			// The label and the report item combo are enabled only while toggling is on.
			lblVisibilityReportItem.Enabled = cbVisibilityCanBeToggled.Checked;
			cbVisibilityReportItem.Enabled = cbVisibilityCanBeToggled.Checked;
		}
		#endregion
		#endregion


		#region << 1.3.6.4.12.2 - Filters >>
		/*
		 * 1.3.6.4.12.2 - Filters
		 * --------------------------------------------------
		 */
		#region << 1.3.6.4.12.2.1 - dataGridViewFilters_SelectionChanged >>
		/*
		 * 1.3.6.4.12.2.1 - dataGridViewFilters_SelectionChanged
		 * --------------------------------------------------
		 */
		private void dataGridViewFilters_SelectionChanged(object sender, System.EventArgs e)
		{
			// Selecting a cell enables or disables the filter buttons.
			SetEnabledButtons();
		}
		#endregion


		#region << 1.3.6.4.12.2.2 - btnFiltersAdd_Click >>
		/*
		 * 1.3.6.4.12.2.2 - btnFiltersAdd_Click
		 * --------------------------------------------------
		 */
		private void btnFiltersAdd_Click(object sender, System.EventArgs e)
		{
			// The editor starts with "= " and no constant list, on the chosen data set.
			EditExpression editExpression = new EditExpression();
			editExpression.InitialValue = "= ";
			editExpression.Report = Report;
			editExpression.ConstList = null;
			editExpression.DataSetText = cbDataDataSetName.Text;
            
			// A cancelled dialog, or an expression that is only "=", adds no row.
			if (editExpression.ShowDialog() == DialogResult.OK && editExpression.Value.Trim() != "=")
			{
				// The new row goes after the selected cell's row, or at the end when nothing is
				// selected.
				int idx = 0;
				if (dataGridViewFilters.SelectedCells.Count > 0)
				{
					idx = dataGridViewFilters.SelectedCells[0].RowIndex + 1;
					// The row goes after the row of the selected cell.
					dataGridViewFilters.Rows.Insert(idx);
				}
				else
				{
					// Rows.Add returns the new row's index.
					idx = dataGridViewFilters.Rows.Add();
				}
				// The row is fetched by index whichever branch added it.
				DataGridViewRow row = dataGridViewFilters.Rows[idx];
				// The editor text is stored as typed. SaveChartProperties converts it to values.
				row.Cells["FiltersExpression"].Value = editExpression.Value;
				// New rows start with "=" so SaveChartProperties does not skip them for lacking an
				// operator.
				row.Cells["FiltersOperator"].Value = "=";
				// The Value cell is selected next, ready for input.
				row.Cells["FiltersValue"].Selected = true;
			}
		}
		#endregion


		#region << 1.3.6.4.12.2.3 - btnFiltersExpression_Click >>
		/*
		 * 1.3.6.4.12.2.3 - btnFiltersExpression_Click
		 * --------------------------------------------------
		 */
		private void btnFiltersExpression_Click(object sender, System.EventArgs e)
		{
			// Works only on a selected Expression or Value cell. The Operator column is left to
			// its combo.
			if (dataGridViewFilters.SelectedCells.Count > 0)
			{
				if (dataGridViewFilters.SelectedCells[0].ColumnIndex == 0 || dataGridViewFilters.SelectedCells[0].ColumnIndex == 2)
				{
					EditExpression editExpression = new EditExpression();
					// An empty cell starts the editor with "= ".
					if (dataGridViewFilters.SelectedCells[0].Value == null)
					{
						editExpression.InitialValue = "= ";
					}
					else
					{
						editExpression.InitialValue = dataGridViewFilters.SelectedCells[0].Value.ToString();
					}
					editExpression.Report = Report;
					editExpression.ConstList = null;
					editExpression.DataSetText = cbDataDataSetName.Text;
					if (editExpression.ShowDialog() == DialogResult.OK)
					{
						// The edited text replaces the cell value as typed, and it is converted on
						// save.
						dataGridViewFilters.SelectedCells[0].Value = editExpression.Value;
					}
				}
			}
		}
		#endregion


		#region << 1.3.6.4.12.2.4 - btnFiltersUp_Click >>
		/*
		 * 1.3.6.4.12.2.4 - btnFiltersUp_Click
		 * --------------------------------------------------
		 */
		private void btnFiltersUp_Click(object sender, System.EventArgs e)
		{
			if (dataGridViewFilters.SelectedCells.Count > 0 && dataGridViewFilters.SelectedCells[0].RowIndex > 0)
			{
				// The selected cell's row moves one place up.
				int i1 = dataGridViewFilters.SelectedCells[0].RowIndex;
				int i2 = i1 - 1;
				// The cell reference survives removing and reinserting the row, so the same cell
				// is selected again after the move.
				DataGridViewCell c = dataGridViewFilters.SelectedCells[0];
				DataGridViewRow r = dataGridViewFilters.Rows[i1];
				// Removing and reinserting the same row object moves it with all three cells.
				dataGridViewFilters.Rows.Remove(r);
				dataGridViewFilters.Rows.Insert(i2, r);
				// The moved cell is selected again, which raises SelectionChanged and updates the
				// buttons.
				c.Selected = true;
			}
		}
		#endregion


		#region << 1.3.6.4.12.2.5 - btnFiltersDown_Click >>
		/*
		 * 1.3.6.4.12.2.5 - btnFiltersDown_Click
		 * --------------------------------------------------
		 */
		private void btnFiltersDown_Click(object sender, System.EventArgs e)
		{
			if (dataGridViewFilters.SelectedCells.Count > 0 && dataGridViewFilters.SelectedCells[0].RowIndex < dataGridViewFilters.Rows.Count - 1)
			{
				// The selected cell's row moves one place down, in the same way as Up.
				int i1 = dataGridViewFilters.SelectedCells[0].RowIndex;
				int i2 = i1 + 1;
				DataGridViewCell c = dataGridViewFilters.SelectedCells[0];
				DataGridViewRow r = dataGridViewFilters.Rows[i1];
				dataGridViewFilters.Rows.Remove(r);
				dataGridViewFilters.Rows.Insert(i2, r);
				c.Selected = true;
			}
		}
		#endregion


		#region << 1.3.6.4.12.2.6 - btnFiltersDelete_Click >>
		/*
		 * 1.3.6.4.12.2.6 - btnFiltersDelete_Click
		 * --------------------------------------------------
		 */
		private void btnFiltersDelete_Click(object sender, System.EventArgs e)
		{
			// With no selection, Delete removes the last row.
			if (dataGridViewFilters.SelectedCells.Count > 0)
			{
				// Removes the row of the selected cell.
				dataGridViewFilters.Rows.RemoveAt(dataGridViewFilters.SelectedCells[0].RowIndex);
			}
			else if (dataGridViewFilters.Rows.Count > 0)
			{
				dataGridViewFilters.Rows.RemoveAt(dataGridViewFilters.Rows.Count - 1);
			}
		}
		#endregion
		#endregion


		#region << 1.3.6.4.12.3 - Navigation >>
		/*
		 * 1.3.6.4.12.3 - Navigation
		 * --------------------------------------------------
		 */
		#region << 1.3.6.4.12.3.1 - btnNavigationDocumentMapLabel_Click >>
		/*
		 * 1.3.6.4.12.3.1 - btnNavigationDocumentMapLabel_Click
		 * --------------------------------------------------
		 */
		private void btnNavigationDocumentMapLabel_Click(object sender, System.EventArgs e)
		{
			// Edits the document map label as an expression in the combo.
			EditComboBoxExpression(cbNavigationDocumentMapLabel);
		}
		#endregion


		#region << 1.3.6.4.12.3.2 - btnNavigationBookmarkId_Click >>
		/*
		 * 1.3.6.4.12.3.2 - btnNavigationBookmarkId_Click
		 * --------------------------------------------------
		 */
		private void btnNavigationBookmarkId_Click(object sender, System.EventArgs e)
		{
			// Edits the bookmark ID as an expression in the combo.
			EditComboBoxExpression(cbNavigationBookmarkId);
		}
		#endregion
		#endregion


		#region << 1.3.6.4.12.4 - Border >>
		/*
		 * 1.3.6.4.12.4 - Border
		 * --------------------------------------------------
		 */
		
		#region << 1.3.6.4.12.4.1 - Change Events >>
		/*
		 * 1.3.6.4.12.4.1 - Change Events
		 * --------------------------------------------------
		 */
		#region << 1.3.6.4.12.4.1.1
		private void cbFrameFillColorName_TextChanged(object sender, System.EventArgs e)
		{
			// While the text cannot be parsed, the swatch shows black.
			lblFrameFillColorColor.BackColor = new ReportColor(cbFrameFillColorName.Text, Color.Black).Color;
		}
		#endregion
		
		#region << 1.3.6.4.12.4.1.2
		/// <summary>
		/// Also runs when LoadChartProperties sets the text, so the swatch shows the loaded color
		/// from the start.
		/// </summary>
		private void cbPageColorName_TextChanged(object sender, System.EventArgs e)
		{
			// While the text cannot be parsed, the swatch shows white.
			lblPageColorColor.BackColor = new ReportColor(cbPageColorName.Text, Color.White).Color;
		}
		#endregion

		#region << 1.3.6.4.12.4.1.3
		/// <summary>
		/// CheckedChanged fires on the radio button being cleared and on the one being set, so one
		/// switch updates and renders twice.
		/// </summary>
		private void rbBorderTypeLine_CheckedChanged(object sender, System.EventArgs e)
		{
			SetEnabledButtons();
			RenderPreview();
		}
		#endregion
		
		#region << 1.3.6.4.12.4.1.4
		/// <summary>
		/// Same two steps as the Line button: the enable states first, then a preview.
		/// </summary>
		private void rbBorderTypeEmboss_CheckedChanged(object sender, System.EventArgs e)
		{
			SetEnabledButtons();
			RenderPreview();
		}
		#endregion

		#region << 1.3.6.4.12.4.1.5
		/// <summary>
		/// Same two steps as the Line button.
		/// </summary>
		private void rbBorderTypeRaised_CheckedChanged(object sender, System.EventArgs e)
		{
			SetEnabledButtons();
			RenderPreview();
		}
		#endregion
		
		#region << 1.3.6.4.12.4.1.6
		/// <summary>
		/// Checking Frame enables the frame style and fill color, and the preview then uses the
		/// style selected in cbFrameStyle.
		/// </summary>
		private void rbBorderTypeFrame_CheckedChanged(object sender, System.EventArgs e)
		{
			SetEnabledButtons();
			RenderPreview();
		}
		#endregion
		
		#region << 1.3.6.4.12.4.1.7
		/// <summary>
		/// Same two steps as the Line button.
		/// </summary>
		private void rbBorderTypeSunken_CheckedChanged(object sender, System.EventArgs e)
		{
			SetEnabledButtons();
			RenderPreview();
		}
		#endregion
		
		#region << 1.3.6.4.12.4.1.8
		/// <summary>
		/// Also fires when LoadChartProperties preselects a style, and RenderPreview ignores it
		/// then.
		/// </summary>
		private void cbFrameStyle_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			RenderPreview();
		}
		#endregion
		
		#region << 1.3.6.4.12.4.1.9
		/// <summary>
		/// Runs only when a listed color is picked. Typed text only updates the swatch through
		/// TextChanged, and a preview follows the next change that calls RenderPreview.
		/// </summary>
		private void cbFrameFillColorName_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			RenderPreview();
		}
		#endregion
		
		#region << 1.3.6.4.12.4.1.10
		/// <summary>
		/// Same as the frame fill combo, for the page color.
		/// </summary>
		private void cbPageColorName_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			RenderPreview();
		}
		#endregion
		#endregion
		
		
		#region << 1.3.6.4.12.4.2 - Color Events >>
		/*
		 * 1.3.6.4.12.4.2 - Color Events
		 * --------------------------------------------------
		 */
		#region << 1.3.6.4.12.4.2.1
		private void btnFrameFillColor_Click(object sender, System.EventArgs e)
		{
			// Rendered even if the color dialog was cancelled.
			EditColor(cbFrameFillColorName);
			RenderPreview();
		}
		#endregion

		#region << 1.3.6.4.12.4.2.2
		/// <summary>
		/// Same as the frame fill button, for the page color.
		/// </summary>
		private void btnPageColor_Click(object sender, System.EventArgs e)
		{
			EditColor(cbPageColorName);
			RenderPreview();
		}
		#endregion
		
		#region << 1.3.6.4.12.4.2.3
		private void btnFrameFillColorExpression_Click(object sender, System.EventArgs e)
		{
			// Rendered whether the expression was changed or not.
			EditColorExpression(cbFrameFillColorName);
			RenderPreview();
		}
		#endregion

		#region << 1.3.6.4.12.4.2.4
		/// <summary>
		/// Same as the frame fill expression button, for the page color.
		/// </summary>
		private void btnPageColorExpression_Click(object sender, System.EventArgs e)
		{
			EditColorExpression(cbPageColorName);
			RenderPreview();
		}
		#endregion
		#endregion		
		#endregion


		#region << 1.3.6.4.13 - Generals >>
		/*
		 * 1.3.6.4.13 - Generals
		 * --------------------------------------------------
		 */
	
		#region << 1.3.6.4.13.1 - EditComboBoxExpression >>
		/*
		 * 1.3.6.4.13.1 - EditComboBoxExpression
		 * --------------------------------------------------
		 */
		private void EditComboBoxExpression(ComboBox cb)
		{
			// Opens the expression editor for a combo, with no constant list, on the chosen data
			// set.
			EditExpression editExpression = new EditExpression();
			// The report is taken from the layout's document, not from the Report field.
			editExpression.Report = (ReportLayout != null) ? ReportLayout.Document.Report : null;
			editExpression.ConstList = null;
			editExpression.DataSetText = cbDataDataSetName.Text;
			
			if (String.IsNullOrEmpty(cb.Text))
			{
				editExpression.InitialValue = "= ";
			}
			else
			{
				editExpression.InitialValue = cb.Text;
			}
			// Cancel leaves the combo text unchanged.
			if (editExpression.ShowDialog() == DialogResult.OK)
			{
                // An expression of only "=" is saved as empty text.
                cb.Text = editExpression.Value.Trim() == "=" ? "" : editExpression.Value;
			}
		}
		#endregion


		#region << 1.3.6.4.13.2 - EditTextBoxExpression >>
		/*
		 * 1.3.6.4.13.2 - EditTextBoxExpression
		 * --------------------------------------------------
		 */
		private void EditTextBoxExpression(TextBox tb)
		{
			// Same flow as EditComboBoxExpression, for a text box.
			EditExpression editExpression = new EditExpression();
			editExpression.Report = (ReportLayout != null) ? ReportLayout.Document.Report : null;
			editExpression.ConstList = null;
			editExpression.DataSetText = cbDataDataSetName.Text;
			
			if (String.IsNullOrEmpty(tb.Text))
			{
				editExpression.InitialValue = "= ";
			}
			else
			{
				editExpression.InitialValue = tb.Text;
			}
			if (editExpression.ShowDialog() == DialogResult.OK)
			{
                // An expression that is only "=" clears the box, and Cancel leaves it unchanged.
                tb.Text = editExpression.Value.Trim() == "=" ? "" : editExpression.Value;
			}
		}
		#endregion

		
		#region << 1.3.6.4.13.3 - FillBorderStyles >>
		/*
		 * 1.3.6.4.13.3 - FillBorderStyles
		 * --------------------------------------------------
		 */
		private void FillBorderStyles(ComboBox cb, BorderStyleEnum bs)
		{
			cb.Items.Clear();
			cb.Items.Add(System.Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.Default));
			cb.Items.Add(System.Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.Solid));
			cb.Items.Add(System.Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.Dashed));
			cb.Items.Add(System.Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.Dotted));
			cb.Text = System.Enum.GetName(typeof(BorderStyleEnum), bs);
			if (String.IsNullOrEmpty(cb.Text))
			{
				cb.Text = cb.Items[0].ToString();
			}
		}
		#endregion


		#region << 1.3.6.4.13.4 - FillBorderWidths >>
		/*
		 * 1.3.6.4.13.4 - FillBorderWidths
		 * --------------------------------------------------
		 */
		private void FillBorderWidths(ComboBox cb, CyraVex.Designer.Controls.Unit.Unit Width)
		{
			cb.Items.Clear();
			foreach (string str in StyleNames.BorderWidthNames)
			{
				cb.Items.Add(str);
				if (str == Width.ToString())
				{
					cb.Text = Width.ToString();
				}
			}
			if (String.IsNullOrEmpty(cb.Text))
			{
				cb.Text = StyleNames.BorderWidthNames[0];
			}
		}
		#endregion		
		#endregion
		
		
		#region << 1.3.6.4.14 - Dispose >>
		/*
		 * 1.3.6.4.14 - Dispose
		 * --------------------------------------------------
		 */
		protected override void Dispose(bool disposing)
		{
			// Releases the component container when disposing, then lets the base form release its
			// controls.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose (disposing);
		}
		#endregion


		#region << 1.3.6.4.15 - InitializeComponent >>
		/*
		 * 1.3.6.4.15 - InitializeComponent
		 * --------------------------------------------------
		 */
		private void InitializeComponent()
		{
			this.tabControl = new TabControl();
			this.tpGeneral = new TabPage();
			this.lblChartStyle = new Label();
			this.chbAddPageBreakAfter = new CheckBox();
			this.chbAddPageBreakBefore = new CheckBox();
			this.tbToolTip = new TextBox();
			this.lblToolTip = new Label();
			this.btnGeneralChartAreaStyle1 = new Button();
			this.cbGeneralPalette = new ComboBox();
			this.tbGeneralName = new TextBox();
			this.lblGeneralPalette = new Label();
			this.lblGeneralName = new Label();
			this.tpAreas = new TabPage();
			this.btnLegendRemove = new Button();
			this.btnLegendEdit = new Button();
			this.btnLegendAdd = new Button();
			this.btnLegendDown = new Button();
			this.btnLegendUp = new Button();
			this.lbLegends = new ListBox();
			this.lblLegends = new Label();
			this.btnTitleRemove = new Button();
			this.btnTitleEdit = new Button();
			this.btnTitleAdd = new Button();
			this.btnTitleDown = new Button();
			this.btnTitleUp = new Button();
			this.lbTitles = new ListBox();
			this.lblTitles = new Label();
			this.btnChartAreaRemove = new Button();
			this.btnChartAreaEdit = new Button();
			this.btnChartAreaAdd = new Button();
			this.btnChartAreaDown = new Button();
			this.btnChartAreaUp = new Button();
			this.lbChartAreas = new ListBox();
			this.lblChartAreas = new Label();
			this.tpData = new TabPage();
			this.btnDataSeriesGroupsRemove = new Button();
			this.btnDataSeriesGroupsEdit = new Button();
			this.btnDataSeriesGroupsAdd = new Button();
			this.btnDataSeriesGroupsDown = new Button();
			this.btnDataSeriesGroupsUp = new Button();
			this.lbDataSeriesGroups = new ListBox();
			this.lblDataSeriesGroups = new Label();
			this.btnDataCategoryGroupsRemove = new Button();
			this.btnDataCategoryGroupsEdit = new Button();
			this.btnDataCategoryGroupsAdd = new Button();
			this.btnDataCategoryGroupsDown = new Button();
			this.btnDataCategoryGroupsUp = new Button();
			this.lbDataCategoryGroups = new ListBox();
			this.lblDataCategoryGroups = new Label();
			this.btnDataValuesRemove = new Button();
			this.btnDataValuesEdit = new Button();
			this.btnDataValuesAdd = new Button();
			this.btnDataValuesDown1 = new Button();
			this.btnDataValuesUp = new Button();
			this.lbDataValues = new ListBox();
			this.lblDataValues = new Label();
			this.cbDataDataSetName = new ComboBox();
			this.lblDataDataSetName = new Label();
			this.tpFilters = new TabPage();
			this.btnFiltersExpression = new Button();
			this.btnFiltersAdd = new Button();
			this.btnFiltersDelete = new Button();
			this.btnFiltersDown = new Button();
			this.btnFiltersUp = new Button();
			this.dataGridViewFilters = new DataGridView();
			this.FiltersExpression = new DataGridViewTextBoxColumn();
			this.FiltersOperator = new DataGridViewComboBoxColumn();
			this.FiltersValue = new DataGridViewTextBoxColumn();
			this.lblFiltersFilterGrid = new Label();
			this.tpVisibility = new TabPage();
			this.cbVisibilityReportItem = new ComboBox();
			this.lblVisibilityReportItem = new Label();
			this.cbVisibilityCanBeToggled = new CheckBox();
			this.lblVisibilityInitialVisibility = new Label();
			this.btnVisibilityExpression = new Button();
			this.tbVisibilityExpression = new TextBox();
			this.rbVisibilityExpression = new RadioButton();
			this.rbVisibilityHidden = new RadioButton();
			this.rbVisibilityVisible = new RadioButton();
			this.tpNavigation = new TabPage();
			this.btnNavigationBookmarkId = new Button();
			this.cbNavigationBookmarkId = new ComboBox();
			this.lblBookmarkId = new Label();
			this.btnNavigationDocumentMapLabel = new Button();
			this.cbNavigationDocumentMapLabel = new ComboBox();
			this.lblNavigationDocumentMapLabel = new Label();
			this.tpBorder = new TabPage();
			this.lblPageColor = new Label();
			this.btnPageColorExpression = new Button();
			this.cbPageColorName = new ComboBox();
			this.btnPageColor = new Button();
			this.lblPageColorColor = new Label();
			this.lblFrameFillColor = new Label();
			this.btnFrameFillColorExpression = new Button();
			this.cbFrameFillColorName = new ComboBox();
			this.btnFrameFillColor = new Button();
			this.lblFrameFillColorColor = new Label();
			this.cbFrameStyle = new ComboBox();
			this.lblFrameStyle = new Label();
			this.rbBorderTypeSunken = new RadioButton();
			this.rbBorderTypeFrame = new RadioButton();
			this.rbBorderTypeRaised = new RadioButton();
			this.rbBorderTypeEmboss = new RadioButton();
			this.rbBorderTypeLine = new RadioButton();
			this.lbBorderType = new Label();
			this.OKButton = new Button();
			this.btnCancel = new Button();
			this.tabControl.SuspendLayout();
			this.tpGeneral.SuspendLayout();
			this.tpAreas.SuspendLayout();
			this.tpData.SuspendLayout();
			this.tpFilters.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewFilters)).BeginInit();
			this.tpVisibility.SuspendLayout();
			this.tpNavigation.SuspendLayout();
			this.tpBorder.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.tabControl.Controls.Add(this.tpGeneral);
			this.tabControl.Controls.Add(this.tpAreas);
			this.tabControl.Controls.Add(this.tpData);
			this.tabControl.Controls.Add(this.tpFilters);
			this.tabControl.Controls.Add(this.tpVisibility);
			this.tabControl.Controls.Add(this.tpNavigation);
			this.tabControl.Controls.Add(this.tpBorder);
			this.tabControl.Location = new Point(12, 12);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new Size(526, 308);
			this.tabControl.TabIndex = 0;
			// 
			// tpGeneral
			// 
			this.tpGeneral.BackColor = SystemColors.Control;
			this.tpGeneral.Controls.Add(this.lblChartStyle);
			this.tpGeneral.Controls.Add(this.chbAddPageBreakAfter);
			this.tpGeneral.Controls.Add(this.chbAddPageBreakBefore);
			this.tpGeneral.Controls.Add(this.tbToolTip);
			this.tpGeneral.Controls.Add(this.lblToolTip);
			this.tpGeneral.Controls.Add(this.btnGeneralChartAreaStyle1);
			this.tpGeneral.Controls.Add(this.cbGeneralPalette);
			this.tpGeneral.Controls.Add(this.tbGeneralName);
			this.tpGeneral.Controls.Add(this.lblGeneralPalette);
			this.tpGeneral.Controls.Add(this.lblGeneralName);
			this.tpGeneral.Location = new Point(4, 22);
			this.tpGeneral.Name = "tpGeneral";
			this.tpGeneral.Padding = new Padding(3);
			this.tpGeneral.Size = new Size(518, 282);
			this.tpGeneral.TabIndex = 0;
			this.tpGeneral.Text = "General";
			// 
			// lblChartStyle
			// 
			this.lblChartStyle.AutoSize = true;
			this.lblChartStyle.Location = new Point(10, 207);
			this.lblChartStyle.Name = "lblChartStyle";
			this.lblChartStyle.Size = new Size(59, 13);
			this.lblChartStyle.TabIndex = 8;
			this.lblChartStyle.Text = "Chart style:";
			// 
			// chbAddPageBreakAfter
			// 
			this.chbAddPageBreakAfter.AutoSize = true;
			this.chbAddPageBreakAfter.Location = new Point(13, 168);
			this.chbAddPageBreakAfter.Name = "chbAddPageBreakAfter";
			this.chbAddPageBreakAfter.Size = new Size(126, 17);
			this.chbAddPageBreakAfter.TabIndex = 7;
			this.chbAddPageBreakAfter.Text = "Add page break after";
			this.chbAddPageBreakAfter.UseVisualStyleBackColor = true;
			// 
			// chbAddPageBreakBefore
			// 
			this.chbAddPageBreakBefore.AutoSize = true;
			this.chbAddPageBreakBefore.Location = new Point(14, 145);
			this.chbAddPageBreakBefore.Name = "chbAddPageBreakBefore";
			this.chbAddPageBreakBefore.Size = new Size(135, 17);
			this.chbAddPageBreakBefore.TabIndex = 6;
			this.chbAddPageBreakBefore.Text = "Add page break before";
			this.chbAddPageBreakBefore.UseVisualStyleBackColor = true;
			// 
			// tbToolTip
			// 
			this.tbToolTip.Location = new Point(13, 118);
			this.tbToolTip.Name = "tbToolTip";
			this.tbToolTip.Size = new Size(250, 20);
			this.tbToolTip.TabIndex = 5;
			// 
			// lblToolTip
			// 
			this.lblToolTip.AutoSize = true;
			this.lblToolTip.Location = new Point(14, 101);
			this.lblToolTip.Name = "lblToolTip";
			this.lblToolTip.Size = new Size(46, 13);
			this.lblToolTip.TabIndex = 4;
			this.lblToolTip.Text = "ToolTip:";
			// 
			// btnGeneralChartAreaStyle1
			// 
			this.btnGeneralChartAreaStyle1.Location = new Point(236, 202);
			this.btnGeneralChartAreaStyle1.Name = "btnGeneralChartAreaStyle1";
			this.btnGeneralChartAreaStyle1.Size = new Size(27, 23);
			this.btnGeneralChartAreaStyle1.TabIndex = 9;
			this.btnGeneralChartAreaStyle1.UseVisualStyleBackColor = true;
			this.btnGeneralChartAreaStyle1.Click += new System.EventHandler(this.btnGeneralChartAreaStyle1_Click);
			// 
			// cbGeneralPalette
			// 
			this.cbGeneralPalette.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbGeneralPalette.FormattingEnabled = true;
			this.cbGeneralPalette.Location = new Point(14, 73);
			this.cbGeneralPalette.Name = "cbGeneralPalette";
			this.cbGeneralPalette.Size = new Size(249, 21);
			this.cbGeneralPalette.TabIndex = 3;
			this.cbGeneralPalette.SelectedIndexChanged += new System.EventHandler(this.cbGeneralPalette_SelectedIndexChanged);
			// 
			// tbGeneralName
			// 
			this.tbGeneralName.Location = new Point(13, 34);
			this.tbGeneralName.MaxLength = 100;
			this.tbGeneralName.Name = "tbGeneralName";
			this.tbGeneralName.Size = new Size(250, 20);
			this.tbGeneralName.TabIndex = 1;
			// 
			// lblGeneralPalette
			// 
			this.lblGeneralPalette.AutoSize = true;
			this.lblGeneralPalette.Location = new Point(11, 57);
			this.lblGeneralPalette.Name = "lblGeneralPalette";
			this.lblGeneralPalette.Size = new Size(43, 13);
			this.lblGeneralPalette.TabIndex = 2;
			this.lblGeneralPalette.Text = "Palette:";
			// 
			// lblGeneralName
			// 
			this.lblGeneralName.AutoSize = true;
			this.lblGeneralName.Location = new Point(10, 18);
			this.lblGeneralName.Name = "lblGeneralName";
			this.lblGeneralName.Size = new Size(38, 13);
			this.lblGeneralName.TabIndex = 0;
			this.lblGeneralName.Text = "Name:";
			// 
			// tpAreas
			// 
			this.tpAreas.BackColor = SystemColors.Control;
			this.tpAreas.Controls.Add(this.btnLegendRemove);
			this.tpAreas.Controls.Add(this.btnLegendEdit);
			this.tpAreas.Controls.Add(this.btnLegendAdd);
			this.tpAreas.Controls.Add(this.btnLegendDown);
			this.tpAreas.Controls.Add(this.btnLegendUp);
			this.tpAreas.Controls.Add(this.lbLegends);
			this.tpAreas.Controls.Add(this.lblLegends);
			this.tpAreas.Controls.Add(this.btnTitleRemove);
			this.tpAreas.Controls.Add(this.btnTitleEdit);
			this.tpAreas.Controls.Add(this.btnTitleAdd);
			this.tpAreas.Controls.Add(this.btnTitleDown);
			this.tpAreas.Controls.Add(this.btnTitleUp);
			this.tpAreas.Controls.Add(this.lbTitles);
			this.tpAreas.Controls.Add(this.lblTitles);
			this.tpAreas.Controls.Add(this.btnChartAreaRemove);
			this.tpAreas.Controls.Add(this.btnChartAreaEdit);
			this.tpAreas.Controls.Add(this.btnChartAreaAdd);
			this.tpAreas.Controls.Add(this.btnChartAreaDown);
			this.tpAreas.Controls.Add(this.btnChartAreaUp);
			this.tpAreas.Controls.Add(this.lbChartAreas);
			this.tpAreas.Controls.Add(this.lblChartAreas);
			this.tpAreas.Location = new Point(4, 22);
			this.tpAreas.Name = "tpAreas";
			this.tpAreas.Padding = new Padding(3);
			this.tpAreas.Size = new Size(518, 282);
			this.tpAreas.TabIndex = 8;
			this.tpAreas.Text = "Areas";
			// 
			// btnLegendRemove
			// 
			this.btnLegendRemove.Location = new Point(418, 175);
			this.btnLegendRemove.Name = "btnLegendRemove";
			this.btnLegendRemove.Size = new Size(75, 23);
			this.btnLegendRemove.TabIndex = 20;
			this.btnLegendRemove.Text = "Remove";
			this.btnLegendRemove.UseVisualStyleBackColor = true;
			this.btnLegendRemove.Click += new System.EventHandler(this.btnLegendRemove_Click);
			// 
			// btnLegendEdit
			// 
			this.btnLegendEdit.Location = new Point(332, 205);
			this.btnLegendEdit.Name = "btnLegendEdit";
			this.btnLegendEdit.Size = new Size(75, 23);
			this.btnLegendEdit.TabIndex = 19;
			this.btnLegendEdit.Text = "Edit ...";
			this.btnLegendEdit.UseVisualStyleBackColor = true;
			this.btnLegendEdit.Click += new System.EventHandler(this.btnLegendEdit_Click);
			// 
			// btnLegendAdd
			// 
			this.btnLegendAdd.Location = new Point(332, 175);
			this.btnLegendAdd.Name = "btnLegendAdd";
			this.btnLegendAdd.Size = new Size(75, 23);
			this.btnLegendAdd.TabIndex = 18;
			this.btnLegendAdd.Text = "Add ...";
			this.btnLegendAdd.UseVisualStyleBackColor = true;
			this.btnLegendAdd.Click += new System.EventHandler(this.btnLegendAdd_Click);
			// 
			// btnLegendDown
			// 
			this.btnLegendDown.Location = new Point(302, 204);
			this.btnLegendDown.Name = "btnLegendDown";
			this.btnLegendDown.Size = new Size(23, 23);
			this.btnLegendDown.TabIndex = 17;
			this.btnLegendDown.UseVisualStyleBackColor = true;
			this.btnLegendDown.Click += new System.EventHandler(this.btnLegendDown_Click);
			// 
			// btnLegendUp
			// 
			this.btnLegendUp.Location = new Point(302, 175);
			this.btnLegendUp.Name = "btnLegendUp";
			this.btnLegendUp.Size = new Size(23, 23);
			this.btnLegendUp.TabIndex = 16;
			this.btnLegendUp.UseVisualStyleBackColor = true;
			this.btnLegendUp.Click += new System.EventHandler(this.btnLegendUp_Click);
			// 
			// lbLegends
			// 
			this.lbLegends.FormattingEnabled = true;
			this.lbLegends.IntegralHeight = false;
			this.lbLegends.Location = new Point(15, 175);
			this.lbLegends.Name = "lbLegends";
			this.lbLegends.Size = new Size(281, 50);
			this.lbLegends.TabIndex = 15;
			this.lbLegends.SelectedIndexChanged += new System.EventHandler(this.lbLegends_SelectedIndexChanged);
			// 
			// lblLegends
			// 
			this.lblLegends.AutoSize = true;
			this.lblLegends.Location = new Point(15, 158);
			this.lblLegends.Name = "lblLegends";
			this.lblLegends.Size = new Size(51, 13);
			this.lblLegends.TabIndex = 14;
			this.lblLegends.Text = "Legends:";
			// 
			// btnTitleRemove
			// 
			this.btnTitleRemove.Location = new Point(418, 104);
			this.btnTitleRemove.Name = "btnTitleRemove";
			this.btnTitleRemove.Size = new Size(75, 23);
			this.btnTitleRemove.TabIndex = 13;
			this.btnTitleRemove.Text = "Remove";
			this.btnTitleRemove.UseVisualStyleBackColor = true;
			this.btnTitleRemove.Click += new System.EventHandler(this.btnTitleRemove_Click);
			// 
			// btnTitleEdit
			// 
			this.btnTitleEdit.Location = new Point(332, 134);
			this.btnTitleEdit.Name = "btnTitleEdit";
			this.btnTitleEdit.Size = new Size(75, 23);
			this.btnTitleEdit.TabIndex = 12;
			this.btnTitleEdit.Text = "Edit ...";
			this.btnTitleEdit.UseVisualStyleBackColor = true;
			this.btnTitleEdit.Click += new System.EventHandler(this.btnTitleEdit_Click);
			// 
			// btnTitleAdd
			// 
			this.btnTitleAdd.Location = new Point(332, 104);
			this.btnTitleAdd.Name = "btnTitleAdd";
			this.btnTitleAdd.Size = new Size(75, 23);
			this.btnTitleAdd.TabIndex = 11;
			this.btnTitleAdd.Text = "Add ...";
			this.btnTitleAdd.UseVisualStyleBackColor = true;
			this.btnTitleAdd.Click += new System.EventHandler(this.btnTitleAdd_Click);
			// 
			// btnTitleDown
			// 
			this.btnTitleDown.Location = new Point(302, 133);
			this.btnTitleDown.Name = "btnTitleDown";
			this.btnTitleDown.Size = new Size(23, 23);
			this.btnTitleDown.TabIndex = 10;
			this.btnTitleDown.UseVisualStyleBackColor = true;
			this.btnTitleDown.Click += new System.EventHandler(this.btnTitleDown_Click);
			// 
			// btnTitleUp
			// 
			this.btnTitleUp.Location = new Point(302, 104);
			this.btnTitleUp.Name = "btnTitleUp";
			this.btnTitleUp.Size = new Size(23, 23);
			this.btnTitleUp.TabIndex = 9;
			this.btnTitleUp.UseVisualStyleBackColor = true;
			this.btnTitleUp.Click += new System.EventHandler(this.btnTitleUp_Click);
			// 
			// lbTitles
			// 
			this.lbTitles.FormattingEnabled = true;
			this.lbTitles.IntegralHeight = false;
			this.lbTitles.Location = new Point(15, 104);
			this.lbTitles.Name = "lbTitles";
			this.lbTitles.Size = new Size(281, 50);
			this.lbTitles.TabIndex = 8;
			this.lbTitles.SelectedIndexChanged += new System.EventHandler(this.lbTitles_SelectedIndexChanged);
			// 
			// lblTitles
			// 
			this.lblTitles.AutoSize = true;
			this.lblTitles.Location = new Point(15, 87);
			this.lblTitles.Name = "lblTitles";
			this.lblTitles.Size = new Size(35, 13);
			this.lblTitles.TabIndex = 7;
			this.lblTitles.Text = "Titles:";
			// 
			// btnChartAreaRemove
			// 
			this.btnChartAreaRemove.Location = new Point(418, 33);
			this.btnChartAreaRemove.Name = "btnChartAreaRemove";
			this.btnChartAreaRemove.Size = new Size(75, 23);
			this.btnChartAreaRemove.TabIndex = 6;
			this.btnChartAreaRemove.Text = "Remove";
			this.btnChartAreaRemove.UseVisualStyleBackColor = true;
			this.btnChartAreaRemove.Click += new System.EventHandler(this.btnChartAreaRemove_Click);
			// 
			// btnChartAreaEdit
			// 
			this.btnChartAreaEdit.Location = new Point(332, 63);
			this.btnChartAreaEdit.Name = "btnChartAreaEdit";
			this.btnChartAreaEdit.Size = new Size(75, 23);
			this.btnChartAreaEdit.TabIndex = 5;
			this.btnChartAreaEdit.Text = "Edit ...";
			this.btnChartAreaEdit.UseVisualStyleBackColor = true;
			this.btnChartAreaEdit.Click += new System.EventHandler(this.btnChartAreaEdit_Click);
			// 
			// btnChartAreaAdd
			// 
			this.btnChartAreaAdd.Location = new Point(332, 33);
			this.btnChartAreaAdd.Name = "btnChartAreaAdd";
			this.btnChartAreaAdd.Size = new Size(75, 23);
			this.btnChartAreaAdd.TabIndex = 4;
			this.btnChartAreaAdd.Text = "Add ...";
			this.btnChartAreaAdd.UseVisualStyleBackColor = true;
			this.btnChartAreaAdd.Click += new System.EventHandler(this.btnChartAreaAdd_Click);
			// 
			// btnChartAreaDown
			// 
			this.btnChartAreaDown.Location = new Point(302, 62);
			this.btnChartAreaDown.Name = "btnChartAreaDown";
			this.btnChartAreaDown.Size = new Size(23, 23);
			this.btnChartAreaDown.TabIndex = 3;
			this.btnChartAreaDown.UseVisualStyleBackColor = true;
			this.btnChartAreaDown.Click += new System.EventHandler(this.btnChartAreaDown_Click);
			// 
			// btnChartAreaUp
			// 
			this.btnChartAreaUp.Location = new Point(302, 33);
			this.btnChartAreaUp.Name = "btnChartAreaUp";
			this.btnChartAreaUp.Size = new Size(23, 23);
			this.btnChartAreaUp.TabIndex = 2;
			this.btnChartAreaUp.UseVisualStyleBackColor = true;
			this.btnChartAreaUp.Click += new System.EventHandler(this.btnChartAreaUp_Click);
			// 
			// lbChartAreas
			// 
			this.lbChartAreas.FormattingEnabled = true;
			this.lbChartAreas.IntegralHeight = false;
			this.lbChartAreas.Location = new Point(15, 33);
			this.lbChartAreas.Name = "lbChartAreas";
			this.lbChartAreas.Size = new Size(281, 50);
			this.lbChartAreas.TabIndex = 1;
			this.lbChartAreas.SelectedIndexChanged += new System.EventHandler(this.lbChartAreas_SelectedIndexChanged);
			// 
			// lblChartAreas
			// 
			this.lblChartAreas.AutoSize = true;
			this.lblChartAreas.Location = new Point(15, 16);
			this.lblChartAreas.Name = "lblChartAreas";
			this.lblChartAreas.Size = new Size(65, 13);
			this.lblChartAreas.TabIndex = 0;
			this.lblChartAreas.Text = "Chart Areas:";
			// 
			// tpData
			// 
			this.tpData.BackColor = SystemColors.Control;
			this.tpData.Controls.Add(this.btnDataSeriesGroupsRemove);
			this.tpData.Controls.Add(this.btnDataSeriesGroupsEdit);
			this.tpData.Controls.Add(this.btnDataSeriesGroupsAdd);
			this.tpData.Controls.Add(this.btnDataSeriesGroupsDown);
			this.tpData.Controls.Add(this.btnDataSeriesGroupsUp);
			this.tpData.Controls.Add(this.lbDataSeriesGroups);
			this.tpData.Controls.Add(this.lblDataSeriesGroups);
			this.tpData.Controls.Add(this.btnDataCategoryGroupsRemove);
			this.tpData.Controls.Add(this.btnDataCategoryGroupsEdit);
			this.tpData.Controls.Add(this.btnDataCategoryGroupsAdd);
			this.tpData.Controls.Add(this.btnDataCategoryGroupsDown);
			this.tpData.Controls.Add(this.btnDataCategoryGroupsUp);
			this.tpData.Controls.Add(this.lbDataCategoryGroups);
			this.tpData.Controls.Add(this.lblDataCategoryGroups);
			this.tpData.Controls.Add(this.btnDataValuesRemove);
			this.tpData.Controls.Add(this.btnDataValuesEdit);
			this.tpData.Controls.Add(this.btnDataValuesAdd);
			this.tpData.Controls.Add(this.btnDataValuesDown1);
			this.tpData.Controls.Add(this.btnDataValuesUp);
			this.tpData.Controls.Add(this.lbDataValues);
			this.tpData.Controls.Add(this.lblDataValues);
			this.tpData.Controls.Add(this.cbDataDataSetName);
			this.tpData.Controls.Add(this.lblDataDataSetName);
			this.tpData.Location = new Point(4, 22);
			this.tpData.Name = "tpData";
			this.tpData.Padding = new Padding(3);
			this.tpData.Size = new Size(518, 282);
			this.tpData.TabIndex = 1;
			this.tpData.Text = "Data";
			// 
			// btnDataSeriesGroupsRemove
			// 
			this.btnDataSeriesGroupsRemove.Location = new Point(421, 217);
			this.btnDataSeriesGroupsRemove.Name = "btnDataSeriesGroupsRemove";
			this.btnDataSeriesGroupsRemove.Size = new Size(75, 23);
			this.btnDataSeriesGroupsRemove.TabIndex = 22;
			this.btnDataSeriesGroupsRemove.Text = "Remove";
			this.btnDataSeriesGroupsRemove.UseVisualStyleBackColor = true;
			this.btnDataSeriesGroupsRemove.Click += new System.EventHandler(this.btnDataSeriesGroupsRemove_Click);
			// 
			// btnDataSeriesGroupsEdit
			// 
			this.btnDataSeriesGroupsEdit.Location = new Point(335, 247);
			this.btnDataSeriesGroupsEdit.Name = "btnDataSeriesGroupsEdit";
			this.btnDataSeriesGroupsEdit.Size = new Size(75, 23);
			this.btnDataSeriesGroupsEdit.TabIndex = 21;
			this.btnDataSeriesGroupsEdit.Text = "Edit ...";
			this.btnDataSeriesGroupsEdit.UseVisualStyleBackColor = true;
			this.btnDataSeriesGroupsEdit.Click += new System.EventHandler(this.btnDataSeriesGroupsEdit_Click);
			// 
			// btnDataSeriesGroupsAdd
			// 
			this.btnDataSeriesGroupsAdd.Location = new Point(335, 217);
			this.btnDataSeriesGroupsAdd.Name = "btnDataSeriesGroupsAdd";
			this.btnDataSeriesGroupsAdd.Size = new Size(75, 23);
			this.btnDataSeriesGroupsAdd.TabIndex = 20;
			this.btnDataSeriesGroupsAdd.Text = "Add ...";
			this.btnDataSeriesGroupsAdd.UseVisualStyleBackColor = true;
			this.btnDataSeriesGroupsAdd.Click += new System.EventHandler(this.btnDataSeriesGroupsAdd_Click);
			// 
			// btnDataSeriesGroupsDown
			// 
			this.btnDataSeriesGroupsDown.Location = new Point(305, 246);
			this.btnDataSeriesGroupsDown.Name = "btnDataSeriesGroupsDown";
			this.btnDataSeriesGroupsDown.Size = new Size(23, 23);
			this.btnDataSeriesGroupsDown.TabIndex = 19;
			this.btnDataSeriesGroupsDown.UseVisualStyleBackColor = true;
			this.btnDataSeriesGroupsDown.Click += new System.EventHandler(this.btnDataSeriesGroupsDown_Click);
			// 
			// btnDataSeriesGroupsUp
			// 
			this.btnDataSeriesGroupsUp.Location = new Point(305, 217);
			this.btnDataSeriesGroupsUp.Name = "btnDataSeriesGroupsUp";
			this.btnDataSeriesGroupsUp.Size = new Size(23, 23);
			this.btnDataSeriesGroupsUp.TabIndex = 18;
			this.btnDataSeriesGroupsUp.UseVisualStyleBackColor = true;
			this.btnDataSeriesGroupsUp.Click += new System.EventHandler(this.btnDataSeriesGroupsUp_Click);
			// 
			// lbDataSeriesGroups
			// 
			this.lbDataSeriesGroups.FormattingEnabled = true;
			this.lbDataSeriesGroups.IntegralHeight = false;
			this.lbDataSeriesGroups.Location = new Point(18, 217);
			this.lbDataSeriesGroups.Name = "lbDataSeriesGroups";
			this.lbDataSeriesGroups.Size = new Size(281, 50);
			this.lbDataSeriesGroups.TabIndex = 17;
			this.lbDataSeriesGroups.SelectedIndexChanged += new System.EventHandler(this.lbDataSeriesGroups_SelectedIndexChanged);
			// 
			// lblDataSeriesGroups
			// 
			this.lblDataSeriesGroups.AutoSize = true;
			this.lblDataSeriesGroups.Location = new Point(18, 200);
			this.lblDataSeriesGroups.Name = "lblDataSeriesGroups";
			this.lblDataSeriesGroups.Size = new Size(74, 13);
			this.lblDataSeriesGroups.TabIndex = 16;
			this.lblDataSeriesGroups.Text = "Series groups:";
			// 
			// btnDataCategoryGroupsRemove
			// 
			this.btnDataCategoryGroupsRemove.Location = new Point(421, 146);
			this.btnDataCategoryGroupsRemove.Name = "btnDataCategoryGroupsRemove";
			this.btnDataCategoryGroupsRemove.Size = new Size(75, 23);
			this.btnDataCategoryGroupsRemove.TabIndex = 15;
			this.btnDataCategoryGroupsRemove.Text = "Remove";
			this.btnDataCategoryGroupsRemove.UseVisualStyleBackColor = true;
			this.btnDataCategoryGroupsRemove.Click += new System.EventHandler(this.btnDataCategoryGroupsRemove_Click);
			// 
			// btnDataCategoryGroupsEdit
			// 
			this.btnDataCategoryGroupsEdit.Location = new Point(335, 176);
			this.btnDataCategoryGroupsEdit.Name = "btnDataCategoryGroupsEdit";
			this.btnDataCategoryGroupsEdit.Size = new Size(75, 23);
			this.btnDataCategoryGroupsEdit.TabIndex = 14;
			this.btnDataCategoryGroupsEdit.Text = "Edit ...";
			this.btnDataCategoryGroupsEdit.UseVisualStyleBackColor = true;
			this.btnDataCategoryGroupsEdit.Click += new System.EventHandler(this.btnDataCategoryGroupsEdit_Click);
			// 
			// btnDataCategoryGroupsAdd
			// 
			this.btnDataCategoryGroupsAdd.Location = new Point(335, 146);
			this.btnDataCategoryGroupsAdd.Name = "btnDataCategoryGroupsAdd";
			this.btnDataCategoryGroupsAdd.Size = new Size(75, 23);
			this.btnDataCategoryGroupsAdd.TabIndex = 13;
			this.btnDataCategoryGroupsAdd.Text = "Add ...";
			this.btnDataCategoryGroupsAdd.UseVisualStyleBackColor = true;
			this.btnDataCategoryGroupsAdd.Click += new System.EventHandler(this.btnDataCategoryGroupsAdd_Click);
			// 
			// btnDataCategoryGroupsDown
			// 
			this.btnDataCategoryGroupsDown.Location = new Point(305, 175);
			this.btnDataCategoryGroupsDown.Name = "btnDataCategoryGroupsDown";
			this.btnDataCategoryGroupsDown.Size = new Size(23, 23);
			this.btnDataCategoryGroupsDown.TabIndex = 12;
			this.btnDataCategoryGroupsDown.UseVisualStyleBackColor = true;
			this.btnDataCategoryGroupsDown.Click += new System.EventHandler(this.btnDataCategoryGroupsDown_Click);
			// 
			// btnDataCategoryGroupsUp
			// 
			this.btnDataCategoryGroupsUp.Location = new Point(305, 146);
			this.btnDataCategoryGroupsUp.Name = "btnDataCategoryGroupsUp";
			this.btnDataCategoryGroupsUp.Size = new Size(23, 23);
			this.btnDataCategoryGroupsUp.TabIndex = 11;
			this.btnDataCategoryGroupsUp.UseVisualStyleBackColor = true;
			this.btnDataCategoryGroupsUp.Click += new System.EventHandler(this.btnDataCategoryGroupsUp_Click);
			// 
			// lbDataCategoryGroups
			// 
			this.lbDataCategoryGroups.FormattingEnabled = true;
			this.lbDataCategoryGroups.IntegralHeight = false;
			this.lbDataCategoryGroups.Location = new Point(18, 146);
			this.lbDataCategoryGroups.Name = "lbDataCategoryGroups";
			this.lbDataCategoryGroups.Size = new Size(281, 50);
			this.lbDataCategoryGroups.TabIndex = 10;
			this.lbDataCategoryGroups.SelectedIndexChanged += new System.EventHandler(this.lbDataCategoryGroups_SelectedIndexChanged);
			// 
			// lblDataCategoryGroups
			// 
			this.lblDataCategoryGroups.AutoSize = true;
			this.lblDataCategoryGroups.Location = new Point(18, 129);
			this.lblDataCategoryGroups.Name = "lblDataCategoryGroups";
			this.lblDataCategoryGroups.Size = new Size(87, 13);
			this.lblDataCategoryGroups.TabIndex = 9;
			this.lblDataCategoryGroups.Text = "Category groups:";
			// 
			// btnDataValuesRemove
			// 
			this.btnDataValuesRemove.Location = new Point(421, 75);
			this.btnDataValuesRemove.Name = "btnDataValuesRemove";
			this.btnDataValuesRemove.Size = new Size(75, 23);
			this.btnDataValuesRemove.TabIndex = 8;
			this.btnDataValuesRemove.Text = "Remove";
			this.btnDataValuesRemove.UseVisualStyleBackColor = true;
			this.btnDataValuesRemove.Click += new System.EventHandler(this.btnDataValuesRemove_Click);
			// 
			// btnDataValuesEdit
			// 
			this.btnDataValuesEdit.Location = new Point(335, 105);
			this.btnDataValuesEdit.Name = "btnDataValuesEdit";
			this.btnDataValuesEdit.Size = new Size(75, 23);
			this.btnDataValuesEdit.TabIndex = 7;
			this.btnDataValuesEdit.Text = "Edit ...";
			this.btnDataValuesEdit.UseVisualStyleBackColor = true;
			this.btnDataValuesEdit.Click += new System.EventHandler(this.btnDataValuesEdit_Click);
			// 
			// btnDataValuesAdd
			// 
			this.btnDataValuesAdd.Location = new Point(335, 75);
			this.btnDataValuesAdd.Name = "btnDataValuesAdd";
			this.btnDataValuesAdd.Size = new Size(75, 23);
			this.btnDataValuesAdd.TabIndex = 6;
			this.btnDataValuesAdd.Text = "Add ...";
			this.btnDataValuesAdd.UseVisualStyleBackColor = true;
			this.btnDataValuesAdd.Click += new System.EventHandler(this.btnDataValuesAdd_Click);
			// 
			// btnDataValuesDown1
			// 
			this.btnDataValuesDown1.Location = new Point(305, 104);
			this.btnDataValuesDown1.Name = "btnDataValuesDown1";
			this.btnDataValuesDown1.Size = new Size(23, 23);
			this.btnDataValuesDown1.TabIndex = 5;
			this.btnDataValuesDown1.UseVisualStyleBackColor = true;
			this.btnDataValuesDown1.Click += new System.EventHandler(this.btnDataValuesDown1_Click);
			// 
			// btnDataValuesUp
			// 
			this.btnDataValuesUp.Location = new Point(305, 75);
			this.btnDataValuesUp.Name = "btnDataValuesUp";
			this.btnDataValuesUp.Size = new Size(23, 23);
			this.btnDataValuesUp.TabIndex = 4;
			this.btnDataValuesUp.UseVisualStyleBackColor = true;
			this.btnDataValuesUp.Click += new System.EventHandler(this.btnDataValuesUp_Click);
			// 
			// lbDataValues
			// 
			this.lbDataValues.FormattingEnabled = true;
			this.lbDataValues.IntegralHeight = false;
			this.lbDataValues.Location = new Point(18, 75);
			this.lbDataValues.Name = "lbDataValues";
			this.lbDataValues.Size = new Size(281, 50);
			this.lbDataValues.TabIndex = 3;
			this.lbDataValues.SelectedIndexChanged += new System.EventHandler(this.lbDataValues_SelectedIndexChanged);
			// 
			// lblDataValues
			// 
			this.lblDataValues.AutoSize = true;
			this.lblDataValues.Location = new Point(18, 58);
			this.lblDataValues.Name = "lblDataValues";
			this.lblDataValues.Size = new Size(42, 13);
			this.lblDataValues.TabIndex = 2;
			this.lblDataValues.Text = "Values:";
			// 
			// cbDataDataSetName
			// 
			this.cbDataDataSetName.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbDataDataSetName.FormattingEnabled = true;
			this.cbDataDataSetName.Location = new Point(18, 30);
			this.cbDataDataSetName.Name = "cbDataDataSetName";
			this.cbDataDataSetName.Size = new Size(478, 21);
			this.cbDataDataSetName.TabIndex = 1;
			// 
			// lblDataDataSetName
			// 
			this.lblDataDataSetName.AutoSize = true;
			this.lblDataDataSetName.Location = new Point(15, 13);
			this.lblDataDataSetName.Name = "lblDataDataSetName";
			this.lblDataDataSetName.Size = new Size(80, 13);
			this.lblDataDataSetName.TabIndex = 0;
			this.lblDataDataSetName.Text = "DataSet Name:";
			// 
			// tpFilters
			// 
			this.tpFilters.BackColor = SystemColors.Control;
			this.tpFilters.Controls.Add(this.btnFiltersExpression);
			this.tpFilters.Controls.Add(this.btnFiltersAdd);
			this.tpFilters.Controls.Add(this.btnFiltersDelete);
			this.tpFilters.Controls.Add(this.btnFiltersDown);
			this.tpFilters.Controls.Add(this.btnFiltersUp);
			this.tpFilters.Controls.Add(this.dataGridViewFilters);
			this.tpFilters.Controls.Add(this.lblFiltersFilterGrid);
			this.tpFilters.Location = new Point(4, 22);
			this.tpFilters.Name = "tpFilters";
			this.tpFilters.Padding = new Padding(3);
			this.tpFilters.Size = new Size(518, 282);
			this.tpFilters.TabIndex = 6;
			this.tpFilters.Text = "Filters";
			// 
			// btnFiltersExpression
			// 
			this.btnFiltersExpression.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnFiltersExpression.Image = CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression;
			this.btnFiltersExpression.Location = new Point(489, 55);
			this.btnFiltersExpression.Name = "btnFiltersExpression";
			this.btnFiltersExpression.Size = new Size(23, 23);
			this.btnFiltersExpression.TabIndex = 3;
			this.btnFiltersExpression.UseVisualStyleBackColor = true;
			this.btnFiltersExpression.Click += new System.EventHandler(this.btnFiltersExpression_Click);
			// 
			// btnFiltersAdd
			// 
			this.btnFiltersAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnFiltersAdd.Image = CyraVex.Designer.RDLReportLayout.Properties.Resources.Add;
			this.btnFiltersAdd.Location = new Point(489, 26);
			this.btnFiltersAdd.Name = "btnFiltersAdd";
			this.btnFiltersAdd.Size = new Size(23, 23);
			this.btnFiltersAdd.TabIndex = 2;
			this.btnFiltersAdd.UseVisualStyleBackColor = true;
			this.btnFiltersAdd.Click += new System.EventHandler(this.btnFiltersAdd_Click);
			// 
			// btnFiltersDelete
			// 
			this.btnFiltersDelete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnFiltersDelete.Image = CyraVex.Designer.RDLReportLayout.Properties.Resources.Delete;
			this.btnFiltersDelete.Location = new Point(489, 142);
			this.btnFiltersDelete.Name = "btnFiltersDelete";
			this.btnFiltersDelete.Size = new Size(23, 23);
			this.btnFiltersDelete.TabIndex = 6;
			this.btnFiltersDelete.UseVisualStyleBackColor = true;
			this.btnFiltersDelete.Click += new System.EventHandler(this.btnFiltersDelete_Click);
			// 
			// btnFiltersDown
			// 
			this.btnFiltersDown.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnFiltersDown.Image = CyraVex.Designer.RDLReportLayout.Properties.Resources.Down;
			this.btnFiltersDown.Location = new Point(489, 113);
			this.btnFiltersDown.Name = "btnFiltersDown";
			this.btnFiltersDown.Size = new Size(23, 23);
			this.btnFiltersDown.TabIndex = 5;
			this.btnFiltersDown.UseVisualStyleBackColor = true;
			this.btnFiltersDown.Click += new System.EventHandler(this.btnFiltersDown_Click);
			// 
			// btnFiltersUp
			// 
			this.btnFiltersUp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnFiltersUp.Image = CyraVex.Designer.RDLReportLayout.Properties.Resources.Up;
			this.btnFiltersUp.Location = new Point(489, 84);
			this.btnFiltersUp.Name = "btnFiltersUp";
			this.btnFiltersUp.Size = new Size(23, 23);
			this.btnFiltersUp.TabIndex = 4;
			this.btnFiltersUp.UseVisualStyleBackColor = true;
			this.btnFiltersUp.Click += new System.EventHandler(this.btnFiltersUp_Click);
			// 
			// dataGridViewFilters
			// 
			this.dataGridViewFilters.AllowUserToAddRows = false;
			this.dataGridViewFilters.AllowUserToDeleteRows = false;
			this.dataGridViewFilters.AllowUserToResizeRows = false;
			this.dataGridViewFilters.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.dataGridViewFilters.BorderStyle = BorderStyle.Fixed3D;
			this.dataGridViewFilters.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewFilters.Columns.AddRange(new DataGridViewColumn[] {
				this.FiltersExpression,
				this.FiltersOperator,
				this.FiltersValue});
			this.dataGridViewFilters.Location = new Point(15, 26);
			this.dataGridViewFilters.MultiSelect = false;
			this.dataGridViewFilters.Name = "dataGridViewFilters";
			this.dataGridViewFilters.RowHeadersVisible = false;
			this.dataGridViewFilters.RowHeadersWidth = 30;
			this.dataGridViewFilters.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.dataGridViewFilters.SelectionMode = DataGridViewSelectionMode.CellSelect;
			this.dataGridViewFilters.Size = new Size(468, 241);
			this.dataGridViewFilters.TabIndex = 1;
			this.dataGridViewFilters.SelectionChanged += new System.EventHandler(this.dataGridViewFilters_SelectionChanged);
			// 
			// FiltersExpression
			// 
			this.FiltersExpression.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.FiltersExpression.HeaderText = "Expression";
			this.FiltersExpression.Name = "FiltersExpression";
			this.FiltersExpression.Resizable = DataGridViewTriState.True;
			this.FiltersExpression.SortMode = DataGridViewColumnSortMode.NotSortable;
			// 
			// FiltersOperator
			// 
			this.FiltersOperator.HeaderText = "Operator";
			this.FiltersOperator.Items.AddRange(new object[] {
				"=",
				"Like",
				"!=",
				">",
				">=",
				"<",
				"<=",
				"Top N",
				"Bottom N",
				"Top %",
				"Bottom %",
				"In",
				"Between"});
			this.FiltersOperator.Name = "FiltersOperator";
			this.FiltersOperator.Width = 70;
			// 
			// FiltersValue
			// 
			this.FiltersValue.HeaderText = "Value";
			this.FiltersValue.Name = "FiltersValue";
			this.FiltersValue.Resizable = DataGridViewTriState.True;
			this.FiltersValue.SortMode = DataGridViewColumnSortMode.NotSortable;
			this.FiltersValue.Width = 120;
			// 
			// lblFiltersFilterGrid
			// 
			this.lblFiltersFilterGrid.AutoSize = true;
			this.lblFiltersFilterGrid.Location = new Point(12, 9);
			this.lblFiltersFilterGrid.Name = "lblFiltersFilterGrid";
			this.lblFiltersFilterGrid.Size = new Size(52, 13);
			this.lblFiltersFilterGrid.TabIndex = 0;
			this.lblFiltersFilterGrid.Text = "Filter grid:";
			// 
			// tpVisibility
			// 
			this.tpVisibility.BackColor = SystemColors.ButtonFace;
			this.tpVisibility.Controls.Add(this.cbVisibilityReportItem);
			this.tpVisibility.Controls.Add(this.lblVisibilityReportItem);
			this.tpVisibility.Controls.Add(this.cbVisibilityCanBeToggled);
			this.tpVisibility.Controls.Add(this.lblVisibilityInitialVisibility);
			this.tpVisibility.Controls.Add(this.btnVisibilityExpression);
			this.tpVisibility.Controls.Add(this.tbVisibilityExpression);
			this.tpVisibility.Controls.Add(this.rbVisibilityExpression);
			this.tpVisibility.Controls.Add(this.rbVisibilityHidden);
			this.tpVisibility.Controls.Add(this.rbVisibilityVisible);
			this.tpVisibility.Location = new Point(4, 22);
			this.tpVisibility.Name = "tpVisibility";
			this.tpVisibility.Padding = new Padding(3);
			this.tpVisibility.Size = new Size(518, 282);
			this.tpVisibility.TabIndex = 9;
			this.tpVisibility.Text = "Visibility";
			// 
			// cbVisibilityReportItem
			// 
			this.cbVisibilityReportItem.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.cbVisibilityReportItem.Enabled = false;
			this.cbVisibilityReportItem.FormattingEnabled = true;
			this.cbVisibilityReportItem.Location = new Point(25, 187);
			this.cbVisibilityReportItem.Name = "cbVisibilityReportItem";
			this.cbVisibilityReportItem.Size = new Size(338, 21);
			this.cbVisibilityReportItem.TabIndex = 8;
			// 
			// lblVisibilityReportItem
			// 
			this.lblVisibilityReportItem.AutoSize = true;
			this.lblVisibilityReportItem.Enabled = false;
			this.lblVisibilityReportItem.Location = new Point(22, 170);
			this.lblVisibilityReportItem.Name = "lblVisibilityReportItem";
			this.lblVisibilityReportItem.Size = new Size(64, 13);
			this.lblVisibilityReportItem.TabIndex = 7;
			this.lblVisibilityReportItem.Text = "Report item:";
			// 
			// cbVisibilityCanBeToggled
			// 
			this.cbVisibilityCanBeToggled.AutoSize = true;
			this.cbVisibilityCanBeToggled.Location = new Point(10, 150);
			this.cbVisibilityCanBeToggled.Name = "cbVisibilityCanBeToggled";
			this.cbVisibilityCanBeToggled.Size = new Size(241, 17);
			this.cbVisibilityCanBeToggled.TabIndex = 6;
			this.cbVisibilityCanBeToggled.Text = "Visibility can be toggled by another report item";
			this.cbVisibilityCanBeToggled.UseVisualStyleBackColor = true;
			this.cbVisibilityCanBeToggled.CheckedChanged += new System.EventHandler(this.cbVisibilityCanBeToggled_CheckedChanged);
			// 
			// lblVisibilityInitialVisibility
			// 
			this.lblVisibilityInitialVisibility.AutoSize = true;
			this.lblVisibilityInitialVisibility.Location = new Point(7, 21);
			this.lblVisibilityInitialVisibility.Name = "lblVisibilityInitialVisibility";
			this.lblVisibilityInitialVisibility.Size = new Size(72, 13);
			this.lblVisibilityInitialVisibility.TabIndex = 0;
			this.lblVisibilityInitialVisibility.Text = "Initial visibility:";
			// 
			// btnVisibilityExpression
			// 
			this.btnVisibilityExpression.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnVisibilityExpression.Enabled = false;
			this.btnVisibilityExpression.Location = new Point(477, 81);
			this.btnVisibilityExpression.Name = "btnVisibilityExpression";
			this.btnVisibilityExpression.Size = new Size(29, 23);
			this.btnVisibilityExpression.TabIndex = 5;
			this.btnVisibilityExpression.UseVisualStyleBackColor = true;
			this.btnVisibilityExpression.Click += new System.EventHandler(this.btnVisibilityExpression_Click);
			// 
			// tbVisibilityExpression
			// 
			this.tbVisibilityExpression.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.tbVisibilityExpression.Enabled = false;
			this.tbVisibilityExpression.Location = new Point(224, 82);
			this.tbVisibilityExpression.Name = "tbVisibilityExpression";
			this.tbVisibilityExpression.Size = new Size(244, 20);
			this.tbVisibilityExpression.TabIndex = 4;
			// 
			// rbVisibilityExpression
			// 
			this.rbVisibilityExpression.AutoSize = true;
			this.rbVisibilityExpression.Location = new Point(25, 85);
			this.rbVisibilityExpression.Name = "rbVisibilityExpression";
			this.rbVisibilityExpression.Size = new Size(79, 17);
			this.rbVisibilityExpression.TabIndex = 3;
			this.rbVisibilityExpression.Text = "Expression:";
			this.rbVisibilityExpression.UseVisualStyleBackColor = true;
			this.rbVisibilityExpression.CheckedChanged += new System.EventHandler(this.rbVisibilityExpression_CheckedChanged);
			// 
			// rbVisibilityHidden
			// 
			this.rbVisibilityHidden.AutoSize = true;
			this.rbVisibilityHidden.Location = new Point(25, 61);
			this.rbVisibilityHidden.Name = "rbVisibilityHidden";
			this.rbVisibilityHidden.Size = new Size(59, 17);
			this.rbVisibilityHidden.TabIndex = 2;
			this.rbVisibilityHidden.Text = "Hidden";
			this.rbVisibilityHidden.UseVisualStyleBackColor = true;
			// 
			// rbVisibilityVisible
			// 
			this.rbVisibilityVisible.AutoSize = true;
			this.rbVisibilityVisible.Checked = true;
			this.rbVisibilityVisible.Location = new Point(25, 37);
			this.rbVisibilityVisible.Name = "rbVisibilityVisible";
			this.rbVisibilityVisible.Size = new Size(55, 17);
			this.rbVisibilityVisible.TabIndex = 1;
			this.rbVisibilityVisible.TabStop = true;
			this.rbVisibilityVisible.Text = "Visible";
			this.rbVisibilityVisible.UseVisualStyleBackColor = true;
			// 
			// tpNavigation
			// 
			this.tpNavigation.BackColor = SystemColors.ButtonFace;
			this.tpNavigation.Controls.Add(this.btnNavigationBookmarkId);
			this.tpNavigation.Controls.Add(this.cbNavigationBookmarkId);
			this.tpNavigation.Controls.Add(this.lblBookmarkId);
			this.tpNavigation.Controls.Add(this.btnNavigationDocumentMapLabel);
			this.tpNavigation.Controls.Add(this.cbNavigationDocumentMapLabel);
			this.tpNavigation.Controls.Add(this.lblNavigationDocumentMapLabel);
			this.tpNavigation.Location = new Point(4, 22);
			this.tpNavigation.Name = "tpNavigation";
			this.tpNavigation.Padding = new Padding(3);
			this.tpNavigation.Size = new Size(518, 282);
			this.tpNavigation.TabIndex = 7;
			this.tpNavigation.Text = "Navigation";
			// 
			// btnNavigationBookmarkId
			// 
			this.btnNavigationBookmarkId.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnNavigationBookmarkId.Location = new Point(470, 30);
			this.btnNavigationBookmarkId.Name = "btnNavigationBookmarkId";
			this.btnNavigationBookmarkId.Size = new Size(29, 23);
			this.btnNavigationBookmarkId.TabIndex = 2;
			this.btnNavigationBookmarkId.UseVisualStyleBackColor = true;
			this.btnNavigationBookmarkId.Click += new System.EventHandler(this.btnNavigationBookmarkId_Click);
			// 
			// cbNavigationBookmarkId
			// 
			this.cbNavigationBookmarkId.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.cbNavigationBookmarkId.FormattingEnabled = true;
			this.cbNavigationBookmarkId.Location = new Point(9, 32);
			this.cbNavigationBookmarkId.Name = "cbNavigationBookmarkId";
			this.cbNavigationBookmarkId.Size = new Size(455, 21);
			this.cbNavigationBookmarkId.TabIndex = 1;
			// 
			// lblBookmarkId
			// 
			this.lblBookmarkId.AutoSize = true;
			this.lblBookmarkId.Location = new Point(6, 15);
			this.lblBookmarkId.Name = "lblBookmarkId";
			this.lblBookmarkId.Size = new Size(72, 13);
			this.lblBookmarkId.TabIndex = 0;
			this.lblBookmarkId.Text = "Bookmark ID:";
			// 
			// btnNavigationDocumentMapLabel
			// 
			this.btnNavigationDocumentMapLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnNavigationDocumentMapLabel.Location = new Point(470, 73);
			this.btnNavigationDocumentMapLabel.Name = "btnNavigationDocumentMapLabel";
			this.btnNavigationDocumentMapLabel.Size = new Size(29, 23);
			this.btnNavigationDocumentMapLabel.TabIndex = 5;
			this.btnNavigationDocumentMapLabel.UseVisualStyleBackColor = true;
			this.btnNavigationDocumentMapLabel.Click += new System.EventHandler(this.btnNavigationDocumentMapLabel_Click);
			// 
			// cbNavigationDocumentMapLabel
			// 
			this.cbNavigationDocumentMapLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.cbNavigationDocumentMapLabel.FormattingEnabled = true;
			this.cbNavigationDocumentMapLabel.Location = new Point(9, 73);
			this.cbNavigationDocumentMapLabel.Name = "cbNavigationDocumentMapLabel";
			this.cbNavigationDocumentMapLabel.Size = new Size(455, 21);
			this.cbNavigationDocumentMapLabel.TabIndex = 4;
			// 
			// lblNavigationDocumentMapLabel
			// 
			this.lblNavigationDocumentMapLabel.AutoSize = true;
			this.lblNavigationDocumentMapLabel.Location = new Point(6, 56);
			this.lblNavigationDocumentMapLabel.Name = "lblNavigationDocumentMapLabel";
			this.lblNavigationDocumentMapLabel.Size = new Size(107, 13);
			this.lblNavigationDocumentMapLabel.TabIndex = 3;
			this.lblNavigationDocumentMapLabel.Text = "Document map label:";
			// 
			// tpBorder
			// 
			this.tpBorder.BackColor = SystemColors.Control;
			this.tpBorder.Controls.Add(this.lblPageColor);
			this.tpBorder.Controls.Add(this.btnPageColorExpression);
			this.tpBorder.Controls.Add(this.cbPageColorName);
			this.tpBorder.Controls.Add(this.btnPageColor);
			this.tpBorder.Controls.Add(this.lblPageColorColor);
			this.tpBorder.Controls.Add(this.lblFrameFillColor);
			this.tpBorder.Controls.Add(this.btnFrameFillColorExpression);
			this.tpBorder.Controls.Add(this.cbFrameFillColorName);
			this.tpBorder.Controls.Add(this.btnFrameFillColor);
			this.tpBorder.Controls.Add(this.lblFrameFillColorColor);
			this.tpBorder.Controls.Add(this.cbFrameStyle);
			this.tpBorder.Controls.Add(this.lblFrameStyle);
			this.tpBorder.Controls.Add(this.rbBorderTypeSunken);
			this.tpBorder.Controls.Add(this.rbBorderTypeFrame);
			this.tpBorder.Controls.Add(this.rbBorderTypeRaised);
			this.tpBorder.Controls.Add(this.rbBorderTypeEmboss);
			this.tpBorder.Controls.Add(this.rbBorderTypeLine);
			this.tpBorder.Controls.Add(this.lbBorderType);
			this.tpBorder.Location = new Point(4, 22);
			this.tpBorder.Name = "tpBorder";
			this.tpBorder.Size = new Size(518, 282);
			this.tpBorder.TabIndex = 10;
			this.tpBorder.Text = "Border";
			// 
			// lblPageColor
			// 
			this.lblPageColor.AutoSize = true;
			this.lblPageColor.Location = new Point(205, 139);
			this.lblPageColor.Name = "lblPageColor";
			this.lblPageColor.Size = new Size(61, 13);
			this.lblPageColor.TabIndex = 13;
			this.lblPageColor.Text = "Page color:";
			// 
			// btnPageColorExpression
			// 
			this.btnPageColorExpression.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnPageColorExpression.Location = new Point(440, 156);
			this.btnPageColorExpression.Name = "btnPageColorExpression";
			this.btnPageColorExpression.Size = new Size(28, 23);
			this.btnPageColorExpression.TabIndex = 16;
			this.btnPageColorExpression.UseVisualStyleBackColor = true;
			this.btnPageColorExpression.Click += new System.EventHandler(this.btnPageColorExpression_Click);
			// 
			// cbPageColorName
			// 
			this.cbPageColorName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.cbPageColorName.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbPageColorName.FormattingEnabled = true;
			this.cbPageColorName.Location = new Point(235, 156);
			this.cbPageColorName.Name = "cbPageColorName";
			this.cbPageColorName.Size = new Size(199, 21);
			this.cbPageColorName.TabIndex = 15;
			this.cbPageColorName.DrawItem += new DrawItemEventHandler(this.cbColor_DrawItem);
			this.cbPageColorName.SelectedIndexChanged += new System.EventHandler(this.cbPageColorName_SelectedIndexChanged);
			this.cbPageColorName.TextChanged += new System.EventHandler(this.cbPageColorName_TextChanged);
			// 
			// btnPageColor
			// 
			this.btnPageColor.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnPageColor.Location = new Point(474, 156);
			this.btnPageColor.Name = "btnPageColor";
			this.btnPageColor.Size = new Size(28, 23);
			this.btnPageColor.TabIndex = 17;
			this.btnPageColor.UseVisualStyleBackColor = true;
			this.btnPageColor.Click += new System.EventHandler(this.btnPageColor_Click);
			// 
			// lblPageColorColor
			// 
			this.lblPageColorColor.BackColor = Color.Black;
			this.lblPageColorColor.BorderStyle = BorderStyle.Fixed3D;
			this.lblPageColorColor.Location = new Point(208, 156);
			this.lblPageColorColor.Name = "lblPageColorColor";
			this.lblPageColorColor.Size = new Size(21, 21);
			this.lblPageColorColor.TabIndex = 14;
			// 
			// lblFrameFillColor
			// 
			this.lblFrameFillColor.AutoSize = true;
			this.lblFrameFillColor.Location = new Point(205, 98);
			this.lblFrameFillColor.Name = "lblFrameFillColor";
			this.lblFrameFillColor.Size = new Size(77, 13);
			this.lblFrameFillColor.TabIndex = 8;
			this.lblFrameFillColor.Text = "Frame fill color:";
			// 
			// btnFrameFillColorExpression
			// 
			this.btnFrameFillColorExpression.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnFrameFillColorExpression.Location = new Point(440, 115);
			this.btnFrameFillColorExpression.Name = "btnFrameFillColorExpression";
			this.btnFrameFillColorExpression.Size = new Size(28, 23);
			this.btnFrameFillColorExpression.TabIndex = 11;
			this.btnFrameFillColorExpression.UseVisualStyleBackColor = true;
			this.btnFrameFillColorExpression.Click += new System.EventHandler(this.btnFrameFillColorExpression_Click);
			// 
			// cbFrameFillColorName
			// 
			this.cbFrameFillColorName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.cbFrameFillColorName.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbFrameFillColorName.FormattingEnabled = true;
			this.cbFrameFillColorName.Location = new Point(235, 115);
			this.cbFrameFillColorName.Name = "cbFrameFillColorName";
			this.cbFrameFillColorName.Size = new Size(199, 21);
			this.cbFrameFillColorName.TabIndex = 10;
			this.cbFrameFillColorName.DrawItem += new DrawItemEventHandler(this.cbColor_DrawItem);
			this.cbFrameFillColorName.SelectedIndexChanged += new System.EventHandler(this.cbFrameFillColorName_SelectedIndexChanged);
			this.cbFrameFillColorName.TextChanged += new System.EventHandler(this.cbFrameFillColorName_TextChanged);
			// 
			// btnFrameFillColor
			// 
			this.btnFrameFillColor.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnFrameFillColor.Location = new Point(474, 115);
			this.btnFrameFillColor.Name = "btnFrameFillColor";
			this.btnFrameFillColor.Size = new Size(28, 23);
			this.btnFrameFillColor.TabIndex = 12;
			this.btnFrameFillColor.UseVisualStyleBackColor = true;
			this.btnFrameFillColor.Click += new System.EventHandler(this.btnFrameFillColor_Click);
			// 
			// lblFrameFillColorColor
			// 
			this.lblFrameFillColorColor.BackColor = Color.Black;
			this.lblFrameFillColorColor.BorderStyle = BorderStyle.Fixed3D;
			this.lblFrameFillColorColor.Location = new Point(208, 115);
			this.lblFrameFillColorColor.Name = "lblFrameFillColorColor";
			this.lblFrameFillColorColor.Size = new Size(21, 21);
			this.lblFrameFillColorColor.TabIndex = 9;
			// 
			// cbFrameStyle
			// 
			this.cbFrameStyle.FormattingEnabled = true;
			this.cbFrameStyle.Location = new Point(18, 115);
			this.cbFrameStyle.Name = "cbFrameStyle";
			this.cbFrameStyle.Size = new Size(162, 21);
			this.cbFrameStyle.TabIndex = 7;
			this.cbFrameStyle.SelectedIndexChanged += new System.EventHandler(this.cbFrameStyle_SelectedIndexChanged);
			// 
			// lblFrameStyle
			// 
			this.lblFrameStyle.AutoSize = true;
			this.lblFrameStyle.Location = new Point(15, 98);
			this.lblFrameStyle.Name = "lblFrameStyle";
			this.lblFrameStyle.Size = new Size(63, 13);
			this.lblFrameStyle.TabIndex = 6;
			this.lblFrameStyle.Text = "Frame style:";
			// 
			// rbBorderTypeSunken
			// 
			this.rbBorderTypeSunken.AutoSize = true;
			this.rbBorderTypeSunken.Location = new Point(180, 51);
			this.rbBorderTypeSunken.Name = "rbBorderTypeSunken";
			this.rbBorderTypeSunken.Size = new Size(62, 17);
			this.rbBorderTypeSunken.TabIndex = 4;
			this.rbBorderTypeSunken.Text = "Sunken";
			this.rbBorderTypeSunken.UseVisualStyleBackColor = true;
			this.rbBorderTypeSunken.CheckedChanged += new System.EventHandler(this.rbBorderTypeSunken_CheckedChanged);
			// 
			// rbBorderTypeFrame
			// 
			this.rbBorderTypeFrame.AutoSize = true;
			this.rbBorderTypeFrame.Location = new Point(180, 28);
			this.rbBorderTypeFrame.Name = "rbBorderTypeFrame";
			this.rbBorderTypeFrame.Size = new Size(54, 17);
			this.rbBorderTypeFrame.TabIndex = 2;
			this.rbBorderTypeFrame.Text = "Frame";
			this.rbBorderTypeFrame.UseVisualStyleBackColor = true;
			this.rbBorderTypeFrame.CheckedChanged += new System.EventHandler(this.rbBorderTypeFrame_CheckedChanged);
			// 
			// rbBorderTypeRaised
			// 
			this.rbBorderTypeRaised.AutoSize = true;
			this.rbBorderTypeRaised.Location = new Point(33, 74);
			this.rbBorderTypeRaised.Name = "rbBorderTypeRaised";
			this.rbBorderTypeRaised.Size = new Size(58, 17);
			this.rbBorderTypeRaised.TabIndex = 5;
			this.rbBorderTypeRaised.Text = "Raised";
			this.rbBorderTypeRaised.UseVisualStyleBackColor = true;
			this.rbBorderTypeRaised.CheckedChanged += new System.EventHandler(this.rbBorderTypeRaised_CheckedChanged);
			// 
			// rbBorderTypeEmboss
			// 
			this.rbBorderTypeEmboss.AutoSize = true;
			this.rbBorderTypeEmboss.Location = new Point(33, 51);
			this.rbBorderTypeEmboss.Name = "rbBorderTypeEmboss";
			this.rbBorderTypeEmboss.Size = new Size(62, 17);
			this.rbBorderTypeEmboss.TabIndex = 3;
			this.rbBorderTypeEmboss.Text = "Emboss";
			this.rbBorderTypeEmboss.UseVisualStyleBackColor = true;
			this.rbBorderTypeEmboss.CheckedChanged += new System.EventHandler(this.rbBorderTypeEmboss_CheckedChanged);
			// 
			// rbBorderTypeLine
			// 
			this.rbBorderTypeLine.AutoSize = true;
			this.rbBorderTypeLine.Checked = true;
			this.rbBorderTypeLine.Location = new Point(33, 28);
			this.rbBorderTypeLine.Name = "rbBorderTypeLine";
			this.rbBorderTypeLine.Size = new Size(45, 17);
			this.rbBorderTypeLine.TabIndex = 1;
			this.rbBorderTypeLine.TabStop = true;
			this.rbBorderTypeLine.Text = "Line";
			this.rbBorderTypeLine.UseVisualStyleBackColor = true;
			this.rbBorderTypeLine.CheckedChanged += new System.EventHandler(this.rbBorderTypeLine_CheckedChanged);
			// 
			// lbBorderType
			// 
			this.lbBorderType.AutoSize = true;
			this.lbBorderType.Location = new Point(15, 12);
			this.lbBorderType.Name = "lbBorderType";
			this.lbBorderType.Size = new Size(64, 13);
			this.lbBorderType.TabIndex = 0;
			this.lbBorderType.Text = "Border type:";
			// 
			// OKButton
			// 
			this.OKButton.DialogResult = DialogResult.OK;
			this.OKButton.Location = new Point(382, 326);
			this.OKButton.Name = "OKButton";
			this.OKButton.Size = new Size(75, 23);
			this.OKButton.TabIndex = 0;
			this.OKButton.Text = "OK";
			this.OKButton.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(463, 326);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// Chart2008Properties
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(550, 358);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.OKButton);
			this.Controls.Add(this.tabControl);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Chart2008Properties";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "ChartProperties";
			this.FormClosing += new FormClosingEventHandler(this.ChartProperties_FormClosing);
			this.tabControl.ResumeLayout(false);
			this.tpGeneral.ResumeLayout(false);
			this.tpGeneral.PerformLayout();
			this.tpAreas.ResumeLayout(false);
			this.tpAreas.PerformLayout();
			this.tpData.ResumeLayout(false);
			this.tpData.PerformLayout();
			this.tpFilters.ResumeLayout(false);
			this.tpFilters.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewFilters)).EndInit();
			this.tpVisibility.ResumeLayout(false);
			this.tpVisibility.PerformLayout();
			this.tpNavigation.ResumeLayout(false);
			this.tpNavigation.PerformLayout();
			this.tpBorder.ResumeLayout(false);
			this.tpBorder.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
  #endregion
}
