/*
 * Runs a modal dialog for editing one report expression. A text box holds the expression, and a
 * category tree, a group list and a details list let the user browse constants, globals,
 * parameters, fields, datasets, referenced items, operators and functions and insert them at the
 * caret. Picking a tree node routes on its localized text to a builder whose groups fill the group
 * list. Picking a group then fills the details list or shows help text. Each edit is recorded for
 * undo and restarts a timer whose tick test-loads the expression into a throwaway local report and
 * colours the text by the result. Closing with OK re-runs that check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Security;
using System.Text;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using CyraVex.Designer.RDLReport.Element;
using CyraVex.DataEngine;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Forms.Exceptions;
using CyraVex.Objects;
using CyraVex.Resources;
using DataSet = CyraVex.Document.Template.RDLReport.DataSet;
using Report = CyraVex.Document.Template.RDLReport.Report;
using ReportParameter = Microsoft.Reporting.WinForms.ReportParameter;
using Rectangle = System.Drawing.Rectangle;

namespace CyraVex.Designer.RDLReport {
    public class EditExpression : Form {
        #region Fields
        /// <summary>
        /// Never null, because the InitialValue setter turns a null or empty input into "". It
        /// keeps the text as first passed in, while Value returns whatever the user has since
        /// edited.
        /// </summary>
        private string initialValue = "";
        /// <summary>
        /// Holds the text of the most recently selected tree node, set through the Category
        /// property, which also rebuilds the group list.
        /// </summary>
        private string category = "";

        /// <summary>
        /// These fields hold localized captions, category names and help texts, all filled by
        /// LoadTextResources before the tree is built. The category names also act as routing keys:
        /// SelectCategory compares a node's text against them by plain string equality. If two
        /// categories had the same translation, both nodes would route to whichever branch is
        /// tested first.
        /// </summary>
        private string strConstants;
        private string strGlobals;
        private string strParameters;
        private string strFields;
        private string strDatasets;
        private string strReferences;
        private string strTextBoxValues;
        private string strOperators;
        private string strArithmetic;
        private string strComparison;
        private string strConcatenation;
        private string strLogicalBitwise;
        private string strBitShift;
        private string strCommonFunctions;
        private string strText;
        private string strDateTime;
        private string strMath;
        private string strInspection;
        private string strProgramFlow;
        private string strAggregate;
        private string strFinancial;
        private string strConversion;
        private string strMiscellaneous;
        private string strAll;
        private string strNoConstantsAreAvailableForThisProperty;
        private string strExecutionTimeDescription;
        private string strPageNumberDescription;
        private string strReportFolderDescription;
        private string strReportNameDescription;
        private string strReportServerUrlDescription;
        private string strTotalPagesDescription;
        private string strUserIdDescription;
        private string strLanguageDescription;
        private string strReportHasNoLinkedDataSet;
        private string strReportHasNoDataSets;
        private string strArithmeticPowerDescription;
        private string strArithmeticMultipleDescription;
        private string strArithmeticDivideDescription;
        private string strArithmeticIntegerDivideDescription;
        private string strArithmeticModuloDescription;
        private string strArithmeticAddDescription;
        private string strArithmeticSubstractDescription;
        private string strComparisonLessThenDescription;
        private string strComparisonLeessEqualDescription;
        private string strComparisonGreateThenDescription;
        private string strComparisonGreateEqualDescription;
        private string strComparisonEqualDescription;
        private string strComparisonNotEqualDescription;
        private string strComparisonLikeDescription;
        private string strComparisonIsDescription;
        private string strConcatenationAndDescription;
        private string strConcatenationPlusDescription;
        private string strLogicalBitwiseAndDescription;
        private string strLogicalBitwiseNotDescription;
        private string strLogicalBitwiseOrDescription;
        private string strLogicalBitwiseXorDescription;
        private string strLogicalBitwiseAndAlsoDescription;
        private string strLogicalBitwiseOrElseDescription;
        private string strBitShiftRightDescription;
        private string strBitShiftLeftDescription;
        private string strTextFormatDescription;
        private string strTextFormatCurrencyDescription;
        private string strTextFormatDateTimeDescription;
        private string strTextFormatNumberDescription;
        private string strTextFormatPercentDescription;
        private string strTextGetCharDescription;
        private string strTextInStrDescription;
        private string strTextInStrRevDescription;
        private string strTextLCaseDescription;
        private string strTextLeftDescription;
        private string strTextLenDescription;
        private string strTextLSetDescription;
        private string strTextLTrimDescription;
        private string strTextMidDescription;
        private string strTextReplaceDescription;
        private string strTextRightDescription;
        private string strTextRSetDescription;
        private string strTextRTrimDescription;
        private string strTextSpaceDescription;
        private string strTextSplitDescription;
        private string strTextStrCompDescription;
        private string strTextStrDupDescription;
        private string strTextStrReverseDescription;
        private string strTextTrimDescription;
        private string strTextUCaseDescription;
        private string strDateTimeCDateDescription;
        private string strDateTimeDateAddDescription;
        private string strDateTimeDateDiffDescription;
        private string strDateTimeDatePartDescription;
        private string strDateTimeDateSerialDescription;
        private string strDateTimeDateStringDescription;
        private string strDateTimeDateValueDescription;
        private string strDateTimeDayDescription;
        private string strDateTimeFormatDateTimeDescription;
        private string strDateTimeHourDescription;
        private string strDateTimeMinuteDescription;
        private string strDateTimeMonthDescription;
        private string strDateTimeMonthNameDescription;
        private string strDateTimeNowDescription;
        private string strDateTimeSecondDescription;
        private string strDateTimeTimeOfDayDescription;
        private string strDateTimeTimerDescription;
        private string strDateTimeTimeSerialDescription;
        private string strDateTimeTimeStringDescription;
        private string strDateTimeTimeValueDescription;
        private string strDateTimeTodayDescription;
        private string strDateTimeWeekdayDescription;
        private string strDateTimeWeekdayNameDescription;
        private string strDateTimeYearDescription;
        private string strMathAbsDescription;
        private string strMathCeilingDescription;
        private string strMathExpDescription;
        private string strMathFixDescription;
        private string strMathFloorDescription;
        private string strMathIntDescription;
        private string strMathLogDescription;
        private string strMathLog10Description;
        private string strMathMaxDescription;
        private string strMathMinDescription;
        private string strMathPowDescription;
        private string strMathRoundDescription;
        private string strMathSignDescription;
        private string strMathSqrtDescription;
        private string strInspectionIsDateDescription;
        private string strInspectionIsNothingDescription;
        private string strInspectionIsNumericDescription;
        private string strProgramFlowIIfDescription;
        private string strProgramFlowSwitchDescription;
        private string strAggregateAvgDescription;
        private string strAggregateCountDescription;
        private string strAggregateCountDistinctDescription;
        private string strAggregateCountRowsDescription;
        private string strAggregateFirstDescription;
        private string strAggregateLastDescription;
        private string strAggregateMaxDescription;
        private string strAggregateMinDescription;
        private string strAggregateStDevDescription;
        private string strAggregateStDevPDescription;
        private string strAggregateSumDescription;
        private string strAggregateVarDescription;
        private string strAggregateVarPDescription;
        private string strAggregateRunningValueDescription;
        private string strAggregateAggregateDescription;
        private string strAggregateGetValueFromSet;
        private string strFinancialFVDescription;
        private string strFinancialIPmtDescription;
        private string strFinancialIRRDescription;
        private string strFinancialMIRRDescription;
        private string strFinancialNPerDescription;
        private string strFinancialNPVDescription;
        private string strFinancialPmtDescription;
        private string strFinancialPPmtDescription;
        private string strFinancialPVDescription;
        private string strFinancialRateDescription;
        private string strConversionCBoolDescription;
        private string strConversionCByteDescription;
        private string strConversionCCharDescription;
        private string strConversionCDateDescription;
        private string strConversionCDblDescription;
        private string strConversionCDecDescription;
        private string strConversionCIntDescription;
        private string strConversionCLngDescription;
        private string strConversionCObjDescription;
        private string strConversionCShortDescription;
        private string strConversionCSngDescription;
        private string strConversionCStrDescription;
        private string strConversionCTypeDescription;
        private string strConversionFixDescription;
        private string strConversionIntDescription;
        private string strConversionStrDescription;
        private string strConversionValDescription;
        private string strMiscellaneousRowNumberDescription;
        private string strReportHasNoParameters;
        /// <summary>
        /// Source of parameters, datasets and body items for the group builders and CheckErrors. It
        /// may be null: the builders then show their empty-state texts, and CheckErrors returns
        /// true at once without testing anything.
        /// </summary>
        private Report report;
        /// <summary>
        /// Items listed under Constants. When null, the constants group has no collection, so the
        /// description box shows the no-constants text instead of the details list.
        /// </summary>
        private ArrayList constList;
        /// <summary>
        /// Set to true only while UndoButton_Click writes an earlier text back into the box. This
        /// keeps ValueTextBox_TextChanged from recording the restored text as a new undo step.
        /// </summary>
        private bool undoing = false;
        /// <summary>
        /// Every text the box has held, oldest first, appended on each TextChanged that is not an
        /// undo. Its last entry therefore matches the current text, and undo steps back to the
        /// entry before it.
        /// </summary>
        private List<string> undoList = new List<string>();
        /// <summary>
        /// Names of Grouping entries found in the report body. They are computed lazily by
        /// GetGroupsNames on the first check that has a dataset, then reused for every later check
        /// while the dialog is open.
        /// </summary>
        private List<string> groupsNames;
        /// <summary>
        /// Display text (not internal name) of the dataset the expression is evaluated against. An
        /// empty string means no dataset, which hides the field list and skips the temporary data
        /// region in CheckErrors.
        /// </summary>
        private string dataSetText = "";
        /// <summary>
        /// Maps a group caption (key) to the text inserted for it (value). Each key becomes one
        /// group with a single entry.
        /// </summary>
        private SortedDictionary<string, string> textBoxValues;
        /// <summary>
        /// Names of report items that the expression may refer to. They are offered as
        /// ReportItems("name").Value snippets, and CheckErrors adds an empty textbox with each name
        /// so such references resolve.
        /// </summary>
        private List<string> references;
        #endregion
        /// <summary>
        /// Writing this property also writes the text box. That raises TextChanged, which records
        /// the first undo entry and starts the validation timer. The caret is then placed at the
        /// end so that later inserts append rather than replace.
        /// </summary>
        public string InitialValue {
            get { return initialValue; }
            set {
                initialValue = string.IsNullOrEmpty(value) ? "" : value;
                ValueTextBox.Text = initialValue;
                ValueTextBox.SelectionStart = initialValue.Length;
            }
        }

        /// <summary>
        /// The live text of the box, including any "= " prefix that InsertText added. This is what
        /// the caller should read after the dialog closes with OK.
        /// </summary>
        public string Value {
            get { return ValueTextBox.Text; }
        }

        /// <summary>
        /// Write-only. Assigning it does not refresh the tree or the cached group names. The
        /// Fields, Parameters and Datasets views only reflect it the next time their category is
        /// selected or the tree is rebuilt.
        /// </summary>
        public Report Report {
            set { report = value; }
        }

        /// <summary>
        /// Write-only list backing the Constants category. It is read only when that category is
        /// selected.
        /// </summary>
        public ArrayList ConstList {
            set { constList = value; }
        }

        /// <summary>
        /// Rebuilds the whole tree so that the Text Box Values node appears when the dictionary has
        /// at least one key. The rebuild also resets the selection to the Fields node.
        /// </summary>
        public SortedDictionary<string, string> TextBoxValues {
            set {
                textBoxValues = value;
                InitCategoryTree();
            }
        }

        /// <summary>
        /// Rebuilds the tree so that the References node appears only when the list is non-empty.
        /// The selection returns to Fields, as with TextBoxValues.
        /// </summary>
        public List<string> References {
            set {
                references = value;
                InitCategoryTree();
            }
        }

        /// <summary>
        /// A null value is stored as "". GetFieldGroups and CheckErrors compare this text with each
        /// dataset's Text, and treat "" as no dataset bound.
        /// </summary>
        public string DataSetText {
            get { return dataSetText; }
            set {
                if(value == null) {
                    dataSetText = "";
                } else {
                    dataSetText = value;
                }
            }
        }

        /// <summary>
        /// Element hosting the expression. CheckErrors places its test textbox in a page header
        /// when this is a HeaderElement, in a page footer when it is a FooterElement, and in the
        /// body otherwise.
        /// </summary>
        internal BaseElement ElementParent { get; set; }

        /// <summary>
        /// Setting a category immediately fills the group list by calling SelectCategory with the
        /// same name. The tree's AfterSelect handler sets it to the chosen node's text.
        /// </summary>
        protected string Category {
            get { return category; }
            set {
                category = value;
                SelectCategory(value);
            }
        }

        #region Members
        private IContainer components;
        private Button btnCancel;
        private Button btnOK;
        private Button UndoButton;
        private Button PastButton;
        private TextBox ValueTextBox;
        private TreeView CategoryTreeView;
        private ListBox GroupListBox;
        private GroupBox DescriptonGroupBox;
        private Label DescriptionLabel;
        private ListBox DetailsListBox;
        private Button btnCheckErrors;
        private Timer timer;

        /// <summary>
        /// The order matters. The controls must exist before captions are assigned, and the
        /// localized names must be loaded before InitCategoryTree uses them as node texts. The
        /// caret is then placed in the expression box.
        /// </summary>
        public EditExpression() {
            InitializeComponent();
            LoadTextResources();
            InitCategoryTree();
            ValueTextBox.Select();
        }

        /// <summary>
        /// Reads every caption and help text by key from the executing assembly's local resources.
        /// Cancel and OK come from the shared text table instead. Both the tree nodes and
        /// SelectCategory's routing read these fields, so this must run before either.
        /// </summary>
        private void LoadTextResources() {
            btnCancel.Text = CyraVex.Resources.Text.Get("CANCEL");
            btnOK.Text = CyraVex.Resources.Text.Get("OK");
            strConstants = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.Constants");
            strGlobals = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.Globals");
            strParameters = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Parameters");
            strFields = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.Fields");
            strDatasets = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.Datasets");
            strReferences = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.References");
            strTextBoxValues = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.TextBoxValues");
            strOperators = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.Operators");
            strArithmetic = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.Arithmetic");
            strComparison = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.Comparison");
            strConcatenation = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.Concatenation");
            strLogicalBitwise = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.LogicalBitwise");
            strBitShift = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.BitShift");
            strCommonFunctions = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.CommonFunctions");
            strText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.Text");
            strDateTime = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.DateTime");
            strMath = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.Math");
            strInspection = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.Inspection");
            strProgramFlow = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ProgramFlow");
            strAggregate = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.Aggregate");
            strFinancial = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.Financial");
            strConversion = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.Conversion");
            strMiscellaneous = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.Miscellaneous");
            strAll = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.<All>");
            strNoConstantsAreAvailableForThisProperty = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.NoConstantsAreAvailableForThisProperty");
            strExecutionTimeDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ExecutionTimeDescription");
            strPageNumberDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.PageNumberDescription");
            strReportFolderDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ReportFolderDescription");
            strReportNameDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ReportNameDescription");
            strReportServerUrlDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ReportServerUrlDescription");
            strTotalPagesDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.TotalPagesDescription");
            strUserIdDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.UserIdDescription");
            strLanguageDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.LanguageDescription");
            strReportHasNoLinkedDataSet = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ReportHasNoLinkedDataSet");
            strReportHasNoDataSets = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ReportHasNoDataSets");
            strArithmeticPowerDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ArithmeticPowerDescription");
            strArithmeticMultipleDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ArithmeticMultipleDescription");
            strArithmeticDivideDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ArithmeticDivideDescription");
            strArithmeticIntegerDivideDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ArithmeticIntegerDivideDescription");
            strArithmeticModuloDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ArithmeticModuloDescription");
            strArithmeticAddDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ArithmeticAddDescription");
            strArithmeticSubstractDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ArithmeticSubstractDescription");
            strComparisonLessThenDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ComparisonLessThenDescription");
            strComparisonLeessEqualDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ComparisonLeessEqualDescription");
            strComparisonGreateThenDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ComparisonGreateThenDescription");
            strComparisonGreateEqualDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ComparisonGreateEqualDescription");
            strComparisonEqualDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ComparisonEqualDescription");
            strComparisonNotEqualDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ComparisonNotEqualDescription");
            strComparisonLikeDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ComparisonLikeDescription");
            strComparisonIsDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ComparisonIsDescription");
            strConcatenationAndDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ConcatenationAndDescription");
            strConcatenationPlusDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ConcatenationPlusDescription");
            strLogicalBitwiseAndDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.LogicalBitwiseAndDescription");
            strLogicalBitwiseNotDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.LogicalBitwiseNotDescription");
            strLogicalBitwiseOrDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.LogicalBitwiseOrDescription");
            strLogicalBitwiseXorDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.LogicalBitwiseXorDescription");
            strLogicalBitwiseAndAlsoDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.LogicalBitwiseAndAlsoDescription");
            strLogicalBitwiseOrElseDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.LogicalBitwiseOrElseDescription");
            strBitShiftRightDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.BitShiftRightDescription");
            strBitShiftLeftDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.BitShiftLeftDescription");
            strTextFormatDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.TextFormatDescription");
            strTextFormatCurrencyDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.TextFormatCurrencyDescription");
            strTextFormatDateTimeDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.TextFormatDateTimeDescription");
            strTextFormatNumberDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.TextFormatNumberDescription");
            strTextFormatPercentDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.TextFormatPercentDescription");
            strTextGetCharDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.TextGetCharDescription");
            strTextInStrDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.TextInStrDescription");
            strTextInStrRevDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.TextInStrRevDescription");
            strTextLCaseDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.TextLCaseDescription");
            strTextLeftDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.TextLeftDescription");
            strTextLenDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.TextLenDescription");
            strTextLSetDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.TextLSetDescription");
            strTextLTrimDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.TextLTrimDescription");
            strTextMidDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.TextMidDescription");
            strTextReplaceDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.TextReplaceDescription");
            strTextRightDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.TextRightDescription");
            strTextRSetDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.TextRSetDescription");
            strTextRTrimDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.TextRTrimDescription");
            strTextSpaceDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.TextSpaceDescription");
            strTextSplitDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.TextSplitDescription");
            strTextStrCompDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.TextStrCompDescription");
            strTextStrDupDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.TextStrDupDescription");
            strTextStrReverseDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.TextStrReverseDescription");
            strTextTrimDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.TextTrimDescription");
            strTextUCaseDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.TextUCaseDescription");
            strDateTimeCDateDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.DateTimeCDateDescription");
            strDateTimeDateAddDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.DateTimeDateAddDescription");
            strDateTimeDateDiffDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.DateTimeDateDiffDescription");
            strDateTimeDatePartDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.DateTimeDatePartDescription");
            strDateTimeDateSerialDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.DateTimeDateSerialDescription");
            strDateTimeDateStringDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.DateTimeDateStringDescription");
            strDateTimeDateValueDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.DateTimeDateValueDescription");
            strDateTimeDayDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.DateTimeDayDescription");
            strDateTimeFormatDateTimeDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.DateTimeFormatDateTimeDescription");
            strDateTimeHourDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.DateTimeHourDescription");
            strDateTimeMinuteDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.DateTimeMinuteDescription");
            strDateTimeMonthDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.DateTimeMonthDescription");
            strDateTimeMonthNameDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.DateTimeMonthNameDescription");
            strDateTimeNowDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.DateTimeNowDescription");
            strDateTimeSecondDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.DateTimeSecondDescription");
            strDateTimeTimeOfDayDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.DateTimeTimeOfDayDescription");
            strDateTimeTimerDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.DateTimeTimerDescription");
            strDateTimeTimeSerialDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.DateTimeTimeSerialDescription");
            strDateTimeTimeStringDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.DateTimeTimeStringDescription");
            strDateTimeTimeValueDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.DateTimeTimeValueDescription");
            strDateTimeTodayDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.DateTimeTodayDescription");
            strDateTimeWeekdayDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.DateTimeWeekdayDescription");
            strDateTimeWeekdayNameDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.DateTimeWeekdayNameDescription");
            strDateTimeYearDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.DateTimeYearDescription");
            strMathAbsDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.MathAbsDescription");
            strMathCeilingDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.MathCeilingDescription");
            strMathExpDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.MathExpDescription");
            strMathFixDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.MathFixDescription");
            strMathFloorDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.MathFloorDescription");
            strMathIntDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.MathIntDescription");
            strMathLogDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.MathLogDescription");
            strMathLog10Description = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.MathLog10Description");
            strMathMaxDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.MathMaxDescription");
            strMathMinDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.MathMinDescription");
            strMathPowDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.MathPowDescription");
            strMathRoundDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.MathRoundDescription");
            strMathSignDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.MathSignDescription");
            strMathSqrtDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.MathSqrtDescription");
            strInspectionIsDateDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.InspectionIsDateDescription");
            strInspectionIsNothingDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.InspectionIsNothingDescription");
            strInspectionIsNumericDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.InspectionIsNumericDescription");
            strProgramFlowIIfDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ProgramFlowIIfDescription");
            strProgramFlowSwitchDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ProgramFlowSwitchDescription");
            strAggregateAvgDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.AggregateAvgDescription");
            strAggregateCountDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.AggregateCountDescription");
            strAggregateCountDistinctDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.AggregateCountDistinctDescription");
            strAggregateCountRowsDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.AggregateCountRowsDescription");
            strAggregateFirstDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.AggregateFirstDescription");
            strAggregateLastDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.AggregateLastDescription");
            strAggregateMaxDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.AggregateMaxDescription");
            strAggregateMinDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.AggregateMinDescription");
            strAggregateStDevDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.AggregateStDevDescription");
            strAggregateStDevPDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.AggregateStDevPDescription");
            strAggregateSumDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.AggregateSumDescription");
            strAggregateVarDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.AggregateVarDescription");
            strAggregateVarPDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.AggregateVarPDescription");
            strAggregateRunningValueDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.AggregateRunningValueDescription");
            strAggregateAggregateDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.AggregateAggregateDescription");
            strAggregateGetValueFromSet = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.GetValueFromSet");
            strFinancialFVDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.FinancialFVDescription");
            strFinancialIPmtDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.FinancialIPmtDescription");
            strFinancialIRRDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.FinancialIRRDescription");
            strFinancialMIRRDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.FinancialMIRRDescription");
            strFinancialNPerDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.FinancialNPerDescription");
            strFinancialNPVDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.FinancialNPVDescription");
            strFinancialPmtDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.FinancialPmtDescription");
            strFinancialPPmtDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.FinancialPPmtDescription");
            strFinancialPVDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.FinancialPVDescription");
            strFinancialRateDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.FinancialRateDescription");
            strConversionCBoolDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ConversionCBoolDescription");
            strConversionCByteDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ConversionCByteDescription");
            strConversionCCharDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ConversionCCharDescription");
            strConversionCDateDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ConversionCDateDescription");
            strConversionCDblDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ConversionCDblDescription");
            strConversionCDecDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ConversionCDecDescription");
            strConversionCIntDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ConversionCIntDescription");
            strConversionCLngDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ConversionCLngDescription");
            strConversionCObjDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ConversionCObjDescription");
            strConversionCShortDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ConversionCShortDescription");
            strConversionCSngDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ConversionCSngDescription");
            strConversionCStrDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ConversionCStrDescription");
            strConversionCTypeDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ConversionCTypeDescription");
            strConversionFixDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ConversionFixDescription");
            strConversionIntDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ConversionIntDescription");
            strConversionStrDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ConversionStrDescription");
            strConversionValDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ConversionValDescription");
            strMiscellaneousRowNumberDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.MiscellaneousRowNumberDescription");
            strReportHasNoParameters = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ReportHasNoParameters");
            Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression");
            UndoButton.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.Undo");
            PastButton.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Paste");
            btnCheckErrors.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.CheckErrors");
            DescriptonGroupBox.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.Description");
        }

        /// <summary>
        /// Rebuilds the tree from scratch each time it runs, from the constructor and from the
        /// TextBoxValues and References setters. Constants, Globals, Parameters, Fields and
        /// Datasets are always present. Operators and Common Functions are parent nodes with
        /// subcategories.
        /// </summary>
        private void InitCategoryTree() {
            CategoryTreeView.Nodes.Clear();
            CategoryTreeView.Nodes.Add(strConstants);
            CategoryTreeView.Nodes.Add(strGlobals);
            CategoryTreeView.Nodes.Add(strParameters);
            var fieldsNode = CategoryTreeView.Nodes.Add(strFields);
            CategoryTreeView.Nodes.Add(strDatasets);

            // These two nodes are added only when there is something to list. This lets
            // GetTextBoxValuesGroups and GetReferencesGroups assume their inputs are non-null and
            // non-empty.
            if(textBoxValues != null && textBoxValues.Keys.Count > 0) {
                CategoryTreeView.Nodes.Add(strTextBoxValues);
            }
            if(references != null && references.Count > 0) {
                CategoryTreeView.Nodes.Add(strReferences);
            }

            // Selecting Fields, once it takes effect, raises AfterSelect, which fills the group
            // list from whatever report and DataSetText are set at that moment.
            CategoryTreeView.SelectedNode = fieldsNode;
            // The Operators and Common Functions parent nodes carry their own texts. Selecting
            // either one only clears the group list, since SelectCategory calls the parameterless
            // InitGroups for them.
            var operators = new TreeNode(strOperators);
            operators.Nodes.Add(strArithmetic);
            operators.Nodes.Add(strComparison);
            operators.Nodes.Add(strConcatenation);
            operators.Nodes.Add(strLogicalBitwise);
            operators.Nodes.Add(strBitShift);
            CategoryTreeView.Nodes.Add(operators);

            var functions = new TreeNode(strCommonFunctions);
            functions.Nodes.Add(strText);
            functions.Nodes.Add(strDateTime);
            functions.Nodes.Add(strMath);
            functions.Nodes.Add(strInspection);
            functions.Nodes.Add(strProgramFlow);
            functions.Nodes.Add(strAggregate);
            functions.Nodes.Add(strFinancial);
            functions.Nodes.Add(strConversion);
            functions.Nodes.Add(strMiscellaneous);
            CategoryTreeView.Nodes.Add(functions);
        }

        /// <summary>
        /// A single group over the constant list. If constList is null, selecting the group shows
        /// the no-constants message instead of an empty list.
        /// </summary>
        private ArrayList GetConstantsGroups() {
            return new ArrayList {
                new CollectionGroup(strAll, constList, strNoConstantsAreAvailableForThisProperty)
            };
        }
        /// <summary>
        /// Fixed global and user entries, each given a prefix, a name and a localized description.
        /// They appear in the order written here.
        /// </summary>
        private ArrayList GetGlobalGroups() {
            return new ArrayList {
                new GlobalDescriptionGroup("Globals", "ExecutionTime", strExecutionTimeDescription),
                new GlobalDescriptionGroup("Globals", "PageNumber", strPageNumberDescription),
                new GlobalDescriptionGroup("Globals", "TotalPages", strTotalPagesDescription),
                new GlobalDescriptionGroup("User", "UserID", strUserIdDescription),
                new GlobalDescriptionGroup("User", "Language", strLanguageDescription),
            };
        }

        /// <summary>
        /// Returns exactly one group, so InitGroups always has a first item to select.
        /// </summary>
        private ArrayList GetParameterGroups() {
            var groups = new ArrayList();
            // When the report has a parameter collection, each parameter is wrapped for display
            // and insertion. With zero parameters the collection is empty but not null, so
            // SelectCollectionGroup shows an empty details list rather than the no-parameters
            // text.
            if(report != null && report.ReportParameters != null) {
                var parameterStringValues = new ArrayList();
                foreach(CyraVex.Document.Template.RDLReport.ReportParameter param in report.ReportParameters) {
                    parameterStringValues.Add(new ReportParameterStringValue(param));
                }
                groups.Add(new CollectionGroup(strAll, parameterStringValues, strReportHasNoParameters));
            } else {
                groups.Add(new CollectionGroup(strAll, null, strReportHasNoParameters));
            }
            return groups;
        }

        /// <summary>
        /// Lists the fields of the dataset named by DataSetText. The group caption is the dataset
        /// text when one is set, or the All caption otherwise.
        /// </summary>
        private ArrayList GetFieldGroups() {
            var groups = new ArrayList();
            // Both conditions are needed. Without a report or a bound dataset, the group gets a
            // null collection and the no-linked-dataset text is shown.
            if(report != null && dataSetText != "") {
                ArrayList fieldsCollection = null;
                foreach(DataSet dataset in report.DataSets) {
                    // Only a matching dataset with at least one field produces entries. If several
                    // datasets share the same text, each match replaces the list, so the last one
                    // wins. If none matches, the collection stays null and the description box
                    // shows the empty text.
                    if(dataset.Text == dataSetText && dataset.Fields.Count > 0) {
                        fieldsCollection = new ArrayList();
                        // Three passes over the same keys give 3N entries for N fields: a plain
                        // field, a sum and a count form. The details list is sorted, so the
                        // on-screen order follows item text, not this order.
                        foreach(string text in dataset.Text2Name.Keys) {
                            fieldsCollection.Add(new FieldStringValue(text));
                        }
                        foreach(string text in dataset.Text2Name.Keys) {
                            fieldsCollection.Add(new FieldSumStringValue(text));
                        }
                        foreach(string text in dataset.Text2Name.Keys) {
                            fieldsCollection.Add(new FieldCountStringValue(text));
                        }
                    }
                }
                groups.Add(new CollectionGroup(dataSetText, fieldsCollection, strReportHasNoLinkedDataSet));
            } else {
                groups.Add(new CollectionGroup(strAll, null, strReportHasNoLinkedDataSet));
            }
            return groups;
        }

        /// <summary>
        /// Produces one group per dataset, captioned with its display text. Each group holds First,
        /// Sum and Count entries for every field, 3N items for N fields. A report without datasets
        /// yields a single group with a null collection and the no-datasets text.
        /// </summary>
        private ArrayList GetDatasetGroups() {
            var groups = new ArrayList();
            if(report != null && report.DataSets.Count > 0) {
                foreach(DataSet dataset in report.DataSets) {
                    var fieldsCollection = new ArrayList();
                    foreach(string text in dataset.Text2Name.Keys) {
                        fieldsCollection.Add(new DataSetFieldStringValue(dataset.Text, text, "First"));
                    }
                    foreach(string text in dataset.Text2Name.Keys) {
                        fieldsCollection.Add(new DataSetFieldStringValue(dataset.Text, text, "Sum"));
                    }
                    foreach(string text in dataset.Text2Name.Keys) {
                        fieldsCollection.Add(new DataSetFieldStringValue(dataset.Text, text, "Count"));
                    }

                    groups.Add(new CollectionGroup(dataset.Text, fieldsCollection, strReportHasNoDataSets));
                }
            } else {
                groups.Add(new CollectionGroup(strAll, null, strReportHasNoDataSets));
            }
            return groups;
        }

        /// <summary>
        /// Reached only through the References node, which exists only when references is non-null
        /// and non-empty. A reference named Textbox1 is shown as Textbox1 and inserts
        /// ReportItems("Textbox1").Value. InsertText then adds the "= " prefix because the text
        /// contains ReportItems.
        /// </summary>
        private ArrayList GetReferencesGroups() {
            var groups = new ArrayList();
            var references = new ArrayList();
            foreach(string reference in this.references) {
                references.Add(new StringValue(reference, "ReportItems(\"" + reference + "\").Value"));
            }
            groups.Add(new CollectionGroup(strReferences, references, ""));
            return groups;
        }


        /// <summary>
        /// Produces one group per dictionary key, each with a single entry whose display and
        /// inserted text are both the key's value. The node is only added when the dictionary has
        /// keys, so the result is never empty here.
        /// </summary>
        private ArrayList GetTextBoxValuesGroups() {
            var groups = new ArrayList();
            foreach(string name in textBoxValues.Keys) {
                var values = new ArrayList();
                values.Add(new StringValue(textBoxValues[name], textBoxValues[name]));
                groups.Add(new CollectionGroup(name, values, ""));
            }
            return groups;
        }

        /// <summary>
        /// Each SimpleDescriptionGroup pairs a token with its help text. A double-click on one
        /// inserts the token followed by "(" or a space, depending on its description.
        /// </summary>
        private ArrayList GetArithmeticGroups() {
            return new ArrayList {
                new SimpleDescriptionGroup("^", strArithmeticPowerDescription),
                new SimpleDescriptionGroup("*", strArithmeticMultipleDescription),
                new SimpleDescriptionGroup("/", strArithmeticDivideDescription),
                new SimpleDescriptionGroup("\\", strArithmeticIntegerDivideDescription),
                new SimpleDescriptionGroup("Mod", strArithmeticModuloDescription),
                new SimpleDescriptionGroup("+", strArithmeticAddDescription),
                new SimpleDescriptionGroup("-", strArithmeticSubstractDescription)
            };
        }
        private ArrayList GetComparisonGroups() {
            return new ArrayList {
                new SimpleDescriptionGroup("<", strComparisonLessThenDescription),
                new SimpleDescriptionGroup("<=", strComparisonLeessEqualDescription),
                new SimpleDescriptionGroup(">", strComparisonGreateThenDescription),
                new SimpleDescriptionGroup(">=", strComparisonGreateEqualDescription),
                new SimpleDescriptionGroup("=", strComparisonEqualDescription),
                new SimpleDescriptionGroup("<>", strComparisonNotEqualDescription),
                new SimpleDescriptionGroup("Like", strComparisonLikeDescription),
                new SimpleDescriptionGroup("Is", strComparisonIsDescription)
            };
        }
        /// <summary>
        /// The "+" token also appears under Arithmetic. It is listed again with a description
        /// specific to string joining.
        /// </summary>
        private ArrayList GetConcatenationGroups() {
            return new ArrayList {
                new SimpleDescriptionGroup("&", strConcatenationAndDescription),
                new SimpleDescriptionGroup("+", strConcatenationPlusDescription)
            };
        }
        private ArrayList GetLogicalBitwiseGroups() {
            return new ArrayList {
                new SimpleDescriptionGroup("And", strLogicalBitwiseAndDescription),
                new SimpleDescriptionGroup("Not", strLogicalBitwiseNotDescription),
                new SimpleDescriptionGroup("Or", strLogicalBitwiseOrDescription),
                new SimpleDescriptionGroup("Xor", strLogicalBitwiseXorDescription),
                new SimpleDescriptionGroup("AndAlso", strLogicalBitwiseAndAlsoDescription),
                new SimpleDescriptionGroup("OrElse", strLogicalBitwiseOrElseDescription)
            };
        }
        private ArrayList GetBitShiftGroups() {
            return new ArrayList {
                new SimpleDescriptionGroup(">>", strBitShiftRightDescription),
                new SimpleDescriptionGroup("<<", strBitShiftLeftDescription)
            };
        }
        /// <summary>
        /// FormatDateTime is listed here and again under Date &amp; Time, each entry with its own
        /// description text.
        /// </summary>
        private ArrayList GetTextGroups() {
            return new ArrayList {
                new SimpleDescriptionGroup("Format", strTextFormatDescription),
                new SimpleDescriptionGroup("FormatCurrency", strTextFormatCurrencyDescription),
                new SimpleDescriptionGroup("FormatDateTime", strTextFormatDateTimeDescription),
                new SimpleDescriptionGroup("FormatNumber", strTextFormatNumberDescription),
                new SimpleDescriptionGroup("FormatPercent", strTextFormatPercentDescription),
                new SimpleDescriptionGroup("GetChar", strTextGetCharDescription),
                new SimpleDescriptionGroup("InStr", strTextInStrDescription),
                new SimpleDescriptionGroup("InStrRev", strTextInStrRevDescription),
                new SimpleDescriptionGroup("LCase", strTextLCaseDescription),
                new SimpleDescriptionGroup("Left", strTextLeftDescription),
                new SimpleDescriptionGroup("Len", strTextLenDescription),
                new SimpleDescriptionGroup("LSet", strTextLSetDescription),
                new SimpleDescriptionGroup("LTrim", strTextLTrimDescription),
                new SimpleDescriptionGroup("Mid", strTextMidDescription),
                new SimpleDescriptionGroup("Replace", strTextReplaceDescription),
                new SimpleDescriptionGroup("Right", strTextRightDescription),
                new SimpleDescriptionGroup("RSet", strTextRSetDescription),
                new SimpleDescriptionGroup("RTrim", strTextRTrimDescription),
                new SimpleDescriptionGroup("Space", strTextSpaceDescription),
                new SimpleDescriptionGroup("Split", strTextSplitDescription),
                new SimpleDescriptionGroup("StrComp", strTextStrCompDescription),
                new SimpleDescriptionGroup("StrDup", strTextStrDupDescription),
                new SimpleDescriptionGroup("StrReverse", strTextStrReverseDescription),
                new SimpleDescriptionGroup("Trim", strTextTrimDescription),
                new SimpleDescriptionGroup("UCase", strTextUCaseDescription)
            };

        }
        private ArrayList GetDateTimeGroups() {
            return new ArrayList {
                new SimpleDescriptionGroup("CDate", strDateTimeCDateDescription),
                new SimpleDescriptionGroup("DateAdd", strDateTimeDateAddDescription),
                new SimpleDescriptionGroup("DateDiff", strDateTimeDateDiffDescription),
                new SimpleDescriptionGroup("DatePart", strDateTimeDatePartDescription),
                new SimpleDescriptionGroup("DateSerial", strDateTimeDateSerialDescription),
                new SimpleDescriptionGroup("DateString", strDateTimeDateStringDescription),
                new SimpleDescriptionGroup("DateValue", strDateTimeDateValueDescription),
                new SimpleDescriptionGroup("Day", strDateTimeDayDescription),
                new SimpleDescriptionGroup("FormatDateTime", strDateTimeFormatDateTimeDescription),
                new SimpleDescriptionGroup("Hour", strDateTimeHourDescription),
                new SimpleDescriptionGroup("Minute", strDateTimeMinuteDescription),
                new SimpleDescriptionGroup("Month", strDateTimeMonthDescription),
                new SimpleDescriptionGroup("MonthName", strDateTimeMonthNameDescription),
                new SimpleDescriptionGroup("Now", strDateTimeNowDescription),
                new SimpleDescriptionGroup("Second", strDateTimeSecondDescription),
                new SimpleDescriptionGroup("TimeOfDay", strDateTimeTimeOfDayDescription),
                new SimpleDescriptionGroup("Timer", strDateTimeTimerDescription),
                new SimpleDescriptionGroup("TimeSerial", strDateTimeTimeSerialDescription),
                new SimpleDescriptionGroup("TimeString", strDateTimeTimeStringDescription),
                new SimpleDescriptionGroup("TimeValue", strDateTimeTimeValueDescription),
                new SimpleDescriptionGroup("Today", strDateTimeTodayDescription),
                new SimpleDescriptionGroup("Weekday", strDateTimeWeekdayDescription),
                new SimpleDescriptionGroup("WeekdayName", strDateTimeWeekdayNameDescription),
                new SimpleDescriptionGroup("Year", strDateTimeYearDescription)
            };
        }
        private ArrayList GetMathGroups() {
            return new ArrayList {
                new SimpleDescriptionGroup("Abs", strMathAbsDescription),
                new SimpleDescriptionGroup("Ceiling", strMathCeilingDescription),
                new SimpleDescriptionGroup("Exp", strMathExpDescription),
                new SimpleDescriptionGroup("Fix", strMathFixDescription),
                new SimpleDescriptionGroup("Floor", strMathFloorDescription),
                new SimpleDescriptionGroup("Int", strMathIntDescription),
                new SimpleDescriptionGroup("Log", strMathLogDescription),
                new SimpleDescriptionGroup("Log10", strMathLog10Description),
                new SimpleDescriptionGroup("Max", strMathMaxDescription),
                new SimpleDescriptionGroup("Min", strMathMinDescription),
                new SimpleDescriptionGroup("Pow", strMathPowDescription),
                new SimpleDescriptionGroup("Round", strMathRoundDescription),
                new SimpleDescriptionGroup("Sign", strMathSignDescription),
                new SimpleDescriptionGroup("Sqrt", strMathSqrtDescription)
            };

        }
        private ArrayList GetInspectionGroups() {
            return new ArrayList {
                new SimpleDescriptionGroup("IsDate", strInspectionIsDateDescription),
                new SimpleDescriptionGroup("IsNothing", strInspectionIsNothingDescription),
                new SimpleDescriptionGroup("IsNumeric", strInspectionIsNumericDescription)
            };

        }
        private ArrayList GetProgramFlowGroups() {
            return new ArrayList {
                new SimpleDescriptionGroup("IIf", strProgramFlowIIfDescription),
                new SimpleDescriptionGroup("Switch", strProgramFlowSwitchDescription)
            };

        }
        /// <summary>
        /// GetValueFromSet is listed like the built-in aggregates. CheckErrors rewrites it
        /// textually before testing, so validation never sees the name itself.
        /// </summary>
        private ArrayList GetAggregateGroups() {
            return new ArrayList {
                new SimpleDescriptionGroup("Aggregate", strAggregateAggregateDescription),
                new SimpleDescriptionGroup("Avg", strAggregateAvgDescription),
                new SimpleDescriptionGroup("Count", strAggregateCountDescription),
                new SimpleDescriptionGroup("CountDistinct", strAggregateCountDistinctDescription),
                new SimpleDescriptionGroup("CountRows", strAggregateCountRowsDescription),
                new SimpleDescriptionGroup("First", strAggregateFirstDescription),
                new SimpleDescriptionGroup("GetValueFromSet", strAggregateGetValueFromSet),
                new SimpleDescriptionGroup("Last", strAggregateLastDescription),
                new SimpleDescriptionGroup("Max", strAggregateMaxDescription),
                new SimpleDescriptionGroup("Min", strAggregateMinDescription),
                new SimpleDescriptionGroup("RunningValue", strAggregateRunningValueDescription),
                new SimpleDescriptionGroup("StDev", strAggregateStDevDescription),
                new SimpleDescriptionGroup("StDevP", strAggregateStDevPDescription),
                new SimpleDescriptionGroup("Sum", strAggregateSumDescription),
                new SimpleDescriptionGroup("Var", strAggregateVarDescription),
                new SimpleDescriptionGroup("VarP", strAggregateVarPDescription)
            };
        }
        private ArrayList GetFinancialGroups() {
            return new ArrayList {
                new SimpleDescriptionGroup("FV", strFinancialFVDescription),
                new SimpleDescriptionGroup("IPmt", strFinancialIPmtDescription),
                new SimpleDescriptionGroup("IRR", strFinancialIRRDescription),
                new SimpleDescriptionGroup("MIRR", strFinancialMIRRDescription),
                new SimpleDescriptionGroup("NPer", strFinancialNPerDescription),
                new SimpleDescriptionGroup("NPV", strFinancialNPVDescription),
                new SimpleDescriptionGroup("Pmt", strFinancialPmtDescription),
                new SimpleDescriptionGroup("PPmt", strFinancialPPmtDescription),
                new SimpleDescriptionGroup("PV", strFinancialPVDescription),
                new SimpleDescriptionGroup("Rate", strFinancialRateDescription)
            };
        }
        /// <summary>
        /// CDate, Fix and Int also appear in other categories. Each of these entries has its own
        /// description field, even for the same token.
        /// </summary>
        private ArrayList GetConversionGroups() {
            return new ArrayList {
                new SimpleDescriptionGroup("CBool", strConversionCBoolDescription),
                new SimpleDescriptionGroup("CByte", strConversionCByteDescription),
                new SimpleDescriptionGroup("CChar", strConversionCCharDescription),
                new SimpleDescriptionGroup("CDate", strConversionCDateDescription),
                new SimpleDescriptionGroup("CDbl", strConversionCDblDescription),
                new SimpleDescriptionGroup("CDec", strConversionCDecDescription),
                new SimpleDescriptionGroup("CInt", strConversionCIntDescription),
                new SimpleDescriptionGroup("CLng", strConversionCLngDescription),
                new SimpleDescriptionGroup("CObj", strConversionCObjDescription),
                new SimpleDescriptionGroup("CShort", strConversionCShortDescription),
                new SimpleDescriptionGroup("CSng", strConversionCSngDescription),
                new SimpleDescriptionGroup("CStr", strConversionCStrDescription),
                new SimpleDescriptionGroup("CType", strConversionCTypeDescription),
                new SimpleDescriptionGroup("Fix", strConversionFixDescription),
                new SimpleDescriptionGroup("Int", strConversionIntDescription),
                new SimpleDescriptionGroup("Str", strConversionStrDescription),
                new SimpleDescriptionGroup("Val", strConversionValDescription),
            };
        }
        /// <summary>
        /// Only RowNumber has a description; the other tokens carry an empty one. On double-click,
        /// IndexOf('(') on the empty string returns -1, so for example Nothing is inserted as
        /// "Nothing " rather than with a parenthesis. CheckErrors maps doubleType and decimalType
        /// to double, and NullDouble and NullDecimal to Nothing, before testing.
        /// </summary>
        private ArrayList GetMiscellaneousGroups() {
            return new ArrayList {
                new SimpleDescriptionGroup("decimalType", string.Empty),
                new SimpleDescriptionGroup("doubleType", string.Empty),
                new SimpleDescriptionGroup("Nothing", string.Empty),
                new SimpleDescriptionGroup("NullDecimal", string.Empty),
                new SimpleDescriptionGroup("NullDouble", string.Empty),
                new SimpleDescriptionGroup("RowNumber", strMiscellaneousRowNumberDescription)
            };
        }

        /// <summary>
        /// Routes on the localized node text, testing the branches in order; the first equal name
        /// wins. Text that matches no known category leaves the group list unchanged.
        /// </summary>
        private void SelectCategory(string categoryName) {
            if(categoryName == strConstants) {
                InitGroups(GetConstantsGroups());
            } else if(categoryName == strGlobals) {
                InitGroups(GetGlobalGroups());
            } else if(categoryName == strParameters) {
                InitGroups(GetParameterGroups());
            } else if(categoryName == strFields) {
                InitGroups(GetFieldGroups());
            } else if(categoryName == strDatasets) {
                InitGroups(GetDatasetGroups());
            } else if(categoryName == strReferences) {
                InitGroups(GetReferencesGroups());
            } else if(categoryName == strTextBoxValues) {
                InitGroups(GetTextBoxValuesGroups());
            } else if(categoryName == strOperators) {
                InitGroups();
            } else if(categoryName == strArithmetic) {
                InitGroups(GetArithmeticGroups());
            } else if(categoryName == strComparison) {
                InitGroups(GetComparisonGroups());
            } else if(categoryName == strConcatenation) {
                InitGroups(GetConcatenationGroups());
            } else if(categoryName == strLogicalBitwise) {
                InitGroups(GetLogicalBitwiseGroups());
            } else if(categoryName == strBitShift) {
                InitGroups(GetBitShiftGroups());
            } else if(categoryName == strCommonFunctions) {
                InitGroups();
            } else if(categoryName == strText) {
                InitGroups(GetTextGroups());
            } else if(categoryName == strDateTime) {
                InitGroups(GetDateTimeGroups());
            } else if(categoryName == strMath) {
                InitGroups(GetMathGroups());
            } else if(categoryName == strInspection) {
                InitGroups(GetInspectionGroups());
            } else if(categoryName == strProgramFlow) {
                InitGroups(GetProgramFlowGroups());
            } else if(categoryName == strAggregate) {
                InitGroups(GetAggregateGroups());
            } else if(categoryName == strFinancial) {
                InitGroups(GetFinancialGroups());
            } else if(categoryName == strConversion) {
                InitGroups(GetConversionGroups());
            } else if(categoryName == strMiscellaneous) {
                InitGroups(GetMiscellaneousGroups());
            }
        }

        /// <summary>
        /// Used for the two parent nodes. It leaves the details list or description box showing
        /// whatever the previous group displayed.
        /// </summary>
        private void InitGroups() {
            GroupListBox.Items.Clear();
        }

        /// <summary>
        /// Replaces the list contents and selects the first group. That assumes at least one group,
        /// which each builder provides in the cases where its category node exists.
        /// </summary>
        private void InitGroups(ArrayList groups) {
            this.GroupListBox.Items.Clear();
            foreach(object group in groups) {
                GroupListBox.Items.Add(group);
            }
            // Assigning the selection raises SelectedValueChanged, which fills the details list or
            // the description box for this first group.
            GroupListBox.SelectedItem = GroupListBox.Items[0];
        }

        /// <summary>
        /// Both panes share one screen area, so both are hidden first and exactly one is shown
        /// again. A non-null collection, even an empty one, shows the details list. A null
        /// collection shows the group's empty-state text. A null group leaves both hidden.
        /// </summary>
        private void SelectCollectionGroup(CollectionGroup cg) {
            this.DetailsListBox.Visible = false;
            this.DescriptonGroupBox.Visible = false;
            if(cg != null) {
                if(cg.Collection != null) {
                    this.DetailsListBox.Visible = true;
                    this.DetailsListBox.Items.Clear();
                    foreach(object item in cg.Collection) {
                        this.DetailsListBox.Items.Add(item);
                    }
                } else {
                    this.DescriptonGroupBox.Visible = true;
                    this.DescriptionLabel.Text = cg.EmptyDescription;
                }
            }
        }

        /// <summary>
        /// Description groups never use the details list, so it is hidden and the help text is
        /// shown instead.
        /// </summary>
        private void SelectDescriptionGroup(DescriptionGroup dg) {
            this.DetailsListBox.Visible = false;
            this.DescriptonGroupBox.Visible = true;
            this.DescriptionLabel.Text = dg.Description;
        }

        /// <summary>
        /// Replaces the current selection, or inserts at the caret, with the given text. It then
        /// prefixes "= " when the result does not already start with '=' and looks like an
        /// expression or forceEquals is set. For example, inserting "Sum(" with forceEquals into an
        /// empty box gives "= Sum(".
        /// </summary>
        private void InsertText(string text, bool forceEquals = false) {
            ValueTextBox.SelectedText = text;
            // IndexOf('=') != 0 means the first character is not '='. This also covers an '=' that
            // appears later in the text, so "a=b" still gets a prefix when one of the triggers
            // holds.
            if(ValueTextBox.Text.IndexOf('=') != 0) {
                // The triggers are: a pair of square brackets, one of the prefixes Globals!,
                // Parameters!, Users! or ReportItems, or the caller's forceEquals. Each assignment
                // to the box raises TextChanged, so the insertion and the prefix become two
                // separate undo entries.
                if((ValueTextBox.Text.Contains("[") && ValueTextBox.Text.Contains("]")) ||
                    (ValueTextBox.Text.Contains("Globals!") || ValueTextBox.Text.Contains("Parameters!") || ValueTextBox.Text.Contains("Users!") || ValueTextBox.Text.Contains("ReportItems")) ||
                    forceEquals) {
                    ValueTextBox.Text = "= " + ValueTextBox.Text;
                }

            }
        }

        /// <summary>
        /// It needs at least two recorded texts, because the last entry is the current text. With
        /// undoList ["a", "ab", "abc"], the box becomes "ab" and the list becomes ["a", "ab"]. The
        /// undoing flag keeps the assignment from being re-recorded.
        /// </summary>
        private void UndoButton_Click(object sender, EventArgs e) {
            if(undoList.Count > 1) {
                undoing = true;
                ValueTextBox.Text = undoList[undoList.Count - 2];
                undoList.RemoveAt(undoList.Count - 1);
                undoing = false;
            }
        }

        /// <summary>
        /// Forwards the node text to Category, which rebuilds the group list for that category.
        /// </summary>
        private void CategoryTreeView_AfterSelect(object sender, TreeViewEventArgs e) {
            this.Category = e.Node.Text;
        }

        /// <summary>
        /// The two casts run independently, so an item of either kind updates the right pane. An
        /// item that is neither leaves the panes as they were.
        /// </summary>
        private void GroupListBox_SelectedValueChanged(object sender, EventArgs e) {
            var cg = GroupListBox.SelectedItem as CollectionGroup;
            if(cg != null) {
                SelectCollectionGroup(cg);
            }
            var dg = GroupListBox.SelectedItem as DescriptionGroup;
            if(dg != null) {
                SelectDescriptionGroup(dg);
            }
        }

        /// <summary>
        /// Inserts the token with forceEquals set. If the description has '(' at an index above 0,
        /// the token is followed by "(", otherwise by a space. For example, IIf with a description
        /// such as "IIf(expr, ...)" becomes "= IIf(" in an empty box.
        /// </summary>
        private void GroupListBox_DoubleClick(object sender, EventArgs e) {
            var dg = GroupListBox.SelectedItem as DescriptionGroup;
            if(dg != null) {
                InsertText(dg.Value + (dg.Description.IndexOf('(') > 0 ? "(" : " "), true);
            }
        }

        /// <summary>
        /// Inserts the selected entry's Value. Unlike group tokens, it adds "= " only when the text
        /// matches one of InsertText's triggers.
        /// </summary>
        private void DetailsListBox_DoubleClick(object sender, EventArgs e) {
            var sv = DetailsListBox.SelectedItem as StringValue;
            if(sv != null) {
                InsertText(sv.Value);
            }
        }

        /// <summary>
        /// Paints each row of the owner-drawn details list. With no valid item index, only the
        /// background and focus rectangle are drawn.
        /// </summary>
        private void DetailsListBox_DrawItem(object sender, DrawItemEventArgs e) {
            if(e.Index < 0) {
                e.DrawBackground();
                e.DrawFocusRectangle();
                return;
            }
            var listBox = (sender as ListBox);
            e.DrawBackground();
            e.DrawFocusRectangle();
            Brush brush;
            // Selected rows get white text on the system highlight painted by DrawBackground;
            // other rows are black.
            if((e.State & DrawItemState.Selected) == DrawItemState.Selected) {
                brush = Brushes.White;
            } else {
                brush = Brushes.Black;
            }
            // A ColorStringValue is drawn as a colour swatch built with Color.FromName, followed
            // by the colour name. Every other item is drawn with its ToString text at x = 5.
            var cs = listBox.Items[e.Index] as ColorStringValue;
            if(cs != null) {
                var color = Color.FromName(cs.Name);
                // Swatch geometry, worked for an 18-pixel row: the square starts at (2, top+2) and
                // is 18 wide and 14 high. Inflate(1, 1) then grows it to a 20 by 16 black outline
                // at (1, top+1).
                var rc = new Rectangle(2, e.Bounds.Top + 2, e.Bounds.Height, e.Bounds.Height - 4);
                var p = new Pen(color);
                var b = new SolidBrush(color);
                e.Graphics.DrawRectangle(p, rc);
                e.Graphics.FillRectangle(b, rc);
                p.Dispose();
                b.Dispose();
                rc.Inflate(1, 1);
                e.Graphics.DrawRectangle(Pens.Black, rc);
                // The text starts 5 pixels right of the swatch, at x = 23 for an 18-pixel row. It
                // is centred vertically with integer division: a 13-pixel font gives (18-13)/2 = 2
                // pixels below the row top.
                e.Graphics.DrawString(color.Name, listBox.Font, brush, (float)e.Bounds.Height + 5, (float)((e.Bounds.Height - listBox.Font.Height) / 2 + e.Bounds.Top));
            } else {
                e.Graphics.DrawString(listBox.Items[e.Index].ToString(), listBox.Font, brush, (float)5, (float)e.Bounds.Top);
            }
        }

        /// <summary>
        /// Does the same as a double-click on the details list. If nothing is selected, or the item
        /// is not a StringValue, nothing happens.
        /// </summary>
        private void PastButton_Click(object sender, EventArgs e) {
            var sv = DetailsListBox.SelectedItem as StringValue;
            if(sv != null) {
                InsertText(sv.Value);
            }
        }

        /// <summary>
        /// Fires on every change, including programmatic ones from InsertText and InitialValue.
        /// </summary>
        private void ValueTextBox_TextChanged(object sender, EventArgs e) {
            // Turning the timer off and on restarts its countdown. The check therefore runs once,
            // 500 ms after the last change in a burst of typing.
            timer.Enabled = false;
            timer.Enabled = true;

            if(!undoing) {
                undoList.Add(ValueTextBox.Text);
            }
        }

        /// <summary>
        /// Rewrites user-facing names into report syntax. A null or empty input is returned
        /// unchanged. Dataset references written as {Text} become quoted internal names. Field
        /// references written as [Text] become Fields!Name.Value, either next to a dataset
        /// reference or for the bound dataset.
        /// </summary>
        private string ConvertTexts2Values(string dataSetText, string txt, Report r) {
            if(string.IsNullOrEmpty(txt)) {
                return txt;
            }
            string res = txt;

            // This first phase runs only when a brace appears. Each {Text} occurrence is replaced
            // in turn until none remain for that dataset.
            if(res.Contains("{")) {
                var text2Name = new Dictionary<string, string>();
                foreach(DataSet dataset in r.DataSets) {
                    // Dictionary.Add throws ArgumentException when two datasets share the same
                    // display text, so such a report makes this method throw.
                    text2Name.Add(dataset.Text, dataset.Name);
                }
                foreach(string text in text2Name.Keys) {
                    string textValue = "{" + text + "}";
                    int indexOfTextValue = -1;
                    // Worked trace with dataset text Sales and name DS1, and field text Amount and
                    // name amt. "Sum([Amount], {Sales})" finds "{Sales}" at 14 and becomes
                    // "Sum([Amount], "DS1")". The last '[' before 14 is at 4. "[Amount]" starts
                    // exactly there, so the result is "Sum(Fields!amt.Value, "DS1")".
                    while((indexOfTextValue = res.IndexOf(textValue)) != -1) {
                        res = res.Substring(0, indexOfTextValue) + "\"" + text2Name[text] + "\"" + res.Substring(indexOfTextValue + textValue.Length);
                        // find the field reference that works with the dataset
                        int indexStartOfDataset = -1;
                        // Walks forward through every '[' positioned before the replaced dataset
                        // reference and keeps the last one. That is the nearest field bracket to
                        // its left, or -1 if there is none.
                        for(int i = res.IndexOf("["); (i > -1) && (i < indexOfTextValue); i = res.IndexOf("[", i + 1)) {
                            indexStartOfDataset = i;
                        }
                        if(indexStartOfDataset > -1) {
                            foreach(DataSet dataset in report.DataSets) {
                                if(dataset.Text == text) {
                                    var Text2Name = dataset.Text2Name;
                                    foreach(string field in Text2Name.Keys) {
                                        string fieldValue = "[" + field + "]";
                                        int indexOfFieldValue = res.IndexOf(fieldValue, indexStartOfDataset);
                                        // A field is rewritten only when its bracketed text starts
                                        // exactly at that bracket. A nearer bracket that belongs
                                        // to some other text leaves the expression unchanged.
                                        if(indexStartOfDataset == indexOfFieldValue) {
                                            res = res.Substring(0, indexStartOfDataset) + "Fields!" + Text2Name[field] + ".Value" + res.Substring(indexStartOfDataset + fieldValue.Length);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The second phase resolves any remaining brackets against the dataset bound by
            // DataSetText. For example, with field Amount named amt, "=[Amount]*2" becomes
            // "=Fields!amt.Value*2". Brackets whose text names no field of that dataset stay as
            // typed.
            if(res.Contains("[")) {
                foreach(DataSet dataset in r.DataSets) {
                    if(dataset.Text == dataSetText) {
                        var Text2Name = dataset.Text2Name;
                        foreach(string field in Text2Name.Keys) {
                            string fieldValue = "[" + field + "]";
                            int indexOfFieldValue = -1;
                            // Replaces every occurrence of the bracketed field, one at a time,
                            // until IndexOf finds none.
                            while((indexOfFieldValue = res.IndexOf(fieldValue)) != -1) {
                                res = res.Substring(0, indexOfFieldValue) + "Fields!" + Text2Name[field] + ".Value" + res.Substring(indexOfFieldValue + fieldValue.Length);
                            }
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Returns an empty list when the report, its body or its body items are missing.
        /// </summary>
        private List<string> GetGroupsNames() {
            var groups = new List<string>();
            if(report == null || report.Body == null || report.Body.ReportItems == null) {
                return groups;
            }
            var names = new MultiValuesDictionary();
            // Each top-level item adds its descendants to a shared multi-value dictionary. Only
            // entries whose value is a Grouping contribute a name.
            foreach(ReportItem ri in report.Body.ReportItems) {
                ri.AddChildReportItems(names);
            }
            foreach(string name in names.GetKeys()) {
                var gr = names[name] as Grouping;
                if(gr != null) {
                    groups.Add(gr.Name);
                }
            }
            return groups;
        }

        /// <summary>
        /// Returns true when the expression loads and processes in a throwaway report, colouring
        /// the text black on success and red on failure. When showError is set, a failure also
        /// opens an exception dialog. Two expression forms are accepted unchecked and coloured
        /// green. Without a report it returns true without changing the colour.
        /// </summary>
        private bool CheckErrors(bool showError) {
            if(report == null) {
                return true;
            }

            // The test report copies the real report's size and shares its datasets, parameters
            // and data sources. It starts with an empty body and gets a header or footer only when
            // the expression belongs to one.
            var testReport = new Report(report.Width, report.Height);
            var pageHeader = ElementParent as HeaderElement;
            var pageFooter = ElementParent as FooterElement;
            testReport.Body = new Body(report.Height, report.Width, new Page());
            testReport.Body.ReportItems = new ReportItemCollection();
            if(pageHeader != null) {
                testReport.PageHeader = new PageHeader(pageHeader.Height);
                testReport.PageHeader.ReportItems = new ReportItemCollection();
            }
            if(pageFooter != null) {
                testReport.PageFooter = new PageFooter(pageFooter.Height);
                testReport.PageFooter.ReportItems = new ReportItemCollection();
            }
            testReport.DataSets = report.DataSets;
            testReport.ReportParameters = report.ReportParameters;
            testReport.DataSources = report.DataSources;
            // The test report references only the events assembly as a code module, added after
            // the list is cleared.
            testReport.CodeModules.Clear();
            testReport.CodeModules.Add(ReportDocumentLayout.EventsAssemblyName);

            string res = ValueTextBox.Text;
            // The match is exact, so "= Eval(" with a space, as InsertText would produce, does not
            // take this shortcut and is tested normally.
            if(res.StartsWith("=Eval(")) {
                ValueTextBox.ForeColor = Color.ForestGreen;
                return true;
            }
            // Any RunningValue call past the first character skips testing. For example,
            // "=RunningValue(...)" has the call at index 1, so it is accepted and coloured green.
            if(res.IndexOf("RunningValue(") > 0) {
                ValueTextBox.ForeColor = Color.ForestGreen;
                return true;
            }
            // Once a token is found, Replace rewrites every occurrence of it. For example,
            // "=CType(x, doubleType)" is tested as "=CType(x, double)", and NullDecimal is tested
            // as Nothing.
            if(res.IndexOf("doubleType") > 0) {
                res = res.Replace("doubleType", "double");
            }
            if(res.IndexOf("decimalType") > 0) {
                res = res.Replace("decimalType", "double");
            }
            if(res.IndexOf("NullDouble") > 0) {
                res = res.Replace("NullDouble", "Nothing");
            }
            if(res.IndexOf("NullDecimal") > 0) {
                res = res.Replace("NullDecimal", "Nothing");
            }
            // "GetValueFromSet(" is 16 characters long, which is why the offset 16 is used. Each
            // pass rewrites the leftmost call, and the loop stops when no comma follows one.
            while(res.IndexOf("GetValueFromSet(") > 0) {
                int ind = res.IndexOf("GetValueFromSet(");
                int index = res.IndexOf(",", ind + 16);
                if(index > 0) {
                    // Worked trace: "=GetValueFromSet(Fields!a.Value, 2)" gives ind = 1 and a
                    // comma at 31. Substring(17, 14) is "Fields!a.Value", so the text becomes
                    // "=Min(Fields!a.Value) + Round( 2)".
                    res = res.Substring(0, ind) + "Min(" + res.Substring(ind + 16, index - ind - 16) + ") + Round(" + res.Substring(index + 1);
                } else {
                    break;
                }
            }
            // Chooses where the test textbox goes by ElementParent's type, with header first, then
            // footer, then body. A bound dataset overrides this below.
            ReportItemCollection ric;
            if(pageHeader != null) {
                ric = testReport.PageHeader.ReportItems;
            } else if(pageFooter != null) {
                ric = testReport.PageFooter.ReportItems;
            } else {
                ric = testReport.Body.ReportItems;
            }
            // With a bound dataset, the textbox goes inside a List data region sized like the body
            // and tied to that dataset's internal name. If several datasets share the text, the
            // last match supplies the name. The list itself is always added to the body.
            if(!string.IsNullOrEmpty(dataSetText)) {
                var lst = new List("TemporaryCheckErrorsList") {
                    Width = testReport.Body.Width,
                    Height = testReport.Body.Height,
                    ReportItems = new ReportItemCollection()
                };

                foreach(DataSet ds in report.DataSets) {
                    if(ds.Text == dataSetText) {
                        lst.DataSetName = ds.Name;
                    }
                }
                // The group names are fetched on first need and then reused for every later check.
                if(groupsNames == null) {
                    groupsNames = GetGroupsNames();
                }
                // The first group name found in double quotes in the expression gives the list a
                // grouping of that name with the constant expression "=1". All rows then fall into
                // one group, and a quoted scope name in the expression exists in the test report.
                foreach(string name in groupsNames) {
                    if(res.Contains("\"" + name + "\"")) {
                        lst.Grouping = new Grouping(name, "=1");
                        break;
                    }
                }
                testReport.Body.ReportItems.Add(lst);
                ric = lst.ReportItems;
            }
            // replace dataset texts with dataset names
            foreach(DataSet ds in report.DataSets) {
                string text = "\"" + ds.Text + "\"";
                string name = "\"" + ds.Name + "\"";
                // For example, with dataset text Sales and name DS1, the literal "Sales" in the
                // expression becomes "DS1". Unquoted occurrences are left alone.
                res = res.Replace(text, name);

            }

            // Runs after the quoted-name replacement, on the test report, so that remaining {Text}
            // and [Text] forms become report syntax.
            res = ConvertTexts2Values(dataSetText, res, testReport);

            // The expression becomes the value of one named textbox placed in the chosen
            // container.
            var tb = new Textbox("TemporaryCheckErrorsTextbox", res);
            ric.Add(tb);

            // Adds an empty textbox for each reference name, so ReportItems("name") lookups in the
            // expression find an item of that name.
            if(references != null) {
                foreach(string reference in references) {
                    tb = new Textbox(reference);
                    ric.Add(tb);
                }
            }

            // Every dataset gets a data source under its internal name. Only the bound dataset's
            // table gets typed columns and a single placeholder row; the others are empty tables
            // with no columns.
            var rdss = new List<ReportDataSource>();
            foreach(DataSet ds in report.DataSets) {
                var dt = new DataTable();
                if(ds.Text == dataSetText) {
                    if(ds.Fields.Count > 0) {
                        foreach(Field f in ds.Fields) {
                            // Column types come from the dataset's Name2Type map, keyed by each
                            // field's internal name.
                            dt.Columns.Add(f.Name, ds.Name2Type[f.Name]);
                        }
                        var values = new object[dt.Columns.Count];
                        int index = 0;
                        // Placeholder values by column type: 0.0 for double, 0 for int and the
                        // current time for DateTime. The last branch covers every other type.
                        foreach(DataColumn dc in dt.Columns) {
                            if(dc.DataType == typeof(double)) {
                                values[index] = 0.0;
                            } else if(dc.DataType == typeof(int)) {
                                values[index] = 0;
                            } else if(dc.DataType == typeof(DateTime)) {
                                values[index] = DateTime.Now;
                            } else {
                                values[index] = typeof(string);
                            }
                            index++;
                        }
                        dt.Rows.Add(values);
                    }
                }
                var dRDS = new ReportDataSource(ds.Name, dt);
                dRDS.Value = dt;
                rdss.Add(dRDS);
            }

            // The local report receives all data sources before its definition is loaded from the
            // generated XML.
            var localReport = new LocalReport();

            foreach(ReportDataSource dRDS in rdss) {
                localReport.DataSources.Add(dRDS);
            }
            // Parse report
            var rawXml = testReport.GenerateRawXML();
            // The XML is encoded as UTF-8 and loaded from a memory stream. If GenerateRawXML
            // returns null, no definition is loaded.
            if(rawXml != null) {
                byte[] bytes = Encoding.UTF8.GetBytes(rawXml);
                rawXml = "";
                var ms = new MemoryStream(bytes);
                localReport.LoadReportDefinition(ms);
                ms.Close();
            }

            // The permission set is given before execution is switched to a sandbox app domain.
            // Both calls come before SetParameters.
            localReport.SetBasePermissionsForSandboxAppDomain(new PermissionSet(System.Security.Permissions.PermissionState.Unrestricted));
            localReport.ExecuteReportInSandboxAppDomain();

            // A value is built for each report parameter so that SetParameters can be called. All
            // of them are marked hidden.
            var parameters = new List<ReportParameter>();
            if(testReport.ReportParameters != null)
            foreach(CyraVex.Document.Template.RDLReport.ReportParameter parameter in testReport.ReportParameters) {
                // A blank prompt is replaced by a single space before the parameter value is
                // chosen.
                if(string.IsNullOrEmpty(parameter.Prompt)) {
                    parameter.Prompt = " ";
                }
                string parameterValue = string.Empty;
                // Placeholder values by data type: Boolean "true", DateTime the current time as
                // text, Float and Integer "0", String "Test". Any other type keeps the empty
                // string.
                switch(parameter.DataType) {
                case DataTypeEnum.Boolean:
                    parameterValue = "true";
                    break;
                case DataTypeEnum.DateTime:
                    parameterValue = DateTime.Now.ToString();
                    break;
                case DataTypeEnum.Float:
                case DataTypeEnum.Integer:
                    parameterValue = 0.ToString();
                    break;
                case DataTypeEnum.String:
                    parameterValue = "Test";
                    break;
                }
                ReportParameter param = null;
                // When valid values are declared, they take priority over the placeholder. A
                // multi-value parameter gets all of them, a single-value parameter gets the first,
                // and the placeholder is used only when the list is empty.
                if(parameter.ValidValues != null && parameter.ValidValues.Values != null) {
                    var values = new List<string>();
                    foreach(ParameterValue pval in parameter.ValidValues.Values) {
                        values.Add(pval.Value);
                    }
                    if(parameter.MultiValue) {
                        param = new ReportParameter(parameter.Name, values.Count > 0 ? values.ToArray() : new[] { parameterValue });
                    } else {
                        param = new ReportParameter(parameter.Name, values.Count > 0 ? values[0] : parameterValue);
                    }
                } else if(parameter.MultiValue) {
                    param = new ReportParameter(parameter.Name, new[] { parameterValue });
                } else {
                    param = new ReportParameter(parameter.Name, parameterValue);
                }
                if(param != null) {
                    param.Visible = false;
                    parameters.Add(param);
                }
            }
            // Success and failure are decided only by whether SetParameters throws. Any exception
            // colours the text red and returns false. The local report is disposed on both paths.
            try {
                localReport.SetParameters(parameters);
                ValueTextBox.ForeColor = Color.Black;
                return true;
            } catch(Exception ex) {
                ValueTextBox.ForeColor = Color.Red;
                if(showError) {
                    new ExceptionDialog(ex).ShowDialog();
                }
            } finally {
                localReport.Dispose();
            }
            return false;
        }

        /// <summary>
        /// Runs the check with the error dialog shown, so the user sees the exception details.
        /// </summary>
        private void btnCheckErrors_Click(object sender, EventArgs e) {
            CheckErrors(true);
        }

        /// <summary>
        /// Validates the initial expression silently when the dialog first appears, so its colour
        /// reflects its state from the start.
        /// </summary>
        private void EditExpression_Shown(object sender, EventArgs e) {
            CheckErrors(false);
        }

        /// <summary>
        /// The timer is stopped first, so each burst of edits produces a single silent check until
        /// the next TextChanged restarts it.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e) {
            timer.Enabled = false;
            CheckErrors(false);
        }

        /// <summary>
        /// Only closing with OK re-validates. Cancel and other close paths skip the check entirely.
        /// </summary>
        private void EditExpression_FormClosing(object sender, FormClosingEventArgs e) {
            if(DialogResult == DialogResult.OK) {
                if(!CheckErrors(false)) {
                    var text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.EditExpression.ExpressionContainsErrorsCloseAnyway");
                    // The localized question gets a trailing "?". Answering No cancels the close
                    // and keeps the dialog open for editing. Yes closes it with the failing
                    // expression.
                    if(MessageBox.Show(text + "?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.No) {
                        e.Cancel = true;
                    }
                }
            }
        }
        #endregion
        #region IDisposable
        /// <summary>
        /// Disposes the component container, which owns the timer, before the base form disposes
        /// its controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if(disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Windows Form Designer generated code
        /// <summary>
        /// Creates, lays out and wires the controls. The details list and the description box share
        /// one position and size, and the selection handlers show only one at a time. The details
        /// list is owner-drawn with fixed 18-pixel rows and sorted by display text, so builder
        /// order is not kept. The timer interval is 500 ms. OK and Cancel close the form through
        /// their DialogResult values, which FormClosing inspects.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();
            btnCancel = new Button();
            btnOK = new Button();
            UndoButton = new Button();
            PastButton = new Button();
            ValueTextBox = new TextBox();
            CategoryTreeView = new TreeView();
            GroupListBox = new ListBox();
            DescriptonGroupBox = new GroupBox();
            DescriptionLabel = new Label();
            DetailsListBox = new ListBox();
            btnCheckErrors = new Button();
            timer = new Timer(components);
            DescriptonGroupBox.SuspendLayout();
            SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(678, 431);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 0;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(597, 431);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 23);
            btnOK.TabIndex = 1;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            // 
            // UndoButton
            // 
            UndoButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            UndoButton.Location = new Point(597, 131);
            UndoButton.Name = "UndoButton";
            UndoButton.Size = new Size(75, 23);
            UndoButton.TabIndex = 2;
            UndoButton.Text = "Undo";
            UndoButton.UseVisualStyleBackColor = true;
            UndoButton.Click += UndoButton_Click;
            // 
            // PastButton
            // 
            PastButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            PastButton.Location = new Point(678, 131);
            PastButton.Name = "PastButton";
            PastButton.Size = new Size(75, 23);
            PastButton.TabIndex = 3;
            PastButton.Text = "Paste";
            PastButton.UseVisualStyleBackColor = true;
            PastButton.Click += PastButton_Click;
            // 
            // ValueTextBox
            // 
            ValueTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            ValueTextBox.Font = new Font("Lucida Console", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            ValueTextBox.HideSelection = false;
            ValueTextBox.Location = new Point(13, 13);
            ValueTextBox.Multiline = true;
            ValueTextBox.Name = "ValueTextBox";
            ValueTextBox.ScrollBars = ScrollBars.Both;
            ValueTextBox.Size = new Size(740, 103);
            ValueTextBox.TabIndex = 4;
            ValueTextBox.TextChanged += ValueTextBox_TextChanged;
            // 
            // CategoryTreeView
            // 
            CategoryTreeView.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            CategoryTreeView.Location = new Point(13, 170);
            CategoryTreeView.Name = "CategoryTreeView";
            CategoryTreeView.Size = new Size(166, 237);
            CategoryTreeView.TabIndex = 5;
            CategoryTreeView.AfterSelect += CategoryTreeView_AfterSelect;
            // 
            // GroupListBox
            // 
            GroupListBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            GroupListBox.FormattingEnabled = true;
            GroupListBox.Location = new Point(186, 170);
            GroupListBox.Name = "GroupListBox";
            GroupListBox.Size = new Size(170, 238);
            GroupListBox.TabIndex = 6;
            GroupListBox.SelectedValueChanged += GroupListBox_SelectedValueChanged;
            GroupListBox.DoubleClick += GroupListBox_DoubleClick;
            // 
            // DescriptonGroupBox
            // 
            DescriptonGroupBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            DescriptonGroupBox.Controls.Add(DescriptionLabel);
            DescriptonGroupBox.Location = new Point(362, 170);
            DescriptonGroupBox.Name = "DescriptonGroupBox";
            DescriptonGroupBox.Size = new Size(391, 237);
            DescriptonGroupBox.TabIndex = 0;
            DescriptonGroupBox.TabStop = false;
            DescriptonGroupBox.Text = "Descripton";
            // 
            // DescriptionLabel
            // 
            DescriptionLabel.Dock = DockStyle.Fill;
            DescriptionLabel.Location = new Point(3, 16);
            DescriptionLabel.Name = "DescriptionLabel";
            DescriptionLabel.Size = new Size(385, 218);
            DescriptionLabel.TabIndex = 0;
            // 
            // DetailsListBox
            // 
            DetailsListBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            DetailsListBox.DrawMode = DrawMode.OwnerDrawFixed;
            DetailsListBox.FormattingEnabled = true;
            DetailsListBox.ItemHeight = 18;
            DetailsListBox.Location = new Point(362, 170);
            DetailsListBox.Name = "DetailsListBox";
            DetailsListBox.Size = new Size(391, 238);
            DetailsListBox.Sorted = true;
            DetailsListBox.TabIndex = 7;
            DetailsListBox.DrawItem += DetailsListBox_DrawItem;
            DetailsListBox.DoubleClick += DetailsListBox_DoubleClick;
            // 
            // btnCheckErrors
            // 
            btnCheckErrors.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCheckErrors.Location = new Point(459, 131);
            btnCheckErrors.Name = "btnCheckErrors";
            btnCheckErrors.Size = new Size(132, 23);
            btnCheckErrors.TabIndex = 8;
            btnCheckErrors.Text = "Check errors";
            btnCheckErrors.UseVisualStyleBackColor = true;
            btnCheckErrors.Click += new EventHandler(btnCheckErrors_Click);
            // 
            // timer
            // 
            timer.Interval = 500;
            timer.Tick += new EventHandler(timer_Tick);
            // 
            // EditExpression
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(765, 466);
            Controls.Add(btnCheckErrors);
            Controls.Add(DetailsListBox);
            Controls.Add(DescriptonGroupBox);
            Controls.Add(GroupListBox);
            Controls.Add(CategoryTreeView);
            Controls.Add(ValueTextBox);
            Controls.Add(PastButton);
            Controls.Add(UndoButton);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            KeyPreview = true;
            MinimumSize = new Size(551, 498);
            Name = "EditExpression";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "EditExpression";
            FormClosing += new FormClosingEventHandler(EditExpression_FormClosing);
            Shown += new EventHandler(EditExpression_Shown);
            DescriptonGroupBox.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
