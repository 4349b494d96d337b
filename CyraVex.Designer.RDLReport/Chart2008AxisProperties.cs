/*
 * Edits one axis of a chart in a modal dialog. The constructor finds the axis by reference in the
 * caller's chart, clones the chart, and finds the matching axis in the clone by area index and
 * name. LoadData then fills every control from that axis while inLoadData is set. After that, each
 * change handler goes through RenderChart, which saves all controls into the clone, redraws the
 * element image from the clone and invalidates the layout. Style buttons open StyleProperties on
 * Style objects inside the clone's axis and then redraw. Closing with OK saves once more and
 * copies the clone into the caller's chart, and every close records the window position for the
 * next dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using CyraVex.Resources;

using CyraVex.Document.Template.RDLReport;
using CyraVex.Designer.RDLReport.Element;
using CyraVex.Designer.Controls.Unit;

namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// Dialog that edits one axis of a chart. All edits go to a clone of the chart; nothing is
	/// copied back into the caller's chart unless the dialog closes with OK.
	/// </summary>
	public class Chart2008AxisProperties : Form
	{		
		/// <summary>
		/// Last desktop position of this dialog, shared by every instance. The value (-1000, -1000)
		/// means no dialog has been closed yet, so the first one keeps the designer's CenterScreen
		/// placement.
		/// </summary>
		private static Point initialLocation = new Point(-1000, -1000);

		/// <summary>
		/// True while LoadData fills the controls. Change handlers still fire during that time, so
		/// they still set the enabled state of dependent controls, but RenderChart skips saving and
		/// redrawing.
		/// </summary>
		private bool inLoadData;

		/// <summary>
		/// Designer element of the chart. It provides CloneChart for the working copy, RenderImage
		/// for the preview after each change and CopyChartData for the copy back on OK.
		/// </summary>
		Chart2008Element chartElement;
		/// <summary>
		/// Working clone. SaveData writes into it and the preview is rendered from it.
		/// </summary>
		Chart2008 chart;
		/// <summary>
		/// The chart passed in by the caller. This dialog writes to it only in FormClosing, by
		/// copying the clone over it.
		/// </summary>
		Chart2008 originalChart;

		/// <summary>
		/// The matching axis inside the clone, not the instance passed to the constructor.
		/// </summary>
		ChartAxis chartAxis;

		Report report;
		/// <summary>
		/// Invalidated after every preview redraw and passed to each StyleProperties dialog that
		/// the style buttons open.
		/// </summary>
		ReportLayout reportLayout;

		/// <summary>
		/// Builds the controls and their texts only. No axis is bound, so the data fields stay null
		/// and LoadData is not run.
		/// </summary>
		public Chart2008AxisProperties() : base()
		{
			// Creates the controls and wires their handlers. The text and image loaders below
			// write into those controls, so this call has to come first.
			InitializeComponent();
			// Replaces the designer's English captions with resource texts. The controls hold no
			// data yet at this point.
			LoadTextResources();
			// The style buttons have no caption in the designer, so the icon set here is all they
			// show.
			LoadImageResources();
		}

		/// <summary>
		/// chartAxis must be one of the category or value axes of one of the chart's areas. It is
		/// only used to find the axis with the same area and name in the clone.
		/// </summary>
		public Chart2008AxisProperties(ChartAxis chartAxis, Chart2008Element chartElement, Chart2008 chart, ReportLayout reportLayout, Report report) : this()
		{
			// Kept for the life of the dialog. RenderImage and CopyChartData are called on it
			// later.
			this.chartElement = chartElement;
			// Read here only to locate the axis. It is written only as the target of CopyChartData
			// when the dialog closes with OK.
			this.originalChart = chart;
			
			// Cherchons notre axe dans les axes du rapport
			int chartAreaIndex = -1;
			bool isCategory = true;
			// The name, together with chartAreaIndex, is what carries the axis across the clone,
			// because the clone holds different object instances.
			string axisName = "";
			// Matches by reference, so the passed axis has to be the very instance held by the
			// chart. Every area is scanned without stopping, so if the same instance turned up
			// twice, the last match would win.
			for (int chartAreaNo = 0; chartAreaNo < originalChart.ChartAreas.Count; chartAreaNo++)
			{
				// In each area the category axes are checked first and the value axes second. A
				// match in either list overwrites all three lookup variables.
				foreach (ChartAxis axis in originalChart.ChartAreas[chartAreaNo].ChartCategoryAxes)
					if (axis == chartAxis)
						{
							chartAreaIndex = chartAreaNo;
							isCategory = true;
							axisName = axis.Name;
						}
				// A match here sets isCategory to false. That flag decides which list is searched
				// in the clone and which checkbox gets disabled further down.
				foreach (ChartAxis axis in originalChart.ChartAreas[chartAreaNo].ChartValueAxes)
					if (axis == chartAxis)
						{
							chartAreaIndex = chartAreaNo;
							isCategory = false;
							axisName = axis.Name;
						}
			}

			// On clone le graphique
			this.chart = chartElement.CloneChart(this.originalChart);

			// Cherchons notre axe dans les axes du rapport
			if (isCategory)
			{
				// The clone holds new axis objects, so the axis is found again by area index and
				// name. The first axis with that name in that area is taken.
				foreach (ChartAxis axis in this.chart.ChartAreas[chartAreaIndex].ChartCategoryAxes)
					if (axis.Name == axisName)
					{
						// From here on, every read and write in this dialog targets this instance
						// inside the clone.
						this.chartAxis = axis;
						// Stopping at the first match means that, if two axes in one area share a
						// name, the later one is never edited.
						break;
					}
			}
			else
			{
				// Value-axis counterpart of the category search above. It uses the same area index
				// and name and also takes the first match.
				foreach (ChartAxis axis in this.chart.ChartAreas[chartAreaIndex].ChartValueAxes)
					if (axis.Name == axisName)
					{
						this.chartAxis = axis;
						break;
					}
			}

			// A disabled checkbox still gets its value from LoadData and is still written back by
			// SaveData, so the stored flag keeps the value it had.
			if (isCategory)
			{
				// On ne peut pas utiliser l'option AlwaysIncludeZero sur un axe catégorie
				chbGeneralAlwaysIncludeZero.Enabled = false;
			}
			else
			{
				// De même cette option n'est pas disponible pour les axes valeurs
				chbGeneralNumericOrTimeScaleValues.Enabled = false;
			}

			// Si les propriétes n'existent pas on les crée
			if (this.chartAxis.ChartMajorTickMarks == null)
				this.chartAxis.ChartMajorTickMarks = new ChartMajorTickMarks();
			// LoadData, SaveData and the line style buttons dereference all four of these without
			// a null check, so they must exist before LoadData runs. Once created, they stay in
			// the clone and are copied back on OK even if left at their defaults.
			if (this.chartAxis.ChartMinorTickMarks == null)
				this.chartAxis.ChartMinorTickMarks = new ChartMinorTickMarks();
			// Grid line objects are created the same way as tick marks. Their Style stays null
			// until one of the grid line style buttons creates it.
			if (this.chartAxis.ChartMajorGridLines == null)
				this.chartAxis.ChartMajorGridLines = new ChartMajorGridLines();
			if (this.chartAxis.ChartMinorGridLines == null)
				this.chartAxis.ChartMinorGridLines = new ChartMinorGridLines();

			// Sauvegardons les paramètres nécessaires
			this.reportLayout = reportLayout;
			// No handler redraws before LoadData has finished, so storing the layout here, ahead
			// of LoadData, is early enough.
			this.report = report;

			// Initialisons les champs
			LoadData();

			// Pour réutiliser la position de la fenêtre à sa prochaine ouverture la première fois.
			if (initialLocation.X != -1000 && initialLocation.Y != -1000)
			{
				// Manual placement replaces the designer's CenterScreen. It must be set before the
				// form is shown to have any effect.
				StartPosition = FormStartPosition.Manual;
				// DesktopLocation is the same property that FormClosing reads, so the dialog
				// reopens at the exact position where the previous one was closed.
				DesktopLocation = initialLocation;
			}
		}

		#region Private
		/// <summary>
		/// The position is kept whatever the dialog result, so closing with Cancel also moves where
		/// the next dialog opens.
		/// </summary>
		private void ChartProperties_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Pour garder en mémoire la position de la fenêtre. 
			initialLocation = this.DesktopLocation;

			// Sauvegardons si l'utilisateur a choisi OK
			if (this.DialogResult == DialogResult.OK)
			{
				// Saves once more so the copy reflects the controls exactly as they are at
				// closing.
				SaveData();
				// Copies the clone's content into the caller's chart. With any other dialog result
				// nothing is copied back.
				chartElement.CopyChartData(this.originalChart, this.chart);
			}
		}

		/// <summary>
		/// Initialise les champs du formulaires
		/// </summary>
		private void LoadData()
		{
			// Fills every control from chartAxis. This must run only once per instance: the enum
			// and font-size lists are appended without clearing, so a second run would list each
			// entry twice. Every enum combo must end up with a selection, because SaveData casts
			// SelectedItem without a null check. Assigning a boxed enum to SelectedItem selects
			// the equal entry, since ComboBox compares items with Equals.
			inLoadData = true;

			// Propriétés Générales
			// Initialisons l'affichage de l'axe
			foreach (ChartAxisVisible item in Enum.GetValues(typeof(ChartAxisVisible)))
			{
				// The items are the boxed enum values themselves, so SaveData can cast
				// SelectedItem straight back to the enum. With FormattingEnabled, the combo shows
				// each value's name.
				cbGeneralAxisVisible.Items.Add(item);
			}
			// Selecting an item fires SelectedIndexChanged. With inLoadData set, that handler
			// neither saves nor redraws.
			cbGeneralAxisVisible.SelectedItem = chartAxis.Visible;

			// Initialisation du titre 
			if (chartAxis.ChartAxisTitle != null)
				tbGeneralTitle.Text = chartAxis.ChartAxisTitle.Caption;

			// When the axis has no title, Below and Horizontal are preselected, so a title typed
			// later already has a position and an orientation.
			foreach (ChartAxisTitlePosition item in Enum.GetValues(typeof(ChartAxisTitlePosition)))
			{
				// Enum.GetValues returns the values ordered by their underlying number, so every
				// enum combo lists its entries in that order rather than alphabetically.
				cbGeneralTitlePosition.Items.Add(item);
			}
			// When a title object exists, its own Position and TextOrientation are selected. The
			// fallback values below apply only to an axis with no title.
			if (chartAxis.ChartAxisTitle != null)
				cbGeneralTitlePosition.SelectedItem = chartAxis.ChartAxisTitle.Position;
			else
				cbGeneralTitlePosition.SelectedItem = ChartAxisTitlePosition.Far;

			foreach (TextOrientation item in Enum.GetValues(typeof(TextOrientation)))
			{
				cbGeneralTitleOrientation.Items.Add(item);
			}
			if (chartAxis.ChartAxisTitle != null)
				cbGeneralTitleOrientation.SelectedItem = chartAxis.ChartAxisTitle.TextOrientation;
			else
				cbGeneralTitleOrientation.SelectedItem = TextOrientation.Horizontal;

			// Echelle
			tbGenaralScaleMinimum.Text = chartAxis.Minimum;
			// Scale bounds and the crossing point are free text copied as they are. Neither this
			// method nor SaveData parses or checks them. Setting Text fires TextChanged, and
			// RenderChart ignores it while loading.
			tbGeneralScaleMaximum.Text = chartAxis.Maximum;
			tbGeneralScaleCrossAt.Text = chartAxis.CrossAt;

			// Side margins, arrows and the interval types all follow one pattern: add every enum
			// value, then select the value stored on the axis.
			foreach (ChartAxisMargin item in Enum.GetValues(typeof(ChartAxisMargin)))
			{
				cbGeneralSideMargins.Items.Add(item);
			}
			cbGeneralSideMargins.SelectedItem = chartAxis.Margin;

			// Apparence
			foreach (ChartAxisArrows item in Enum.GetValues(typeof(ChartAxisArrows)))
			{
				cbGeneralArrowStyle.Items.Add(item);
			}
			cbGeneralArrowStyle.SelectedItem = chartAxis.Arrows;

			// Intervalle
			tbGeneralInterval.Text = chartAxis.Interval;
			// Each IntervalType combo gets its own fresh copy of the enum list, here and in the
			// label, tick mark and grid line groups, eight combos in all.
			foreach (IntervalType item in Enum.GetValues(typeof(IntervalType)))
			{
				cbGeneralIntervalType.Items.Add(item);
			}
			cbGeneralIntervalType.SelectedItem = chartAxis.IntervalType;
			// The offset is text, like the interval above. Only its unit, IntervalOffsetType, is a
			// closed list.
			tbGeneralIntervalOffset.Text = chartAxis.IntervalOffset;
			foreach (IntervalType item in Enum.GetValues(typeof(IntervalType)))
			{
				cbGeneralIntervalOffsetType.Items.Add(item);
			}
			cbGeneralIntervalOffsetType.SelectedItem = chartAxis.IntervalOffsetType;

			// A missing scale break object reads as unchecked.
			chbGeneralEnableScaleBreaks.Checked = chartAxis.ChartAxisScaleBreak != null && chartAxis.ChartAxisScaleBreak.Enabled;
			chbGeneralReversed.Checked = chartAxis.Reverse;
			// Checking this box fires the stripes handler, which enables the colour label and box.
			// Its RenderChart call does nothing during loading.
			chbGeneralInterlacedStripes.Checked = chartAxis.Interlaced;
			// Only this list is cleared before filling. The colour box is editable, so Text is set
			// directly and may hold a name that is not in the list.
			cbGeneralInterlacedStripesColor.Items.Clear();
			// StyleNames.ColorNames only supplies suggestions. The stored colour text below is
			// shown even when it matches none of them.
			foreach (string item in StyleNames.ColorNames)
			{
				cbGeneralInterlacedStripesColor.Items.Add(item);
			}
			// The colour goes in as its ToString text. SaveData passes that text back into new
			// ReportColor with Silver as the fallback colour.
			cbGeneralInterlacedStripesColor.Text = chartAxis.InterlacedColor.ToString();

			// Checking the box fires the log-scale handler, which enables the base label and
			// control. An unchecked box leaves them disabled as the designer created them.
			chbGeneralLogarithmicScale.Checked = chartAxis.LogScale;
			// Convert.ToDecimal parses with the current culture. NumericUpDown.Value rejects
			// values outside Minimum..Maximum, and the designer sets this control to a minimum of
			// 2 with the default maximum of 100. For example, a stored "10" shows 10, and an empty
			// LogBase also shows 10.
			if (!String.IsNullOrEmpty(chartAxis.LogBase))
				nudGeneralLogarithmicScaleBase.Value = Convert.ToDecimal(chartAxis.LogBase);
			else
				nudGeneralLogarithmicScaleBase.Value = 10; // La valeur par défaut

			chbGeneralNumericOrTimeScaleValues.Checked = chartAxis.Scalar;
			chbGeneralAlwaysIncludeZero.Checked = chartAxis.IncludeZero;

			// Labels
			chbLabelsShowLabels.Checked = !chartAxis.HideLabels;
			// HideEndLabels maps straight across, unlike HideLabels just above, which is negated
			// because that checkbox says Show.
			chbLabelsHideFirstAndLastLabel.Checked = chartAxis.HideEndLabels;

			// Label interval and offset use the same text-plus-type pairing as the general
			// interval, but they are stored in the Label* members of the axis.
			tbLabelsInterval.Text = chartAxis.LabelInterval;
			foreach (IntervalType item in Enum.GetValues(typeof(IntervalType)))
			{
				cbLabelsIntervalType.Items.Add(item);
			}
			cbLabelsIntervalType.SelectedItem = chartAxis.LabelIntervalType;

			tbLabelsIntervalOffset.Text = chartAxis.LabelIntervalOffset;
			foreach (IntervalType item in Enum.GetValues(typeof(IntervalType)))
			{
				cbLabelsIntervalOffsetType.Items.Add(item);
			}
			cbLabelsIntervalOffsetType.SelectedItem = chartAxis.LabelIntervalOffsetType;

			// Both radio buttons sit in gbLabels, so checking one unchecks the other. The designer
			// leaves both unchecked. Whichever one is set to true here fires its CheckedChanged
			// and enables its own dependent controls.
			rbLabelsEnableAutoFit.Checked = !chartAxis.LabelsAutoFitDisabled;

			// The checkboxes say what may happen, while the model stores Prevent flags, hence the
			// negation. The same applies to label offset and word wrap below.
			chbLabelsFontCanBeIncreasedUpTo.Checked = !chartAxis.PreventFontGrow;
			// The two font-size combos are editable. Their lists only offer sizes, and Text holds
			// whatever size is stored, even one that is not listed.
			foreach (string item in StyleNames.FontSizeNames)
			{
				cbLabelsFontCanBeIncreasedUpTo.Items.Add(item);				
			}
			// MaxFontSize.ToString() has to yield text that Unit.Parse in SaveData accepts,
			// because the size makes a round trip through the combo's Text.
			cbLabelsFontCanBeIncreasedUpTo.Text = chartAxis.MaxFontSize.ToString();

			// Checking this box fires its handler, which enables the matching size combo. When it
			// stays unchecked, the combo stays disabled as in the designer.
			chbLabelsFontCanBeDecreasedTo.Checked = !chartAxis.PreventFontShring;
			foreach (string item in StyleNames.FontSizeNames)
			{
				cbLabelsFontCanBeDecreasedTo.Items.Add(item);
			}
			cbLabelsFontCanBeDecreasedTo.Text = chartAxis.MinFontSize.ToString();

			chbLabelsLabelsCanBeOffset.Checked = !chartAxis.PreventLabelOffset;
			// The checkbox means any rotation other than None. It is set before its combo is
			// filled. Its handler reads the combo only when the box goes from checked to
			// unchecked, which cannot happen here because it starts unchecked.
			chbLabelsLabelsCanBeRotated.Checked = chartAxis.AllowLabelRotation != Document.Template.RDLReport.AllowLabelRotation.None;
			// The combo is filled after its checkbox was set. The rotation checkbox handler casts
			// SelectedItem only when the box is unticked, so an empty list does no harm at that
			// point.
			foreach (AllowLabelRotation item in Enum.GetValues(typeof(AllowLabelRotation)))
			{
				cbLabelsLabelsCanBeRotated.Items.Add(item);
			}
			// Setting the selection fires the combo's handler. If None is selected there, the
			// handler unchecks the rotation checkbox, which keeps the two consistent.
			cbLabelsLabelsCanBeRotated.SelectedItem = chartAxis.AllowLabelRotation;
			// Like the offset box, this one shows the negation of a Prevent flag, so a checked box
			// means wrapping is allowed.
			chbLabelsLabelsCanBeWrapped.Checked = !chartAxis.PreventWordWrap;

			// Together with the Enable line above, this leaves exactly one of the two buttons
			// checked. Whichever changes from unchecked fires its handler, which enables its own
			// dependent controls.
			rbLabelsDisableAutoFit.Checked = chartAxis.LabelsAutoFitDisabled;
			// Convert.ToDecimal of a null string gives 0, so an axis without an Angle shows 0. The
			// designer limits this control to -90..90.
			nudLabelsLabelRotationAngle.Value = Convert.ToDecimal(chartAxis.Angle);

			// Tick Marks
			foreach (ChartTickMarksEnabled item in Enum.GetValues(typeof(ChartTickMarksEnabled)))
			{
				cbTickMarksMajorVisibility.Items.Add(item);
			}
			// ChartMajorTickMarks is never null here, because the constructor created it when it
			// was missing.
			cbTickMarksMajorVisibility.SelectedItem = chartAxis.ChartMajorTickMarks.Enabled;

			foreach (ChartTickMarksType item in Enum.GetValues(typeof(ChartTickMarksType)))
			{
				cbTickMarksMajorPosition.Items.Add(item);
			}
			// Position is a ChartTickMarksType value and comes from the same tick mark object as
			// the visibility above.
			cbTickMarksMajorPosition.SelectedItem = chartAxis.ChartMajorTickMarks.Type;

			// An empty tick length shows as 1.
			if (String.IsNullOrEmpty(chartAxis.ChartMajorTickMarks.Length))
				nudTickMarksMajorLength.Value = 1m;
			else
				nudTickMarksMajorLength.Value = Convert.ToDecimal(chartAxis.ChartMajorTickMarks.Length);

			// The tick mark interval fields mirror the general axis interval fields but live on
			// ChartMajorTickMarks.
			tbTickMarksMajorInterval.Text = chartAxis.ChartMajorTickMarks.Interval;
			foreach (IntervalType item in Enum.GetValues(typeof(IntervalType)))
			{
				cbTickMarksMajorIntervalType.Items.Add(item);
			}
			cbTickMarksMajorIntervalType.SelectedItem = chartAxis.ChartMajorTickMarks.IntervalType;

			tbTickMarksMajorIntervalOffset.Text = chartAxis.ChartMajorTickMarks.IntervalOffset;
			foreach (IntervalType item in Enum.GetValues(typeof(IntervalType)))
			{
				cbTickMarksMajorIntervalOffsetType.Items.Add(item);
			}
			cbTickMarksMajorIntervalOffsetType.SelectedItem = chartAxis.ChartMajorTickMarks.IntervalOffsetType;

			// The minor tick mark group repeats the major group control for control and reads
			// ChartMinorTickMarks, which the constructor also guaranteed to exist.
			foreach (ChartTickMarksEnabled item in Enum.GetValues(typeof(ChartTickMarksEnabled)))
			{
				cbTickMarksMinorVisibility.Items.Add(item);
			}
			cbTickMarksMinorVisibility.SelectedItem = chartAxis.ChartMinorTickMarks.Enabled;

			foreach (ChartTickMarksType item in Enum.GetValues(typeof(ChartTickMarksType)))
			{
				cbTickMarksMinorPosition.Items.Add(item);
			}
			cbTickMarksMinorPosition.SelectedItem = chartAxis.ChartMinorTickMarks.Type;

			// Neither length control sets a range in the designer, so both keep the NumericUpDown
			// default of 0 to 100, and a stored length has to fall inside it.
			if (String.IsNullOrEmpty(chartAxis.ChartMinorTickMarks.Length))
				nudTickMarksMinorLength.Value = 1m;
			else
				nudTickMarksMinorLength.Value = Convert.ToDecimal(chartAxis.ChartMinorTickMarks.Length);

			// Minor interval text and offset text are copied as they are, just as for the major
			// tick marks.
			tbTickMarksMinorInterval.Text = chartAxis.ChartMinorTickMarks.Interval;
			foreach (IntervalType item in Enum.GetValues(typeof(IntervalType)))
			{
				cbTickMarksMinorIntervalType.Items.Add(item);
			}
			cbTickMarksMinorIntervalType.SelectedItem = chartAxis.ChartMinorTickMarks.IntervalType;

			tbTickMarksMinorIntervalOffset.Text = chartAxis.ChartMinorTickMarks.IntervalOffset;
			foreach (IntervalType item in Enum.GetValues(typeof(IntervalType)))
			{
				cbTickMarksMinorIntervalOffsetType.Items.Add(item);
			}
			cbTickMarksMinorIntervalOffsetType.SelectedItem = chartAxis.ChartMinorTickMarks.IntervalOffsetType;

			// Grid lines
			foreach (ChartGridLinesEnabled item in Enum.GetValues(typeof(ChartGridLinesEnabled)))
			{
				// Grid lines have no position or length controls, only visibility, interval and
				// offset, so this group has four fields fewer to load than a tick mark group.
				cbGridLinesMajorVisibility.Items.Add(item);
			}
			// ChartMajorGridLines is guaranteed non-null by the constructor, so none of these
			// reads checks for null.
			cbGridLinesMajorVisibility.SelectedItem = chartAxis.ChartMajorGridLines.Enabled;

			tbGridLinesMajorInterval.Text = chartAxis.ChartMajorGridLines.Interval;
			foreach (IntervalType item in Enum.GetValues(typeof(IntervalType)))
			{
				cbGridLinesMajorIntervalType.Items.Add(item);
			}
			cbGridLinesMajorIntervalType.SelectedItem = chartAxis.ChartMajorGridLines.IntervalType;

			tbGridLinesMajorIntervalOffset.Text = chartAxis.ChartMajorGridLines.IntervalOffset;
			foreach (IntervalType item in Enum.GetValues(typeof(IntervalType)))
			{
				cbGridLinesMajorIntervalOffsetType.Items.Add(item);
			}
			cbGridLinesMajorIntervalOffsetType.SelectedItem = chartAxis.ChartMajorGridLines.IntervalOffsetType;

			// The minor grid line group mirrors the major one and reads ChartMinorGridLines.
			foreach (ChartGridLinesEnabled item in Enum.GetValues(typeof(ChartGridLinesEnabled)))
			{
				cbGridLinesMinorVisibility.Items.Add(item);
			}
			cbGridLinesMinorVisibility.SelectedItem = chartAxis.ChartMinorGridLines.Enabled;

			tbGridLinesMinorInterval.Text = chartAxis.ChartMinorGridLines.Interval;
			foreach (IntervalType item in Enum.GetValues(typeof(IntervalType)))
			{
				cbGridLinesMinorIntervalType.Items.Add(item);
			}
			cbGridLinesMinorIntervalType.SelectedItem = chartAxis.ChartMinorGridLines.IntervalType;

			tbGridLinesMinorIntervalOffset.Text = chartAxis.ChartMinorGridLines.IntervalOffset;
			foreach (IntervalType item in Enum.GetValues(typeof(IntervalType)))
			{
				cbGridLinesMinorIntervalOffsetType.Items.Add(item);
			}
			// This is the last combo filled. Every enum combo now has a selection, which is the
			// condition SaveData relies on.
			cbGridLinesMinorIntervalOffsetType.SelectedItem = chartAxis.ChartMinorGridLines.IntervalOffsetType;

			// Cleared only here. From now on, every change handler saves into the clone and
			// redraws.
			inLoadData = false;
		}

		/// <summary>
		/// Charge les images des boutons
		/// </summary>
		private void LoadImageResources()
		{
			// All seven style buttons use the same icon resource from this assembly.
			btnGeneralTitleStyle.Image = Graphic.GetLocalIcon16(
				System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
			// Each call loads the icon again and ToBitmap makes a new Bitmap, so every button
			// holds its own image object.
			btnGeneralLineStyle.Image = Graphic.GetLocalIcon16(
				System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
			btnLabelsStyle.Image = Graphic.GetLocalIcon16(
				System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
			btnTickMarksMajorLineStyle.Image = Graphic.GetLocalIcon16(
				System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
			btnTickMarksMinorLineStyle.Image = Graphic.GetLocalIcon16(
				System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
			btnGridLinesMajorLineStyle.Image = Graphic.GetLocalIcon16(
				System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
			btnGridLinesMinorLineStyle.Image = Graphic.GetLocalIcon16(
				System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
		}

		/// <summary>
		/// Charge les textes des contrôles
		/// </summary>
		private void LoadTextResources()
		{
			// Texts are looked up by resource key in this assembly. Labels that precede an input
			// get ":" appended. OK and Cancel come from the shared Text.Get instead.
			tpGeneral.Text = CyraVex.Resources.Text.GetLocal(
				System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.General");

			// Partie Général
			lblGeneralAxisVisible.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.AxisVisible") + ":";

			// The line label shares the LineStyle key with the four tick mark and grid line line
			// labels.
			lblGeneralLine.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.LineStyle") + ":";

			lblGeneralTitle.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Title") + ":";

			lblGeneralTitlePosition.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "InFroum.Designer.RDLReport.ChartAxisProperties.Position") + ":";

			lblGeneralTitleOrientation.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.Orientation") + ":";

			// The scale captions use ChartProperties keys, while most other captions here use
			// ChartAxisProperties keys. Each key is looked up exactly as written.
			lblGeneralScaleMinimum.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Minimum") + ":";

			lblGeneralScaleMaximum.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Maximum") + ":";

			lblGeneralScaleCrossAt.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.CrossAt") + ":";

			lblGeneralSideMargins.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.SideMargins") + ":";

			lblGeneralArrowStyle.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.ArrowStyle") + ":";

			lblGeneralInterval.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.Interval") + ":";

			lblGeneralIntervalType.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.IntervalType") + ":";

			lblGeneralIntervalOffset.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.Offset") + ":";

			lblGeneralIntervalOffsetType.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.OffsetType") + ":";

			// Checkbox captions are set without a trailing colon because the text belongs to the
			// box itself.
			chbGeneralEnableScaleBreaks.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.EnableScaleBreaks");

			chbGeneralReversed.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Reversed");

			chbGeneralInterlacedStripes.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.InterlacedStripes");

			// The colour label gets a colon because the colour combo follows it.
			lblGeneralInterlacedStripesColor.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.Color") + ":";

			chbGeneralLogarithmicScale.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.LogarithmicScale");

			lblGeneralLogarithmicScaleBase.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.LogarithmicScaleBase") + ":";

			chbGeneralNumericOrTimeScaleValues.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.NumericOrTimeScaleValues");

			chbGeneralAlwaysIncludeZero.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.AlwaysIncludeZero");

			//Partie Labels
			tpLabels.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.Labels");

			chbLabelsShowLabels.Text =
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.ShowLabels");

			chbLabelsHideFirstAndLastLabel.Text =
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.HideFirstAndLastLabel");
			// The labels tab reuses the Interval, IntervalType, Offset and OffsetType keys of the
			// general tab. The tick mark and grid line groups reuse them again.
			lblLabelsInterval.Text =
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.Interval") + ":";

			lblLablesIntervalType.Text =
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.IntervalType") + ":";


			lblLabelsIntervalOffset.Text =
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.Offset") + ":";

			lblLabelsIntervalOffsetType.Text =
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.OffsetType") + ":";

			rbLabelsEnableAutoFit.Text =
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.EnableAutoFit");

			// These two checkboxes do get a colon because each one is followed by its own size
			// combo.
			chbLabelsFontCanBeIncreasedUpTo.Text =
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.FontCanBeIncreasedUpTo") + ":";

			chbLabelsFontCanBeDecreasedTo.Text =
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.FontCanBeDecreasedTo") + ":";

			chbLabelsLabelsCanBeOffset.Text =
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.LabelsCanBeOffset");

			// The rotation checkbox also gets a colon, since its rotation combo follows it.
			chbLabelsLabelsCanBeRotated.Text =
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.LabelsCanBeRotated") + ":";

			chbLabelsLabelsCanBeWrapped.Text =
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.LabelsCanBeWrapped");

			rbLabelsDisableAutoFit.Text =
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "InFroum.Designer.RDLReport.ChartAxisProperties.DisableAutoFit");

			lblLabelsLabelRotationAngle.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.LabelRotationAngle") + ":";

			// Partie TickMarks
			tpTickMarks.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "InFroum.Designer.RDLReport.ChartAxisProperties.TickMarks");

			// Group box titles replace the designer's English texts for the major and minor tick
			// mark groups.
			gbTickMarksMajor.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.MajorTickMarks");

			lblTickMarksMajorVisibility.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.TickMarksVisible") + ":";

			lblTickMarksMajorLineStyle.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.LineStyle") + ":";

			lblTickMarksMajorPosition.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "InFroum.Designer.RDLReport.ChartAxisProperties.Position") + ":";

			lblTickMarksMajorLength.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "InFroum.Designer.RDLReport.ChartAxisProperties.Length") + ":";

			lblTickMarksMajorInterval.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.Interval") + ":";

			lblTickMarksMajorIntervalType.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.IntervalType") + ":";

			lblTickMarksMajorIntervalOffset.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.Offset") + ":";

			lblTickMarksMajorIntervalOffsetType.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.OffsetType") + ":";

			// The minor group gets the same set of captions as the major one, with the
			// MinorTickMarks key for its title.
			gbTickMarksMinor.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.MinorTickMarks");

			lblTickMarksMinorVisibility.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.TickMarksVisible") + ":";

			lblTickMarksMinorLineStyle.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.LineStyle") + ":";

			lblTickMarksMinorPosition.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "InFroum.Designer.RDLReport.ChartAxisProperties.Position") + ":";

			lblTickMarksMinorLength.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "InFroum.Designer.RDLReport.ChartAxisProperties.Length") + ":";

			lblTickMarksMinorInterval.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.Interval") + ":";

			lblTickMarksMinorIntervalType.Text =
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.IntervalType") + ":";

			lblTickMarksMinorIntervalOffset.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.Offset") + ":";

			lblTickMarksMinorIntervalOffsetType.Text =
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.OffsetType") + ":";

			// Partie GridLines
			tpGridLines.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.GridLines");

			// The grid line groups use the GridLinesVisible key for their visibility label, where
			// the tick mark groups use TickMarksVisible.
			gbGridLinesMajor.Text = 
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.MajorGridLines");

			lblGridLinesMajorVisibility.Text =
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.GridLinesVisible") + ":";

			lblGridLinesMajorLineStyle.Text =
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.LineStyle") + ":";

			lblGridLinesMajorInterval.Text =
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.Interval") + ":";

			lblGridLinesMajorIntervalType.Text =
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.IntervalType") + ":";

			lblGridLinesMajorIntervalOffset.Text =
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.Offset") + ":";

			lblGridLinesMajorIntervalOffserType.Text =
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.OffsetType") + ":";

			gbGridLinesMinor.Text =
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.MinorGridLines");

			lblGridLinesMinorVisibility.Text =
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.GridLinesVisible") + ":";

			lblGridLinesMinorLineStyle.Text =
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.LineStyle") + ":";

			lblGridLinesMinorInterval.Text =
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.Interval") + ":";

			lblGridLinesMinorIntervalType.Text =
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.IntervalType") + ":";

			lblGridLinesMinorIntervalOffset.Text =
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.Offset") + ":";

			lblGridLinesMinorIntervalOffsetType.Text =
				CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties.OffsetType") + ":";

			// The buttons keep their DialogResult values from the designer. Only their captions
			// change here.
			OKButton.Text = CyraVex.Resources.Text.Get("OK");
			btnCancel.Text = CyraVex.Resources.Text.Get("Cancel");

			// The form caption uses the ChartAxisProperties key with no member suffix and replaces
			// the designer text AxisProperties.
			this.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartAxisProperties");
		}

        /// <summary>
        /// Writes every control into chartAxis of the clone. It is called from RenderChart after
        /// each change and once more when closing with OK. Each enum combo must have a selection,
        /// or unboxing its null SelectedItem throws.
        /// </summary>
        private void SaveData()
        {
			// Partie Général
			chartAxis.Visible = (ChartAxisVisible)cbGeneralAxisVisible.SelectedItem;

			// An empty title removes the whole ChartAxisTitle, including any style set through the
			// title style button. Position and orientation are stored only while there is a
			// caption.
			if (!String.IsNullOrEmpty(tbGeneralTitle.Text))
			{
				// An existing title object is reused, so a style set through the title style
				// button survives caption edits.
				if (chartAxis.ChartAxisTitle == null)
					chartAxis.ChartAxisTitle = new ChartAxisTitle();
				chartAxis.ChartAxisTitle.Caption = tbGeneralTitle.Text;
				// Position and orientation are read from the combos on every save. Both combos
				// therefore need a selection before the title box can hold text.
				chartAxis.ChartAxisTitle.Position = (ChartAxisTitlePosition)cbGeneralTitlePosition.SelectedItem;
				chartAxis.ChartAxisTitle.TextOrientation = (TextOrientation)cbGeneralTitleOrientation.SelectedItem;
			}
			else
			{
				chartAxis.ChartAxisTitle = null;
			}

			// Echelle
			chartAxis.Minimum = tbGenaralScaleMinimum.Text;
			// Free text goes in unchanged, so an empty box stores an empty string rather than
			// null.
			chartAxis.Maximum = tbGeneralScaleMaximum.Text;
			chartAxis.CrossAt = tbGeneralScaleCrossAt.Text;

			// Side margins, arrows and the interval units below are unboxed straight from their
			// DropDownList combos.
			chartAxis.Margin = (ChartAxisMargin)cbGeneralSideMargins.SelectedItem;

			// Apparence
			chartAxis.Arrows = (ChartAxisArrows)cbGeneralArrowStyle.SelectedItem;

			// Intervale
			chartAxis.Interval = tbGeneralInterval.Text;
			chartAxis.IntervalType = (IntervalType)cbGeneralIntervalType.SelectedItem;
			chartAxis.IntervalOffset = tbGeneralIntervalOffset.Text;
			chartAxis.IntervalOffsetType = (IntervalType)cbGeneralIntervalOffsetType.SelectedItem;
			
			// On enlève les valeurs par défaut dont on a pas besoin
			if (chbGeneralEnableScaleBreaks.Checked)
			{
				// An existing scale break object is kept and only Enabled is set, so any other
				// values it holds stay as they were.
				if (chartAxis.ChartAxisScaleBreak == null)
					chartAxis.ChartAxisScaleBreak = new ChartAxisScaleBreak();
				chartAxis.ChartAxisScaleBreak.Enabled = true;
			}
			else
			{
				// The object is dropped rather than stored with Enabled = false. LoadData reads a
				// missing object as unchecked.
				chartAxis.ChartAxisScaleBreak = null;
			}
			// Plain checkbox flags are copied directly, with no null objects involved.
			chartAxis.Reverse = chbGeneralReversed.Checked;
			chartAxis.Interlaced = chbGeneralInterlacedStripes.Checked;
			// The colour text is stored even while stripes are off, so the colour survives turning
			// stripes off and on again.
			chartAxis.InterlacedColor = new ReportColor(cbGeneralInterlacedStripesColor.Text, Color.Silver); // La valeur par défaut
			// The log scale flag and its base are stored independently, so the base survives
			// turning the log scale off.
			chartAxis.LogScale = chbGeneralLogarithmicScale.Checked;
			// The decimal is written with the current culture, e.g. base 10 gives "10". LoadData
			// reads it back with the same culture.
			chartAxis.LogBase = nudGeneralLogarithmicScaleBase.Value.ToString();
			// Both flags are written for every axis kind, including the one whose checkbox the
			// constructor disabled. That disabled box still holds the value it was loaded with.
			chartAxis.Scalar = chbGeneralNumericOrTimeScaleValues.Checked;
			chartAxis.IncludeZero = chbGeneralAlwaysIncludeZero.Checked;

			// Propriétés Labels
			chartAxis.HideLabels = !chbLabelsShowLabels.Checked;
			// Label interval, offset and their units follow the same text-plus-unit pattern as the
			// general interval.
			chartAxis.HideEndLabels = chbLabelsHideFirstAndLastLabel.Checked;

			chartAxis.LabelInterval = tbLabelsInterval.Text;
			chartAxis.LabelIntervalType = (IntervalType)cbLabelsIntervalType.SelectedItem;

			chartAxis.LabelIntervalOffset = tbLabelsIntervalOffset.Text;
			chartAxis.LabelIntervalOffsetType = (IntervalType)cbLabelsIntervalOffsetType.SelectedItem;

			// Only the Disable radio button is read. The Enable button is always its opposite
			// because both sit in gbLabels.
			chartAxis.LabelsAutoFitDisabled = rbLabelsDisableAutoFit.Checked;

			// The size is stored even while its checkbox is off, so it returns when the box is
			// ticked again.
			chartAxis.PreventFontGrow = !chbLabelsFontCanBeIncreasedUpTo.Checked;
			// Parsed on every save, which includes each keystroke in either font-size combo, not
			// only the save at OK.
			chartAxis.MaxFontSize = Unit.Parse(cbLabelsFontCanBeIncreasedUpTo.Text);

			chartAxis.PreventFontShring = !chbLabelsFontCanBeDecreasedTo.Checked;
			chartAxis.MinFontSize = Unit.Parse(cbLabelsFontCanBeDecreasedTo.Text);

			// Each Prevent flag is the negation of its checkbox, the reverse of the mapping
			// LoadData used.
			chartAxis.PreventLabelOffset = !chbLabelsLabelsCanBeOffset.Checked;
			// When the rotation checkbox is unchecked, its handler has already set this combo to
			// None, so the stored value matches the checkbox.
			chartAxis.AllowLabelRotation = (AllowLabelRotation)cbLabelsLabelsCanBeRotated.SelectedItem;
			// Word wrap follows the same negated mapping as label offset and font growth.
			chartAxis.PreventWordWrap = !chbLabelsLabelsCanBeWrapped.Checked;

			// The angle is stored even while auto-fit is enabled and the angle control is
			// disabled.
			chartAxis.Angle = nudLabelsLabelRotationAngle.Value.ToString();

			// Propriétés Tick Marks
			chartAxis.ChartMajorTickMarks.Enabled = (ChartTickMarksEnabled)cbTickMarksMajorVisibility.SelectedItem;
			// Tick mark visibility and position are unboxed from DropDownList combos filled in
			// LoadData.
			chartAxis.ChartMajorTickMarks.Type = (ChartTickMarksType)cbTickMarksMajorPosition.SelectedItem;
			// The length is stored as decimal text, e.g. "1" for the default shown by LoadData.
			chartAxis.ChartMajorTickMarks.Length = nudTickMarksMajorLength.Value.ToString();
			// Interval text and its units go into the same tick mark object that the style button
			// edits, so style and values stay together.
			chartAxis.ChartMajorTickMarks.Interval = tbTickMarksMajorInterval.Text;
			chartAxis.ChartMajorTickMarks.IntervalType = (IntervalType)cbTickMarksMajorIntervalType.SelectedItem;
			chartAxis.ChartMajorTickMarks.IntervalOffset = tbTickMarksMajorIntervalOffset.Text;
			chartAxis.ChartMajorTickMarks.IntervalOffsetType = (IntervalType)cbTickMarksMajorIntervalOffsetType.SelectedItem;

			// The minor tick mark fields mirror the major ones on ChartMinorTickMarks.
			chartAxis.ChartMinorTickMarks.Enabled = (ChartTickMarksEnabled)cbTickMarksMinorVisibility.SelectedItem;
			chartAxis.ChartMinorTickMarks.Type = (ChartTickMarksType)cbTickMarksMinorPosition.SelectedItem;
			// Like the major length, the minor length is written with the current culture's
			// decimal format.
			chartAxis.ChartMinorTickMarks.Length = nudTickMarksMinorLength.Value.ToString();
			chartAxis.ChartMinorTickMarks.Interval = tbTickMarksMinorInterval.Text;
			chartAxis.ChartMinorTickMarks.IntervalType = (IntervalType)cbTickMarksMinorIntervalType.SelectedItem;
			chartAxis.ChartMinorTickMarks.IntervalOffset = tbTickMarksMinorIntervalOffset.Text;
			chartAxis.ChartMinorTickMarks.IntervalOffsetType = (IntervalType)cbTickMarksMinorIntervalOffsetType.SelectedItem;

			// Propriétés Grid Lines
			chartAxis.ChartMajorGridLines.Enabled = (ChartGridLinesEnabled)cbGridLinesMajorVisibility.SelectedItem;
			// Grid lines store only visibility, interval and offset. Their Style is changed only
			// through the grid line style buttons.
			chartAxis.ChartMajorGridLines.Interval = tbGridLinesMajorInterval.Text;
			chartAxis.ChartMajorGridLines.IntervalType = (IntervalType)cbGridLinesMajorIntervalType.SelectedItem;
			chartAxis.ChartMajorGridLines.IntervalOffset = tbGridLinesMajorIntervalOffset.Text;
			chartAxis.ChartMajorGridLines.IntervalOffsetType = (IntervalType)cbGridLinesMajorIntervalOffsetType.SelectedItem;

			// The minor grid line fields mirror the major ones on ChartMinorGridLines.
			chartAxis.ChartMinorGridLines.Enabled = (ChartGridLinesEnabled)cbGridLinesMinorVisibility.SelectedItem;
			chartAxis.ChartMinorGridLines.Interval = tbGridLinesMinorInterval.Text;
			chartAxis.ChartMinorGridLines.IntervalType = (IntervalType)cbGridLinesMinorIntervalType.SelectedItem;
			chartAxis.ChartMinorGridLines.IntervalOffset = tbGridLinesMinorIntervalOffset.Text;
			chartAxis.ChartMinorGridLines.IntervalOffsetType = (IntervalType)cbGridLinesMinorIntervalOffsetType.SelectedItem;
        }

		/// <summary>
		/// Every change handler goes through here. During LoadData it does nothing. Otherwise it
		/// writes all controls into the clone, re-renders the element's image from the clone and
		/// invalidates the layout so the designer surface repaints.
		/// </summary>
		private void RenderChart()
		{
			// inLoadData also suppresses the handlers fired by LoadData's own assignments, such as
			// the checkbox handlers and TextChanged events it triggers.
			if (!inLoadData)
			{
				// SaveData must come first, because RenderImage draws from the clone's current
				// values.
				SaveData();

				// RenderImage receives the clone, so the preview shows edits that have not been
				// accepted while the caller's chart stays untouched.
				chartElement.RenderImage(chart);
				
				// The layout repaints after the element image has been rendered again, so the
				// designer surface shows the new preview.
				reportLayout.Invalidate();
			}
		}
		#endregion
		
        #region Général
		/// <summary>
		/// Wired in InitializeComponent to cbGeneralAxisVisible's SelectedIndexChanged.
		/// </summary>
		private void cbGeneralAxisVisibility_SelectedIndexChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        /// <summary>
        /// This runs on every keystroke, so each character leads to a full save and redraw.
        /// Clearing the box removes the title object on that save.
        /// </summary>
        private void tbGeneralTitle_TextChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        /// <summary>
        /// Creates the title and its style when they are missing. No result is read back from
        /// StyleProperties, so its edits have to land in the Style object passed in. The dialog
        /// result is ignored and the preview is redrawn either way. If the title box is empty at
        /// the next SaveData, the title created here is removed again along with its style.
        /// </summary>
        private void btnGeneralTitleStyle_Click_1(object sender, EventArgs e)
        {			
			if (chartAxis.ChartAxisTitle == null)
				chartAxis.ChartAxisTitle = new ChartAxisTitle();
			if (chartAxis.ChartAxisTitle.Style == null)
				chartAxis.ChartAxisTitle.Style = new Style();

			// The flags limit the dialog to font settings, without margins or expression colours.
			// The data set name passed in is the clone's.
			StyleProperties styleForm = new StyleProperties(chartAxis.ChartAxisTitle.Style, 
				StylePropertiesTabsEn.Font | StylePropertiesTabsEn.WithoutMargins | StylePropertiesTabsEn.WithoutExpressionColors, 
				this.reportLayout, chart.DataSetName);
			// This is modal, so no other control in this dialog can change while the style dialog
			// is open.
			styleForm.ShowDialog();

			RenderChart();
		}

        /// <summary>
        /// Shares chartAxis.Style with the labels style button. This button opens the border
        /// settings; that one opens the font settings.
        /// </summary>
        private void btnGeneralLineStyle_Click(object sender, EventArgs e)
        {
			// This button and the labels style button create the same Style object on first use,
			// whichever is pressed first.
			if (chartAxis.Style == null)
				chartAxis.Style = new Style();
			// The flags pass Border with OnlyDefault and without expression colours. Margins are
			// not excluded here, unlike the tick mark and grid line style buttons.
			StyleProperties styleForm = new StyleProperties(chartAxis.Style, 
				StylePropertiesTabsEn.Border | StylePropertiesTabsEn.OnlyDefault | StylePropertiesTabsEn.WithoutExpressionColors,
				this.reportLayout, chart.DataSetName);
			styleForm.ShowDialog();

			RenderChart();
        }

        /// <summary>
        /// Position and orientation reach the axis only while the title box has text. Otherwise
        /// SaveData leaves the title null.
        /// </summary>
        private void cbGeneralTitlePosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        private void cbGeneralTitleOrientation_SelectedIndexChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        /// <summary>
        /// Text boxes redraw on every keystroke, so partial input such as a lone minus sign is
        /// saved and passed to RenderImage.
        /// </summary>
        private void tbGenaralScaleMinimum_TextChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        private void tbGeneralScaleMaximum_TextChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        private void tbGeneralScaleCrossAt_TextChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        private void cbGeneralSideMargins_SelectedIndexChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        /// <summary>
        /// Arrow style is stored as a ChartAxisArrows value on the axis itself.
        /// </summary>
        private void cbGeneralArrowStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        private void tbGeneralInterval_TextChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        private void cbGeneralIntervalType_SelectedIndexChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        private void tbGeneralIntervalOffset_TextChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        private void cbGeneralIntervalOffsetType_SelectedIndexChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        /// <summary>
        /// Ticking creates the scale break object on the save that follows, and unticking removes
        /// it again.
        /// </summary>
        private void cbGeneralEnableScaleBreaks_CheckedChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        private void cbGeneralReversed_CheckedChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        /// <summary>
        /// The colour box is usable only with stripes on. The designer creates it disabled, which
        /// matches an unchecked box.
        /// </summary>
        private void cbGeneralInterlacedStripes_CheckedChanged(object sender, EventArgs e)
        {
            // RenderChart runs before the colour controls are enabled. During LoadData it does
            // nothing, so only the enabling takes effect then.
            RenderChart();
			lblGeneralInterlacedStripesColor.Enabled = chbGeneralInterlacedStripes.Checked;
			cbGeneralInterlacedStripesColor.Enabled = chbGeneralInterlacedStripes.Checked;
        }

        /// <summary>
        /// The base control is usable only with a logarithmic scale. The designer creates it
        /// disabled, which matches an unchecked box.
        /// </summary>
        private void cbGeneralLogarithmicScale_CheckedChanged(object sender, EventArgs e)
        {
            RenderChart();
			// The base is saved whether or not this control is enabled, because SaveData does not
			// check the log-scale box.
			lblGeneralLogarithmicScaleBase.Enabled = chbGeneralLogarithmicScale.Checked;
			nudGeneralLogarithmicScaleBase.Enabled = chbGeneralLogarithmicScale.Checked;
        }

        /// <summary>
        /// The user can reach this only on a category axis, because the constructor disables the
        /// box for value axes.
        /// </summary>
        private void cbGeneralNumericOrTimeScaleValues_CheckedChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

		/// <summary>
		/// The user can reach this only on a value axis, because the constructor disables the box
		/// for category axes.
		/// </summary>
		private void chbGeneralAlwaysIncludeZero_CheckedChanged(object sender, EventArgs e)
		{
			RenderChart();
		}

        /// <summary>
        /// This fires both for typed text and for picking a listed name, because both change the
        /// combo's Text.
        /// </summary>
        private void cbGeneralInterlacedStripesColor_TextChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        /// <summary>
        /// Each new value is written back as LogBase text by the save inside RenderChart.
        /// </summary>
        private void nudGeneralLogarithmicScaleBase_ValueChanged(object sender, EventArgs e)
        {
            RenderChart();
        }
        #endregion

        #region Labels
        /// <summary>
        /// The label options and their style button follow this checkbox. Their values are still
        /// saved while disabled.
        /// </summary>
        private void cbLabelsShowLabels_CheckedChanged(object sender, EventArgs e)
        {
            // Both controls are created disabled, which matches the unchecked default. LoadData
            // ticks the box for an axis whose labels are not hidden.
            btnLabelsStyle.Enabled = chbLabelsShowLabels.Checked;
            gbLabels.Enabled = chbLabelsShowLabels.Checked;
			
			// The redraw comes after the enabled state changes, unlike the stripes and log-scale
			// handlers, where it comes first.
			RenderChart();
        }

        /// <summary>
        /// Edits the same chartAxis.Style as the axis line style button, but with font settings.
        /// </summary>
        private void btnLabelsStyle_Click(object sender, EventArgs e)
        {			
			// S'il y en a pas on en crée un
			if (chartAxis.Style == null)
				chartAxis.Style = new Style();
			// The same tab flags as the title style button, but applied to the axis Style rather
			// than the title's.
			StyleProperties styleForm = new StyleProperties(chartAxis.Style,
				StylePropertiesTabsEn.Font | StylePropertiesTabsEn.WithoutMargins | StylePropertiesTabsEn.WithoutExpressionColors,
				this.reportLayout, chart.DataSetName);
			styleForm.ShowDialog();

			RenderChart();
        }

		/// <summary>
		/// Written to HideEndLabels on the next save, with no negation.
		/// </summary>
		private void chbLabelsHideFirstAndLastLabel_CheckedChanged(object sender, EventArgs e)
        {
			RenderChart();
        }

		private void tbLabelsInterval_TextChanged(object sender, EventArgs e)
		{
			RenderChart();
		}

		private void cbLabelsIntervalType_SelectedIndexChanged(object sender, EventArgs e)
		{
			RenderChart();
		}

	    private void tbLabelsIntervalOffset_TextChanged(object sender, EventArgs e)
		{
			RenderChart();
		}

	    private void cbLabelsIntervalOffsetType_SelectedIndexChanged(object sender, EventArgs e)
		{
			RenderChart();
		}

        /// <summary>
        /// The auto-fit options are usable only while auto-fit is enabled. Their values are still
        /// saved either way.
        /// </summary>
        private void rbLabelsEnableAutoFit_CheckedChanged(object sender, EventArgs e)
        {
			// Disabling the group box also disables its children, including the size and rotation
			// combos, whatever their own Enabled values are.
			gbLabelsEnableAutoFit.Enabled = rbLabelsEnableAutoFit.Checked;
			
			RenderChart();
        }

        /// <summary>
        /// The fixed rotation angle is usable only while auto-fit is disabled.
        /// </summary>
        private void rbLabelsDisableAutoFit_CheckedChanged(object sender, EventArgs e)
        {		
			// The angle label and control start disabled in the designer and are enabled only
			// while this button is checked.
			lblLabelsLabelRotationAngle.Enabled = rbLabelsDisableAutoFit.Checked;
			nudLabelsLabelRotationAngle.Enabled = rbLabelsDisableAutoFit.Checked;
			
			RenderChart();
        }

        /// <summary>
        /// The size box follows its checkbox. Text typed into it reaches SaveData through its
        /// TextChanged handler.
        /// </summary>
        private void chbLabelsFontCanBeIncreaserUpTo_CheckedChanged(object sender, EventArgs e)
        {
			// The combo starts disabled in the designer. LoadData ticks this box when font growth
			// is allowed, and this handler then enables it.
			cbLabelsFontCanBeIncreasedUpTo.Enabled = chbLabelsFontCanBeIncreasedUpTo.Checked;

			RenderChart();
        }

        /// <summary>
        /// This also fires when LoadData sets the stored size, at which point RenderChart does
        /// nothing.
        /// </summary>
        private void cbLabelsFontCanBeIncreasedUpTo_TextChanged(object sender, EventArgs e)
        {
			RenderChart();
        }

        private void chbLabelsFontCanBeDecreasedTo_CheckedChanged(object sender, EventArgs e)
        {			
			// Same pairing as the growth box, for the smallest allowed font size.
			cbLabelsFontCanBeDecreasedTo.Enabled = chbLabelsFontCanBeDecreasedTo.Checked;
			
			RenderChart();
        }

        private void cbLabelsFontCanBeDecreasedTo_TextChanged(object sender, EventArgs e)
        {
			RenderChart();
        }

        /// <summary>
        /// Written negated as PreventLabelOffset on the next save.
        /// </summary>
        private void chbLabelsLabelsCanBeOffset_CheckedChanged(object sender, EventArgs e)
        {
			RenderChart();
        }

        /// <summary>
        /// Unchecking forces the combo to None so the saved rotation matches the checkbox. Changing
        /// the selection fires the combo's handler, which finds the checkbox already unchecked and
        /// does nothing; the redraw below covers the change.
        /// </summary>
        private void chbLabelsLabelsCanBeRotated_CheckedChanged(object sender, EventArgs e)
        {
			// Enabled follows the checkbox before the combo is forced to None, so the combo is
			// already disabled when its value changes.
			cbLabelsLabelsCanBeRotated.Enabled = chbLabelsLabelsCanBeRotated.Checked;
			// The && stops at a ticked box, so the cast runs only when unticking, and by then
			// LoadData has filled and selected the combo.
			if (!chbLabelsLabelsCanBeRotated.Checked && (AllowLabelRotation)cbLabelsLabelsCanBeRotated.SelectedItem != Document.Template.RDLReport.AllowLabelRotation.None)
				cbLabelsLabelsCanBeRotated.SelectedItem = Document.Template.RDLReport.AllowLabelRotation.None;
			
			RenderChart();
        }

        /// <summary>
        /// Choosing None unchecks the checkbox when it is checked. That checkbox's handler then
        /// disables this combo and redraws. Any other choice redraws directly.
        /// </summary>
        private void cbLabelsLabelsCanBeRotated_SelectedIndexChanged(object sender, EventArgs e)
        {
			// With None chosen and the box already unticked, nothing is redrawn here. That happens
			// while the checkbox handler sets None, which redraws afterwards, or during LoadData.
			if ((AllowLabelRotation)cbLabelsLabelsCanBeRotated.SelectedItem == Document.Template.RDLReport.AllowLabelRotation.None)
			{
				if (chbLabelsLabelsCanBeRotated.Checked == true)
					chbLabelsLabelsCanBeRotated.Checked = false;
			}
			else
				RenderChart();
        }

        /// <summary>
        /// Written negated as PreventWordWrap on the next save.
        /// </summary>
        private void chbLabelsLabelsCanBeWrapped_CheckedChanged(object sender, EventArgs e)
        {
			RenderChart();
        }

        /// <summary>
        /// The angle is written as decimal text on the next save, within the control's -90 to 90
        /// range.
        /// </summary>
        private void nudLabelsLabelRotationAngle_ValueChanged(object sender, EventArgs e)
        {
			RenderChart();
        }
        #endregion

        #region Tick marks
        /// <summary>
        /// Tick mark visibility is a ChartTickMarksEnabled value on ChartMajorTickMarks.
        /// </summary>
        private void cbTickMarksMajorVisibility_SelectedIndexChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        /// <summary>
        /// Creates the major tick mark style when it is missing, so there is an object for the
        /// style dialog to edit.
        /// </summary>
        private void btnTickMarksMajorLineStyle_Click(object sender, EventArgs e)
        {
			// S'il y en a pas on en crée
			if (chartAxis.ChartMajorTickMarks.Style == null)
				chartAxis.ChartMajorTickMarks.Style = new Style();
			// The flags add WithoutMargins to the border set used for the axis line button.
			StyleProperties styleForm = new StyleProperties(chartAxis.ChartMajorTickMarks.Style,
				StylePropertiesTabsEn.Border | StylePropertiesTabsEn.OnlyDefault | StylePropertiesTabsEn.WithoutMargins | StylePropertiesTabsEn.WithoutExpressionColors,
				this.reportLayout, chart.DataSetName);
			styleForm.ShowDialog();

			RenderChart();
        }

        private void cbTickMarksMajorPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        /// <summary>
        /// Each new value is written as Length text on ChartMajorTickMarks by the save inside
        /// RenderChart.
        /// </summary>
        private void nudTickMarksMajorLength_ValueChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        private void tbTickMarksMajorInterval_TextChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        private void cbTickMarksMajorIntervalType_SelectedIndexChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        private void tbTickMarksMajorIntervalOffset_TextChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        private void cbTickMarksMajorIntervalOffsetType_SelectedIndexChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        /// <summary>
        /// The minor tick mark handlers mirror the major ones and write to ChartMinorTickMarks
        /// through SaveData.
        /// </summary>
        private void cbTickMarksMinorVisibility_SelectedIndexChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        /// <summary>
        /// Creates the minor tick mark style when it is missing, so there is an object for the
        /// style dialog to edit.
        /// </summary>
        private void btnTickMarksMinorLineStyle_Click(object sender, EventArgs e)
        {
			// S'il y en a pas on en crée
			if (chartAxis.ChartMinorTickMarks.Style == null)
				chartAxis.ChartMinorTickMarks.Style = new Style();
			// Same pattern as the major button, on the minor tick mark Style.
			StyleProperties styleForm = new StyleProperties(chartAxis.ChartMinorTickMarks.Style,
				StylePropertiesTabsEn.Border | StylePropertiesTabsEn.OnlyDefault | StylePropertiesTabsEn.WithoutMargins | StylePropertiesTabsEn.WithoutExpressionColors,
				this.reportLayout, chart.DataSetName);
			styleForm.ShowDialog();

			RenderChart();
        }

        private void cbTickMarksMinorPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        private void nudTickMarksMinorLength_ValueChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        private void tbTickMarksMinorInterval_TextChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        private void cbTickMarksMinorIntervalType_SelectedIndexChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        private void tbTickMarksMinorIntervalOffset_TextChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        private void cbTickMarksMinorIntervalOffsetType_SelectedIndexChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        #endregion

        #region Grid lines
        /// <summary>
        /// Grid line visibility is a ChartGridLinesEnabled value, a different enum from the one
        /// used for tick marks.
        /// </summary>
        private void cbGridLinesMajorVisibility_SelectedIndexChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        /// <summary>
        /// Creates the major grid line style when it is missing, so there is an object for the
        /// style dialog to edit.
        /// </summary>
        private void btnGridLinesMajorLineStyle_Click(object sender, EventArgs e)
        {
			// S'il y en a pas on en crée
			if (chartAxis.ChartMajorGridLines.Style == null)
				chartAxis.ChartMajorGridLines.Style = new Style();
			// Same flags as the tick mark style buttons, applied to the major grid line Style.
			StyleProperties styleForm = new StyleProperties(chartAxis.ChartMajorGridLines.Style,
				StylePropertiesTabsEn.Border | StylePropertiesTabsEn.OnlyDefault | StylePropertiesTabsEn.WithoutMargins | StylePropertiesTabsEn.WithoutExpressionColors,
				this.reportLayout, chart.DataSetName);
			styleForm.ShowDialog();

			RenderChart();
        }

        private void tbGridLinesMajorInterval_TextChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        private void cbGridLinesMajorIntervalType_SelectedIndexChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        private void tbGridLinesMajorIntervalOffset_TextChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        private void cbGridLinesMajorIntervalOffsetType_SelectedIndexChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        /// <summary>
        /// The minor grid line handlers mirror the major ones and write to ChartMinorGridLines.
        /// </summary>
        private void cbGridLinesMinorVisibility_SelectedIndexChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        /// <summary>
        /// Creates the minor grid line style when it is missing, so there is an object for the
        /// style dialog to edit.
        /// </summary>
        private void btnGridLinesMinorLineStyle_Click(object sender, EventArgs e)
        {
			// S'il y en a pas on en crée
			if (chartAxis.ChartMinorGridLines.Style == null)
				chartAxis.ChartMinorGridLines.Style = new Style();
			// Same pattern as the major grid line button, on the minor grid line Style.
			StyleProperties styleForm = new StyleProperties(chartAxis.ChartMinorGridLines.Style,
				StylePropertiesTabsEn.Border | StylePropertiesTabsEn.OnlyDefault | StylePropertiesTabsEn.WithoutMargins | StylePropertiesTabsEn.WithoutExpressionColors,
				this.reportLayout, chart.DataSetName);
			styleForm.ShowDialog();

			RenderChart();
        }

        private void tbGridLinesMinorInterval_TextChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        private void cbGridLinesMinorIntervalType_SelectedIndexChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        private void tbGridLinesMinorIntervalOffset_TextChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        private void cbGridLinesMinorIntervalOffsetType_SelectedIndexChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        #endregion

		#region Designer
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// components stays null because InitializeComponent never creates it, so only the base
		/// form is disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// base.Dispose disposes the child controls that the form contains.
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out the controls and wires all change handlers. The handlers are wired before
		/// LoadData sets any value, which is why inLoadData is needed. OK and Cancel close the
		/// dialog through their DialogResult values, and Cancel also answers the Escape key.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tpGeneral = new System.Windows.Forms.TabPage();
			this.cbGeneralIntervalOffsetType = new System.Windows.Forms.ComboBox();
			this.tbGeneralIntervalOffset = new System.Windows.Forms.TextBox();
			this.lblGeneralIntervalOffset = new System.Windows.Forms.Label();
			this.lblGeneralIntervalOffsetType = new System.Windows.Forms.Label();
			this.cbGeneralIntervalType = new System.Windows.Forms.ComboBox();
			this.tbGeneralInterval = new System.Windows.Forms.TextBox();
			this.lblGeneralInterval = new System.Windows.Forms.Label();
			this.lblGeneralIntervalType = new System.Windows.Forms.Label();
			this.lblGeneralLine = new System.Windows.Forms.Label();
			this.btnGeneralLineStyle = new System.Windows.Forms.Button();
			this.nudGeneralLogarithmicScaleBase = new System.Windows.Forms.NumericUpDown();
			this.lblGeneralLogarithmicScaleBase = new System.Windows.Forms.Label();
			this.cbGeneralInterlacedStripesColor = new System.Windows.Forms.ComboBox();
			this.lblGeneralInterlacedStripesColor = new System.Windows.Forms.Label();
			this.cbGeneralArrowStyle = new System.Windows.Forms.ComboBox();
			this.lblGeneralArrowStyle = new System.Windows.Forms.Label();
			this.cbGeneralSideMargins = new System.Windows.Forms.ComboBox();
			this.chbGeneralAlwaysIncludeZero = new System.Windows.Forms.CheckBox();
			this.cbGeneralAxisVisible = new System.Windows.Forms.ComboBox();
			this.lblGeneralAxisVisible = new System.Windows.Forms.Label();
			this.cbGeneralTitleOrientation = new System.Windows.Forms.ComboBox();
			this.lblGeneralTitleOrientation = new System.Windows.Forms.Label();
			this.cbGeneralTitlePosition = new System.Windows.Forms.ComboBox();
			this.lblGeneralTitlePosition = new System.Windows.Forms.Label();
			this.chbGeneralNumericOrTimeScaleValues = new System.Windows.Forms.CheckBox();
			this.chbGeneralLogarithmicScale = new System.Windows.Forms.CheckBox();
			this.chbGeneralInterlacedStripes = new System.Windows.Forms.CheckBox();
			this.chbGeneralReversed = new System.Windows.Forms.CheckBox();
			this.chbGeneralEnableScaleBreaks = new System.Windows.Forms.CheckBox();
			this.tbGeneralScaleCrossAt = new System.Windows.Forms.TextBox();
			this.lblGeneralScaleCrossAt = new System.Windows.Forms.Label();
			this.tbGeneralScaleMaximum = new System.Windows.Forms.TextBox();
			this.lblGeneralScaleMaximum = new System.Windows.Forms.Label();
			this.tbGenaralScaleMinimum = new System.Windows.Forms.TextBox();
			this.lblGeneralScaleMinimum = new System.Windows.Forms.Label();
			this.lblGeneralSideMargins = new System.Windows.Forms.Label();
			this.btnGeneralTitleStyle = new System.Windows.Forms.Button();
			this.tbGeneralTitle = new System.Windows.Forms.TextBox();
			this.lblGeneralTitle = new System.Windows.Forms.Label();
			this.tpLabels = new System.Windows.Forms.TabPage();
			this.gbLabels = new System.Windows.Forms.GroupBox();
			this.cbLabelsIntervalOffsetType = new System.Windows.Forms.ComboBox();
			this.tbLabelsIntervalOffset = new System.Windows.Forms.TextBox();
			this.lblLabelsIntervalOffset = new System.Windows.Forms.Label();
			this.lblLabelsIntervalOffsetType = new System.Windows.Forms.Label();
			this.cbLabelsIntervalType = new System.Windows.Forms.ComboBox();
			this.tbLabelsInterval = new System.Windows.Forms.TextBox();
			this.lblLabelsInterval = new System.Windows.Forms.Label();
			this.lblLablesIntervalType = new System.Windows.Forms.Label();
			this.nudLabelsLabelRotationAngle = new System.Windows.Forms.NumericUpDown();
			this.lblLabelsLabelRotationAngle = new System.Windows.Forms.Label();
			this.rbLabelsDisableAutoFit = new System.Windows.Forms.RadioButton();
			this.gbLabelsEnableAutoFit = new System.Windows.Forms.GroupBox();
			this.cbLabelsLabelsCanBeRotated = new System.Windows.Forms.ComboBox();
			this.cbLabelsFontCanBeDecreasedTo = new System.Windows.Forms.ComboBox();
			this.cbLabelsFontCanBeIncreasedUpTo = new System.Windows.Forms.ComboBox();
			this.chbLabelsLabelsCanBeWrapped = new System.Windows.Forms.CheckBox();
			this.chbLabelsLabelsCanBeRotated = new System.Windows.Forms.CheckBox();
			this.chbLabelsLabelsCanBeOffset = new System.Windows.Forms.CheckBox();
			this.chbLabelsFontCanBeDecreasedTo = new System.Windows.Forms.CheckBox();
			this.chbLabelsFontCanBeIncreasedUpTo = new System.Windows.Forms.CheckBox();
			this.rbLabelsEnableAutoFit = new System.Windows.Forms.RadioButton();
			this.chbLabelsHideFirstAndLastLabel = new System.Windows.Forms.CheckBox();
			this.chbLabelsShowLabels = new System.Windows.Forms.CheckBox();
			this.btnLabelsStyle = new System.Windows.Forms.Button();
			this.tpTickMarks = new System.Windows.Forms.TabPage();
			this.gbTickMarksMinor = new System.Windows.Forms.GroupBox();
			this.lblTickMarksMinorLineStyle = new System.Windows.Forms.Label();
			this.nudTickMarksMinorLength = new System.Windows.Forms.NumericUpDown();
			this.lblTickMarksMinorLength = new System.Windows.Forms.Label();
			this.cbTickMarksMinorPosition = new System.Windows.Forms.ComboBox();
			this.lblTickMarksMinorPosition = new System.Windows.Forms.Label();
			this.cbTickMarksMinorIntervalOffsetType = new System.Windows.Forms.ComboBox();
			this.tbTickMarksMinorIntervalOffset = new System.Windows.Forms.TextBox();
			this.lblTickMarksMinorIntervalOffset = new System.Windows.Forms.Label();
			this.lblTickMarksMinorIntervalOffsetType = new System.Windows.Forms.Label();
			this.cbTickMarksMinorIntervalType = new System.Windows.Forms.ComboBox();
			this.tbTickMarksMinorInterval = new System.Windows.Forms.TextBox();
			this.lblTickMarksMinorInterval = new System.Windows.Forms.Label();
			this.lblTickMarksMinorIntervalType = new System.Windows.Forms.Label();
			this.btnTickMarksMinorLineStyle = new System.Windows.Forms.Button();
			this.cbTickMarksMinorVisibility = new System.Windows.Forms.ComboBox();
			this.lblTickMarksMinorVisibility = new System.Windows.Forms.Label();
			this.gbTickMarksMajor = new System.Windows.Forms.GroupBox();
			this.lblTickMarksMajorLineStyle = new System.Windows.Forms.Label();
			this.nudTickMarksMajorLength = new System.Windows.Forms.NumericUpDown();
			this.lblTickMarksMajorLength = new System.Windows.Forms.Label();
			this.cbTickMarksMajorPosition = new System.Windows.Forms.ComboBox();
			this.lblTickMarksMajorPosition = new System.Windows.Forms.Label();
			this.cbTickMarksMajorIntervalOffsetType = new System.Windows.Forms.ComboBox();
			this.tbTickMarksMajorIntervalOffset = new System.Windows.Forms.TextBox();
			this.lblTickMarksMajorIntervalOffset = new System.Windows.Forms.Label();
			this.lblTickMarksMajorIntervalOffsetType = new System.Windows.Forms.Label();
			this.cbTickMarksMajorIntervalType = new System.Windows.Forms.ComboBox();
			this.tbTickMarksMajorInterval = new System.Windows.Forms.TextBox();
			this.lblTickMarksMajorInterval = new System.Windows.Forms.Label();
			this.lblTickMarksMajorIntervalType = new System.Windows.Forms.Label();
			this.btnTickMarksMajorLineStyle = new System.Windows.Forms.Button();
			this.cbTickMarksMajorVisibility = new System.Windows.Forms.ComboBox();
			this.lblTickMarksMajorVisibility = new System.Windows.Forms.Label();
			this.tpGridLines = new System.Windows.Forms.TabPage();
			this.gbGridLinesMinor = new System.Windows.Forms.GroupBox();
			this.lblGridLinesMinorLineStyle = new System.Windows.Forms.Label();
			this.cbGridLinesMinorIntervalOffsetType = new System.Windows.Forms.ComboBox();
			this.tbGridLinesMinorIntervalOffset = new System.Windows.Forms.TextBox();
			this.lblGridLinesMinorIntervalOffset = new System.Windows.Forms.Label();
			this.lblGridLinesMinorIntervalOffsetType = new System.Windows.Forms.Label();
			this.cbGridLinesMinorIntervalType = new System.Windows.Forms.ComboBox();
			this.tbGridLinesMinorInterval = new System.Windows.Forms.TextBox();
			this.lblGridLinesMinorInterval = new System.Windows.Forms.Label();
			this.lblGridLinesMinorIntervalType = new System.Windows.Forms.Label();
			this.btnGridLinesMinorLineStyle = new System.Windows.Forms.Button();
			this.cbGridLinesMinorVisibility = new System.Windows.Forms.ComboBox();
			this.lblGridLinesMinorVisibility = new System.Windows.Forms.Label();
			this.gbGridLinesMajor = new System.Windows.Forms.GroupBox();
			this.lblGridLinesMajorLineStyle = new System.Windows.Forms.Label();
			this.cbGridLinesMajorIntervalOffsetType = new System.Windows.Forms.ComboBox();
			this.tbGridLinesMajorIntervalOffset = new System.Windows.Forms.TextBox();
			this.lblGridLinesMajorIntervalOffset = new System.Windows.Forms.Label();
			this.lblGridLinesMajorIntervalOffserType = new System.Windows.Forms.Label();
			this.cbGridLinesMajorIntervalType = new System.Windows.Forms.ComboBox();
			this.tbGridLinesMajorInterval = new System.Windows.Forms.TextBox();
			this.lblGridLinesMajorInterval = new System.Windows.Forms.Label();
			this.lblGridLinesMajorIntervalType = new System.Windows.Forms.Label();
			this.btnGridLinesMajorLineStyle = new System.Windows.Forms.Button();
			this.cbGridLinesMajorVisibility = new System.Windows.Forms.ComboBox();
			this.lblGridLinesMajorVisibility = new System.Windows.Forms.Label();
			this.OKButton = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tabControl.SuspendLayout();
			this.tpGeneral.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudGeneralLogarithmicScaleBase)).BeginInit();
			this.tpLabels.SuspendLayout();
			this.gbLabels.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudLabelsLabelRotationAngle)).BeginInit();
			this.gbLabelsEnableAutoFit.SuspendLayout();
			this.tpTickMarks.SuspendLayout();
			this.gbTickMarksMinor.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudTickMarksMinorLength)).BeginInit();
			this.gbTickMarksMajor.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudTickMarksMajorLength)).BeginInit();
			this.tpGridLines.SuspendLayout();
			this.gbGridLinesMinor.SuspendLayout();
			this.gbGridLinesMajor.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl.Controls.Add(this.tpGeneral);
			this.tabControl.Controls.Add(this.tpLabels);
			this.tabControl.Controls.Add(this.tpTickMarks);
			this.tabControl.Controls.Add(this.tpGridLines);
			this.tabControl.Location = new System.Drawing.Point(12, 12);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(526, 408);
			this.tabControl.TabIndex = 0;
			// 
			// tpGeneral
			// 
			this.tpGeneral.BackColor = System.Drawing.SystemColors.Control;
			this.tpGeneral.Controls.Add(this.cbGeneralIntervalOffsetType);
			this.tpGeneral.Controls.Add(this.tbGeneralIntervalOffset);
			this.tpGeneral.Controls.Add(this.lblGeneralIntervalOffset);
			this.tpGeneral.Controls.Add(this.lblGeneralIntervalOffsetType);
			this.tpGeneral.Controls.Add(this.cbGeneralIntervalType);
			this.tpGeneral.Controls.Add(this.tbGeneralInterval);
			this.tpGeneral.Controls.Add(this.lblGeneralInterval);
			this.tpGeneral.Controls.Add(this.lblGeneralIntervalType);
			this.tpGeneral.Controls.Add(this.lblGeneralLine);
			this.tpGeneral.Controls.Add(this.btnGeneralLineStyle);
			this.tpGeneral.Controls.Add(this.nudGeneralLogarithmicScaleBase);
			this.tpGeneral.Controls.Add(this.lblGeneralLogarithmicScaleBase);
			this.tpGeneral.Controls.Add(this.cbGeneralInterlacedStripesColor);
			this.tpGeneral.Controls.Add(this.lblGeneralInterlacedStripesColor);
			this.tpGeneral.Controls.Add(this.cbGeneralArrowStyle);
			this.tpGeneral.Controls.Add(this.lblGeneralArrowStyle);
			this.tpGeneral.Controls.Add(this.cbGeneralSideMargins);
			this.tpGeneral.Controls.Add(this.chbGeneralAlwaysIncludeZero);
			this.tpGeneral.Controls.Add(this.cbGeneralAxisVisible);
			this.tpGeneral.Controls.Add(this.lblGeneralAxisVisible);
			this.tpGeneral.Controls.Add(this.cbGeneralTitleOrientation);
			this.tpGeneral.Controls.Add(this.lblGeneralTitleOrientation);
			this.tpGeneral.Controls.Add(this.cbGeneralTitlePosition);
			this.tpGeneral.Controls.Add(this.lblGeneralTitlePosition);
			this.tpGeneral.Controls.Add(this.chbGeneralNumericOrTimeScaleValues);
			this.tpGeneral.Controls.Add(this.chbGeneralLogarithmicScale);
			this.tpGeneral.Controls.Add(this.chbGeneralInterlacedStripes);
			this.tpGeneral.Controls.Add(this.chbGeneralReversed);
			this.tpGeneral.Controls.Add(this.chbGeneralEnableScaleBreaks);
			this.tpGeneral.Controls.Add(this.tbGeneralScaleCrossAt);
			this.tpGeneral.Controls.Add(this.lblGeneralScaleCrossAt);
			this.tpGeneral.Controls.Add(this.tbGeneralScaleMaximum);
			this.tpGeneral.Controls.Add(this.lblGeneralScaleMaximum);
			this.tpGeneral.Controls.Add(this.tbGenaralScaleMinimum);
			this.tpGeneral.Controls.Add(this.lblGeneralScaleMinimum);
			this.tpGeneral.Controls.Add(this.lblGeneralSideMargins);
			this.tpGeneral.Controls.Add(this.btnGeneralTitleStyle);
			this.tpGeneral.Controls.Add(this.tbGeneralTitle);
			this.tpGeneral.Controls.Add(this.lblGeneralTitle);
			this.tpGeneral.Location = new System.Drawing.Point(4, 22);
			this.tpGeneral.Name = "tpGeneral";
			this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
			this.tpGeneral.Size = new System.Drawing.Size(518, 382);
			this.tpGeneral.TabIndex = 2;
			this.tpGeneral.Text = "General";
			// 
			// cbGeneralIntervalOffsetType
			// 
			this.cbGeneralIntervalOffsetType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbGeneralIntervalOffsetType.FormattingEnabled = true;
			this.cbGeneralIntervalOffsetType.Location = new System.Drawing.Point(378, 195);
			this.cbGeneralIntervalOffsetType.Name = "cbGeneralIntervalOffsetType";
			this.cbGeneralIntervalOffsetType.Size = new System.Drawing.Size(121, 21);
			this.cbGeneralIntervalOffsetType.TabIndex = 28;
			this.cbGeneralIntervalOffsetType.SelectedIndexChanged += new System.EventHandler(this.cbGeneralIntervalOffsetType_SelectedIndexChanged);
			// 
			// tbGeneralIntervalOffset
			// 
			this.tbGeneralIntervalOffset.Location = new System.Drawing.Point(103, 195);
			this.tbGeneralIntervalOffset.Name = "tbGeneralIntervalOffset";
			this.tbGeneralIntervalOffset.Size = new System.Drawing.Size(119, 20);
			this.tbGeneralIntervalOffset.TabIndex = 26;
			this.tbGeneralIntervalOffset.TextChanged += new System.EventHandler(this.tbGeneralIntervalOffset_TextChanged);
			// 
			// lblGeneralIntervalOffset
			// 
			this.lblGeneralIntervalOffset.AutoSize = true;
			this.lblGeneralIntervalOffset.Location = new System.Drawing.Point(16, 198);
			this.lblGeneralIntervalOffset.Name = "lblGeneralIntervalOffset";
			this.lblGeneralIntervalOffset.Size = new System.Drawing.Size(38, 13);
			this.lblGeneralIntervalOffset.TabIndex = 25;
			this.lblGeneralIntervalOffset.Text = "Offset:";
			// 
			// lblGeneralIntervalOffsetType
			// 
			this.lblGeneralIntervalOffsetType.AutoSize = true;
			this.lblGeneralIntervalOffsetType.Location = new System.Drawing.Point(279, 198);
			this.lblGeneralIntervalOffsetType.Name = "lblGeneralIntervalOffsetType";
			this.lblGeneralIntervalOffsetType.Size = new System.Drawing.Size(61, 13);
			this.lblGeneralIntervalOffsetType.TabIndex = 27;
			this.lblGeneralIntervalOffsetType.Text = "Offset type:";
			// 
			// cbGeneralIntervalType
			// 
			this.cbGeneralIntervalType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbGeneralIntervalType.FormattingEnabled = true;
			this.cbGeneralIntervalType.Location = new System.Drawing.Point(378, 169);
			this.cbGeneralIntervalType.Name = "cbGeneralIntervalType";
			this.cbGeneralIntervalType.Size = new System.Drawing.Size(121, 21);
			this.cbGeneralIntervalType.TabIndex = 24;
			this.cbGeneralIntervalType.SelectedIndexChanged += new System.EventHandler(this.cbGeneralIntervalType_SelectedIndexChanged);
			// 
			// tbGeneralInterval
			// 
			this.tbGeneralInterval.Location = new System.Drawing.Point(103, 169);
			this.tbGeneralInterval.Name = "tbGeneralInterval";
			this.tbGeneralInterval.Size = new System.Drawing.Size(119, 20);
			this.tbGeneralInterval.TabIndex = 22;
			this.tbGeneralInterval.TextChanged += new System.EventHandler(this.tbGeneralInterval_TextChanged);
			// 
			// lblGeneralInterval
			// 
			this.lblGeneralInterval.AutoSize = true;
			this.lblGeneralInterval.Location = new System.Drawing.Point(16, 172);
			this.lblGeneralInterval.Name = "lblGeneralInterval";
			this.lblGeneralInterval.Size = new System.Drawing.Size(45, 13);
			this.lblGeneralInterval.TabIndex = 21;
			this.lblGeneralInterval.Text = "Interval:";
			// 
			// lblGeneralIntervalType
			// 
			this.lblGeneralIntervalType.AutoSize = true;
			this.lblGeneralIntervalType.Location = new System.Drawing.Point(279, 172);
			this.lblGeneralIntervalType.Name = "lblGeneralIntervalType";
			this.lblGeneralIntervalType.Size = new System.Drawing.Size(68, 13);
			this.lblGeneralIntervalType.TabIndex = 23;
			this.lblGeneralIntervalType.Text = "Interval type:";
			// 
			// lblGeneralLine
			// 
			this.lblGeneralLine.AutoSize = true;
			this.lblGeneralLine.Location = new System.Drawing.Point(277, 15);
			this.lblGeneralLine.Name = "lblGeneralLine";
			this.lblGeneralLine.Size = new System.Drawing.Size(30, 13);
			this.lblGeneralLine.TabIndex = 2;
			this.lblGeneralLine.Text = "Line:";
			// 
			// btnGeneralLineStyle
			// 
			this.btnGeneralLineStyle.Location = new System.Drawing.Point(378, 10);
			this.btnGeneralLineStyle.Name = "btnGeneralLineStyle";
			this.btnGeneralLineStyle.Size = new System.Drawing.Size(23, 23);
			this.btnGeneralLineStyle.TabIndex = 3;
			this.btnGeneralLineStyle.UseVisualStyleBackColor = true;
			this.btnGeneralLineStyle.Click += new System.EventHandler(this.btnGeneralLineStyle_Click);
			// 
			// nudGeneralLogarithmicScaleBase
			// 
			this.nudGeneralLogarithmicScaleBase.Enabled = false;
			this.nudGeneralLogarithmicScaleBase.Location = new System.Drawing.Point(273, 287);
			this.nudGeneralLogarithmicScaleBase.Minimum = new decimal(new int[] {
			2,
			0,
			0,
			0});
			this.nudGeneralLogarithmicScaleBase.Name = "nudGeneralLogarithmicScaleBase";
			this.nudGeneralLogarithmicScaleBase.Size = new System.Drawing.Size(120, 20);
			this.nudGeneralLogarithmicScaleBase.TabIndex = 36;
			this.nudGeneralLogarithmicScaleBase.Value = new decimal(new int[] {
			2,
			0,
			0,
			0});
			this.nudGeneralLogarithmicScaleBase.ValueChanged += new System.EventHandler(this.nudGeneralLogarithmicScaleBase_ValueChanged);
			// 
			// lblGeneralLogarithmicScaleBase
			// 
			this.lblGeneralLogarithmicScaleBase.AutoSize = true;
			this.lblGeneralLogarithmicScaleBase.Enabled = false;
			this.lblGeneralLogarithmicScaleBase.Location = new System.Drawing.Point(217, 289);
			this.lblGeneralLogarithmicScaleBase.Name = "lblGeneralLogarithmicScaleBase";
			this.lblGeneralLogarithmicScaleBase.Size = new System.Drawing.Size(34, 13);
			this.lblGeneralLogarithmicScaleBase.TabIndex = 35;
			this.lblGeneralLogarithmicScaleBase.Text = "Base:";
			// 
			// cbGeneralInterlacedStripesColor
			// 
			this.cbGeneralInterlacedStripesColor.Enabled = false;
			this.cbGeneralInterlacedStripesColor.FormattingEnabled = true;
			this.cbGeneralInterlacedStripesColor.Location = new System.Drawing.Point(273, 260);
			this.cbGeneralInterlacedStripesColor.Name = "cbGeneralInterlacedStripesColor";
			this.cbGeneralInterlacedStripesColor.Size = new System.Drawing.Size(121, 21);
			this.cbGeneralInterlacedStripesColor.TabIndex = 33;
			this.cbGeneralInterlacedStripesColor.TextChanged += new System.EventHandler(this.cbGeneralInterlacedStripesColor_TextChanged);
			// 
			// lblGeneralInterlacedStripesColor
			// 
			this.lblGeneralInterlacedStripesColor.AutoSize = true;
			this.lblGeneralInterlacedStripesColor.Enabled = false;
			this.lblGeneralInterlacedStripesColor.Location = new System.Drawing.Point(217, 265);
			this.lblGeneralInterlacedStripesColor.Name = "lblGeneralInterlacedStripesColor";
			this.lblGeneralInterlacedStripesColor.Size = new System.Drawing.Size(34, 13);
			this.lblGeneralInterlacedStripesColor.TabIndex = 32;
			this.lblGeneralInterlacedStripesColor.Text = "Color:";
			// 
			// cbGeneralArrowStyle
			// 
			this.cbGeneralArrowStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbGeneralArrowStyle.FormattingEnabled = true;
			this.cbGeneralArrowStyle.Location = new System.Drawing.Point(101, 142);
			this.cbGeneralArrowStyle.Name = "cbGeneralArrowStyle";
			this.cbGeneralArrowStyle.Size = new System.Drawing.Size(121, 21);
			this.cbGeneralArrowStyle.TabIndex = 20;
			this.cbGeneralArrowStyle.SelectedIndexChanged += new System.EventHandler(this.cbGeneralArrowStyle_SelectedIndexChanged);
			// 
			// lblGeneralArrowStyle
			// 
			this.lblGeneralArrowStyle.AutoSize = true;
			this.lblGeneralArrowStyle.Location = new System.Drawing.Point(16, 145);
			this.lblGeneralArrowStyle.Name = "lblGeneralArrowStyle";
			this.lblGeneralArrowStyle.Size = new System.Drawing.Size(61, 13);
			this.lblGeneralArrowStyle.TabIndex = 19;
			this.lblGeneralArrowStyle.Text = "Arrow style:";
			// 
			// cbGeneralSideMargins
			// 
			this.cbGeneralSideMargins.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbGeneralSideMargins.FormattingEnabled = true;
			this.cbGeneralSideMargins.Location = new System.Drawing.Point(378, 116);
			this.cbGeneralSideMargins.Name = "cbGeneralSideMargins";
			this.cbGeneralSideMargins.Size = new System.Drawing.Size(121, 21);
			this.cbGeneralSideMargins.TabIndex = 18;
			this.cbGeneralSideMargins.SelectedIndexChanged += new System.EventHandler(this.cbGeneralSideMargins_SelectedIndexChanged);
			// 
			// chbGeneralAlwaysIncludeZero
			// 
			this.chbGeneralAlwaysIncludeZero.AutoSize = true;
			this.chbGeneralAlwaysIncludeZero.Location = new System.Drawing.Point(19, 335);
			this.chbGeneralAlwaysIncludeZero.Name = "chbGeneralAlwaysIncludeZero";
			this.chbGeneralAlwaysIncludeZero.Size = new System.Drawing.Size(119, 17);
			this.chbGeneralAlwaysIncludeZero.TabIndex = 38;
			this.chbGeneralAlwaysIncludeZero.Text = "Always include zero";
			this.chbGeneralAlwaysIncludeZero.UseVisualStyleBackColor = true;
			this.chbGeneralAlwaysIncludeZero.CheckedChanged += new System.EventHandler(this.chbGeneralAlwaysIncludeZero_CheckedChanged);
			// 
			// cbGeneralAxisVisible
			// 
			this.cbGeneralAxisVisible.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbGeneralAxisVisible.FormattingEnabled = true;
			this.cbGeneralAxisVisible.Location = new System.Drawing.Point(103, 10);
			this.cbGeneralAxisVisible.Name = "cbGeneralAxisVisible";
			this.cbGeneralAxisVisible.Size = new System.Drawing.Size(119, 21);
			this.cbGeneralAxisVisible.TabIndex = 1;
			this.cbGeneralAxisVisible.SelectedIndexChanged += new System.EventHandler(this.cbGeneralAxisVisibility_SelectedIndexChanged);
			// 
			// lblGeneralAxisVisible
			// 
			this.lblGeneralAxisVisible.AutoSize = true;
			this.lblGeneralAxisVisible.Location = new System.Drawing.Point(16, 13);
			this.lblGeneralAxisVisible.Name = "lblGeneralAxisVisible";
			this.lblGeneralAxisVisible.Size = new System.Drawing.Size(40, 13);
			this.lblGeneralAxisVisible.TabIndex = 0;
			this.lblGeneralAxisVisible.Text = "Visible:";
			// 
			// cbGeneralTitleOrientation
			// 
			this.cbGeneralTitleOrientation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbGeneralTitleOrientation.FormattingEnabled = true;
			this.cbGeneralTitleOrientation.Location = new System.Drawing.Point(378, 63);
			this.cbGeneralTitleOrientation.Name = "cbGeneralTitleOrientation";
			this.cbGeneralTitleOrientation.Size = new System.Drawing.Size(121, 21);
			this.cbGeneralTitleOrientation.TabIndex = 10;
			this.cbGeneralTitleOrientation.SelectedIndexChanged += new System.EventHandler(this.cbGeneralTitleOrientation_SelectedIndexChanged);
			// 
			// lblGeneralTitleOrientation
			// 
			this.lblGeneralTitleOrientation.AutoSize = true;
			this.lblGeneralTitleOrientation.Location = new System.Drawing.Point(277, 66);
			this.lblGeneralTitleOrientation.Name = "lblGeneralTitleOrientation";
			this.lblGeneralTitleOrientation.Size = new System.Drawing.Size(61, 13);
			this.lblGeneralTitleOrientation.TabIndex = 9;
			this.lblGeneralTitleOrientation.Text = "Orientation:";
			// 
			// cbGeneralTitlePosition
			// 
			this.cbGeneralTitlePosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbGeneralTitlePosition.FormattingEnabled = true;
			this.cbGeneralTitlePosition.Location = new System.Drawing.Point(130, 63);
			this.cbGeneralTitlePosition.Name = "cbGeneralTitlePosition";
			this.cbGeneralTitlePosition.Size = new System.Drawing.Size(121, 21);
			this.cbGeneralTitlePosition.TabIndex = 8;
			this.cbGeneralTitlePosition.SelectedIndexChanged += new System.EventHandler(this.cbGeneralTitlePosition_SelectedIndexChanged);
			// 
			// lblGeneralTitlePosition
			// 
			this.lblGeneralTitlePosition.AutoSize = true;
			this.lblGeneralTitlePosition.Location = new System.Drawing.Point(44, 66);
			this.lblGeneralTitlePosition.Name = "lblGeneralTitlePosition";
			this.lblGeneralTitlePosition.Size = new System.Drawing.Size(47, 13);
			this.lblGeneralTitlePosition.TabIndex = 7;
			this.lblGeneralTitlePosition.Text = "Position:";
			// 
			// chbGeneralNumericOrTimeScaleValues
			// 
			this.chbGeneralNumericOrTimeScaleValues.AutoSize = true;
			this.chbGeneralNumericOrTimeScaleValues.Location = new System.Drawing.Point(19, 312);
			this.chbGeneralNumericOrTimeScaleValues.Name = "chbGeneralNumericOrTimeScaleValues";
			this.chbGeneralNumericOrTimeScaleValues.Size = new System.Drawing.Size(161, 17);
			this.chbGeneralNumericOrTimeScaleValues.TabIndex = 37;
			this.chbGeneralNumericOrTimeScaleValues.Text = "Numeric or time-scale values";
			this.chbGeneralNumericOrTimeScaleValues.UseVisualStyleBackColor = true;
			this.chbGeneralNumericOrTimeScaleValues.CheckedChanged += new System.EventHandler(this.cbGeneralNumericOrTimeScaleValues_CheckedChanged);
			// 
			// chbGeneralLogarithmicScale
			// 
			this.chbGeneralLogarithmicScale.AutoSize = true;
			this.chbGeneralLogarithmicScale.Location = new System.Drawing.Point(19, 288);
			this.chbGeneralLogarithmicScale.Name = "chbGeneralLogarithmicScale";
			this.chbGeneralLogarithmicScale.Size = new System.Drawing.Size(108, 17);
			this.chbGeneralLogarithmicScale.TabIndex = 34;
			this.chbGeneralLogarithmicScale.Text = "Logarithmic scale";
			this.chbGeneralLogarithmicScale.UseVisualStyleBackColor = true;
			this.chbGeneralLogarithmicScale.CheckedChanged += new System.EventHandler(this.cbGeneralLogarithmicScale_CheckedChanged);
			// 
			// chbGeneralInterlacedStripes
			// 
			this.chbGeneralInterlacedStripes.AutoSize = true;
			this.chbGeneralInterlacedStripes.Location = new System.Drawing.Point(19, 264);
			this.chbGeneralInterlacedStripes.Name = "chbGeneralInterlacedStripes";
			this.chbGeneralInterlacedStripes.Size = new System.Drawing.Size(106, 17);
			this.chbGeneralInterlacedStripes.TabIndex = 31;
			this.chbGeneralInterlacedStripes.Text = "Interlaced stripes";
			this.chbGeneralInterlacedStripes.UseVisualStyleBackColor = true;
			this.chbGeneralInterlacedStripes.CheckedChanged += new System.EventHandler(this.cbGeneralInterlacedStripes_CheckedChanged);
			// 
			// chbGeneralReversed
			// 
			this.chbGeneralReversed.AutoSize = true;
			this.chbGeneralReversed.Location = new System.Drawing.Point(19, 241);
			this.chbGeneralReversed.Name = "chbGeneralReversed";
			this.chbGeneralReversed.Size = new System.Drawing.Size(72, 17);
			this.chbGeneralReversed.TabIndex = 30;
			this.chbGeneralReversed.Text = "Reversed";
			this.chbGeneralReversed.UseVisualStyleBackColor = true;
			this.chbGeneralReversed.CheckedChanged += new System.EventHandler(this.cbGeneralReversed_CheckedChanged);
			// 
			// chbGeneralEnableScaleBreaks
			// 
			this.chbGeneralEnableScaleBreaks.AutoSize = true;
			this.chbGeneralEnableScaleBreaks.Location = new System.Drawing.Point(19, 221);
			this.chbGeneralEnableScaleBreaks.Name = "chbGeneralEnableScaleBreaks";
			this.chbGeneralEnableScaleBreaks.Size = new System.Drawing.Size(122, 17);
			this.chbGeneralEnableScaleBreaks.TabIndex = 29;
			this.chbGeneralEnableScaleBreaks.Text = "Enable scale breaks";
			this.chbGeneralEnableScaleBreaks.UseVisualStyleBackColor = true;
			this.chbGeneralEnableScaleBreaks.CheckedChanged += new System.EventHandler(this.cbGeneralEnableScaleBreaks_CheckedChanged);
			// 
			// tbGeneralScaleCrossAt
			// 
			this.tbGeneralScaleCrossAt.Location = new System.Drawing.Point(103, 116);
			this.tbGeneralScaleCrossAt.Name = "tbGeneralScaleCrossAt";
			this.tbGeneralScaleCrossAt.Size = new System.Drawing.Size(119, 20);
			this.tbGeneralScaleCrossAt.TabIndex = 16;
			this.tbGeneralScaleCrossAt.TextChanged += new System.EventHandler(this.tbGeneralScaleCrossAt_TextChanged);
			// 
			// lblGeneralScaleCrossAt
			// 
			this.lblGeneralScaleCrossAt.AutoSize = true;
			this.lblGeneralScaleCrossAt.Location = new System.Drawing.Point(16, 119);
			this.lblGeneralScaleCrossAt.Name = "lblGeneralScaleCrossAt";
			this.lblGeneralScaleCrossAt.Size = new System.Drawing.Size(48, 13);
			this.lblGeneralScaleCrossAt.TabIndex = 15;
			this.lblGeneralScaleCrossAt.Text = "Cross at:";
			// 
			// tbGeneralScaleMaximum
			// 
			this.tbGeneralScaleMaximum.Location = new System.Drawing.Point(378, 90);
			this.tbGeneralScaleMaximum.Name = "tbGeneralScaleMaximum";
			this.tbGeneralScaleMaximum.Size = new System.Drawing.Size(121, 20);
			this.tbGeneralScaleMaximum.TabIndex = 14;
			this.tbGeneralScaleMaximum.TextChanged += new System.EventHandler(this.tbGeneralScaleMaximum_TextChanged);
			// 
			// lblGeneralScaleMaximum
			// 
			this.lblGeneralScaleMaximum.AutoSize = true;
			this.lblGeneralScaleMaximum.Location = new System.Drawing.Point(277, 93);
			this.lblGeneralScaleMaximum.Name = "lblGeneralScaleMaximum";
			this.lblGeneralScaleMaximum.Size = new System.Drawing.Size(54, 13);
			this.lblGeneralScaleMaximum.TabIndex = 13;
			this.lblGeneralScaleMaximum.Text = "Maximum:";
			// 
			// tbGenaralScaleMinimum
			// 
			this.tbGenaralScaleMinimum.Location = new System.Drawing.Point(103, 90);
			this.tbGenaralScaleMinimum.Name = "tbGenaralScaleMinimum";
			this.tbGenaralScaleMinimum.Size = new System.Drawing.Size(119, 20);
			this.tbGenaralScaleMinimum.TabIndex = 12;
			this.tbGenaralScaleMinimum.TextChanged += new System.EventHandler(this.tbGenaralScaleMinimum_TextChanged);
			// 
			// lblGeneralScaleMinimum
			// 
			this.lblGeneralScaleMinimum.AutoSize = true;
			this.lblGeneralScaleMinimum.Location = new System.Drawing.Point(16, 93);
			this.lblGeneralScaleMinimum.Name = "lblGeneralScaleMinimum";
			this.lblGeneralScaleMinimum.Size = new System.Drawing.Size(51, 13);
			this.lblGeneralScaleMinimum.TabIndex = 11;
			this.lblGeneralScaleMinimum.Text = "Minimum:";
			// 
			// lblGeneralSideMargins
			// 
			this.lblGeneralSideMargins.AutoSize = true;
			this.lblGeneralSideMargins.Location = new System.Drawing.Point(277, 119);
			this.lblGeneralSideMargins.Name = "lblGeneralSideMargins";
			this.lblGeneralSideMargins.Size = new System.Drawing.Size(70, 13);
			this.lblGeneralSideMargins.TabIndex = 17;
			this.lblGeneralSideMargins.Text = "Side margins:";
			// 
			// btnGeneralTitleStyle
			// 
			this.btnGeneralTitleStyle.Location = new System.Drawing.Point(476, 34);
			this.btnGeneralTitleStyle.Name = "btnGeneralTitleStyle";
			this.btnGeneralTitleStyle.Size = new System.Drawing.Size(23, 23);
			this.btnGeneralTitleStyle.TabIndex = 6;
			this.btnGeneralTitleStyle.UseVisualStyleBackColor = true;
			this.btnGeneralTitleStyle.Click += new System.EventHandler(this.btnGeneralTitleStyle_Click_1);
			// 
			// tbGeneralTitle
			// 
			this.tbGeneralTitle.Location = new System.Drawing.Point(103, 37);
			this.tbGeneralTitle.Name = "tbGeneralTitle";
			this.tbGeneralTitle.Size = new System.Drawing.Size(367, 20);
			this.tbGeneralTitle.TabIndex = 5;
			this.tbGeneralTitle.TextChanged += new System.EventHandler(this.tbGeneralTitle_TextChanged);
			// 
			// lblGeneralTitle
			// 
			this.lblGeneralTitle.AutoSize = true;
			this.lblGeneralTitle.Location = new System.Drawing.Point(16, 44);
			this.lblGeneralTitle.Name = "lblGeneralTitle";
			this.lblGeneralTitle.Size = new System.Drawing.Size(30, 13);
			this.lblGeneralTitle.TabIndex = 4;
			this.lblGeneralTitle.Text = "Title:";
			// 
			// tpLabels
			// 
			this.tpLabels.BackColor = System.Drawing.SystemColors.Control;
			this.tpLabels.Controls.Add(this.gbLabels);
			this.tpLabels.Controls.Add(this.chbLabelsShowLabels);
			this.tpLabels.Controls.Add(this.btnLabelsStyle);
			this.tpLabels.Location = new System.Drawing.Point(4, 22);
			this.tpLabels.Name = "tpLabels";
			this.tpLabels.Padding = new System.Windows.Forms.Padding(3);
			this.tpLabels.Size = new System.Drawing.Size(518, 382);
			this.tpLabels.TabIndex = 3;
			this.tpLabels.Text = "Labels";
			// 
			// gbLabels
			// 
			this.gbLabels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.gbLabels.Controls.Add(this.cbLabelsIntervalOffsetType);
			this.gbLabels.Controls.Add(this.tbLabelsIntervalOffset);
			this.gbLabels.Controls.Add(this.lblLabelsIntervalOffset);
			this.gbLabels.Controls.Add(this.lblLabelsIntervalOffsetType);
			this.gbLabels.Controls.Add(this.cbLabelsIntervalType);
			this.gbLabels.Controls.Add(this.tbLabelsInterval);
			this.gbLabels.Controls.Add(this.lblLabelsInterval);
			this.gbLabels.Controls.Add(this.lblLablesIntervalType);
			this.gbLabels.Controls.Add(this.nudLabelsLabelRotationAngle);
			this.gbLabels.Controls.Add(this.lblLabelsLabelRotationAngle);
			this.gbLabels.Controls.Add(this.rbLabelsDisableAutoFit);
			this.gbLabels.Controls.Add(this.gbLabelsEnableAutoFit);
			this.gbLabels.Controls.Add(this.rbLabelsEnableAutoFit);
			this.gbLabels.Controls.Add(this.chbLabelsHideFirstAndLastLabel);
			this.gbLabels.Enabled = false;
			this.gbLabels.Location = new System.Drawing.Point(15, 39);
			this.gbLabels.Name = "gbLabels";
			this.gbLabels.Size = new System.Drawing.Size(490, 329);
			this.gbLabels.TabIndex = 2;
			this.gbLabels.TabStop = false;
			// 
			// cbLabelsIntervalOffsetType
			// 
			this.cbLabelsIntervalOffsetType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLabelsIntervalOffsetType.FormattingEnabled = true;
			this.cbLabelsIntervalOffsetType.Location = new System.Drawing.Point(351, 68);
			this.cbLabelsIntervalOffsetType.Name = "cbLabelsIntervalOffsetType";
			this.cbLabelsIntervalOffsetType.Size = new System.Drawing.Size(121, 21);
			this.cbLabelsIntervalOffsetType.TabIndex = 8;
			this.cbLabelsIntervalOffsetType.SelectedIndexChanged += new System.EventHandler(this.cbLabelsIntervalOffsetType_SelectedIndexChanged);
			// 
			// tbLabelsIntervalOffset
			// 
			this.tbLabelsIntervalOffset.Location = new System.Drawing.Point(99, 68);
			this.tbLabelsIntervalOffset.Name = "tbLabelsIntervalOffset";
			this.tbLabelsIntervalOffset.Size = new System.Drawing.Size(119, 20);
			this.tbLabelsIntervalOffset.TabIndex = 6;
			this.tbLabelsIntervalOffset.TextChanged += new System.EventHandler(this.tbLabelsIntervalOffset_TextChanged);
			// 
			// lblLabelsIntervalOffset
			// 
			this.lblLabelsIntervalOffset.AutoSize = true;
			this.lblLabelsIntervalOffset.Location = new System.Drawing.Point(12, 71);
			this.lblLabelsIntervalOffset.Name = "lblLabelsIntervalOffset";
			this.lblLabelsIntervalOffset.Size = new System.Drawing.Size(38, 13);
			this.lblLabelsIntervalOffset.TabIndex = 5;
			this.lblLabelsIntervalOffset.Text = "Offset:";
			// 
			// lblLabelsIntervalOffsetType
			// 
			this.lblLabelsIntervalOffsetType.AutoSize = true;
			this.lblLabelsIntervalOffsetType.Location = new System.Drawing.Point(254, 71);
			this.lblLabelsIntervalOffsetType.Name = "lblLabelsIntervalOffsetType";
			this.lblLabelsIntervalOffsetType.Size = new System.Drawing.Size(61, 13);
			this.lblLabelsIntervalOffsetType.TabIndex = 7;
			this.lblLabelsIntervalOffsetType.Text = "Offset type:";
			// 
			// cbLabelsIntervalType
			// 
			this.cbLabelsIntervalType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLabelsIntervalType.FormattingEnabled = true;
			this.cbLabelsIntervalType.Location = new System.Drawing.Point(351, 42);
			this.cbLabelsIntervalType.Name = "cbLabelsIntervalType";
			this.cbLabelsIntervalType.Size = new System.Drawing.Size(121, 21);
			this.cbLabelsIntervalType.TabIndex = 4;
			this.cbLabelsIntervalType.SelectedIndexChanged += new System.EventHandler(this.cbLabelsIntervalType_SelectedIndexChanged);
			// 
			// tbLabelsInterval
			// 
			this.tbLabelsInterval.Location = new System.Drawing.Point(99, 42);
			this.tbLabelsInterval.Name = "tbLabelsInterval";
			this.tbLabelsInterval.Size = new System.Drawing.Size(119, 20);
			this.tbLabelsInterval.TabIndex = 2;
			this.tbLabelsInterval.TextChanged += new System.EventHandler(this.tbLabelsInterval_TextChanged);
			// 
			// lblLabelsInterval
			// 
			this.lblLabelsInterval.AutoSize = true;
			this.lblLabelsInterval.Location = new System.Drawing.Point(12, 45);
			this.lblLabelsInterval.Name = "lblLabelsInterval";
			this.lblLabelsInterval.Size = new System.Drawing.Size(45, 13);
			this.lblLabelsInterval.TabIndex = 1;
			this.lblLabelsInterval.Text = "Interval:";
			// 
			// lblLablesIntervalType
			// 
			this.lblLablesIntervalType.AutoSize = true;
			this.lblLablesIntervalType.Location = new System.Drawing.Point(254, 45);
			this.lblLablesIntervalType.Name = "lblLablesIntervalType";
			this.lblLablesIntervalType.Size = new System.Drawing.Size(68, 13);
			this.lblLablesIntervalType.TabIndex = 3;
			this.lblLablesIntervalType.Text = "Interval type:";
			// 
			// nudLabelsLabelRotationAngle
			// 
			this.nudLabelsLabelRotationAngle.Enabled = false;
			this.nudLabelsLabelRotationAngle.Location = new System.Drawing.Point(257, 299);
			this.nudLabelsLabelRotationAngle.Maximum = new decimal(new int[] {
			90,
			0,
			0,
			0});
			this.nudLabelsLabelRotationAngle.Minimum = new decimal(new int[] {
			90,
			0,
			0,
			-2147483648});
			this.nudLabelsLabelRotationAngle.Name = "nudLabelsLabelRotationAngle";
			this.nudLabelsLabelRotationAngle.Size = new System.Drawing.Size(120, 20);
			this.nudLabelsLabelRotationAngle.TabIndex = 13;
			this.nudLabelsLabelRotationAngle.ValueChanged += new System.EventHandler(this.nudLabelsLabelRotationAngle_ValueChanged);
			// 
			// lblLabelsLabelRotationAngle
			// 
			this.lblLabelsLabelRotationAngle.AutoSize = true;
			this.lblLabelsLabelRotationAngle.Enabled = false;
			this.lblLabelsLabelRotationAngle.Location = new System.Drawing.Point(53, 301);
			this.lblLabelsLabelRotationAngle.Name = "lblLabelsLabelRotationAngle";
			this.lblLabelsLabelRotationAngle.Size = new System.Drawing.Size(103, 13);
			this.lblLabelsLabelRotationAngle.TabIndex = 12;
			this.lblLabelsLabelRotationAngle.Text = "Label rotation angle:";
			// 
			// rbLabelsDisableAutoFit
			// 
			this.rbLabelsDisableAutoFit.AutoSize = true;
			this.rbLabelsDisableAutoFit.Location = new System.Drawing.Point(15, 277);
			this.rbLabelsDisableAutoFit.Name = "rbLabelsDisableAutoFit";
			this.rbLabelsDisableAutoFit.Size = new System.Drawing.Size(95, 17);
			this.rbLabelsDisableAutoFit.TabIndex = 11;
			this.rbLabelsDisableAutoFit.TabStop = true;
			this.rbLabelsDisableAutoFit.Text = "Disable auto-fit";
			this.rbLabelsDisableAutoFit.UseVisualStyleBackColor = true;
			this.rbLabelsDisableAutoFit.CheckedChanged += new System.EventHandler(this.rbLabelsDisableAutoFit_CheckedChanged);
			// 
			// gbLabelsEnableAutoFit
			// 
			this.gbLabelsEnableAutoFit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.gbLabelsEnableAutoFit.Controls.Add(this.cbLabelsLabelsCanBeRotated);
			this.gbLabelsEnableAutoFit.Controls.Add(this.cbLabelsFontCanBeDecreasedTo);
			this.gbLabelsEnableAutoFit.Controls.Add(this.cbLabelsFontCanBeIncreasedUpTo);
			this.gbLabelsEnableAutoFit.Controls.Add(this.chbLabelsLabelsCanBeWrapped);
			this.gbLabelsEnableAutoFit.Controls.Add(this.chbLabelsLabelsCanBeRotated);
			this.gbLabelsEnableAutoFit.Controls.Add(this.chbLabelsLabelsCanBeOffset);
			this.gbLabelsEnableAutoFit.Controls.Add(this.chbLabelsFontCanBeDecreasedTo);
			this.gbLabelsEnableAutoFit.Controls.Add(this.chbLabelsFontCanBeIncreasedUpTo);
			this.gbLabelsEnableAutoFit.Enabled = false;
			this.gbLabelsEnableAutoFit.Location = new System.Drawing.Point(35, 129);
			this.gbLabelsEnableAutoFit.Name = "gbLabelsEnableAutoFit";
			this.gbLabelsEnableAutoFit.Size = new System.Drawing.Size(437, 142);
			this.gbLabelsEnableAutoFit.TabIndex = 10;
			this.gbLabelsEnableAutoFit.TabStop = false;
			// 
			// cbLabelsLabelsCanBeRotated
			// 
			this.cbLabelsLabelsCanBeRotated.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLabelsLabelsCanBeRotated.Enabled = false;
			this.cbLabelsLabelsCanBeRotated.FormattingEnabled = true;
			this.cbLabelsLabelsCanBeRotated.Location = new System.Drawing.Point(222, 87);
			this.cbLabelsLabelsCanBeRotated.Name = "cbLabelsLabelsCanBeRotated";
			this.cbLabelsLabelsCanBeRotated.Size = new System.Drawing.Size(121, 21);
			this.cbLabelsLabelsCanBeRotated.TabIndex = 6;
			this.cbLabelsLabelsCanBeRotated.SelectedIndexChanged += new System.EventHandler(this.cbLabelsLabelsCanBeRotated_SelectedIndexChanged);
			// 
			// cbLabelsFontCanBeDecreasedTo
			// 
			this.cbLabelsFontCanBeDecreasedTo.Enabled = false;
			this.cbLabelsFontCanBeDecreasedTo.FormattingEnabled = true;
			this.cbLabelsFontCanBeDecreasedTo.Location = new System.Drawing.Point(222, 41);
			this.cbLabelsFontCanBeDecreasedTo.Name = "cbLabelsFontCanBeDecreasedTo";
			this.cbLabelsFontCanBeDecreasedTo.Size = new System.Drawing.Size(121, 21);
			this.cbLabelsFontCanBeDecreasedTo.TabIndex = 3;
			this.cbLabelsFontCanBeDecreasedTo.TextChanged += new System.EventHandler(this.cbLabelsFontCanBeDecreasedTo_TextChanged);
			// 
			// cbLabelsFontCanBeIncreasedUpTo
			// 
			this.cbLabelsFontCanBeIncreasedUpTo.Enabled = false;
			this.cbLabelsFontCanBeIncreasedUpTo.FormattingEnabled = true;
			this.cbLabelsFontCanBeIncreasedUpTo.Location = new System.Drawing.Point(222, 18);
			this.cbLabelsFontCanBeIncreasedUpTo.Name = "cbLabelsFontCanBeIncreasedUpTo";
			this.cbLabelsFontCanBeIncreasedUpTo.Size = new System.Drawing.Size(121, 21);
			this.cbLabelsFontCanBeIncreasedUpTo.TabIndex = 1;
			this.cbLabelsFontCanBeIncreasedUpTo.TextChanged += new System.EventHandler(this.cbLabelsFontCanBeIncreasedUpTo_TextChanged);
			// 
			// chbLabelsLabelsCanBeWrapped
			// 
			this.chbLabelsLabelsCanBeWrapped.AutoSize = true;
			this.chbLabelsLabelsCanBeWrapped.Location = new System.Drawing.Point(21, 112);
			this.chbLabelsLabelsCanBeWrapped.Name = "chbLabelsLabelsCanBeWrapped";
			this.chbLabelsLabelsCanBeWrapped.Size = new System.Drawing.Size(137, 17);
			this.chbLabelsLabelsCanBeWrapped.TabIndex = 7;
			this.chbLabelsLabelsCanBeWrapped.Text = "Labels can be wrapped";
			this.chbLabelsLabelsCanBeWrapped.UseVisualStyleBackColor = true;
			this.chbLabelsLabelsCanBeWrapped.CheckedChanged += new System.EventHandler(this.chbLabelsLabelsCanBeWrapped_CheckedChanged);
			// 
			// chbLabelsLabelsCanBeRotated
			// 
			this.chbLabelsLabelsCanBeRotated.AutoSize = true;
			this.chbLabelsLabelsCanBeRotated.Location = new System.Drawing.Point(21, 89);
			this.chbLabelsLabelsCanBeRotated.Name = "chbLabelsLabelsCanBeRotated";
			this.chbLabelsLabelsCanBeRotated.Size = new System.Drawing.Size(132, 17);
			this.chbLabelsLabelsCanBeRotated.TabIndex = 5;
			this.chbLabelsLabelsCanBeRotated.Text = "Labels can be rotated:";
			this.chbLabelsLabelsCanBeRotated.UseVisualStyleBackColor = true;
			this.chbLabelsLabelsCanBeRotated.CheckedChanged += new System.EventHandler(this.chbLabelsLabelsCanBeRotated_CheckedChanged);
			// 
			// chbLabelsLabelsCanBeOffset
			// 
			this.chbLabelsLabelsCanBeOffset.AutoSize = true;
			this.chbLabelsLabelsCanBeOffset.Location = new System.Drawing.Point(21, 66);
			this.chbLabelsLabelsCanBeOffset.Name = "chbLabelsLabelsCanBeOffset";
			this.chbLabelsLabelsCanBeOffset.Size = new System.Drawing.Size(122, 17);
			this.chbLabelsLabelsCanBeOffset.TabIndex = 4;
			this.chbLabelsLabelsCanBeOffset.Text = "Labels can be offset";
			this.chbLabelsLabelsCanBeOffset.UseVisualStyleBackColor = true;
			this.chbLabelsLabelsCanBeOffset.CheckedChanged += new System.EventHandler(this.chbLabelsLabelsCanBeOffset_CheckedChanged);
			// 
			// chbLabelsFontCanBeDecreasedTo
			// 
			this.chbLabelsFontCanBeDecreasedTo.AutoSize = true;
			this.chbLabelsFontCanBeDecreasedTo.Location = new System.Drawing.Point(21, 43);
			this.chbLabelsFontCanBeDecreasedTo.Name = "chbLabelsFontCanBeDecreasedTo";
			this.chbLabelsFontCanBeDecreasedTo.Size = new System.Drawing.Size(151, 17);
			this.chbLabelsFontCanBeDecreasedTo.TabIndex = 2;
			this.chbLabelsFontCanBeDecreasedTo.Text = "Font can be decreased to:";
			this.chbLabelsFontCanBeDecreasedTo.UseVisualStyleBackColor = true;
			this.chbLabelsFontCanBeDecreasedTo.CheckedChanged += new System.EventHandler(this.chbLabelsFontCanBeDecreasedTo_CheckedChanged);
			// 
			// chbLabelsFontCanBeIncreasedUpTo
			// 
			this.chbLabelsFontCanBeIncreasedUpTo.AutoSize = true;
			this.chbLabelsFontCanBeIncreasedUpTo.Location = new System.Drawing.Point(21, 20);
			this.chbLabelsFontCanBeIncreasedUpTo.Name = "chbLabelsFontCanBeIncreasedUpTo";
			this.chbLabelsFontCanBeIncreasedUpTo.Size = new System.Drawing.Size(162, 17);
			this.chbLabelsFontCanBeIncreasedUpTo.TabIndex = 0;
			this.chbLabelsFontCanBeIncreasedUpTo.Text = "Font can be increased up to:";
			this.chbLabelsFontCanBeIncreasedUpTo.UseVisualStyleBackColor = true;
			this.chbLabelsFontCanBeIncreasedUpTo.CheckedChanged += new System.EventHandler(this.chbLabelsFontCanBeIncreaserUpTo_CheckedChanged);
			// 
			// rbLabelsEnableAutoFit
			// 
			this.rbLabelsEnableAutoFit.AutoSize = true;
			this.rbLabelsEnableAutoFit.Location = new System.Drawing.Point(15, 105);
			this.rbLabelsEnableAutoFit.Name = "rbLabelsEnableAutoFit";
			this.rbLabelsEnableAutoFit.Size = new System.Drawing.Size(93, 17);
			this.rbLabelsEnableAutoFit.TabIndex = 9;
			this.rbLabelsEnableAutoFit.TabStop = true;
			this.rbLabelsEnableAutoFit.Text = "Enable auto-fit";
			this.rbLabelsEnableAutoFit.UseVisualStyleBackColor = true;
			this.rbLabelsEnableAutoFit.CheckedChanged += new System.EventHandler(this.rbLabelsEnableAutoFit_CheckedChanged);
			// 
			// chbLabelsHideFirstAndLastLabel
			// 
			this.chbLabelsHideFirstAndLastLabel.AutoSize = true;
			this.chbLabelsHideFirstAndLastLabel.Location = new System.Drawing.Point(15, 19);
			this.chbLabelsHideFirstAndLastLabel.Name = "chbLabelsHideFirstAndLastLabel";
			this.chbLabelsHideFirstAndLastLabel.Size = new System.Drawing.Size(132, 17);
			this.chbLabelsHideFirstAndLastLabel.TabIndex = 0;
			this.chbLabelsHideFirstAndLastLabel.Text = "Hide first and last label";
			this.chbLabelsHideFirstAndLastLabel.UseVisualStyleBackColor = true;
			this.chbLabelsHideFirstAndLastLabel.CheckedChanged += new System.EventHandler(this.chbLabelsHideFirstAndLastLabel_CheckedChanged);
			// 
			// chbLabelsShowLabels
			// 
			this.chbLabelsShowLabels.AutoSize = true;
			this.chbLabelsShowLabels.Location = new System.Drawing.Point(15, 15);
			this.chbLabelsShowLabels.Name = "chbLabelsShowLabels";
			this.chbLabelsShowLabels.Size = new System.Drawing.Size(83, 17);
			this.chbLabelsShowLabels.TabIndex = 0;
			this.chbLabelsShowLabels.Text = "Show labels";
			this.chbLabelsShowLabels.UseVisualStyleBackColor = true;
			this.chbLabelsShowLabels.CheckedChanged += new System.EventHandler(this.cbLabelsShowLabels_CheckedChanged);
			// 
			// btnLabelsStyle
			// 
			this.btnLabelsStyle.Enabled = false;
			this.btnLabelsStyle.Location = new System.Drawing.Point(114, 11);
			this.btnLabelsStyle.Name = "btnLabelsStyle";
			this.btnLabelsStyle.Size = new System.Drawing.Size(28, 23);
			this.btnLabelsStyle.TabIndex = 1;
			this.btnLabelsStyle.UseVisualStyleBackColor = true;
			this.btnLabelsStyle.Click += new System.EventHandler(this.btnLabelsStyle_Click);
			// 
			// tpTickMarks
			// 
			this.tpTickMarks.BackColor = System.Drawing.SystemColors.Control;
			this.tpTickMarks.Controls.Add(this.gbTickMarksMinor);
			this.tpTickMarks.Controls.Add(this.gbTickMarksMajor);
			this.tpTickMarks.Location = new System.Drawing.Point(4, 22);
			this.tpTickMarks.Name = "tpTickMarks";
			this.tpTickMarks.Padding = new System.Windows.Forms.Padding(3);
			this.tpTickMarks.Size = new System.Drawing.Size(518, 382);
			this.tpTickMarks.TabIndex = 4;
			this.tpTickMarks.Text = "Tick marks";
			// 
			// gbTickMarksMinor
			// 
			this.gbTickMarksMinor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.gbTickMarksMinor.Controls.Add(this.lblTickMarksMinorLineStyle);
			this.gbTickMarksMinor.Controls.Add(this.nudTickMarksMinorLength);
			this.gbTickMarksMinor.Controls.Add(this.lblTickMarksMinorLength);
			this.gbTickMarksMinor.Controls.Add(this.cbTickMarksMinorPosition);
			this.gbTickMarksMinor.Controls.Add(this.lblTickMarksMinorPosition);
			this.gbTickMarksMinor.Controls.Add(this.cbTickMarksMinorIntervalOffsetType);
			this.gbTickMarksMinor.Controls.Add(this.tbTickMarksMinorIntervalOffset);
			this.gbTickMarksMinor.Controls.Add(this.lblTickMarksMinorIntervalOffset);
			this.gbTickMarksMinor.Controls.Add(this.lblTickMarksMinorIntervalOffsetType);
			this.gbTickMarksMinor.Controls.Add(this.cbTickMarksMinorIntervalType);
			this.gbTickMarksMinor.Controls.Add(this.tbTickMarksMinorInterval);
			this.gbTickMarksMinor.Controls.Add(this.lblTickMarksMinorInterval);
			this.gbTickMarksMinor.Controls.Add(this.lblTickMarksMinorIntervalType);
			this.gbTickMarksMinor.Controls.Add(this.btnTickMarksMinorLineStyle);
			this.gbTickMarksMinor.Controls.Add(this.cbTickMarksMinorVisibility);
			this.gbTickMarksMinor.Controls.Add(this.lblTickMarksMinorVisibility);
			this.gbTickMarksMinor.Location = new System.Drawing.Point(15, 171);
			this.gbTickMarksMinor.Name = "gbTickMarksMinor";
			this.gbTickMarksMinor.Size = new System.Drawing.Size(487, 154);
			this.gbTickMarksMinor.TabIndex = 1;
			this.gbTickMarksMinor.TabStop = false;
			this.gbTickMarksMinor.Text = "Minor tick marks";
			// 
			// lblTickMarksMinorLineStyle
			// 
			this.lblTickMarksMinorLineStyle.AutoSize = true;
			this.lblTickMarksMinorLineStyle.Location = new System.Drawing.Point(255, 31);
			this.lblTickMarksMinorLineStyle.Name = "lblTickMarksMinorLineStyle";
			this.lblTickMarksMinorLineStyle.Size = new System.Drawing.Size(30, 13);
			this.lblTickMarksMinorLineStyle.TabIndex = 2;
			this.lblTickMarksMinorLineStyle.Text = "Line:";
			// 
			// nudTickMarksMinorLength
			// 
			this.nudTickMarksMinorLength.Location = new System.Drawing.Point(353, 53);
			this.nudTickMarksMinorLength.Name = "nudTickMarksMinorLength";
			this.nudTickMarksMinorLength.Size = new System.Drawing.Size(120, 20);
			this.nudTickMarksMinorLength.TabIndex = 7;
			this.nudTickMarksMinorLength.ValueChanged += new System.EventHandler(this.nudTickMarksMinorLength_ValueChanged);
			// 
			// lblTickMarksMinorLength
			// 
			this.lblTickMarksMinorLength.AutoSize = true;
			this.lblTickMarksMinorLength.Location = new System.Drawing.Point(255, 55);
			this.lblTickMarksMinorLength.Name = "lblTickMarksMinorLength";
			this.lblTickMarksMinorLength.Size = new System.Drawing.Size(43, 13);
			this.lblTickMarksMinorLength.TabIndex = 6;
			this.lblTickMarksMinorLength.Text = "Length:";
			// 
			// cbTickMarksMinorPosition
			// 
			this.cbTickMarksMinorPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTickMarksMinorPosition.FormattingEnabled = true;
			this.cbTickMarksMinorPosition.Location = new System.Drawing.Point(100, 50);
			this.cbTickMarksMinorPosition.Name = "cbTickMarksMinorPosition";
			this.cbTickMarksMinorPosition.Size = new System.Drawing.Size(119, 21);
			this.cbTickMarksMinorPosition.TabIndex = 5;
			this.cbTickMarksMinorPosition.SelectedIndexChanged += new System.EventHandler(this.cbTickMarksMinorPosition_SelectedIndexChanged);
			// 
			// lblTickMarksMinorPosition
			// 
			this.lblTickMarksMinorPosition.AutoSize = true;
			this.lblTickMarksMinorPosition.Location = new System.Drawing.Point(13, 53);
			this.lblTickMarksMinorPosition.Name = "lblTickMarksMinorPosition";
			this.lblTickMarksMinorPosition.Size = new System.Drawing.Size(47, 13);
			this.lblTickMarksMinorPosition.TabIndex = 4;
			this.lblTickMarksMinorPosition.Text = "Position:";
			// 
			// cbTickMarksMinorIntervalOffsetType
			// 
			this.cbTickMarksMinorIntervalOffsetType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTickMarksMinorIntervalOffsetType.FormattingEnabled = true;
			this.cbTickMarksMinorIntervalOffsetType.Location = new System.Drawing.Point(352, 111);
			this.cbTickMarksMinorIntervalOffsetType.Name = "cbTickMarksMinorIntervalOffsetType";
			this.cbTickMarksMinorIntervalOffsetType.Size = new System.Drawing.Size(121, 21);
			this.cbTickMarksMinorIntervalOffsetType.TabIndex = 15;
			this.cbTickMarksMinorIntervalOffsetType.SelectedIndexChanged += new System.EventHandler(this.cbTickMarksMinorIntervalOffsetType_SelectedIndexChanged);
			// 
			// tbTickMarksMinorIntervalOffset
			// 
			this.tbTickMarksMinorIntervalOffset.Location = new System.Drawing.Point(100, 111);
			this.tbTickMarksMinorIntervalOffset.Name = "tbTickMarksMinorIntervalOffset";
			this.tbTickMarksMinorIntervalOffset.Size = new System.Drawing.Size(119, 20);
			this.tbTickMarksMinorIntervalOffset.TabIndex = 13;
			this.tbTickMarksMinorIntervalOffset.TextChanged += new System.EventHandler(this.tbTickMarksMinorIntervalOffset_TextChanged);
			// 
			// lblTickMarksMinorIntervalOffset
			// 
			this.lblTickMarksMinorIntervalOffset.AutoSize = true;
			this.lblTickMarksMinorIntervalOffset.Location = new System.Drawing.Point(13, 114);
			this.lblTickMarksMinorIntervalOffset.Name = "lblTickMarksMinorIntervalOffset";
			this.lblTickMarksMinorIntervalOffset.Size = new System.Drawing.Size(38, 13);
			this.lblTickMarksMinorIntervalOffset.TabIndex = 12;
			this.lblTickMarksMinorIntervalOffset.Text = "Offset:";
			// 
			// lblTickMarksMinorIntervalOffsetType
			// 
			this.lblTickMarksMinorIntervalOffsetType.AutoSize = true;
			this.lblTickMarksMinorIntervalOffsetType.Location = new System.Drawing.Point(255, 114);
			this.lblTickMarksMinorIntervalOffsetType.Name = "lblTickMarksMinorIntervalOffsetType";
			this.lblTickMarksMinorIntervalOffsetType.Size = new System.Drawing.Size(61, 13);
			this.lblTickMarksMinorIntervalOffsetType.TabIndex = 14;
			this.lblTickMarksMinorIntervalOffsetType.Text = "Offset type:";
			// 
			// cbTickMarksMinorIntervalType
			// 
			this.cbTickMarksMinorIntervalType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTickMarksMinorIntervalType.FormattingEnabled = true;
			this.cbTickMarksMinorIntervalType.Location = new System.Drawing.Point(352, 85);
			this.cbTickMarksMinorIntervalType.Name = "cbTickMarksMinorIntervalType";
			this.cbTickMarksMinorIntervalType.Size = new System.Drawing.Size(121, 21);
			this.cbTickMarksMinorIntervalType.TabIndex = 11;
			this.cbTickMarksMinorIntervalType.SelectedIndexChanged += new System.EventHandler(this.cbTickMarksMinorIntervalType_SelectedIndexChanged);
			// 
			// tbTickMarksMinorInterval
			// 
			this.tbTickMarksMinorInterval.Location = new System.Drawing.Point(100, 85);
			this.tbTickMarksMinorInterval.Name = "tbTickMarksMinorInterval";
			this.tbTickMarksMinorInterval.Size = new System.Drawing.Size(119, 20);
			this.tbTickMarksMinorInterval.TabIndex = 9;
			this.tbTickMarksMinorInterval.TextChanged += new System.EventHandler(this.tbTickMarksMinorInterval_TextChanged);
			// 
			// lblTickMarksMinorInterval
			// 
			this.lblTickMarksMinorInterval.AutoSize = true;
			this.lblTickMarksMinorInterval.Location = new System.Drawing.Point(13, 88);
			this.lblTickMarksMinorInterval.Name = "lblTickMarksMinorInterval";
			this.lblTickMarksMinorInterval.Size = new System.Drawing.Size(45, 13);
			this.lblTickMarksMinorInterval.TabIndex = 8;
			this.lblTickMarksMinorInterval.Text = "Interval:";
			// 
			// lblTickMarksMinorIntervalType
			// 
			this.lblTickMarksMinorIntervalType.AutoSize = true;
			this.lblTickMarksMinorIntervalType.Location = new System.Drawing.Point(255, 88);
			this.lblTickMarksMinorIntervalType.Name = "lblTickMarksMinorIntervalType";
			this.lblTickMarksMinorIntervalType.Size = new System.Drawing.Size(68, 13);
			this.lblTickMarksMinorIntervalType.TabIndex = 10;
			this.lblTickMarksMinorIntervalType.Text = "Interval type:";
			// 
			// btnTickMarksMinorLineStyle
			// 
			this.btnTickMarksMinorLineStyle.Location = new System.Drawing.Point(353, 26);
			this.btnTickMarksMinorLineStyle.Name = "btnTickMarksMinorLineStyle";
			this.btnTickMarksMinorLineStyle.Size = new System.Drawing.Size(24, 23);
			this.btnTickMarksMinorLineStyle.TabIndex = 3;
			this.btnTickMarksMinorLineStyle.UseVisualStyleBackColor = true;
			this.btnTickMarksMinorLineStyle.Click += new System.EventHandler(this.btnTickMarksMinorLineStyle_Click);
			// 
			// cbTickMarksMinorVisibility
			// 
			this.cbTickMarksMinorVisibility.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTickMarksMinorVisibility.FormattingEnabled = true;
			this.cbTickMarksMinorVisibility.Location = new System.Drawing.Point(100, 23);
			this.cbTickMarksMinorVisibility.Name = "cbTickMarksMinorVisibility";
			this.cbTickMarksMinorVisibility.Size = new System.Drawing.Size(119, 21);
			this.cbTickMarksMinorVisibility.TabIndex = 1;
			this.cbTickMarksMinorVisibility.SelectedIndexChanged += new System.EventHandler(this.cbTickMarksMinorVisibility_SelectedIndexChanged);
			// 
			// lblTickMarksMinorVisibility
			// 
			this.lblTickMarksMinorVisibility.AutoSize = true;
			this.lblTickMarksMinorVisibility.Location = new System.Drawing.Point(13, 26);
			this.lblTickMarksMinorVisibility.Name = "lblTickMarksMinorVisibility";
			this.lblTickMarksMinorVisibility.Size = new System.Drawing.Size(40, 13);
			this.lblTickMarksMinorVisibility.TabIndex = 0;
			this.lblTickMarksMinorVisibility.Text = "Visible:";
			// 
			// gbTickMarksMajor
			// 
			this.gbTickMarksMajor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.gbTickMarksMajor.Controls.Add(this.lblTickMarksMajorLineStyle);
			this.gbTickMarksMajor.Controls.Add(this.nudTickMarksMajorLength);
			this.gbTickMarksMajor.Controls.Add(this.lblTickMarksMajorLength);
			this.gbTickMarksMajor.Controls.Add(this.cbTickMarksMajorPosition);
			this.gbTickMarksMajor.Controls.Add(this.lblTickMarksMajorPosition);
			this.gbTickMarksMajor.Controls.Add(this.cbTickMarksMajorIntervalOffsetType);
			this.gbTickMarksMajor.Controls.Add(this.tbTickMarksMajorIntervalOffset);
			this.gbTickMarksMajor.Controls.Add(this.lblTickMarksMajorIntervalOffset);
			this.gbTickMarksMajor.Controls.Add(this.lblTickMarksMajorIntervalOffsetType);
			this.gbTickMarksMajor.Controls.Add(this.cbTickMarksMajorIntervalType);
			this.gbTickMarksMajor.Controls.Add(this.tbTickMarksMajorInterval);
			this.gbTickMarksMajor.Controls.Add(this.lblTickMarksMajorInterval);
			this.gbTickMarksMajor.Controls.Add(this.lblTickMarksMajorIntervalType);
			this.gbTickMarksMajor.Controls.Add(this.btnTickMarksMajorLineStyle);
			this.gbTickMarksMajor.Controls.Add(this.cbTickMarksMajorVisibility);
			this.gbTickMarksMajor.Controls.Add(this.lblTickMarksMajorVisibility);
			this.gbTickMarksMajor.Location = new System.Drawing.Point(15, 11);
			this.gbTickMarksMajor.Name = "gbTickMarksMajor";
			this.gbTickMarksMajor.Size = new System.Drawing.Size(487, 154);
			this.gbTickMarksMajor.TabIndex = 0;
			this.gbTickMarksMajor.TabStop = false;
			this.gbTickMarksMajor.Text = "Major tick marks";
			// 
			// lblTickMarksMajorLineStyle
			// 
			this.lblTickMarksMajorLineStyle.AutoSize = true;
			this.lblTickMarksMajorLineStyle.Location = new System.Drawing.Point(255, 31);
			this.lblTickMarksMajorLineStyle.Name = "lblTickMarksMajorLineStyle";
			this.lblTickMarksMajorLineStyle.Size = new System.Drawing.Size(30, 13);
			this.lblTickMarksMajorLineStyle.TabIndex = 2;
			this.lblTickMarksMajorLineStyle.Text = "Line:";
			// 
			// nudTickMarksMajorLength
			// 
			this.nudTickMarksMajorLength.Location = new System.Drawing.Point(353, 53);
			this.nudTickMarksMajorLength.Name = "nudTickMarksMajorLength";
			this.nudTickMarksMajorLength.Size = new System.Drawing.Size(120, 20);
			this.nudTickMarksMajorLength.TabIndex = 7;
			this.nudTickMarksMajorLength.ValueChanged += new System.EventHandler(this.nudTickMarksMajorLength_ValueChanged);
			// 
			// lblTickMarksMajorLength
			// 
			this.lblTickMarksMajorLength.AutoSize = true;
			this.lblTickMarksMajorLength.Location = new System.Drawing.Point(255, 55);
			this.lblTickMarksMajorLength.Name = "lblTickMarksMajorLength";
			this.lblTickMarksMajorLength.Size = new System.Drawing.Size(43, 13);
			this.lblTickMarksMajorLength.TabIndex = 6;
			this.lblTickMarksMajorLength.Text = "Length:";
			// 
			// cbTickMarksMajorPosition
			// 
			this.cbTickMarksMajorPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTickMarksMajorPosition.FormattingEnabled = true;
			this.cbTickMarksMajorPosition.Location = new System.Drawing.Point(100, 50);
			this.cbTickMarksMajorPosition.Name = "cbTickMarksMajorPosition";
			this.cbTickMarksMajorPosition.Size = new System.Drawing.Size(119, 21);
			this.cbTickMarksMajorPosition.TabIndex = 5;
			this.cbTickMarksMajorPosition.SelectedIndexChanged += new System.EventHandler(this.cbTickMarksMajorPosition_SelectedIndexChanged);
			// 
			// lblTickMarksMajorPosition
			// 
			this.lblTickMarksMajorPosition.AutoSize = true;
			this.lblTickMarksMajorPosition.Location = new System.Drawing.Point(13, 53);
			this.lblTickMarksMajorPosition.Name = "lblTickMarksMajorPosition";
			this.lblTickMarksMajorPosition.Size = new System.Drawing.Size(47, 13);
			this.lblTickMarksMajorPosition.TabIndex = 4;
			this.lblTickMarksMajorPosition.Text = "Position:";
			// 
			// cbTickMarksMajorIntervalOffsetType
			// 
			this.cbTickMarksMajorIntervalOffsetType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTickMarksMajorIntervalOffsetType.FormattingEnabled = true;
			this.cbTickMarksMajorIntervalOffsetType.Location = new System.Drawing.Point(352, 111);
			this.cbTickMarksMajorIntervalOffsetType.Name = "cbTickMarksMajorIntervalOffsetType";
			this.cbTickMarksMajorIntervalOffsetType.Size = new System.Drawing.Size(121, 21);
			this.cbTickMarksMajorIntervalOffsetType.TabIndex = 15;
			this.cbTickMarksMajorIntervalOffsetType.SelectedIndexChanged += new System.EventHandler(this.cbTickMarksMajorIntervalOffsetType_SelectedIndexChanged);
			// 
			// tbTickMarksMajorIntervalOffset
			// 
			this.tbTickMarksMajorIntervalOffset.Location = new System.Drawing.Point(100, 111);
			this.tbTickMarksMajorIntervalOffset.Name = "tbTickMarksMajorIntervalOffset";
			this.tbTickMarksMajorIntervalOffset.Size = new System.Drawing.Size(119, 20);
			this.tbTickMarksMajorIntervalOffset.TabIndex = 13;
			this.tbTickMarksMajorIntervalOffset.TextChanged += new System.EventHandler(this.tbTickMarksMajorIntervalOffset_TextChanged);
			// 
			// lblTickMarksMajorIntervalOffset
			// 
			this.lblTickMarksMajorIntervalOffset.AutoSize = true;
			this.lblTickMarksMajorIntervalOffset.Location = new System.Drawing.Point(13, 114);
			this.lblTickMarksMajorIntervalOffset.Name = "lblTickMarksMajorIntervalOffset";
			this.lblTickMarksMajorIntervalOffset.Size = new System.Drawing.Size(38, 13);
			this.lblTickMarksMajorIntervalOffset.TabIndex = 12;
			this.lblTickMarksMajorIntervalOffset.Text = "Offset:";
			// 
			// lblTickMarksMajorIntervalOffsetType
			// 
			this.lblTickMarksMajorIntervalOffsetType.AutoSize = true;
			this.lblTickMarksMajorIntervalOffsetType.Location = new System.Drawing.Point(255, 114);
			this.lblTickMarksMajorIntervalOffsetType.Name = "lblTickMarksMajorIntervalOffsetType";
			this.lblTickMarksMajorIntervalOffsetType.Size = new System.Drawing.Size(61, 13);
			this.lblTickMarksMajorIntervalOffsetType.TabIndex = 14;
			this.lblTickMarksMajorIntervalOffsetType.Text = "Offset type:";
			// 
			// cbTickMarksMajorIntervalType
			// 
			this.cbTickMarksMajorIntervalType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTickMarksMajorIntervalType.FormattingEnabled = true;
			this.cbTickMarksMajorIntervalType.Location = new System.Drawing.Point(352, 85);
			this.cbTickMarksMajorIntervalType.Name = "cbTickMarksMajorIntervalType";
			this.cbTickMarksMajorIntervalType.Size = new System.Drawing.Size(121, 21);
			this.cbTickMarksMajorIntervalType.TabIndex = 11;
			this.cbTickMarksMajorIntervalType.SelectedIndexChanged += new System.EventHandler(this.cbTickMarksMajorIntervalType_SelectedIndexChanged);
			// 
			// tbTickMarksMajorInterval
			// 
			this.tbTickMarksMajorInterval.Location = new System.Drawing.Point(100, 85);
			this.tbTickMarksMajorInterval.Name = "tbTickMarksMajorInterval";
			this.tbTickMarksMajorInterval.Size = new System.Drawing.Size(119, 20);
			this.tbTickMarksMajorInterval.TabIndex = 9;
			this.tbTickMarksMajorInterval.TextChanged += new System.EventHandler(this.tbTickMarksMajorInterval_TextChanged);
			// 
			// lblTickMarksMajorInterval
			// 
			this.lblTickMarksMajorInterval.AutoSize = true;
			this.lblTickMarksMajorInterval.Location = new System.Drawing.Point(13, 88);
			this.lblTickMarksMajorInterval.Name = "lblTickMarksMajorInterval";
			this.lblTickMarksMajorInterval.Size = new System.Drawing.Size(45, 13);
			this.lblTickMarksMajorInterval.TabIndex = 8;
			this.lblTickMarksMajorInterval.Text = "Interval:";
			// 
			// lblTickMarksMajorIntervalType
			// 
			this.lblTickMarksMajorIntervalType.AutoSize = true;
			this.lblTickMarksMajorIntervalType.Location = new System.Drawing.Point(255, 88);
			this.lblTickMarksMajorIntervalType.Name = "lblTickMarksMajorIntervalType";
			this.lblTickMarksMajorIntervalType.Size = new System.Drawing.Size(68, 13);
			this.lblTickMarksMajorIntervalType.TabIndex = 10;
			this.lblTickMarksMajorIntervalType.Text = "Interval type:";
			// 
			// btnTickMarksMajorLineStyle
			// 
			this.btnTickMarksMajorLineStyle.Location = new System.Drawing.Point(353, 26);
			this.btnTickMarksMajorLineStyle.Name = "btnTickMarksMajorLineStyle";
			this.btnTickMarksMajorLineStyle.Size = new System.Drawing.Size(24, 23);
			this.btnTickMarksMajorLineStyle.TabIndex = 3;
			this.btnTickMarksMajorLineStyle.UseVisualStyleBackColor = true;
			this.btnTickMarksMajorLineStyle.Click += new System.EventHandler(this.btnTickMarksMajorLineStyle_Click);
			// 
			// cbTickMarksMajorVisibility
			// 
			this.cbTickMarksMajorVisibility.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTickMarksMajorVisibility.FormattingEnabled = true;
			this.cbTickMarksMajorVisibility.Location = new System.Drawing.Point(100, 23);
			this.cbTickMarksMajorVisibility.Name = "cbTickMarksMajorVisibility";
			this.cbTickMarksMajorVisibility.Size = new System.Drawing.Size(119, 21);
			this.cbTickMarksMajorVisibility.TabIndex = 1;
			this.cbTickMarksMajorVisibility.SelectedIndexChanged += new System.EventHandler(this.cbTickMarksMajorVisibility_SelectedIndexChanged);
			// 
			// lblTickMarksMajorVisibility
			// 
			this.lblTickMarksMajorVisibility.AutoSize = true;
			this.lblTickMarksMajorVisibility.Location = new System.Drawing.Point(13, 26);
			this.lblTickMarksMajorVisibility.Name = "lblTickMarksMajorVisibility";
			this.lblTickMarksMajorVisibility.Size = new System.Drawing.Size(40, 13);
			this.lblTickMarksMajorVisibility.TabIndex = 0;
			this.lblTickMarksMajorVisibility.Text = "Visible:";
			// 
			// tpGridLines
			// 
			this.tpGridLines.BackColor = System.Drawing.SystemColors.Control;
			this.tpGridLines.Controls.Add(this.gbGridLinesMinor);
			this.tpGridLines.Controls.Add(this.gbGridLinesMajor);
			this.tpGridLines.Location = new System.Drawing.Point(4, 22);
			this.tpGridLines.Name = "tpGridLines";
			this.tpGridLines.Padding = new System.Windows.Forms.Padding(3);
			this.tpGridLines.Size = new System.Drawing.Size(518, 382);
			this.tpGridLines.TabIndex = 5;
			this.tpGridLines.Text = "Grid lines";
			// 
			// gbGridLinesMinor
			// 
			this.gbGridLinesMinor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.gbGridLinesMinor.Controls.Add(this.lblGridLinesMinorLineStyle);
			this.gbGridLinesMinor.Controls.Add(this.cbGridLinesMinorIntervalOffsetType);
			this.gbGridLinesMinor.Controls.Add(this.tbGridLinesMinorIntervalOffset);
			this.gbGridLinesMinor.Controls.Add(this.lblGridLinesMinorIntervalOffset);
			this.gbGridLinesMinor.Controls.Add(this.lblGridLinesMinorIntervalOffsetType);
			this.gbGridLinesMinor.Controls.Add(this.cbGridLinesMinorIntervalType);
			this.gbGridLinesMinor.Controls.Add(this.tbGridLinesMinorInterval);
			this.gbGridLinesMinor.Controls.Add(this.lblGridLinesMinorInterval);
			this.gbGridLinesMinor.Controls.Add(this.lblGridLinesMinorIntervalType);
			this.gbGridLinesMinor.Controls.Add(this.btnGridLinesMinorLineStyle);
			this.gbGridLinesMinor.Controls.Add(this.cbGridLinesMinorVisibility);
			this.gbGridLinesMinor.Controls.Add(this.lblGridLinesMinorVisibility);
			this.gbGridLinesMinor.Location = new System.Drawing.Point(15, 135);
			this.gbGridLinesMinor.Name = "gbGridLinesMinor";
			this.gbGridLinesMinor.Size = new System.Drawing.Size(487, 118);
			this.gbGridLinesMinor.TabIndex = 1;
			this.gbGridLinesMinor.TabStop = false;
			this.gbGridLinesMinor.Text = "Minor grid lines";
			// 
			// lblGridLinesMinorLineStyle
			// 
			this.lblGridLinesMinorLineStyle.AutoSize = true;
			this.lblGridLinesMinorLineStyle.Location = new System.Drawing.Point(255, 31);
			this.lblGridLinesMinorLineStyle.Name = "lblGridLinesMinorLineStyle";
			this.lblGridLinesMinorLineStyle.Size = new System.Drawing.Size(30, 13);
			this.lblGridLinesMinorLineStyle.TabIndex = 2;
			this.lblGridLinesMinorLineStyle.Text = "Line:";
			// 
			// cbGridLinesMinorIntervalOffsetType
			// 
			this.cbGridLinesMinorIntervalOffsetType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbGridLinesMinorIntervalOffsetType.FormattingEnabled = true;
			this.cbGridLinesMinorIntervalOffsetType.Location = new System.Drawing.Point(351, 76);
			this.cbGridLinesMinorIntervalOffsetType.Name = "cbGridLinesMinorIntervalOffsetType";
			this.cbGridLinesMinorIntervalOffsetType.Size = new System.Drawing.Size(121, 21);
			this.cbGridLinesMinorIntervalOffsetType.TabIndex = 11;
			this.cbGridLinesMinorIntervalOffsetType.SelectedIndexChanged += new System.EventHandler(this.cbGridLinesMinorIntervalOffsetType_SelectedIndexChanged);
			// 
			// tbGridLinesMinorIntervalOffset
			// 
			this.tbGridLinesMinorIntervalOffset.Location = new System.Drawing.Point(99, 76);
			this.tbGridLinesMinorIntervalOffset.Name = "tbGridLinesMinorIntervalOffset";
			this.tbGridLinesMinorIntervalOffset.Size = new System.Drawing.Size(119, 20);
			this.tbGridLinesMinorIntervalOffset.TabIndex = 9;
			this.tbGridLinesMinorIntervalOffset.TextChanged += new System.EventHandler(this.tbGridLinesMinorIntervalOffset_TextChanged);
			// 
			// lblGridLinesMinorIntervalOffset
			// 
			this.lblGridLinesMinorIntervalOffset.AutoSize = true;
			this.lblGridLinesMinorIntervalOffset.Location = new System.Drawing.Point(12, 79);
			this.lblGridLinesMinorIntervalOffset.Name = "lblGridLinesMinorIntervalOffset";
			this.lblGridLinesMinorIntervalOffset.Size = new System.Drawing.Size(38, 13);
			this.lblGridLinesMinorIntervalOffset.TabIndex = 8;
			this.lblGridLinesMinorIntervalOffset.Text = "Offset:";
			// 
			// lblGridLinesMinorIntervalOffsetType
			// 
			this.lblGridLinesMinorIntervalOffsetType.AutoSize = true;
			this.lblGridLinesMinorIntervalOffsetType.Location = new System.Drawing.Point(254, 79);
			this.lblGridLinesMinorIntervalOffsetType.Name = "lblGridLinesMinorIntervalOffsetType";
			this.lblGridLinesMinorIntervalOffsetType.Size = new System.Drawing.Size(61, 13);
			this.lblGridLinesMinorIntervalOffsetType.TabIndex = 10;
			this.lblGridLinesMinorIntervalOffsetType.Text = "Offset type:";
			// 
			// cbGridLinesMinorIntervalType
			// 
			this.cbGridLinesMinorIntervalType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbGridLinesMinorIntervalType.FormattingEnabled = true;
			this.cbGridLinesMinorIntervalType.Location = new System.Drawing.Point(351, 50);
			this.cbGridLinesMinorIntervalType.Name = "cbGridLinesMinorIntervalType";
			this.cbGridLinesMinorIntervalType.Size = new System.Drawing.Size(121, 21);
			this.cbGridLinesMinorIntervalType.TabIndex = 7;
			this.cbGridLinesMinorIntervalType.SelectedIndexChanged += new System.EventHandler(this.cbGridLinesMinorIntervalType_SelectedIndexChanged);
			// 
			// tbGridLinesMinorInterval
			// 
			this.tbGridLinesMinorInterval.Location = new System.Drawing.Point(99, 50);
			this.tbGridLinesMinorInterval.Name = "tbGridLinesMinorInterval";
			this.tbGridLinesMinorInterval.Size = new System.Drawing.Size(119, 20);
			this.tbGridLinesMinorInterval.TabIndex = 5;
			this.tbGridLinesMinorInterval.TextChanged += new System.EventHandler(this.tbGridLinesMinorInterval_TextChanged);
			// 
			// lblGridLinesMinorInterval
			// 
			this.lblGridLinesMinorInterval.AutoSize = true;
			this.lblGridLinesMinorInterval.Location = new System.Drawing.Point(12, 53);
			this.lblGridLinesMinorInterval.Name = "lblGridLinesMinorInterval";
			this.lblGridLinesMinorInterval.Size = new System.Drawing.Size(45, 13);
			this.lblGridLinesMinorInterval.TabIndex = 4;
			this.lblGridLinesMinorInterval.Text = "Interval:";
			// 
			// lblGridLinesMinorIntervalType
			// 
			this.lblGridLinesMinorIntervalType.AutoSize = true;
			this.lblGridLinesMinorIntervalType.Location = new System.Drawing.Point(254, 53);
			this.lblGridLinesMinorIntervalType.Name = "lblGridLinesMinorIntervalType";
			this.lblGridLinesMinorIntervalType.Size = new System.Drawing.Size(68, 13);
			this.lblGridLinesMinorIntervalType.TabIndex = 6;
			this.lblGridLinesMinorIntervalType.Text = "Interval type:";
			// 
			// btnGridLinesMinorLineStyle
			// 
			this.btnGridLinesMinorLineStyle.Location = new System.Drawing.Point(351, 26);
			this.btnGridLinesMinorLineStyle.Name = "btnGridLinesMinorLineStyle";
			this.btnGridLinesMinorLineStyle.Size = new System.Drawing.Size(24, 23);
			this.btnGridLinesMinorLineStyle.TabIndex = 3;
			this.btnGridLinesMinorLineStyle.UseVisualStyleBackColor = true;
			this.btnGridLinesMinorLineStyle.Click += new System.EventHandler(this.btnGridLinesMinorLineStyle_Click);
			// 
			// cbGridLinesMinorVisibility
			// 
			this.cbGridLinesMinorVisibility.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbGridLinesMinorVisibility.FormattingEnabled = true;
			this.cbGridLinesMinorVisibility.Location = new System.Drawing.Point(100, 23);
			this.cbGridLinesMinorVisibility.Name = "cbGridLinesMinorVisibility";
			this.cbGridLinesMinorVisibility.Size = new System.Drawing.Size(119, 21);
			this.cbGridLinesMinorVisibility.TabIndex = 1;
			this.cbGridLinesMinorVisibility.SelectedIndexChanged += new System.EventHandler(this.cbGridLinesMinorVisibility_SelectedIndexChanged);
			// 
			// lblGridLinesMinorVisibility
			// 
			this.lblGridLinesMinorVisibility.AutoSize = true;
			this.lblGridLinesMinorVisibility.Location = new System.Drawing.Point(13, 26);
			this.lblGridLinesMinorVisibility.Name = "lblGridLinesMinorVisibility";
			this.lblGridLinesMinorVisibility.Size = new System.Drawing.Size(40, 13);
			this.lblGridLinesMinorVisibility.TabIndex = 0;
			this.lblGridLinesMinorVisibility.Text = "Visible:";
			// 
			// gbGridLinesMajor
			// 
			this.gbGridLinesMajor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.gbGridLinesMajor.Controls.Add(this.lblGridLinesMajorLineStyle);
			this.gbGridLinesMajor.Controls.Add(this.cbGridLinesMajorIntervalOffsetType);
			this.gbGridLinesMajor.Controls.Add(this.tbGridLinesMajorIntervalOffset);
			this.gbGridLinesMajor.Controls.Add(this.lblGridLinesMajorIntervalOffset);
			this.gbGridLinesMajor.Controls.Add(this.lblGridLinesMajorIntervalOffserType);
			this.gbGridLinesMajor.Controls.Add(this.cbGridLinesMajorIntervalType);
			this.gbGridLinesMajor.Controls.Add(this.tbGridLinesMajorInterval);
			this.gbGridLinesMajor.Controls.Add(this.lblGridLinesMajorInterval);
			this.gbGridLinesMajor.Controls.Add(this.lblGridLinesMajorIntervalType);
			this.gbGridLinesMajor.Controls.Add(this.btnGridLinesMajorLineStyle);
			this.gbGridLinesMajor.Controls.Add(this.cbGridLinesMajorVisibility);
			this.gbGridLinesMajor.Controls.Add(this.lblGridLinesMajorVisibility);
			this.gbGridLinesMajor.Location = new System.Drawing.Point(15, 11);
			this.gbGridLinesMajor.Name = "gbGridLinesMajor";
			this.gbGridLinesMajor.Size = new System.Drawing.Size(487, 118);
			this.gbGridLinesMajor.TabIndex = 0;
			this.gbGridLinesMajor.TabStop = false;
			this.gbGridLinesMajor.Text = "Major grid lines";
			// 
			// lblGridLinesMajorLineStyle
			// 
			this.lblGridLinesMajorLineStyle.AutoSize = true;
			this.lblGridLinesMajorLineStyle.Location = new System.Drawing.Point(255, 31);
			this.lblGridLinesMajorLineStyle.Name = "lblGridLinesMajorLineStyle";
			this.lblGridLinesMajorLineStyle.Size = new System.Drawing.Size(30, 13);
			this.lblGridLinesMajorLineStyle.TabIndex = 2;
			this.lblGridLinesMajorLineStyle.Text = "Line:";
			// 
			// cbGridLinesMajorIntervalOffsetType
			// 
			this.cbGridLinesMajorIntervalOffsetType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbGridLinesMajorIntervalOffsetType.FormattingEnabled = true;
			this.cbGridLinesMajorIntervalOffsetType.Location = new System.Drawing.Point(351, 76);
			this.cbGridLinesMajorIntervalOffsetType.Name = "cbGridLinesMajorIntervalOffsetType";
			this.cbGridLinesMajorIntervalOffsetType.Size = new System.Drawing.Size(121, 21);
			this.cbGridLinesMajorIntervalOffsetType.TabIndex = 11;
			this.cbGridLinesMajorIntervalOffsetType.SelectedIndexChanged += new System.EventHandler(this.cbGridLinesMajorIntervalOffsetType_SelectedIndexChanged);
			// 
			// tbGridLinesMajorIntervalOffset
			// 
			this.tbGridLinesMajorIntervalOffset.Location = new System.Drawing.Point(99, 76);
			this.tbGridLinesMajorIntervalOffset.Name = "tbGridLinesMajorIntervalOffset";
			this.tbGridLinesMajorIntervalOffset.Size = new System.Drawing.Size(119, 20);
			this.tbGridLinesMajorIntervalOffset.TabIndex = 9;
			this.tbGridLinesMajorIntervalOffset.TextChanged += new System.EventHandler(this.tbGridLinesMajorIntervalOffset_TextChanged);
			// 
			// lblGridLinesMajorIntervalOffset
			// 
			this.lblGridLinesMajorIntervalOffset.AutoSize = true;
			this.lblGridLinesMajorIntervalOffset.Location = new System.Drawing.Point(12, 79);
			this.lblGridLinesMajorIntervalOffset.Name = "lblGridLinesMajorIntervalOffset";
			this.lblGridLinesMajorIntervalOffset.Size = new System.Drawing.Size(38, 13);
			this.lblGridLinesMajorIntervalOffset.TabIndex = 8;
			this.lblGridLinesMajorIntervalOffset.Text = "Offset:";
			// 
			// lblGridLinesMajorIntervalOffserType
			// 
			this.lblGridLinesMajorIntervalOffserType.AutoSize = true;
			this.lblGridLinesMajorIntervalOffserType.Location = new System.Drawing.Point(254, 79);
			this.lblGridLinesMajorIntervalOffserType.Name = "lblGridLinesMajorIntervalOffserType";
			this.lblGridLinesMajorIntervalOffserType.Size = new System.Drawing.Size(61, 13);
			this.lblGridLinesMajorIntervalOffserType.TabIndex = 10;
			this.lblGridLinesMajorIntervalOffserType.Text = "Offset type:";
			// 
			// cbGridLinesMajorIntervalType
			// 
			this.cbGridLinesMajorIntervalType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbGridLinesMajorIntervalType.FormattingEnabled = true;
			this.cbGridLinesMajorIntervalType.Location = new System.Drawing.Point(351, 50);
			this.cbGridLinesMajorIntervalType.Name = "cbGridLinesMajorIntervalType";
			this.cbGridLinesMajorIntervalType.Size = new System.Drawing.Size(121, 21);
			this.cbGridLinesMajorIntervalType.TabIndex = 7;
			this.cbGridLinesMajorIntervalType.SelectedIndexChanged += new System.EventHandler(this.cbGridLinesMajorIntervalType_SelectedIndexChanged);
			// 
			// tbGridLinesMajorInterval
			// 
			this.tbGridLinesMajorInterval.Location = new System.Drawing.Point(99, 50);
			this.tbGridLinesMajorInterval.Name = "tbGridLinesMajorInterval";
			this.tbGridLinesMajorInterval.Size = new System.Drawing.Size(119, 20);
			this.tbGridLinesMajorInterval.TabIndex = 5;
			this.tbGridLinesMajorInterval.TextChanged += new System.EventHandler(this.tbGridLinesMajorInterval_TextChanged);
			// 
			// lblGridLinesMajorInterval
			// 
			this.lblGridLinesMajorInterval.AutoSize = true;
			this.lblGridLinesMajorInterval.Location = new System.Drawing.Point(12, 53);
			this.lblGridLinesMajorInterval.Name = "lblGridLinesMajorInterval";
			this.lblGridLinesMajorInterval.Size = new System.Drawing.Size(45, 13);
			this.lblGridLinesMajorInterval.TabIndex = 4;
			this.lblGridLinesMajorInterval.Text = "Interval:";
			// 
			// lblGridLinesMajorIntervalType
			// 
			this.lblGridLinesMajorIntervalType.AutoSize = true;
			this.lblGridLinesMajorIntervalType.Location = new System.Drawing.Point(254, 53);
			this.lblGridLinesMajorIntervalType.Name = "lblGridLinesMajorIntervalType";
			this.lblGridLinesMajorIntervalType.Size = new System.Drawing.Size(68, 13);
			this.lblGridLinesMajorIntervalType.TabIndex = 6;
			this.lblGridLinesMajorIntervalType.Text = "Interval type:";
			// 
			// btnGridLinesMajorLineStyle
			// 
			this.btnGridLinesMajorLineStyle.Location = new System.Drawing.Point(351, 26);
			this.btnGridLinesMajorLineStyle.Name = "btnGridLinesMajorLineStyle";
			this.btnGridLinesMajorLineStyle.Size = new System.Drawing.Size(24, 23);
			this.btnGridLinesMajorLineStyle.TabIndex = 3;
			this.btnGridLinesMajorLineStyle.UseVisualStyleBackColor = true;
			this.btnGridLinesMajorLineStyle.Click += new System.EventHandler(this.btnGridLinesMajorLineStyle_Click);
			// 
			// cbGridLinesMajorVisibility
			// 
			this.cbGridLinesMajorVisibility.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbGridLinesMajorVisibility.FormattingEnabled = true;
			this.cbGridLinesMajorVisibility.Location = new System.Drawing.Point(100, 23);
			this.cbGridLinesMajorVisibility.Name = "cbGridLinesMajorVisibility";
			this.cbGridLinesMajorVisibility.Size = new System.Drawing.Size(119, 21);
			this.cbGridLinesMajorVisibility.TabIndex = 1;
			this.cbGridLinesMajorVisibility.SelectedIndexChanged += new System.EventHandler(this.cbGridLinesMajorVisibility_SelectedIndexChanged);
			// 
			// lblGridLinesMajorVisibility
			// 
			this.lblGridLinesMajorVisibility.AutoSize = true;
			this.lblGridLinesMajorVisibility.Location = new System.Drawing.Point(13, 26);
			this.lblGridLinesMajorVisibility.Name = "lblGridLinesMajorVisibility";
			this.lblGridLinesMajorVisibility.Size = new System.Drawing.Size(40, 13);
			this.lblGridLinesMajorVisibility.TabIndex = 0;
			this.lblGridLinesMajorVisibility.Text = "Visible:";
			// 
			// OKButton
			// 
			this.OKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKButton.Location = new System.Drawing.Point(382, 426);
			this.OKButton.Name = "OKButton";
			this.OKButton.Size = new System.Drawing.Size(75, 23);
			this.OKButton.TabIndex = 0;
			this.OKButton.Text = "OK";
			this.OKButton.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(463, 426);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// Chart2008AxisProperties
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(550, 461);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.OKButton);
			this.Controls.Add(this.tabControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Chart2008AxisProperties";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "AxisProperties";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ChartProperties_FormClosing);
			this.tabControl.ResumeLayout(false);
			this.tpGeneral.ResumeLayout(false);
			this.tpGeneral.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudGeneralLogarithmicScaleBase)).EndInit();
			this.tpLabels.ResumeLayout(false);
			this.tpLabels.PerformLayout();
			this.gbLabels.ResumeLayout(false);
			this.gbLabels.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudLabelsLabelRotationAngle)).EndInit();
			this.gbLabelsEnableAutoFit.ResumeLayout(false);
			this.gbLabelsEnableAutoFit.PerformLayout();
			this.tpTickMarks.ResumeLayout(false);
			this.gbTickMarksMinor.ResumeLayout(false);
			this.gbTickMarksMinor.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudTickMarksMinorLength)).EndInit();
			this.gbTickMarksMajor.ResumeLayout(false);
			this.gbTickMarksMajor.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudTickMarksMajorLength)).EndInit();
			this.tpGridLines.ResumeLayout(false);
			this.gbGridLinesMinor.ResumeLayout(false);
			this.gbGridLinesMinor.PerformLayout();
			this.gbGridLinesMajor.ResumeLayout(false);
			this.gbGridLinesMajor.PerformLayout();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.TabControl tabControl;
		/// <summary>
		/// Its DialogResult of OK is what FormClosing checks before saving and copying the clone
		/// back.
		/// </summary>
		private System.Windows.Forms.Button OKButton;
		/// <summary>
		/// Also the form's CancelButton. Closing through it leaves the caller's chart as it was.
		/// </summary>
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TabPage tpGeneral;
		private System.Windows.Forms.Button btnGeneralTitleStyle;
		private System.Windows.Forms.TextBox tbGeneralTitle;
		private System.Windows.Forms.Label lblGeneralTitle;
		private System.Windows.Forms.TextBox tbGeneralScaleCrossAt;
		private System.Windows.Forms.Label lblGeneralScaleCrossAt;
		private System.Windows.Forms.TextBox tbGeneralScaleMaximum;
		private System.Windows.Forms.Label lblGeneralScaleMaximum;
		private System.Windows.Forms.TextBox tbGenaralScaleMinimum;
		private System.Windows.Forms.Label lblGeneralScaleMinimum;
		private System.Windows.Forms.Label lblGeneralSideMargins;
		private System.Windows.Forms.CheckBox chbGeneralReversed;
		private System.Windows.Forms.CheckBox chbGeneralEnableScaleBreaks;
		private System.Windows.Forms.CheckBox chbGeneralNumericOrTimeScaleValues;
		private System.Windows.Forms.CheckBox chbGeneralLogarithmicScale;
		private System.Windows.Forms.CheckBox chbGeneralInterlacedStripes;
		private System.Windows.Forms.TabPage tpLabels;
		private System.Windows.Forms.TabPage tpTickMarks;
		private System.Windows.Forms.TabPage tpGridLines;
		private System.Windows.Forms.Button btnLabelsStyle;
		private System.Windows.Forms.CheckBox chbLabelsShowLabels;
		private System.Windows.Forms.Label lblGeneralTitlePosition;
		private System.Windows.Forms.ComboBox cbGeneralTitleOrientation;
		private System.Windows.Forms.Label lblGeneralTitleOrientation;
		private System.Windows.Forms.ComboBox cbGeneralTitlePosition;
		/// <summary>
		/// A DropDownList of ChartAxisVisible values. SaveData casts its selection to that enum.
		/// </summary>
		private System.Windows.Forms.ComboBox cbGeneralAxisVisible;
		private System.Windows.Forms.Label lblGeneralAxisVisible;
		private System.Windows.Forms.CheckBox chbGeneralAlwaysIncludeZero;
		/// <summary>
		/// Range 2 to 100 from the designer. It stays disabled until the log scale box is ticked.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nudGeneralLogarithmicScaleBase;
		private System.Windows.Forms.Label lblGeneralLogarithmicScaleBase;
		/// <summary>
		/// Editable, because the designer leaves the default DropDown style, unlike the enum
		/// combos, which are DropDownList.
		/// </summary>
		private System.Windows.Forms.ComboBox cbGeneralInterlacedStripesColor;
		private System.Windows.Forms.Label lblGeneralInterlacedStripesColor;
		private System.Windows.Forms.ComboBox cbGeneralArrowStyle;
		private System.Windows.Forms.Label lblGeneralArrowStyle;
		private System.Windows.Forms.ComboBox cbGeneralSideMargins;
		/// <summary>
		/// Holds every label option except Show labels and the style button, and is enabled only
		/// while Show labels is ticked.
		/// </summary>
		private System.Windows.Forms.GroupBox gbLabels;
		private System.Windows.Forms.Label lblGeneralLine;
		private System.Windows.Forms.Button btnGeneralLineStyle;
		private System.Windows.Forms.CheckBox chbLabelsHideFirstAndLastLabel;
		/// <summary>
		/// Range -90 to 90 from the designer. It is enabled only while auto-fit is disabled.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nudLabelsLabelRotationAngle;
		private System.Windows.Forms.Label lblLabelsLabelRotationAngle;
		private System.Windows.Forms.RadioButton rbLabelsDisableAutoFit;
		/// <summary>
		/// Holds the auto-fit options. It is enabled only while the Enable auto-fit button is
		/// checked.
		/// </summary>
		private System.Windows.Forms.GroupBox gbLabelsEnableAutoFit;
		private System.Windows.Forms.CheckBox chbLabelsLabelsCanBeWrapped;
		private System.Windows.Forms.CheckBox chbLabelsLabelsCanBeRotated;
		private System.Windows.Forms.CheckBox chbLabelsLabelsCanBeOffset;
		private System.Windows.Forms.CheckBox chbLabelsFontCanBeDecreasedTo;
		private System.Windows.Forms.CheckBox chbLabelsFontCanBeIncreasedUpTo;
		private System.Windows.Forms.RadioButton rbLabelsEnableAutoFit;
		/// <summary>
		/// A DropDownList of AllowLabelRotation values, disabled unless its checkbox is ticked.
		/// </summary>
		private System.Windows.Forms.ComboBox cbLabelsLabelsCanBeRotated;
		private System.Windows.Forms.ComboBox cbLabelsFontCanBeDecreasedTo;
		/// <summary>
		/// Editable, with font-size names as suggestions. Its Text is parsed as a Unit on each
		/// save.
		/// </summary>
		private System.Windows.Forms.ComboBox cbLabelsFontCanBeIncreasedUpTo;
		private System.Windows.Forms.ComboBox cbGeneralIntervalType;
		private System.Windows.Forms.TextBox tbGeneralInterval;
		private System.Windows.Forms.Label lblGeneralInterval;
		private System.Windows.Forms.Label lblGeneralIntervalType;
		private System.Windows.Forms.ComboBox cbLabelsIntervalType;
		private System.Windows.Forms.TextBox tbLabelsInterval;
		private System.Windows.Forms.Label lblLabelsInterval;
		private System.Windows.Forms.Label lblLablesIntervalType;
		private System.Windows.Forms.ComboBox cbGeneralIntervalOffsetType;
		private System.Windows.Forms.TextBox tbGeneralIntervalOffset;
		private System.Windows.Forms.Label lblGeneralIntervalOffset;
		private System.Windows.Forms.Label lblGeneralIntervalOffsetType;
		private System.Windows.Forms.ComboBox cbLabelsIntervalOffsetType;
		private System.Windows.Forms.TextBox tbLabelsIntervalOffset;
		private System.Windows.Forms.Label lblLabelsIntervalOffset;
		private System.Windows.Forms.Label lblLabelsIntervalOffsetType;
		private System.Windows.Forms.GroupBox gbTickMarksMajor;
		private System.Windows.Forms.Label lblTickMarksMajorLineStyle;
		/// <summary>
		/// Keeps the default 0 to 100 range. Its value is saved as Length text on the major tick
		/// marks.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nudTickMarksMajorLength;
		private System.Windows.Forms.Label lblTickMarksMajorLength;
		private System.Windows.Forms.ComboBox cbTickMarksMajorPosition;
		private System.Windows.Forms.Label lblTickMarksMajorPosition;
		private System.Windows.Forms.ComboBox cbTickMarksMajorIntervalOffsetType;
		private System.Windows.Forms.TextBox tbTickMarksMajorIntervalOffset;
		private System.Windows.Forms.Label lblTickMarksMajorIntervalOffset;
		private System.Windows.Forms.Label lblTickMarksMajorIntervalOffsetType;
		private System.Windows.Forms.ComboBox cbTickMarksMajorIntervalType;
		private System.Windows.Forms.TextBox tbTickMarksMajorInterval;
		private System.Windows.Forms.Label lblTickMarksMajorInterval;
		private System.Windows.Forms.Label lblTickMarksMajorIntervalType;
		private System.Windows.Forms.Button btnTickMarksMajorLineStyle;
		private System.Windows.Forms.ComboBox cbTickMarksMajorVisibility;
		private System.Windows.Forms.Label lblTickMarksMajorVisibility;
		private System.Windows.Forms.GroupBox gbTickMarksMinor;
		private System.Windows.Forms.Label lblTickMarksMinorLineStyle;
		/// <summary>
		/// Keeps the default 0 to 100 range. Its value is saved as Length text on the minor tick
		/// marks.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nudTickMarksMinorLength;
		private System.Windows.Forms.Label lblTickMarksMinorLength;
		private System.Windows.Forms.ComboBox cbTickMarksMinorPosition;
		private System.Windows.Forms.Label lblTickMarksMinorPosition;
		private System.Windows.Forms.ComboBox cbTickMarksMinorIntervalOffsetType;
		private System.Windows.Forms.TextBox tbTickMarksMinorIntervalOffset;
		private System.Windows.Forms.Label lblTickMarksMinorIntervalOffset;
		private System.Windows.Forms.Label lblTickMarksMinorIntervalOffsetType;
		private System.Windows.Forms.ComboBox cbTickMarksMinorIntervalType;
		private System.Windows.Forms.TextBox tbTickMarksMinorInterval;
		private System.Windows.Forms.Label lblTickMarksMinorInterval;
		private System.Windows.Forms.Label lblTickMarksMinorIntervalType;
		private System.Windows.Forms.Button btnTickMarksMinorLineStyle;
		private System.Windows.Forms.ComboBox cbTickMarksMinorVisibility;
		private System.Windows.Forms.Label lblTickMarksMinorVisibility;
		private System.Windows.Forms.GroupBox gbGridLinesMajor;
		private System.Windows.Forms.Label lblGridLinesMajorLineStyle;
		private System.Windows.Forms.ComboBox cbGridLinesMajorIntervalOffsetType;
		private System.Windows.Forms.TextBox tbGridLinesMajorIntervalOffset;
		private System.Windows.Forms.Label lblGridLinesMajorIntervalOffset;
		private System.Windows.Forms.Label lblGridLinesMajorIntervalOffserType;
		private System.Windows.Forms.ComboBox cbGridLinesMajorIntervalType;
		private System.Windows.Forms.TextBox tbGridLinesMajorInterval;
		private System.Windows.Forms.Label lblGridLinesMajorInterval;
		private System.Windows.Forms.Label lblGridLinesMajorIntervalType;
		private System.Windows.Forms.Button btnGridLinesMajorLineStyle;
		/// <summary>
		/// A DropDownList of ChartGridLinesEnabled values for the major grid lines.
		/// </summary>
		private System.Windows.Forms.ComboBox cbGridLinesMajorVisibility;
		private System.Windows.Forms.Label lblGridLinesMajorVisibility;
		private System.Windows.Forms.GroupBox gbGridLinesMinor;
		private System.Windows.Forms.Label lblGridLinesMinorLineStyle;
		private System.Windows.Forms.ComboBox cbGridLinesMinorIntervalOffsetType;
		private System.Windows.Forms.TextBox tbGridLinesMinorIntervalOffset;
		private System.Windows.Forms.Label lblGridLinesMinorIntervalOffset;
		private System.Windows.Forms.Label lblGridLinesMinorIntervalOffsetType;
		private System.Windows.Forms.ComboBox cbGridLinesMinorIntervalType;
		private System.Windows.Forms.TextBox tbGridLinesMinorInterval;
		private System.Windows.Forms.Label lblGridLinesMinorInterval;
		private System.Windows.Forms.Label lblGridLinesMinorIntervalType;
		private System.Windows.Forms.Button btnGridLinesMinorLineStyle;
		/// <summary>
		/// A DropDownList of ChartGridLinesEnabled values for the minor grid lines.
		/// </summary>
		private System.Windows.Forms.ComboBox cbGridLinesMinorVisibility;
		private System.Windows.Forms.Label lblGridLinesMinorVisibility;
		#endregion
    }
}
