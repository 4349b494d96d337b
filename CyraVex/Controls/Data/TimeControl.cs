/*
 * Defines a user control that holds one CyraVexTime value as its selection and shows it through
 * the many child Windows Forms controls declared as fields. The constructor runs three steps in a
 * fixed order: InitializeComponent, then Localize, then a null assignment to Selection. The
 * Selection setter stores the incoming value, putting a fresh CyraVexTime in place of null, and
 * then calls Apply so the child controls show that value. The class implements ILocalizable, and
 * Localize is called once during construction.
 */
namespace CyraVex.Controls.Data {
    using CyraVex.Resources;
    using CyraVex.Types.Objects;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class TimeControl : UserControl, ILocalizable {
        /// <summary>
        /// This StringFormat centers text both horizontally and vertically inside a layout
        /// rectangle. It is static, so one instance is shared by every TimeControl rather than
        /// created per control.
        /// </summary>
        private static StringFormat CENTER_FORMAT = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
        /// <summary>
        /// This is the backing store that the Selection getter returns directly. It stays null
        /// until the last line of the constructor, so code that reads Selection while
        /// InitializeComponent or Localize is running gets null.
        /// </summary>
        private CyraVexTime selection;
        /// <summary>
        /// This and the following child control fields are null until InitializeComponent runs in
        /// the constructor. Reaching any of them before that point would throw a
        /// NullReferenceException.
        /// </summary>
        private DateTimePicker dtpStartBaseTime;
        private Label lblStartAdjustYear;
        private NumericUpDown nudStartAdjustYear;
        private NumericUpDown nudStartAdjustMonth;
        private Label lblStartAdjustMonth;
        private NumericUpDown nudStartAdjustDay;
        private Label lblStartAdjustDay;
        private CheckBox cbStartAlignYear;
        private CheckBox cbStartAlignMonth;
        private CheckBox cbStartAlignQuarter;
        private CheckBox cbStartAlignHalfYear;
        private RadioButton rbStartPriorytyAdjust;
        private RadioButton rbStartPriorytyAlign;
        private RadioButton rbStopPeriodTypeRelative;
        private RadioButton rbStopPeriodTypeConstant;
        private RadioButton rbStartTypeConstant;
        private RadioButton rbStartTypeToday;
        private NumericUpDown nudStopCount;
        private Label lblStopCount;
        private RadioButton rbStopPriorytyAdjust;
        private RadioButton rbStopPriorytyAlign;
        private NumericUpDown nudStopAdjustDay;
        private Label lblStopAdjustDay;
        private NumericUpDown nudStopAdjustMonth;
        private Label lblStopAdjustMonth;
        private NumericUpDown nudStopAdjustYear;
        private Label lblStopAdjustYear;
        private GroupBox gbTimeStart;
        private GroupBox gbTimeStop;
        private TabControl tabStart;
        private TabPage tabStartOffset;
        private TabPage tabStartAlignment;
        private TabPage tabStartPriority;
        private TabControl tabStop;
        private TabPage tabStopOffset;
        private TabPage tabStopAlignment;
        private TabPage tabStopPriority;
        private CheckBox cbStopAlignYear;
        private CheckBox cbStopAlignMonth;
        private CheckBox cbStopAlignHalfYear;
        private CheckBox cbStopAlignQuarter;
        private GroupBox gbTimeDisplay;
        private Label tbStartDisplay;
        private Label lblStartDisplay;
        private Label lblStopDisplay;
        private Label tbStopDisplay;
        private GroupBox gbPeriodCycle;
        private RadioButton rbPeriodYearly;
        private RadioButton rbPeriodHalfAnually;
        private RadioButton rbPeriodQuarterly;
        private RadioButton rbPeriodMonthly;
        private RadioButton rbPeriodWeekly;
        private RadioButton rbPeriodDaily;
        private Panel pCycleDaily;
        private Label lblCycleDailyDescription;
        private Label lblCycleDailyEveryDay;
        private NumericUpDown nudCycleDailyEvery;
        private RadioButton rbCycleDailyIn;
        private RadioButton rbCycleDailyEvery;
        private Panel pCycleWeekly;
        private Label lblCycleWeeklyDescription;
        private Label lblCycleWeeklyEvery;
        private NumericUpDown nudCycleWeeklyEvery;
        private Label lblCycleWeeklyEveryWeek;
        private Label lblCycleWeeklyDay;
        private CheckBox cbCycleWeeklyMonday;
        private CheckBox cbCycleWeeklyTuesday;
        private CheckBox cbCycleWeeklyWednesday;
        private CheckBox cbCycleWeeklyThursday;
        private CheckBox cbCycleWeeklyFriday;
        private CheckBox cbCycleWeeklySaturday;
        private CheckBox cbCycleWeeklySunday;
        private Panel pCycleMonthly;
        private Label lblCycleMonthlyDescription;
        private RadioButton rbCycleMonthlyEvery;
        private NumericUpDown nudCycleMonthlyEveryDay;
        private Label lblCycleMonthlyEveryDay;
        private NumericUpDown nudCycleMonthlyEveryMonth;
        private Label lblCycleMonthlyEveryMonth;
        private RadioButton rbCycleMonthlyIn;
        private ComboBox cbCycleMonthlyIn;
        private Label lblCycleMonthlyInEvery;
        private ComboBox cbCycleMonthlyInDay;
        private Label lblCycleMonthlyInMonth;
        private NumericUpDown nudCycleMonthlyInDayEveryMonth;
        private Panel pCycleQuarterly;
        private RadioButton rbCycleQuarterlyEvery;
        private Label lblCycleQuarterlyDescription;
        private NumericUpDown nudCycleQuarterlyEveryDay;
        private Label lblCycleQuarterlyEveryDay;
        private Label lblCycleQuarterlyEveryMonth;
        private NumericUpDown nudCycleQuarterlyEveryMonth;
        private RadioButton rbCycleQuarterlyIn;
        private Label lblCycleQuarterlyEveryEvery;
        private Label lblCycleQuarterlyEveryQuarter;
        private NumericUpDown nudCycleQuarterlyEveryQuarter;
        private ComboBox cbCycleQuarterlyInDay;
        private ComboBox cbCycleQuarterlyIn;
        private Label lblCycleQuarterlyInQuarter;
        private NumericUpDown nudCycleQuarterlyInQuarter;
        private Panel pCycleHalfAnually;
        private Label lblCycleHalfAnuallyDescription;
        private RadioButton rbCycleHalfAnuallyEvery;
        private Label lblCycleHalfAnuallyEveryDay;
        private NumericUpDown nudCycleHalfAnuallyEveryDay;
        private NumericUpDown nudCycleHalfAnuallyEveryMonth;
        private Label lblCycleHalfAnuallyEveryMonth;
        private Label lblCycleHalfAnuallyEveryEvery;
        private NumericUpDown nudCycleHalfAnuallyEveryHalfYear;
        private Label lblCycleHalfAnuallyEveryHalfYear;
        private Label lblCycleHalfAnuallyInHalfYear;
        private NumericUpDown nudCycleHalfAnuallyInHalfYear;
        private ComboBox cbCycleHalfAnuallyInDay;
        private ComboBox cbCycleHalfAnuallyIn;
        private RadioButton rbCycleHalfAnuallyIn;
        private Label lblCycleQuarterlyInMonth;
        private NumericUpDown nudCycleQuarterlyInMonth;
        private Label lblCycleHalfAnuallyInMonth;
        private NumericUpDown nudCycleHalfAnuallyInMonth;
        private Panel pCycleYearly;
        private Label lblCycleYearlyDescription;
        private RadioButton rbCycleYearlyEvery;
        private Label lblCycleYearlyEveryDay;
        private NumericUpDown nudCycleYearlyEvery;
        private ComboBox cbCycleYearlyEveryMonth;
        private RadioButton rbCycleYearlyIn;
        private ComboBox cbCycleYearlyInDay;
        private ComboBox cbCycleYearlyIn;
        private Label lblCycleYearlyInMonth;
        private ComboBox cbCycleYearlyInMonth;
        private ListBox lbTimeDisplay;
        private Label lblCycleWeeklySeparator;
        private Label lblCycleMonthlySeparator;
        private Label lblCycleDailySeparator;
        private Label lblCycleYearlySeparator;
        private Label lblCycleHalfAnuallySeparator;
        private Label lblCycleQuarterlySeparator;

        /// <summary>
        /// Hidden tells the Windows Forms designer not to write this property into generated
        /// initialization code. Without it, a designer-hosted instance could try to serialize a
        /// CyraVexTime object and call the setter from generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CyraVexTime Selection {
            get { return selection; }
            // There is no equality check, so every assignment, including one that passes the same
            // object again, stores the value and reruns Apply. For example, setting Selection
            // twice in a row refreshes the controls twice.
            set {
                // A null assignment is replaced by a fresh CyraVexTime, so the getter never
                // returns null once the constructor has run and callers can read the selection
                // without checking.
                selection = value ?? new CyraVexTime();
                // Apply is called after the field is written, so anything Apply reads from the
                // selection is already the new value. For a null assignment, that value is the
                // freshly created default.
                Apply();
            }
        }

        /// <summary>
        /// This group box is declared apart from the other child controls but is also a plain
        /// reference. It is null until InitializeComponent has run.
        /// </summary>
        private GroupBox pStartType;
        /// <summary>
        /// The field initializer runs before the constructor body, so this flag is already true
        /// while InitializeComponent, Localize and the first Apply execute.
        /// </summary>
        private bool synch = true;

        public TimeControl() {
            // This must be the first call, because every field above is still null until it
            // returns.
            this.InitializeComponent();
            this.Localize();

            // Assigning null here goes through the setter, which creates a default CyraVexTime and
            // applies it. This must come after InitializeComponent, since Apply works on the child
            // controls created there, and after Localize, so any text Apply writes is not
            // overwritten by localized captions.
            this.Selection = null;
        }
    }
}
