/*
 * Sets the caption of each tab page, label, button, check box, radio button and filter grid column
 * on the chart properties form, and the form's own title, from localized resource strings. Most
 * captions come from CyraVex.Resources.Text.GetLocal, which is given the executing assembly and a
 * dotted key. Keys under the Common segment are reused for several controls here, while keys under
 * ChartProperties are specific to this form. Punctuation is added in code rather than taken from
 * the resource: a colon after field labels, and " ..." after some buttons. LoadTextResources reads
 * every control field it touches, so it must run after those controls have been created, or the
 * first null field throws a NullReferenceException.
 */
using System.Reflection;
using System.Windows.Forms;

namespace CyraVex.Designer.RDLReport
{
    public partial class ChartProperties : System.Windows.Forms.Form
    {
        //------------------------ TextResources -------------------------
        private void LoadTextResources()
        {
            // The General tab comes first. Each call passes Assembly.GetExecutingAssembly(), which
            // returns the assembly that contains this method, so GetLocal looks up keys against
            // this designer assembly. Moving the method into another assembly would change which
            // resources are searched.
            this.tpGeneral.Text                            = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.General");
            // The resource value holds only the words, and " ..." is appended in code. Changing
            // the ellipsis therefore means editing this line, not the resource files. The chart
            // area style button on the next line gets no suffix.
            this.btnGeneralPlotAreaStyle.Text              = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.PlotAreaStyle") + " ...";
            this.btnGeneralChartAreaStyle1.Text            = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.ChartAreaStyle");
            // Labels take the bare resource word plus a ":" appended here. For example, a
            // ChartType value of "Chart type" is shown as "Chart type:".
            this.lblGeneralChartType.Text                  = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.ChartType") + ":";
            // The Title key sits under Common, not ChartProperties. The X and Y axis title labels
            // further down use the same key, so editing that one resource changes all three
            // captions.
            this.lblGeneralTitle.Text                      = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Title") + ":";
            this.lblGeneralPalette.Text                    = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Palette") + ":";
            this.lblGeneralName.Text                       = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Name") + ":";
            // The Data tab holds three lists: series groups, category groups and values. Each list
            // has its own Add, Edit and Remove buttons.
            this.tpData.Text                               = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Data");
            // The three Remove buttons share Common.Remove and the three Add buttons share
            // Common.Add. The Edit buttons share ChartProperties.Edit instead, so Edit and
            // Add/Remove come from different key groups even though they sit side by side.
            this.btnDataSeriesGroupsRemove.Text            = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Remove");
            // Edit captions get the " ..." suffix, but Add and Remove captions get none.
            this.btnDataSeriesGroupsEdit.Text              = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Edit") + " ...";
            this.btnDataSeriesGroupsAdd.Text               = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Add");
            this.lblDataSeriesGroups.Text                  = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.DataSeriesGroups") + ":";
            this.btnDataCategoryGroupsRemove.Text          = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Remove");
            this.btnDataCategoryGroupsEdit.Text            = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Edit") + " ...";
            this.btnDataCategoryGroupsAdd.Text             = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Add");
            // Key names do not always mirror control names: this label uses CategoryGroups, while
            // the series label above uses DataSeriesGroups. To find a caption, search by key
            // rather than by field name.
            this.lblDataCategoryGroups.Text                = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.CategoryGroups") + ":";
            this.btnDataValuesRemove.Text                  = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Remove");
            this.btnDataValuesEdit.Text                    = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Edit") + " ...";
            this.btnDataValuesAdd.Text                     = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Add");
            // Values and DataSetName come from Common, unlike the other Data tab keys.
            this.lblDataValues.Text                        = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Values") + ":";
            this.lblDataDataSetName.Text                   = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.DataSetName") + ":";
            // The X axis tab. Its checkbox, label and radio button keys are reused almost one for
            // one by the Y axis block below.
            this.tpXAxis.Text                              = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.XAxis");
            // Only the X axis block sets a NumericOrTimeScaleValues caption. The Y axis block has
            // no line for a matching checkbox.
            this.cbXAxisNumericOrTimeScaleValues.Text      = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.NumericOrTimeScaleValues");
            this.cbXAxisLogarithmicScale.Text              = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.LogarithmicScale");
            this.cbXAxisInterlacedStripes.Text             = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.InterlacedStripes");
            this.cbXAxisReversed.Text                      = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Reversed");
            this.cbXAxisSideMargins.Text                   = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.SideMargins");
            // Tick mark, cross-at and scale labels all get the ":" suffix.
            this.lblXAxisMinorTickMark.Text                = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.MinorTickMark") + ":";
            this.lblXAxisMajorTickMark.Text                = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.MajorTickMark") + ":";
            this.lblXAxisCrossAt.Text                      = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.CrossAt") + ":";
            this.lblXAxisScaleMaximum.Text                 = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Maximum") + ":";
            this.lblXAxisScaleMinimum.Text                 = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Minimum") + ":";
            this.lblXAxisScale.Text                        = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Scale") + ":";
            // The X axis title alignment options are Left, Center and Right. The Y axis uses Top,
            // Center and Bottom. Only TitleAlignCenter is shared between the two axes.
            this.rbXAxisTitleAlignRight.Text               = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.TitleAlignRight");
            this.rbXAxisTitleAlignCenter.Text              = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.TitleAlignCenter");
            this.rbXAxisTitleAlignLeft.Text                = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.TitleAlignLeft");
            this.lblXAxisTitleAlign.Text                   = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.TitleAlign") + ":";
            // The minor and major interval labels share the single Interval key. On screen they
            // can only be told apart by the gridline checkboxes set next to them.
            this.lblXAxisMinorInterval.Text                = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Interval") + ":";
            this.cbXAxisMinorGridlines.Text                = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.MinorGridlines");
            this.lblXAxisMajorInterval.Text                = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Interval") + ":";
            this.cbXAxisMajorGridlines.Text                = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.MajorGridlines");
            // Checkbox captions such as ShowLabels and MajorGridlines are used as stored, with no
            // colon, because the text sits beside the box rather than before an input.
            this.cbXAxisShowLabels.Text                    = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.ShowLabels");
            this.lblXAxisTitle.Text                        = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Title") + ":";
            // The Y axis tab repeats the X axis keys: LogarithmicScale, InterlacedStripes,
            // Reversed, SideMargins, the tick marks, CrossAt, the scale bounds and Interval. A
            // change to any of those resources shows up on both tabs.
            this.tpYAxis.Text                              = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.YAxis");
            // This uses the same LogarithmicScale key as the X axis checkbox above.
            this.cbYAxisLogaritmicScale.Text               = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.LogarithmicScale");
            this.cbYAxisInterlacedStripes.Text             = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.InterlacedStripes");
            this.cbYAxisReversed.Text                      = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Reversed");
            this.cbYAxisSideMargins.Text                   = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.SideMargins");
            this.lblYAxisMinorTickMark.Text                = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.MinorTickMark") + ":";
            this.lblYAxisMajorTickMark.Text                = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.MajorTickMark") + ":";
            this.lblYAxisCrossAt.Text                      = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.CrossAt") + ":";
            this.lblYAxisScaleMaximum.Text                 = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Maximum") + ":";
            this.lblYAxisScaleMinimum.Text                 = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Minimum") + ":";
            this.lblYAxisScale.Text                        = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Scale") + ":";
            // The vertical axis alignment options Bottom, Center and Top use their own keys,
            // except Center, which is shared with the X axis.
            this.rbYAxisTitleAlignBottom.Text              = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.TitleAlignBottom");
            this.rbYAxisTitleAlignCenter.Text              = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.TitleAlignCenter");
            this.rbYAxisTitleAlignTop.Text                 = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.TitleAlignTop");
            this.lblYAxisTitleAlign.Text                   = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.TitleAlign") + ":";
            // Both interval labels on this tab also resolve to the one Interval key. That makes
            // four controls across the two axis tabs that read that key.
            this.lblYAxisMinorInterval.Text                = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Interval") + ":";
            this.lblYAxisMajorInterval.Text                = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Interval") + ":";
            this.cbYAxisMinorGridLines.Text                = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.MinorGridlines");
            this.cbYAxisMajorGridLines.Text                = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.MajorGridlines");
            this.cbYAxisShowLabels.Text                    = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.ShowLabels");
            this.lblYAxisTitle.Text                        = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Title") + ":";
            // The Legend tab holds a visibility checkbox, a position label, a style button with
            // the ellipsis suffix, an inside-plot-area checkbox and three layout radio buttons.
            this.tpLegend.Text                             = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Legend");
            this.cbLegendShowLegend.Text                   = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.ShowLegend");
            this.lblLegendPosition.Text                    = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Position") + ":";
            this.btnLegendLegendStyle.Text                 = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.LegendStyle") + " ...";
            this.cbLegendDisplayLegendInsidePlotArea.Text  = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.DisplayLegendInsidePlotArea");
            // Table comes from ChartProperties, while Row and Column come from Common. The three
            // layout options therefore draw on two key groups.
            this.rbLegendLayoutTable.Text                  = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Table");
            this.rbLegendLayoutRow.Text                    = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Row");
            this.rbLegendLayoutColumn.Text                 = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Column");
            this.lblLegendLayout.Text                      = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Layout") + ":";
            // The 3D effect tab. Its key segment starts with a digit ("3DEffect"), which resource
            // lookups treat as ordinary text.
            this.tp3DEffect.Text                           = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.3DEffect");
            // The shading options are Realistic, Simple and None. None comes from Common, the
            // other two from ChartProperties.
            this.rb3DEffectShadingRealistic.Text           = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Realistic");
            this.rb3DEffectShadingSimple.Text              = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Simple");
            this.rb3DEffectShadingNone.Text                = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.None");
            this.lbl3DEffectShading.Text                   = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Shading") + ":";
            // Rotation, wall thickness and perspective labels get the ":" suffix like the other
            // field labels.
            this.lbl3DEffectVerticalRotation.Text          = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.VerticalRotation") + ":";
            this.lbl3DEffectWallThickness.Text             = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.WallThickness") + ":";
            this.lbl3DEffectPerspective.Text               = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Perspective") + ":";
            this.lbl3DeffectHorizontalRotation.Text        = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.HorizontalRotation") + ":";
            // The checkbox captions on this tab (3D visual effect, Orthographic, Clustered,
            // Cylinder) and the Defaults button are used without any suffix.
            this.cb3DEffectDisplayChartWith3dVisualEffect.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.DisplayChartWith3DVisualEffect");
            this.cb3DEffectOrthographic.Text               = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Orthographic");
            this.cb3DEffectClustered.Text                  = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Clustered");
            this.cb3DEffectCylinder.Text                   = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Cylinder");
            this.btn3DEffectDefaults.Text                  = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties.Defaults");
            // The Filters tab. Its column captions all come from Common keys.
            this.tpFilters.Text                            = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Filters");
            // These three entries are grid columns rather than controls, so the caption goes into
            // HeaderText instead of Text. Assigning Text here would leave the header unchanged.
            this.FiltersExpression.HeaderText              = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Expression");
            this.FiltersOperator.HeaderText                = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Operator");
            this.FiltersValue.HeaderText                   = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Value");
            // The label above the filter grid takes the Common.FilterGrid word plus ":".
            this.lblFiltersFilterGrid.Text                 = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.FilterGrid") + ":";
            // The Navigation tab has two labels, for the bookmark ID and the document map label,
            // both from Common keys.
            this.tpNavigation.Text                         = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Navigation");
            this.lblBookmarkId.Text               = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.BookmarkID") + ":";
            this.lblNavigationDocumentMapLabel.Text         = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.DocumentMapLabel") + ":";
            // OK and Cancel are fetched with Text.Get and a bare key, with no assembly and no
            // dotted namespace. They go through a different lookup from the GetLocal calls above,
            // so adding their keys to this assembly's ChartProperties or Common resources would
            // not affect them.
            this.OKButton.Text                             = CyraVex.Resources.Text.Get("OK");
            this.btnCancel.Text                            = CyraVex.Resources.Text.Get("Cancel");
            // The form's title bar text is set last. It uses the key ending in ChartProperties
            // with no further segment, which is the prefix of the form-specific keys rather than
            // one of them.
            this.Text                                      = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartProperties");
        }
    }
}
