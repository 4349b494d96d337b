namespace CyraVex.Controls.Data
{
    partial class TimeControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dtpStartBaseTime = new System.Windows.Forms.DateTimePicker();
            this.lblStartAdjustYear = new System.Windows.Forms.Label();
            this.nudStartAdjustYear = new System.Windows.Forms.NumericUpDown();
            this.nudStartAdjustMonth = new System.Windows.Forms.NumericUpDown();
            this.lblStartAdjustMonth = new System.Windows.Forms.Label();
            this.nudStartAdjustDay = new System.Windows.Forms.NumericUpDown();
            this.lblStartAdjustDay = new System.Windows.Forms.Label();
            this.cbStartAlignYear = new System.Windows.Forms.CheckBox();
            this.cbStartAlignMonth = new System.Windows.Forms.CheckBox();
            this.cbStartAlignQuarter = new System.Windows.Forms.CheckBox();
            this.cbStartAlignHalfYear = new System.Windows.Forms.CheckBox();
            this.rbStartPriorytyAdjust = new System.Windows.Forms.RadioButton();
            this.rbStartPriorytyAlign = new System.Windows.Forms.RadioButton();
            this.rbStopPeriodTypeRelative = new System.Windows.Forms.RadioButton();
            this.rbStopPeriodTypeConstant = new System.Windows.Forms.RadioButton();
            this.rbStartTypeConstant = new System.Windows.Forms.RadioButton();
            this.rbStartTypeToday = new System.Windows.Forms.RadioButton();
            this.nudStopCount = new System.Windows.Forms.NumericUpDown();
            this.lblStopCount = new System.Windows.Forms.Label();
            this.nudStopAdjustDay = new System.Windows.Forms.NumericUpDown();
            this.nudStopAdjustMonth = new System.Windows.Forms.NumericUpDown();
            this.nudStopAdjustYear = new System.Windows.Forms.NumericUpDown();
            this.rbStopPriorytyAdjust = new System.Windows.Forms.RadioButton();
            this.rbStopPriorytyAlign = new System.Windows.Forms.RadioButton();
            this.lblStopAdjustDay = new System.Windows.Forms.Label();
            this.lblStopAdjustMonth = new System.Windows.Forms.Label();
            this.lblStopAdjustYear = new System.Windows.Forms.Label();
            this.gbTimeStart = new System.Windows.Forms.GroupBox();
            this.tbStartDisplay = new System.Windows.Forms.Label();
            this.lblStartDisplay = new System.Windows.Forms.Label();
            this.tabStart = new System.Windows.Forms.TabControl();
            this.tabStartOffset = new System.Windows.Forms.TabPage();
            this.tabStartAlignment = new System.Windows.Forms.TabPage();
            this.tabStartPriority = new System.Windows.Forms.TabPage();
            this.gbTimeStop = new System.Windows.Forms.GroupBox();
            this.tbStopDisplay = new System.Windows.Forms.Label();
            this.lblStopDisplay = new System.Windows.Forms.Label();
            this.tabStop = new System.Windows.Forms.TabControl();
            this.tabStopOffset = new System.Windows.Forms.TabPage();
            this.tabStopAlignment = new System.Windows.Forms.TabPage();
            this.cbStopAlignYear = new System.Windows.Forms.CheckBox();
            this.cbStopAlignMonth = new System.Windows.Forms.CheckBox();
            this.cbStopAlignHalfYear = new System.Windows.Forms.CheckBox();
            this.cbStopAlignQuarter = new System.Windows.Forms.CheckBox();
            this.tabStopPriority = new System.Windows.Forms.TabPage();
            this.gbTimeDisplay = new System.Windows.Forms.GroupBox();
            this.lbTimeDisplay = new System.Windows.Forms.ListBox();
            this.gbPeriodCycle = new System.Windows.Forms.GroupBox();
            this.pCycleHalfAnually = new System.Windows.Forms.Panel();
            this.lblCycleHalfAnuallySeparator = new System.Windows.Forms.Label();
            this.lblCycleHalfAnuallyInMonth = new System.Windows.Forms.Label();
            this.nudCycleHalfAnuallyInMonth = new System.Windows.Forms.NumericUpDown();
            this.lblCycleHalfAnuallyInHalfYear = new System.Windows.Forms.Label();
            this.nudCycleHalfAnuallyInHalfYear = new System.Windows.Forms.NumericUpDown();
            this.cbCycleHalfAnuallyInDay = new System.Windows.Forms.ComboBox();
            this.cbCycleHalfAnuallyIn = new System.Windows.Forms.ComboBox();
            this.rbCycleHalfAnuallyIn = new System.Windows.Forms.RadioButton();
            this.lblCycleHalfAnuallyEveryHalfYear = new System.Windows.Forms.Label();
            this.nudCycleHalfAnuallyEveryHalfYear = new System.Windows.Forms.NumericUpDown();
            this.lblCycleHalfAnuallyEveryEvery = new System.Windows.Forms.Label();
            this.lblCycleHalfAnuallyEveryMonth = new System.Windows.Forms.Label();
            this.nudCycleHalfAnuallyEveryMonth = new System.Windows.Forms.NumericUpDown();
            this.lblCycleHalfAnuallyEveryDay = new System.Windows.Forms.Label();
            this.nudCycleHalfAnuallyEveryDay = new System.Windows.Forms.NumericUpDown();
            this.lblCycleHalfAnuallyDescription = new System.Windows.Forms.Label();
            this.rbCycleHalfAnuallyEvery = new System.Windows.Forms.RadioButton();
            this.rbPeriodYearly = new System.Windows.Forms.RadioButton();
            this.rbPeriodHalfAnually = new System.Windows.Forms.RadioButton();
            this.rbPeriodQuarterly = new System.Windows.Forms.RadioButton();
            this.rbPeriodMonthly = new System.Windows.Forms.RadioButton();
            this.rbPeriodWeekly = new System.Windows.Forms.RadioButton();
            this.pCycleWeekly = new System.Windows.Forms.Panel();
            this.lblCycleWeeklySeparator = new System.Windows.Forms.Label();
            this.cbCycleWeeklySunday = new System.Windows.Forms.CheckBox();
            this.cbCycleWeeklySaturday = new System.Windows.Forms.CheckBox();
            this.cbCycleWeeklyFriday = new System.Windows.Forms.CheckBox();
            this.cbCycleWeeklyThursday = new System.Windows.Forms.CheckBox();
            this.cbCycleWeeklyWednesday = new System.Windows.Forms.CheckBox();
            this.cbCycleWeeklyTuesday = new System.Windows.Forms.CheckBox();
            this.cbCycleWeeklyMonday = new System.Windows.Forms.CheckBox();
            this.lblCycleWeeklyDay = new System.Windows.Forms.Label();
            this.lblCycleWeeklyEveryWeek = new System.Windows.Forms.Label();
            this.nudCycleWeeklyEvery = new System.Windows.Forms.NumericUpDown();
            this.lblCycleWeeklyEvery = new System.Windows.Forms.Label();
            this.lblCycleWeeklyDescription = new System.Windows.Forms.Label();
            this.pCycleDaily = new System.Windows.Forms.Panel();
            this.lblCycleDailySeparator = new System.Windows.Forms.Label();
            this.rbCycleDailyIn = new System.Windows.Forms.RadioButton();
            this.rbCycleDailyEvery = new System.Windows.Forms.RadioButton();
            this.lblCycleDailyEveryDay = new System.Windows.Forms.Label();
            this.nudCycleDailyEvery = new System.Windows.Forms.NumericUpDown();
            this.lblCycleDailyDescription = new System.Windows.Forms.Label();
            this.pCycleMonthly = new System.Windows.Forms.Panel();
            this.lblCycleMonthlySeparator = new System.Windows.Forms.Label();
            this.lblCycleMonthlyInMonth = new System.Windows.Forms.Label();
            this.nudCycleMonthlyInDayEveryMonth = new System.Windows.Forms.NumericUpDown();
            this.lblCycleMonthlyInEvery = new System.Windows.Forms.Label();
            this.cbCycleMonthlyInDay = new System.Windows.Forms.ComboBox();
            this.cbCycleMonthlyIn = new System.Windows.Forms.ComboBox();
            this.rbCycleMonthlyIn = new System.Windows.Forms.RadioButton();
            this.lblCycleMonthlyEveryMonth = new System.Windows.Forms.Label();
            this.nudCycleMonthlyEveryMonth = new System.Windows.Forms.NumericUpDown();
            this.lblCycleMonthlyEveryDay = new System.Windows.Forms.Label();
            this.nudCycleMonthlyEveryDay = new System.Windows.Forms.NumericUpDown();
            this.rbCycleMonthlyEvery = new System.Windows.Forms.RadioButton();
            this.lblCycleMonthlyDescription = new System.Windows.Forms.Label();
            this.pCycleQuarterly = new System.Windows.Forms.Panel();
            this.lblCycleQuarterlySeparator = new System.Windows.Forms.Label();
            this.lblCycleQuarterlyInMonth = new System.Windows.Forms.Label();
            this.nudCycleQuarterlyInMonth = new System.Windows.Forms.NumericUpDown();
            this.lblCycleQuarterlyInQuarter = new System.Windows.Forms.Label();
            this.nudCycleQuarterlyInQuarter = new System.Windows.Forms.NumericUpDown();
            this.cbCycleQuarterlyInDay = new System.Windows.Forms.ComboBox();
            this.cbCycleQuarterlyIn = new System.Windows.Forms.ComboBox();
            this.lblCycleQuarterlyEveryQuarter = new System.Windows.Forms.Label();
            this.nudCycleQuarterlyEveryQuarter = new System.Windows.Forms.NumericUpDown();
            this.lblCycleQuarterlyEveryEvery = new System.Windows.Forms.Label();
            this.rbCycleQuarterlyIn = new System.Windows.Forms.RadioButton();
            this.lblCycleQuarterlyEveryMonth = new System.Windows.Forms.Label();
            this.nudCycleQuarterlyEveryMonth = new System.Windows.Forms.NumericUpDown();
            this.lblCycleQuarterlyEveryDay = new System.Windows.Forms.Label();
            this.nudCycleQuarterlyEveryDay = new System.Windows.Forms.NumericUpDown();
            this.rbCycleQuarterlyEvery = new System.Windows.Forms.RadioButton();
            this.lblCycleQuarterlyDescription = new System.Windows.Forms.Label();
            this.rbPeriodDaily = new System.Windows.Forms.RadioButton();
            this.pCycleYearly = new System.Windows.Forms.Panel();
            this.lblCycleYearlySeparator = new System.Windows.Forms.Label();
            this.cbCycleYearlyInMonth = new System.Windows.Forms.ComboBox();
            this.lblCycleYearlyInMonth = new System.Windows.Forms.Label();
            this.cbCycleYearlyInDay = new System.Windows.Forms.ComboBox();
            this.cbCycleYearlyIn = new System.Windows.Forms.ComboBox();
            this.rbCycleYearlyIn = new System.Windows.Forms.RadioButton();
            this.cbCycleYearlyEveryMonth = new System.Windows.Forms.ComboBox();
            this.lblCycleYearlyEveryDay = new System.Windows.Forms.Label();
            this.nudCycleYearlyEvery = new System.Windows.Forms.NumericUpDown();
            this.rbCycleYearlyEvery = new System.Windows.Forms.RadioButton();
            this.lblCycleYearlyDescription = new System.Windows.Forms.Label();
            this.pStartType = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudStartAdjustYear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStartAdjustMonth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStartAdjustDay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStopCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStopAdjustDay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStopAdjustMonth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStopAdjustYear)).BeginInit();
            this.gbTimeStart.SuspendLayout();
            this.tabStart.SuspendLayout();
            this.tabStartOffset.SuspendLayout();
            this.tabStartAlignment.SuspendLayout();
            this.tabStartPriority.SuspendLayout();
            this.gbTimeStop.SuspendLayout();
            this.tabStop.SuspendLayout();
            this.tabStopOffset.SuspendLayout();
            this.tabStopAlignment.SuspendLayout();
            this.tabStopPriority.SuspendLayout();
            this.gbTimeDisplay.SuspendLayout();
            this.gbPeriodCycle.SuspendLayout();
            this.pCycleHalfAnually.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleHalfAnuallyInMonth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleHalfAnuallyInHalfYear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleHalfAnuallyEveryHalfYear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleHalfAnuallyEveryMonth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleHalfAnuallyEveryDay)).BeginInit();
            this.pCycleWeekly.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleWeeklyEvery)).BeginInit();
            this.pCycleDaily.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleDailyEvery)).BeginInit();
            this.pCycleMonthly.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleMonthlyInDayEveryMonth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleMonthlyEveryMonth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleMonthlyEveryDay)).BeginInit();
            this.pCycleQuarterly.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleQuarterlyInMonth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleQuarterlyInQuarter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleQuarterlyEveryQuarter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleQuarterlyEveryMonth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleQuarterlyEveryDay)).BeginInit();
            this.pCycleYearly.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleYearlyEvery)).BeginInit();
            this.pStartType.SuspendLayout();
            this.SuspendLayout();
            // 
            // dtpStartBaseTime
            // 
            this.dtpStartBaseTime.Enabled = false;
            this.dtpStartBaseTime.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.dtpStartBaseTime.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpStartBaseTime.Location = new System.Drawing.Point(105, 38);
            this.dtpStartBaseTime.Name = "dtpStartBaseTime";
            this.dtpStartBaseTime.Size = new System.Drawing.Size(141, 21);
            this.dtpStartBaseTime.TabIndex = 3;
            this.dtpStartBaseTime.ValueChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // lblStartAdjustYear
            // 
            this.lblStartAdjustYear.AutoSize = true;
            this.lblStartAdjustYear.Location = new System.Drawing.Point(21, 23);
            this.lblStartAdjustYear.Name = "lblStartAdjustYear";
            this.lblStartAdjustYear.Size = new System.Drawing.Size(29, 13);
            this.lblStartAdjustYear.TabIndex = 0;
            this.lblStartAdjustYear.Text = "Rok:";
            // 
            // nudStartAdjustYear
            // 
            this.nudStartAdjustYear.Location = new System.Drawing.Point(82, 21);
            this.nudStartAdjustYear.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudStartAdjustYear.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.nudStartAdjustYear.Name = "nudStartAdjustYear";
            this.nudStartAdjustYear.Size = new System.Drawing.Size(122, 21);
            this.nudStartAdjustYear.TabIndex = 1;
            this.nudStartAdjustYear.ValueChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // nudStartAdjustMonth
            // 
            this.nudStartAdjustMonth.Location = new System.Drawing.Point(82, 48);
            this.nudStartAdjustMonth.Maximum = new decimal(new int[] {
            12,
            0,
            0,
            0});
            this.nudStartAdjustMonth.Minimum = new decimal(new int[] {
            12,
            0,
            0,
            -2147483648});
            this.nudStartAdjustMonth.Name = "nudStartAdjustMonth";
            this.nudStartAdjustMonth.Size = new System.Drawing.Size(122, 21);
            this.nudStartAdjustMonth.TabIndex = 3;
            this.nudStartAdjustMonth.ValueChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // lblStartAdjustMonth
            // 
            this.lblStartAdjustMonth.AutoSize = true;
            this.lblStartAdjustMonth.Location = new System.Drawing.Point(21, 50);
            this.lblStartAdjustMonth.Name = "lblStartAdjustMonth";
            this.lblStartAdjustMonth.Size = new System.Drawing.Size(45, 13);
            this.lblStartAdjustMonth.TabIndex = 2;
            this.lblStartAdjustMonth.Text = "Miesiąc:";
            // 
            // nudStartAdjustDay
            // 
            this.nudStartAdjustDay.Location = new System.Drawing.Point(82, 75);
            this.nudStartAdjustDay.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.nudStartAdjustDay.Minimum = new decimal(new int[] {
            31,
            0,
            0,
            -2147483648});
            this.nudStartAdjustDay.Name = "nudStartAdjustDay";
            this.nudStartAdjustDay.Size = new System.Drawing.Size(122, 21);
            this.nudStartAdjustDay.TabIndex = 5;
            this.nudStartAdjustDay.ValueChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // lblStartAdjustDay
            // 
            this.lblStartAdjustDay.AutoSize = true;
            this.lblStartAdjustDay.Location = new System.Drawing.Point(21, 77);
            this.lblStartAdjustDay.Name = "lblStartAdjustDay";
            this.lblStartAdjustDay.Size = new System.Drawing.Size(37, 13);
            this.lblStartAdjustDay.TabIndex = 4;
            this.lblStartAdjustDay.Text = "Dzień:";
            // 
            // cbStartAlignYear
            // 
            this.cbStartAlignYear.AutoSize = true;
            this.cbStartAlignYear.Location = new System.Drawing.Point(14, 20);
            this.cbStartAlignYear.Name = "cbStartAlignYear";
            this.cbStartAlignYear.Size = new System.Drawing.Size(44, 17);
            this.cbStartAlignYear.TabIndex = 10;
            this.cbStartAlignYear.Text = "Rok";
            this.cbStartAlignYear.UseVisualStyleBackColor = true;
            this.cbStartAlignYear.CheckedChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // cbStartAlignMonth
            // 
            this.cbStartAlignMonth.AutoSize = true;
            this.cbStartAlignMonth.Location = new System.Drawing.Point(14, 89);
            this.cbStartAlignMonth.Name = "cbStartAlignMonth";
            this.cbStartAlignMonth.Size = new System.Drawing.Size(60, 17);
            this.cbStartAlignMonth.TabIndex = 13;
            this.cbStartAlignMonth.Text = "Miesiąc";
            this.cbStartAlignMonth.UseVisualStyleBackColor = true;
            this.cbStartAlignMonth.CheckedChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // cbStartAlignQuarter
            // 
            this.cbStartAlignQuarter.AutoSize = true;
            this.cbStartAlignQuarter.Location = new System.Drawing.Point(14, 66);
            this.cbStartAlignQuarter.Name = "cbStartAlignQuarter";
            this.cbStartAlignQuarter.Size = new System.Drawing.Size(63, 17);
            this.cbStartAlignQuarter.TabIndex = 12;
            this.cbStartAlignQuarter.Text = "Kwartał";
            this.cbStartAlignQuarter.UseVisualStyleBackColor = true;
            this.cbStartAlignQuarter.CheckedChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // cbStartAlignHalfYear
            // 
            this.cbStartAlignHalfYear.AutoSize = true;
            this.cbStartAlignHalfYear.Location = new System.Drawing.Point(14, 43);
            this.cbStartAlignHalfYear.Name = "cbStartAlignHalfYear";
            this.cbStartAlignHalfYear.Size = new System.Drawing.Size(67, 17);
            this.cbStartAlignHalfYear.TabIndex = 11;
            this.cbStartAlignHalfYear.Text = "Półrocze";
            this.cbStartAlignHalfYear.UseVisualStyleBackColor = true;
            this.cbStartAlignHalfYear.CheckedChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // rbStartPriorytyAdjust
            // 
            this.rbStartPriorytyAdjust.AutoSize = true;
            this.rbStartPriorytyAdjust.Location = new System.Drawing.Point(14, 43);
            this.rbStartPriorytyAdjust.Name = "rbStartPriorytyAdjust";
            this.rbStartPriorytyAdjust.Size = new System.Drawing.Size(84, 17);
            this.rbStartPriorytyAdjust.TabIndex = 1;
            this.rbStartPriorytyAdjust.Text = "Przesunięcie";
            this.rbStartPriorytyAdjust.UseVisualStyleBackColor = true;
            this.rbStartPriorytyAdjust.CheckedChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // rbStartPriorytyAlign
            // 
            this.rbStartPriorytyAlign.AutoSize = true;
            this.rbStartPriorytyAlign.Location = new System.Drawing.Point(14, 20);
            this.rbStartPriorytyAlign.Name = "rbStartPriorytyAlign";
            this.rbStartPriorytyAlign.Size = new System.Drawing.Size(85, 17);
            this.rbStartPriorytyAlign.TabIndex = 0;
            this.rbStartPriorytyAlign.Text = "Wyrównanie";
            this.rbStartPriorytyAlign.UseVisualStyleBackColor = true;
            this.rbStartPriorytyAlign.CheckedChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // rbStopPeriodTypeRelative
            // 
            this.rbStopPeriodTypeRelative.AutoSize = true;
            this.rbStopPeriodTypeRelative.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.rbStopPeriodTypeRelative.Location = new System.Drawing.Point(23, 69);
            this.rbStopPeriodTypeRelative.Name = "rbStopPeriodTypeRelative";
            this.rbStopPeriodTypeRelative.Size = new System.Drawing.Size(129, 17);
            this.rbStopPeriodTypeRelative.TabIndex = 3;
            this.rbStopPeriodTypeRelative.Text = "Względem innej daty:";
            this.rbStopPeriodTypeRelative.UseVisualStyleBackColor = true;
            this.rbStopPeriodTypeRelative.CheckedChanged += new System.EventHandler(this.rbStopPeriodTypeRelative_CheckedChanged);
            // 
            // rbStopPeriodTypeConstant
            // 
            this.rbStopPeriodTypeConstant.AutoSize = true;
            this.rbStopPeriodTypeConstant.Checked = true;
            this.rbStopPeriodTypeConstant.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.rbStopPeriodTypeConstant.Location = new System.Drawing.Point(23, 19);
            this.rbStopPeriodTypeConstant.Name = "rbStopPeriodTypeConstant";
            this.rbStopPeriodTypeConstant.Size = new System.Drawing.Size(166, 17);
            this.rbStopPeriodTypeConstant.TabIndex = 0;
            this.rbStopPeriodTypeConstant.TabStop = true;
            this.rbStopPeriodTypeConstant.Text = "Względem daty początkowej:";
            this.rbStopPeriodTypeConstant.UseVisualStyleBackColor = true;
            this.rbStopPeriodTypeConstant.CheckedChanged += new System.EventHandler(this.rbStopPeriodTypeConstant_CheckedChanged);
            // 
            // rbStartTypeConstant
            // 
            this.rbStartTypeConstant.AutoSize = true;
            this.rbStartTypeConstant.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.rbStartTypeConstant.Location = new System.Drawing.Point(23, 42);
            this.rbStartTypeConstant.Name = "rbStartTypeConstant";
            this.rbStartTypeConstant.Size = new System.Drawing.Size(76, 17);
            this.rbStartTypeConstant.TabIndex = 2;
            this.rbStartTypeConstant.Text = "Wybranej:";
            this.rbStartTypeConstant.UseVisualStyleBackColor = true;
            this.rbStartTypeConstant.CheckedChanged += new System.EventHandler(this.rbStartTypeConstant_CheckedChanged);
            // 
            // rbStartTypeToday
            // 
            this.rbStartTypeToday.AutoSize = true;
            this.rbStartTypeToday.Checked = true;
            this.rbStartTypeToday.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.rbStartTypeToday.Location = new System.Drawing.Point(23, 19);
            this.rbStartTypeToday.Name = "rbStartTypeToday";
            this.rbStartTypeToday.Size = new System.Drawing.Size(64, 17);
            this.rbStartTypeToday.TabIndex = 1;
            this.rbStartTypeToday.TabStop = true;
            this.rbStartTypeToday.Text = "Bieżącej";
            this.rbStartTypeToday.UseVisualStyleBackColor = true;
            this.rbStartTypeToday.CheckedChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // nudStopCount
            // 
            this.nudStopCount.BackColor = System.Drawing.Color.White;
            this.nudStopCount.Enabled = false;
            this.nudStopCount.Location = new System.Drawing.Point(142, 42);
            this.nudStopCount.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudStopCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudStopCount.Name = "nudStopCount";
            this.nudStopCount.Size = new System.Drawing.Size(104, 21);
            this.nudStopCount.TabIndex = 2;
            this.nudStopCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudStopCount.ValueChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // lblStopCount
            // 
            this.lblStopCount.AutoSize = true;
            this.lblStopCount.Enabled = false;
            this.lblStopCount.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblStopCount.Location = new System.Drawing.Point(40, 44);
            this.lblStopCount.Name = "lblStopCount";
            this.lblStopCount.Size = new System.Drawing.Size(96, 13);
            this.lblStopCount.TabIndex = 1;
            this.lblStopCount.Text = "Liczba okresów:";
            // 
            // nudStopAdjustDay
            // 
            this.nudStopAdjustDay.Location = new System.Drawing.Point(82, 73);
            this.nudStopAdjustDay.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.nudStopAdjustDay.Minimum = new decimal(new int[] {
            31,
            0,
            0,
            -2147483648});
            this.nudStopAdjustDay.Name = "nudStopAdjustDay";
            this.nudStopAdjustDay.Size = new System.Drawing.Size(122, 21);
            this.nudStopAdjustDay.TabIndex = 5;
            this.nudStopAdjustDay.ValueChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // nudStopAdjustMonth
            // 
            this.nudStopAdjustMonth.Location = new System.Drawing.Point(82, 46);
            this.nudStopAdjustMonth.Maximum = new decimal(new int[] {
            12,
            0,
            0,
            0});
            this.nudStopAdjustMonth.Minimum = new decimal(new int[] {
            12,
            0,
            0,
            -2147483648});
            this.nudStopAdjustMonth.Name = "nudStopAdjustMonth";
            this.nudStopAdjustMonth.Size = new System.Drawing.Size(122, 21);
            this.nudStopAdjustMonth.TabIndex = 3;
            this.nudStopAdjustMonth.ValueChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // nudStopAdjustYear
            // 
            this.nudStopAdjustYear.Location = new System.Drawing.Point(82, 19);
            this.nudStopAdjustYear.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudStopAdjustYear.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.nudStopAdjustYear.Name = "nudStopAdjustYear";
            this.nudStopAdjustYear.Size = new System.Drawing.Size(122, 21);
            this.nudStopAdjustYear.TabIndex = 1;
            this.nudStopAdjustYear.ValueChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // rbStopPriorytyAdjust
            // 
            this.rbStopPriorytyAdjust.AutoSize = true;
            this.rbStopPriorytyAdjust.Location = new System.Drawing.Point(14, 43);
            this.rbStopPriorytyAdjust.Name = "rbStopPriorytyAdjust";
            this.rbStopPriorytyAdjust.Size = new System.Drawing.Size(84, 17);
            this.rbStopPriorytyAdjust.TabIndex = 1;
            this.rbStopPriorytyAdjust.Text = "Przesunięcie";
            this.rbStopPriorytyAdjust.UseVisualStyleBackColor = true;
            this.rbStopPriorytyAdjust.CheckedChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // rbStopPriorytyAlign
            // 
            this.rbStopPriorytyAlign.AutoSize = true;
            this.rbStopPriorytyAlign.Location = new System.Drawing.Point(14, 20);
            this.rbStopPriorytyAlign.Name = "rbStopPriorytyAlign";
            this.rbStopPriorytyAlign.Size = new System.Drawing.Size(85, 17);
            this.rbStopPriorytyAlign.TabIndex = 0;
            this.rbStopPriorytyAlign.Text = "Wyrównanie";
            this.rbStopPriorytyAlign.UseVisualStyleBackColor = true;
            this.rbStopPriorytyAlign.CheckedChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // lblStopAdjustDay
            // 
            this.lblStopAdjustDay.AutoSize = true;
            this.lblStopAdjustDay.Location = new System.Drawing.Point(16, 75);
            this.lblStopAdjustDay.Name = "lblStopAdjustDay";
            this.lblStopAdjustDay.Size = new System.Drawing.Size(37, 13);
            this.lblStopAdjustDay.TabIndex = 4;
            this.lblStopAdjustDay.Text = "Dzień:";
            // 
            // lblStopAdjustMonth
            // 
            this.lblStopAdjustMonth.AutoSize = true;
            this.lblStopAdjustMonth.Location = new System.Drawing.Point(16, 48);
            this.lblStopAdjustMonth.Name = "lblStopAdjustMonth";
            this.lblStopAdjustMonth.Size = new System.Drawing.Size(45, 13);
            this.lblStopAdjustMonth.TabIndex = 2;
            this.lblStopAdjustMonth.Text = "Miesiąc:";
            // 
            // lblStopAdjustYear
            // 
            this.lblStopAdjustYear.AutoSize = true;
            this.lblStopAdjustYear.Location = new System.Drawing.Point(16, 21);
            this.lblStopAdjustYear.Name = "lblStopAdjustYear";
            this.lblStopAdjustYear.Size = new System.Drawing.Size(29, 13);
            this.lblStopAdjustYear.TabIndex = 0;
            this.lblStopAdjustYear.Text = "Rok:";
            // 
            // gbTimeStart
            // 
            this.gbTimeStart.Controls.Add(this.tbStartDisplay);
            this.gbTimeStart.Controls.Add(this.lblStartDisplay);
            this.gbTimeStart.Controls.Add(this.tabStart);
            this.gbTimeStart.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.gbTimeStart.Location = new System.Drawing.Point(12, 89);
            this.gbTimeStart.Name = "gbTimeStart";
            this.gbTimeStart.Size = new System.Drawing.Size(266, 206);
            this.gbTimeStart.TabIndex = 0;
            this.gbTimeStart.TabStop = false;
            this.gbTimeStart.Text = "Dostosuj datę początkową";
            // 
            // tbStartDisplay
            // 
            this.tbStartDisplay.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.tbStartDisplay.Location = new System.Drawing.Point(103, 173);
            this.tbStartDisplay.Name = "tbStartDisplay";
            this.tbStartDisplay.Size = new System.Drawing.Size(145, 23);
            this.tbStartDisplay.TabIndex = 1;
            this.tbStartDisplay.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.tbStartDisplay.Paint += new System.Windows.Forms.PaintEventHandler(this.tbStartDisplay_Paint);
            // 
            // lblStartDisplay
            // 
            this.lblStartDisplay.AutoSize = true;
            this.lblStartDisplay.Location = new System.Drawing.Point(14, 177);
            this.lblStartDisplay.Name = "lblStartDisplay";
            this.lblStartDisplay.Size = new System.Drawing.Size(49, 13);
            this.lblStartDisplay.TabIndex = 0;
            this.lblStartDisplay.Text = "Podgląd:";
            // 
            // tabStart
            // 
            this.tabStart.Controls.Add(this.tabStartOffset);
            this.tabStart.Controls.Add(this.tabStartAlignment);
            this.tabStart.Controls.Add(this.tabStartPriority);
            this.tabStart.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.tabStart.Location = new System.Drawing.Point(17, 20);
            this.tabStart.Name = "tabStart";
            this.tabStart.SelectedIndex = 0;
            this.tabStart.Size = new System.Drawing.Size(233, 147);
            this.tabStart.TabIndex = 3;
            // 
            // tabStartOffset
            // 
            this.tabStartOffset.BackColor = System.Drawing.Color.White;
            this.tabStartOffset.Controls.Add(this.nudStartAdjustDay);
            this.tabStartOffset.Controls.Add(this.nudStartAdjustYear);
            this.tabStartOffset.Controls.Add(this.lblStartAdjustMonth);
            this.tabStartOffset.Controls.Add(this.nudStartAdjustMonth);
            this.tabStartOffset.Controls.Add(this.lblStartAdjustYear);
            this.tabStartOffset.Controls.Add(this.lblStartAdjustDay);
            this.tabStartOffset.Location = new System.Drawing.Point(4, 22);
            this.tabStartOffset.Name = "tabStartOffset";
            this.tabStartOffset.Padding = new System.Windows.Forms.Padding(3);
            this.tabStartOffset.Size = new System.Drawing.Size(225, 121);
            this.tabStartOffset.TabIndex = 0;
            this.tabStartOffset.Text = "Przesuń";
            // 
            // tabStartAlignment
            // 
            this.tabStartAlignment.BackColor = System.Drawing.Color.White;
            this.tabStartAlignment.Controls.Add(this.cbStartAlignHalfYear);
            this.tabStartAlignment.Controls.Add(this.cbStartAlignMonth);
            this.tabStartAlignment.Controls.Add(this.cbStartAlignYear);
            this.tabStartAlignment.Controls.Add(this.cbStartAlignQuarter);
            this.tabStartAlignment.Location = new System.Drawing.Point(4, 22);
            this.tabStartAlignment.Name = "tabStartAlignment";
            this.tabStartAlignment.Padding = new System.Windows.Forms.Padding(3);
            this.tabStartAlignment.Size = new System.Drawing.Size(225, 121);
            this.tabStartAlignment.TabIndex = 1;
            this.tabStartAlignment.Text = "Wyrównaj";
            // 
            // tabStartPriority
            // 
            this.tabStartPriority.BackColor = System.Drawing.Color.White;
            this.tabStartPriority.Controls.Add(this.rbStartPriorytyAdjust);
            this.tabStartPriority.Controls.Add(this.rbStartPriorytyAlign);
            this.tabStartPriority.Location = new System.Drawing.Point(4, 22);
            this.tabStartPriority.Name = "tabStartPriority";
            this.tabStartPriority.Padding = new System.Windows.Forms.Padding(3);
            this.tabStartPriority.Size = new System.Drawing.Size(225, 121);
            this.tabStartPriority.TabIndex = 2;
            this.tabStartPriority.Text = "Priorytet";
            // 
            // gbTimeStop
            // 
            this.gbTimeStop.Controls.Add(this.tbStopDisplay);
            this.gbTimeStop.Controls.Add(this.lblStopDisplay);
            this.gbTimeStop.Controls.Add(this.tabStop);
            this.gbTimeStop.Controls.Add(this.rbStopPeriodTypeConstant);
            this.gbTimeStop.Controls.Add(this.rbStopPeriodTypeRelative);
            this.gbTimeStop.Controls.Add(this.lblStopCount);
            this.gbTimeStop.Controls.Add(this.nudStopCount);
            this.gbTimeStop.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.gbTimeStop.Location = new System.Drawing.Point(284, 10);
            this.gbTimeStop.Name = "gbTimeStop";
            this.gbTimeStop.Size = new System.Drawing.Size(266, 285);
            this.gbTimeStop.TabIndex = 1;
            this.gbTimeStop.TabStop = false;
            this.gbTimeStop.Text = "Określ koniec przedziału";
            // 
            // tbStopDisplay
            // 
            this.tbStopDisplay.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.tbStopDisplay.Location = new System.Drawing.Point(103, 252);
            this.tbStopDisplay.Name = "tbStopDisplay";
            this.tbStopDisplay.Size = new System.Drawing.Size(145, 23);
            this.tbStopDisplay.TabIndex = 6;
            this.tbStopDisplay.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.tbStopDisplay.Visible = false;
            this.tbStopDisplay.Paint += new System.Windows.Forms.PaintEventHandler(this.tbStopDisplay_Paint);
            // 
            // lblStopDisplay
            // 
            this.lblStopDisplay.AutoSize = true;
            this.lblStopDisplay.Location = new System.Drawing.Point(18, 256);
            this.lblStopDisplay.Name = "lblStopDisplay";
            this.lblStopDisplay.Size = new System.Drawing.Size(49, 13);
            this.lblStopDisplay.TabIndex = 5;
            this.lblStopDisplay.Text = "Podgląd:";
            this.lblStopDisplay.Visible = false;
            // 
            // tabStop
            // 
            this.tabStop.Controls.Add(this.tabStopOffset);
            this.tabStop.Controls.Add(this.tabStopAlignment);
            this.tabStop.Controls.Add(this.tabStopPriority);
            this.tabStop.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.tabStop.Location = new System.Drawing.Point(17, 99);
            this.tabStop.Name = "tabStop";
            this.tabStop.SelectedIndex = 0;
            this.tabStop.Size = new System.Drawing.Size(233, 147);
            this.tabStop.TabIndex = 4;
            this.tabStop.Visible = false;
            // 
            // tabStopOffset
            // 
            this.tabStopOffset.BackColor = System.Drawing.Color.White;
            this.tabStopOffset.Controls.Add(this.nudStopAdjustDay);
            this.tabStopOffset.Controls.Add(this.nudStopAdjustYear);
            this.tabStopOffset.Controls.Add(this.nudStopAdjustMonth);
            this.tabStopOffset.Controls.Add(this.lblStopAdjustYear);
            this.tabStopOffset.Controls.Add(this.lblStopAdjustMonth);
            this.tabStopOffset.Controls.Add(this.lblStopAdjustDay);
            this.tabStopOffset.Location = new System.Drawing.Point(4, 22);
            this.tabStopOffset.Name = "tabStopOffset";
            this.tabStopOffset.Padding = new System.Windows.Forms.Padding(3);
            this.tabStopOffset.Size = new System.Drawing.Size(225, 121);
            this.tabStopOffset.TabIndex = 0;
            this.tabStopOffset.Text = "Przesuń";
            // 
            // tabStopAlignment
            // 
            this.tabStopAlignment.BackColor = System.Drawing.Color.White;
            this.tabStopAlignment.Controls.Add(this.cbStopAlignYear);
            this.tabStopAlignment.Controls.Add(this.cbStopAlignMonth);
            this.tabStopAlignment.Controls.Add(this.cbStopAlignHalfYear);
            this.tabStopAlignment.Controls.Add(this.cbStopAlignQuarter);
            this.tabStopAlignment.Location = new System.Drawing.Point(4, 22);
            this.tabStopAlignment.Name = "tabStopAlignment";
            this.tabStopAlignment.Padding = new System.Windows.Forms.Padding(3);
            this.tabStopAlignment.Size = new System.Drawing.Size(225, 121);
            this.tabStopAlignment.TabIndex = 1;
            this.tabStopAlignment.Text = "Wyrównaj";
            // 
            // cbStopAlignYear
            // 
            this.cbStopAlignYear.AutoSize = true;
            this.cbStopAlignYear.Location = new System.Drawing.Point(14, 20);
            this.cbStopAlignYear.Name = "cbStopAlignYear";
            this.cbStopAlignYear.Size = new System.Drawing.Size(44, 17);
            this.cbStopAlignYear.TabIndex = 10;
            this.cbStopAlignYear.Text = "Rok";
            this.cbStopAlignYear.UseVisualStyleBackColor = true;
            this.cbStopAlignYear.CheckedChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // cbStopAlignMonth
            // 
            this.cbStopAlignMonth.AutoSize = true;
            this.cbStopAlignMonth.Location = new System.Drawing.Point(14, 89);
            this.cbStopAlignMonth.Name = "cbStopAlignMonth";
            this.cbStopAlignMonth.Size = new System.Drawing.Size(60, 17);
            this.cbStopAlignMonth.TabIndex = 13;
            this.cbStopAlignMonth.Text = "Miesiąc";
            this.cbStopAlignMonth.UseVisualStyleBackColor = true;
            this.cbStopAlignMonth.CheckedChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // cbStopAlignHalfYear
            // 
            this.cbStopAlignHalfYear.AutoSize = true;
            this.cbStopAlignHalfYear.Location = new System.Drawing.Point(14, 43);
            this.cbStopAlignHalfYear.Name = "cbStopAlignHalfYear";
            this.cbStopAlignHalfYear.Size = new System.Drawing.Size(67, 17);
            this.cbStopAlignHalfYear.TabIndex = 11;
            this.cbStopAlignHalfYear.Text = "Półrocze";
            this.cbStopAlignHalfYear.UseVisualStyleBackColor = true;
            this.cbStopAlignHalfYear.CheckedChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // cbStopAlignQuarter
            // 
            this.cbStopAlignQuarter.AutoSize = true;
            this.cbStopAlignQuarter.Location = new System.Drawing.Point(14, 66);
            this.cbStopAlignQuarter.Name = "cbStopAlignQuarter";
            this.cbStopAlignQuarter.Size = new System.Drawing.Size(63, 17);
            this.cbStopAlignQuarter.TabIndex = 12;
            this.cbStopAlignQuarter.Text = "Kwartał";
            this.cbStopAlignQuarter.UseVisualStyleBackColor = true;
            this.cbStopAlignQuarter.CheckedChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // tabStopPriority
            // 
            this.tabStopPriority.BackColor = System.Drawing.Color.White;
            this.tabStopPriority.Controls.Add(this.rbStopPriorytyAdjust);
            this.tabStopPriority.Controls.Add(this.rbStopPriorytyAlign);
            this.tabStopPriority.Location = new System.Drawing.Point(4, 22);
            this.tabStopPriority.Name = "tabStopPriority";
            this.tabStopPriority.Padding = new System.Windows.Forms.Padding(3);
            this.tabStopPriority.Size = new System.Drawing.Size(225, 121);
            this.tabStopPriority.TabIndex = 2;
            this.tabStopPriority.Text = "Priorytet";
            // 
            // gbTimeDisplay
            // 
            this.gbTimeDisplay.Controls.Add(this.lbTimeDisplay);
            this.gbTimeDisplay.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.gbTimeDisplay.Location = new System.Drawing.Point(556, 10);
            this.gbTimeDisplay.Name = "gbTimeDisplay";
            this.gbTimeDisplay.Padding = new System.Windows.Forms.Padding(5);
            this.gbTimeDisplay.Size = new System.Drawing.Size(128, 473);
            this.gbTimeDisplay.TabIndex = 2;
            this.gbTimeDisplay.TabStop = false;
            this.gbTimeDisplay.Text = "Podgląd";
            // 
            // lbTimeDisplay
            // 
            this.lbTimeDisplay.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lbTimeDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbTimeDisplay.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbTimeDisplay.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lbTimeDisplay.FormattingEnabled = true;
            this.lbTimeDisplay.IntegralHeight = false;
            this.lbTimeDisplay.ItemHeight = 30;
            this.lbTimeDisplay.Items.AddRange(new object[] {
            "2009-01-01",
            "2009-02-01",
            "2009-03-01"});
            this.lbTimeDisplay.Location = new System.Drawing.Point(5, 19);
            this.lbTimeDisplay.Name = "lbTimeDisplay";
            this.lbTimeDisplay.Size = new System.Drawing.Size(118, 449);
            this.lbTimeDisplay.TabIndex = 0;
            this.lbTimeDisplay.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbTimeDisplay_DrawItem);
            // 
            // gbPeriodCycle
            // 
            this.gbPeriodCycle.BackColor = System.Drawing.Color.White;
            this.gbPeriodCycle.Controls.Add(this.pCycleDaily);
            this.gbPeriodCycle.Controls.Add(this.pCycleHalfAnually);
            this.gbPeriodCycle.Controls.Add(this.rbPeriodYearly);
            this.gbPeriodCycle.Controls.Add(this.rbPeriodHalfAnually);
            this.gbPeriodCycle.Controls.Add(this.rbPeriodQuarterly);
            this.gbPeriodCycle.Controls.Add(this.rbPeriodMonthly);
            this.gbPeriodCycle.Controls.Add(this.rbPeriodWeekly);
            this.gbPeriodCycle.Controls.Add(this.pCycleWeekly);
            this.gbPeriodCycle.Controls.Add(this.pCycleMonthly);
            this.gbPeriodCycle.Controls.Add(this.pCycleQuarterly);
            this.gbPeriodCycle.Controls.Add(this.rbPeriodDaily);
            this.gbPeriodCycle.Controls.Add(this.pCycleYearly);
            this.gbPeriodCycle.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.gbPeriodCycle.Location = new System.Drawing.Point(12, 301);
            this.gbPeriodCycle.Name = "gbPeriodCycle";
            this.gbPeriodCycle.Size = new System.Drawing.Size(538, 182);
            this.gbPeriodCycle.TabIndex = 3;
            this.gbPeriodCycle.TabStop = false;
            this.gbPeriodCycle.Text = "Dostosuj sposób wyznaczania okresów";
            // 
            // pCycleHalfAnually
            // 
            this.pCycleHalfAnually.BackColor = System.Drawing.Color.White;
            this.pCycleHalfAnually.Controls.Add(this.lblCycleHalfAnuallySeparator);
            this.pCycleHalfAnually.Controls.Add(this.lblCycleHalfAnuallyInMonth);
            this.pCycleHalfAnually.Controls.Add(this.nudCycleHalfAnuallyInMonth);
            this.pCycleHalfAnually.Controls.Add(this.lblCycleHalfAnuallyInHalfYear);
            this.pCycleHalfAnually.Controls.Add(this.nudCycleHalfAnuallyInHalfYear);
            this.pCycleHalfAnually.Controls.Add(this.cbCycleHalfAnuallyInDay);
            this.pCycleHalfAnually.Controls.Add(this.cbCycleHalfAnuallyIn);
            this.pCycleHalfAnually.Controls.Add(this.rbCycleHalfAnuallyIn);
            this.pCycleHalfAnually.Controls.Add(this.lblCycleHalfAnuallyEveryHalfYear);
            this.pCycleHalfAnually.Controls.Add(this.nudCycleHalfAnuallyEveryHalfYear);
            this.pCycleHalfAnually.Controls.Add(this.lblCycleHalfAnuallyEveryEvery);
            this.pCycleHalfAnually.Controls.Add(this.lblCycleHalfAnuallyEveryMonth);
            this.pCycleHalfAnually.Controls.Add(this.nudCycleHalfAnuallyEveryMonth);
            this.pCycleHalfAnually.Controls.Add(this.lblCycleHalfAnuallyEveryDay);
            this.pCycleHalfAnually.Controls.Add(this.nudCycleHalfAnuallyEveryDay);
            this.pCycleHalfAnually.Controls.Add(this.lblCycleHalfAnuallyDescription);
            this.pCycleHalfAnually.Controls.Add(this.rbCycleHalfAnuallyEvery);
            this.pCycleHalfAnually.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.pCycleHalfAnually.Location = new System.Drawing.Point(109, 20);
            this.pCycleHalfAnually.Name = "pCycleHalfAnually";
            this.pCycleHalfAnually.Size = new System.Drawing.Size(423, 153);
            this.pCycleHalfAnually.TabIndex = 10;
            this.pCycleHalfAnually.Visible = false;
            // 
            // lblCycleHalfAnuallySeparator
            // 
            this.lblCycleHalfAnuallySeparator.BackColor = System.Drawing.SystemColors.ControlDark;
            this.lblCycleHalfAnuallySeparator.Location = new System.Drawing.Point(17, 29);
            this.lblCycleHalfAnuallySeparator.Name = "lblCycleHalfAnuallySeparator";
            this.lblCycleHalfAnuallySeparator.Size = new System.Drawing.Size(393, 1);
            this.lblCycleHalfAnuallySeparator.TabIndex = 17;
            // 
            // lblCycleHalfAnuallyInMonth
            // 
            this.lblCycleHalfAnuallyInMonth.AutoSize = true;
            this.lblCycleHalfAnuallyInMonth.Enabled = false;
            this.lblCycleHalfAnuallyInMonth.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblCycleHalfAnuallyInMonth.Location = new System.Drawing.Point(108, 122);
            this.lblCycleHalfAnuallyInMonth.Name = "lblCycleHalfAnuallyInMonth";
            this.lblCycleHalfAnuallyInMonth.Size = new System.Drawing.Size(109, 13);
            this.lblCycleHalfAnuallyInMonth.TabIndex = 12;
            this.lblCycleHalfAnuallyInMonth.Text = "miesiąca półrocza, co";
            // 
            // nudCycleHalfAnuallyInMonth
            // 
            this.nudCycleHalfAnuallyInMonth.Enabled = false;
            this.nudCycleHalfAnuallyInMonth.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.nudCycleHalfAnuallyInMonth.Location = new System.Drawing.Point(40, 120);
            this.nudCycleHalfAnuallyInMonth.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.nudCycleHalfAnuallyInMonth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleHalfAnuallyInMonth.Name = "nudCycleHalfAnuallyInMonth";
            this.nudCycleHalfAnuallyInMonth.Size = new System.Drawing.Size(56, 21);
            this.nudCycleHalfAnuallyInMonth.TabIndex = 7;
            this.nudCycleHalfAnuallyInMonth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleHalfAnuallyInMonth.ValueChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // lblCycleHalfAnuallyInHalfYear
            // 
            this.lblCycleHalfAnuallyInHalfYear.AutoSize = true;
            this.lblCycleHalfAnuallyInHalfYear.Enabled = false;
            this.lblCycleHalfAnuallyInHalfYear.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblCycleHalfAnuallyInHalfYear.Location = new System.Drawing.Point(313, 122);
            this.lblCycleHalfAnuallyInHalfYear.Name = "lblCycleHalfAnuallyInHalfYear";
            this.lblCycleHalfAnuallyInHalfYear.Size = new System.Drawing.Size(48, 13);
            this.lblCycleHalfAnuallyInHalfYear.TabIndex = 16;
            this.lblCycleHalfAnuallyInHalfYear.Text = "półroczy";
            // 
            // nudCycleHalfAnuallyInHalfYear
            // 
            this.nudCycleHalfAnuallyInHalfYear.Enabled = false;
            this.nudCycleHalfAnuallyInHalfYear.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.nudCycleHalfAnuallyInHalfYear.Location = new System.Drawing.Point(238, 120);
            this.nudCycleHalfAnuallyInHalfYear.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudCycleHalfAnuallyInHalfYear.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleHalfAnuallyInHalfYear.Name = "nudCycleHalfAnuallyInHalfYear";
            this.nudCycleHalfAnuallyInHalfYear.Size = new System.Drawing.Size(56, 21);
            this.nudCycleHalfAnuallyInHalfYear.TabIndex = 8;
            this.nudCycleHalfAnuallyInHalfYear.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleHalfAnuallyInHalfYear.ValueChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // cbCycleHalfAnuallyInDay
            // 
            this.cbCycleHalfAnuallyInDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCycleHalfAnuallyInDay.Enabled = false;
            this.cbCycleHalfAnuallyInDay.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cbCycleHalfAnuallyInDay.FormattingEnabled = true;
            this.cbCycleHalfAnuallyInDay.Location = new System.Drawing.Point(238, 93);
            this.cbCycleHalfAnuallyInDay.Name = "cbCycleHalfAnuallyInDay";
            this.cbCycleHalfAnuallyInDay.Size = new System.Drawing.Size(157, 21);
            this.cbCycleHalfAnuallyInDay.TabIndex = 6;
            this.cbCycleHalfAnuallyInDay.SelectedIndexChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // cbCycleHalfAnuallyIn
            // 
            this.cbCycleHalfAnuallyIn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCycleHalfAnuallyIn.Enabled = false;
            this.cbCycleHalfAnuallyIn.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cbCycleHalfAnuallyIn.FormattingEnabled = true;
            this.cbCycleHalfAnuallyIn.Location = new System.Drawing.Point(111, 93);
            this.cbCycleHalfAnuallyIn.Name = "cbCycleHalfAnuallyIn";
            this.cbCycleHalfAnuallyIn.Size = new System.Drawing.Size(117, 21);
            this.cbCycleHalfAnuallyIn.TabIndex = 5;
            this.cbCycleHalfAnuallyIn.SelectedIndexChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // rbCycleHalfAnuallyIn
            // 
            this.rbCycleHalfAnuallyIn.AutoSize = true;
            this.rbCycleHalfAnuallyIn.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.rbCycleHalfAnuallyIn.Location = new System.Drawing.Point(20, 94);
            this.rbCycleHalfAnuallyIn.Name = "rbCycleHalfAnuallyIn";
            this.rbCycleHalfAnuallyIn.Size = new System.Drawing.Size(35, 17);
            this.rbCycleHalfAnuallyIn.TabIndex = 4;
            this.rbCycleHalfAnuallyIn.TabStop = true;
            this.rbCycleHalfAnuallyIn.Text = "W";
            this.rbCycleHalfAnuallyIn.UseVisualStyleBackColor = true;
            this.rbCycleHalfAnuallyIn.CheckedChanged += new System.EventHandler(this.rbCycleHalfAnuallyIn_CheckedChanged);
            // 
            // lblCycleHalfAnuallyEveryHalfYear
            // 
            this.lblCycleHalfAnuallyEveryHalfYear.AutoSize = true;
            this.lblCycleHalfAnuallyEveryHalfYear.Enabled = false;
            this.lblCycleHalfAnuallyEveryHalfYear.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblCycleHalfAnuallyEveryHalfYear.Location = new System.Drawing.Point(182, 68);
            this.lblCycleHalfAnuallyEveryHalfYear.Name = "lblCycleHalfAnuallyEveryHalfYear";
            this.lblCycleHalfAnuallyEveryHalfYear.Size = new System.Drawing.Size(48, 13);
            this.lblCycleHalfAnuallyEveryHalfYear.TabIndex = 7;
            this.lblCycleHalfAnuallyEveryHalfYear.Text = "półroczy";
            // 
            // nudCycleHalfAnuallyEveryHalfYear
            // 
            this.nudCycleHalfAnuallyEveryHalfYear.Enabled = false;
            this.nudCycleHalfAnuallyEveryHalfYear.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.nudCycleHalfAnuallyEveryHalfYear.Location = new System.Drawing.Point(111, 66);
            this.nudCycleHalfAnuallyEveryHalfYear.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudCycleHalfAnuallyEveryHalfYear.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleHalfAnuallyEveryHalfYear.Name = "nudCycleHalfAnuallyEveryHalfYear";
            this.nudCycleHalfAnuallyEveryHalfYear.Size = new System.Drawing.Size(56, 21);
            this.nudCycleHalfAnuallyEveryHalfYear.TabIndex = 3;
            this.nudCycleHalfAnuallyEveryHalfYear.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleHalfAnuallyEveryHalfYear.ValueChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // lblCycleHalfAnuallyEveryEvery
            // 
            this.lblCycleHalfAnuallyEveryEvery.AutoSize = true;
            this.lblCycleHalfAnuallyEveryEvery.Enabled = false;
            this.lblCycleHalfAnuallyEveryEvery.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblCycleHalfAnuallyEveryEvery.Location = new System.Drawing.Point(37, 68);
            this.lblCycleHalfAnuallyEveryEvery.Name = "lblCycleHalfAnuallyEveryEvery";
            this.lblCycleHalfAnuallyEveryEvery.Size = new System.Drawing.Size(18, 13);
            this.lblCycleHalfAnuallyEveryEvery.TabIndex = 5;
            this.lblCycleHalfAnuallyEveryEvery.Text = "co";
            // 
            // lblCycleHalfAnuallyEveryMonth
            // 
            this.lblCycleHalfAnuallyEveryMonth.AutoSize = true;
            this.lblCycleHalfAnuallyEveryMonth.Enabled = false;
            this.lblCycleHalfAnuallyEveryMonth.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblCycleHalfAnuallyEveryMonth.Location = new System.Drawing.Point(313, 41);
            this.lblCycleHalfAnuallyEveryMonth.Name = "lblCycleHalfAnuallyEveryMonth";
            this.lblCycleHalfAnuallyEveryMonth.Size = new System.Drawing.Size(91, 13);
            this.lblCycleHalfAnuallyEveryMonth.TabIndex = 4;
            this.lblCycleHalfAnuallyEveryMonth.Text = "miesiąca półrocza";
            // 
            // nudCycleHalfAnuallyEveryMonth
            // 
            this.nudCycleHalfAnuallyEveryMonth.Enabled = false;
            this.nudCycleHalfAnuallyEveryMonth.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.nudCycleHalfAnuallyEveryMonth.Location = new System.Drawing.Point(244, 39);
            this.nudCycleHalfAnuallyEveryMonth.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.nudCycleHalfAnuallyEveryMonth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleHalfAnuallyEveryMonth.Name = "nudCycleHalfAnuallyEveryMonth";
            this.nudCycleHalfAnuallyEveryMonth.Size = new System.Drawing.Size(56, 21);
            this.nudCycleHalfAnuallyEveryMonth.TabIndex = 2;
            this.nudCycleHalfAnuallyEveryMonth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleHalfAnuallyEveryMonth.ValueChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // lblCycleHalfAnuallyEveryDay
            // 
            this.lblCycleHalfAnuallyEveryDay.AutoSize = true;
            this.lblCycleHalfAnuallyEveryDay.Enabled = false;
            this.lblCycleHalfAnuallyEveryDay.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblCycleHalfAnuallyEveryDay.Location = new System.Drawing.Point(182, 41);
            this.lblCycleHalfAnuallyEveryDay.Name = "lblCycleHalfAnuallyEveryDay";
            this.lblCycleHalfAnuallyEveryDay.Size = new System.Drawing.Size(27, 13);
            this.lblCycleHalfAnuallyEveryDay.TabIndex = 3;
            this.lblCycleHalfAnuallyEveryDay.Text = "dnia";
            // 
            // nudCycleHalfAnuallyEveryDay
            // 
            this.nudCycleHalfAnuallyEveryDay.Enabled = false;
            this.nudCycleHalfAnuallyEveryDay.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.nudCycleHalfAnuallyEveryDay.Location = new System.Drawing.Point(111, 39);
            this.nudCycleHalfAnuallyEveryDay.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.nudCycleHalfAnuallyEveryDay.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleHalfAnuallyEveryDay.Name = "nudCycleHalfAnuallyEveryDay";
            this.nudCycleHalfAnuallyEveryDay.Size = new System.Drawing.Size(56, 21);
            this.nudCycleHalfAnuallyEveryDay.TabIndex = 1;
            this.nudCycleHalfAnuallyEveryDay.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleHalfAnuallyEveryDay.ValueChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // lblCycleHalfAnuallyDescription
            // 
            this.lblCycleHalfAnuallyDescription.AutoSize = true;
            this.lblCycleHalfAnuallyDescription.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblCycleHalfAnuallyDescription.Location = new System.Drawing.Point(17, 10);
            this.lblCycleHalfAnuallyDescription.Name = "lblCycleHalfAnuallyDescription";
            this.lblCycleHalfAnuallyDescription.Size = new System.Drawing.Size(175, 14);
            this.lblCycleHalfAnuallyDescription.TabIndex = 0;
            this.lblCycleHalfAnuallyDescription.Text = "Szczegóły cyklu - półroczny";
            // 
            // rbCycleHalfAnuallyEvery
            // 
            this.rbCycleHalfAnuallyEvery.AutoSize = true;
            this.rbCycleHalfAnuallyEvery.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.rbCycleHalfAnuallyEvery.Location = new System.Drawing.Point(20, 39);
            this.rbCycleHalfAnuallyEvery.Name = "rbCycleHalfAnuallyEvery";
            this.rbCycleHalfAnuallyEvery.Size = new System.Drawing.Size(66, 17);
            this.rbCycleHalfAnuallyEvery.TabIndex = 0;
            this.rbCycleHalfAnuallyEvery.TabStop = true;
            this.rbCycleHalfAnuallyEvery.Text = "Każdego";
            this.rbCycleHalfAnuallyEvery.UseVisualStyleBackColor = true;
            this.rbCycleHalfAnuallyEvery.CheckedChanged += new System.EventHandler(this.rbCycleHalfAnuallyEvery_CheckedChanged);
            // 
            // rbPeriodYearly
            // 
            this.rbPeriodYearly.AutoSize = true;
            this.rbPeriodYearly.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.rbPeriodYearly.Location = new System.Drawing.Point(23, 135);
            this.rbPeriodYearly.Name = "rbPeriodYearly";
            this.rbPeriodYearly.Size = new System.Drawing.Size(60, 17);
            this.rbPeriodYearly.TabIndex = 5;
            this.rbPeriodYearly.TabStop = true;
            this.rbPeriodYearly.Text = "Roczny";
            this.rbPeriodYearly.UseVisualStyleBackColor = true;
            this.rbPeriodYearly.CheckedChanged += new System.EventHandler(this.rbPeriodYearly_CheckedChanged);
            // 
            // rbPeriodHalfAnually
            // 
            this.rbPeriodHalfAnually.AutoSize = true;
            this.rbPeriodHalfAnually.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.rbPeriodHalfAnually.Location = new System.Drawing.Point(23, 112);
            this.rbPeriodHalfAnually.Name = "rbPeriodHalfAnually";
            this.rbPeriodHalfAnually.Size = new System.Drawing.Size(72, 17);
            this.rbPeriodHalfAnually.TabIndex = 4;
            this.rbPeriodHalfAnually.TabStop = true;
            this.rbPeriodHalfAnually.Text = "Półroczny";
            this.rbPeriodHalfAnually.UseVisualStyleBackColor = true;
            this.rbPeriodHalfAnually.CheckedChanged += new System.EventHandler(this.rbPeriodHalfAnually_CheckedChanged);
            // 
            // rbPeriodQuarterly
            // 
            this.rbPeriodQuarterly.AutoSize = true;
            this.rbPeriodQuarterly.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.rbPeriodQuarterly.Location = new System.Drawing.Point(23, 89);
            this.rbPeriodQuarterly.Name = "rbPeriodQuarterly";
            this.rbPeriodQuarterly.Size = new System.Drawing.Size(73, 17);
            this.rbPeriodQuarterly.TabIndex = 3;
            this.rbPeriodQuarterly.TabStop = true;
            this.rbPeriodQuarterly.Text = "Kwartalny";
            this.rbPeriodQuarterly.UseVisualStyleBackColor = true;
            this.rbPeriodQuarterly.CheckedChanged += new System.EventHandler(this.rbPeriodQuarterly_CheckedChanged);
            // 
            // rbPeriodMonthly
            // 
            this.rbPeriodMonthly.AutoSize = true;
            this.rbPeriodMonthly.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.rbPeriodMonthly.Location = new System.Drawing.Point(23, 66);
            this.rbPeriodMonthly.Name = "rbPeriodMonthly";
            this.rbPeriodMonthly.Size = new System.Drawing.Size(76, 17);
            this.rbPeriodMonthly.TabIndex = 2;
            this.rbPeriodMonthly.TabStop = true;
            this.rbPeriodMonthly.Text = "Miesięczny";
            this.rbPeriodMonthly.UseVisualStyleBackColor = true;
            this.rbPeriodMonthly.CheckedChanged += new System.EventHandler(this.rbPeriodMonthly_CheckedChanged);
            // 
            // rbPeriodWeekly
            // 
            this.rbPeriodWeekly.AutoSize = true;
            this.rbPeriodWeekly.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.rbPeriodWeekly.Location = new System.Drawing.Point(23, 43);
            this.rbPeriodWeekly.Name = "rbPeriodWeekly";
            this.rbPeriodWeekly.Size = new System.Drawing.Size(83, 17);
            this.rbPeriodWeekly.TabIndex = 1;
            this.rbPeriodWeekly.TabStop = true;
            this.rbPeriodWeekly.Text = "Tygodniowy";
            this.rbPeriodWeekly.UseVisualStyleBackColor = true;
            this.rbPeriodWeekly.CheckedChanged += new System.EventHandler(this.rbPeriodWeekly_CheckedChanged);
            // 
            // pCycleWeekly
            // 
            this.pCycleWeekly.BackColor = System.Drawing.Color.White;
            this.pCycleWeekly.Controls.Add(this.lblCycleWeeklySeparator);
            this.pCycleWeekly.Controls.Add(this.cbCycleWeeklySunday);
            this.pCycleWeekly.Controls.Add(this.cbCycleWeeklySaturday);
            this.pCycleWeekly.Controls.Add(this.cbCycleWeeklyFriday);
            this.pCycleWeekly.Controls.Add(this.cbCycleWeeklyThursday);
            this.pCycleWeekly.Controls.Add(this.cbCycleWeeklyWednesday);
            this.pCycleWeekly.Controls.Add(this.cbCycleWeeklyTuesday);
            this.pCycleWeekly.Controls.Add(this.cbCycleWeeklyMonday);
            this.pCycleWeekly.Controls.Add(this.lblCycleWeeklyDay);
            this.pCycleWeekly.Controls.Add(this.lblCycleWeeklyEveryWeek);
            this.pCycleWeekly.Controls.Add(this.nudCycleWeeklyEvery);
            this.pCycleWeekly.Controls.Add(this.lblCycleWeeklyEvery);
            this.pCycleWeekly.Controls.Add(this.lblCycleWeeklyDescription);
            this.pCycleWeekly.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.pCycleWeekly.Location = new System.Drawing.Point(109, 20);
            this.pCycleWeekly.Name = "pCycleWeekly";
            this.pCycleWeekly.Size = new System.Drawing.Size(423, 153);
            this.pCycleWeekly.TabIndex = 7;
            this.pCycleWeekly.Visible = false;
            // 
            // lblCycleWeeklySeparator
            // 
            this.lblCycleWeeklySeparator.BackColor = System.Drawing.SystemColors.ControlDark;
            this.lblCycleWeeklySeparator.Location = new System.Drawing.Point(17, 29);
            this.lblCycleWeeklySeparator.Name = "lblCycleWeeklySeparator";
            this.lblCycleWeeklySeparator.Size = new System.Drawing.Size(393, 1);
            this.lblCycleWeeklySeparator.TabIndex = 8;
            // 
            // cbCycleWeeklySunday
            // 
            this.cbCycleWeeklySunday.AutoSize = true;
            this.cbCycleWeeklySunday.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cbCycleWeeklySunday.Location = new System.Drawing.Point(329, 97);
            this.cbCycleWeeklySunday.Name = "cbCycleWeeklySunday";
            this.cbCycleWeeklySunday.Size = new System.Drawing.Size(68, 17);
            this.cbCycleWeeklySunday.TabIndex = 7;
            this.cbCycleWeeklySunday.Text = "Niedziela";
            this.cbCycleWeeklySunday.UseVisualStyleBackColor = true;
            this.cbCycleWeeklySunday.CheckedChanged += new System.EventHandler(this.cbCycleWeeklySunday_CheckedChanged);
            // 
            // cbCycleWeeklySaturday
            // 
            this.cbCycleWeeklySaturday.AutoSize = true;
            this.cbCycleWeeklySaturday.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cbCycleWeeklySaturday.Location = new System.Drawing.Point(227, 120);
            this.cbCycleWeeklySaturday.Name = "cbCycleWeeklySaturday";
            this.cbCycleWeeklySaturday.Size = new System.Drawing.Size(60, 17);
            this.cbCycleWeeklySaturday.TabIndex = 6;
            this.cbCycleWeeklySaturday.Text = "Sobota";
            this.cbCycleWeeklySaturday.UseVisualStyleBackColor = true;
            this.cbCycleWeeklySaturday.CheckedChanged += new System.EventHandler(this.cbCycleWeeklySaturday_CheckedChanged);
            // 
            // cbCycleWeeklyFriday
            // 
            this.cbCycleWeeklyFriday.AutoSize = true;
            this.cbCycleWeeklyFriday.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cbCycleWeeklyFriday.Location = new System.Drawing.Point(227, 97);
            this.cbCycleWeeklyFriday.Name = "cbCycleWeeklyFriday";
            this.cbCycleWeeklyFriday.Size = new System.Drawing.Size(55, 17);
            this.cbCycleWeeklyFriday.TabIndex = 5;
            this.cbCycleWeeklyFriday.Text = "Piątek";
            this.cbCycleWeeklyFriday.UseVisualStyleBackColor = true;
            this.cbCycleWeeklyFriday.CheckedChanged += new System.EventHandler(this.cbCycleWeeklyFriday_CheckedChanged);
            // 
            // cbCycleWeeklyThursday
            // 
            this.cbCycleWeeklyThursday.AutoSize = true;
            this.cbCycleWeeklyThursday.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cbCycleWeeklyThursday.Location = new System.Drawing.Point(125, 120);
            this.cbCycleWeeklyThursday.Name = "cbCycleWeeklyThursday";
            this.cbCycleWeeklyThursday.Size = new System.Drawing.Size(71, 17);
            this.cbCycleWeeklyThursday.TabIndex = 4;
            this.cbCycleWeeklyThursday.Text = "Czwartek";
            this.cbCycleWeeklyThursday.UseVisualStyleBackColor = true;
            this.cbCycleWeeklyThursday.CheckedChanged += new System.EventHandler(this.cbCycleWeeklyThursday_CheckedChanged);
            // 
            // cbCycleWeeklyWednesday
            // 
            this.cbCycleWeeklyWednesday.AutoSize = true;
            this.cbCycleWeeklyWednesday.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cbCycleWeeklyWednesday.Location = new System.Drawing.Point(125, 97);
            this.cbCycleWeeklyWednesday.Name = "cbCycleWeeklyWednesday";
            this.cbCycleWeeklyWednesday.Size = new System.Drawing.Size(54, 17);
            this.cbCycleWeeklyWednesday.TabIndex = 3;
            this.cbCycleWeeklyWednesday.Text = "Środa";
            this.cbCycleWeeklyWednesday.UseVisualStyleBackColor = true;
            this.cbCycleWeeklyWednesday.CheckedChanged += new System.EventHandler(this.cbCycleWeeklyWednesday_CheckedChanged);
            // 
            // cbCycleWeeklyTuesday
            // 
            this.cbCycleWeeklyTuesday.AutoSize = true;
            this.cbCycleWeeklyTuesday.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cbCycleWeeklyTuesday.Location = new System.Drawing.Point(23, 120);
            this.cbCycleWeeklyTuesday.Name = "cbCycleWeeklyTuesday";
            this.cbCycleWeeklyTuesday.Size = new System.Drawing.Size(61, 17);
            this.cbCycleWeeklyTuesday.TabIndex = 2;
            this.cbCycleWeeklyTuesday.Text = "Wtorek";
            this.cbCycleWeeklyTuesday.UseVisualStyleBackColor = true;
            this.cbCycleWeeklyTuesday.CheckedChanged += new System.EventHandler(this.cbCycleWeeklyTuesday_CheckedChanged);
            // 
            // cbCycleWeeklyMonday
            // 
            this.cbCycleWeeklyMonday.AutoSize = true;
            this.cbCycleWeeklyMonday.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cbCycleWeeklyMonday.Location = new System.Drawing.Point(23, 97);
            this.cbCycleWeeklyMonday.Name = "cbCycleWeeklyMonday";
            this.cbCycleWeeklyMonday.Size = new System.Drawing.Size(85, 17);
            this.cbCycleWeeklyMonday.TabIndex = 1;
            this.cbCycleWeeklyMonday.Text = "Poniedziałek";
            this.cbCycleWeeklyMonday.UseVisualStyleBackColor = true;
            this.cbCycleWeeklyMonday.CheckedChanged += new System.EventHandler(this.cbCycleWeeklyMonday_CheckedChanged);
            // 
            // lblCycleWeeklyDay
            // 
            this.lblCycleWeeklyDay.AutoSize = true;
            this.lblCycleWeeklyDay.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblCycleWeeklyDay.Location = new System.Drawing.Point(20, 72);
            this.lblCycleWeeklyDay.Name = "lblCycleWeeklyDay";
            this.lblCycleWeeklyDay.Size = new System.Drawing.Size(98, 13);
            this.lblCycleWeeklyDay.TabIndex = 2;
            this.lblCycleWeeklyDay.Text = "w następujące dni:";
            // 
            // lblCycleWeeklyEveryWeek
            // 
            this.lblCycleWeeklyEveryWeek.AutoSize = true;
            this.lblCycleWeeklyEveryWeek.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblCycleWeeklyEveryWeek.Location = new System.Drawing.Point(182, 42);
            this.lblCycleWeeklyEveryWeek.Name = "lblCycleWeeklyEveryWeek";
            this.lblCycleWeeklyEveryWeek.Size = new System.Drawing.Size(43, 13);
            this.lblCycleWeeklyEveryWeek.TabIndex = 3;
            this.lblCycleWeeklyEveryWeek.Text = "tygodni";
            // 
            // nudCycleWeeklyEvery
            // 
            this.nudCycleWeeklyEvery.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.nudCycleWeeklyEvery.Location = new System.Drawing.Point(111, 39);
            this.nudCycleWeeklyEvery.Maximum = new decimal(new int[] {
            54,
            0,
            0,
            0});
            this.nudCycleWeeklyEvery.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleWeeklyEvery.Name = "nudCycleWeeklyEvery";
            this.nudCycleWeeklyEvery.Size = new System.Drawing.Size(56, 21);
            this.nudCycleWeeklyEvery.TabIndex = 0;
            this.nudCycleWeeklyEvery.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleWeeklyEvery.ValueChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // lblCycleWeeklyEvery
            // 
            this.lblCycleWeeklyEvery.AutoSize = true;
            this.lblCycleWeeklyEvery.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblCycleWeeklyEvery.Location = new System.Drawing.Point(20, 42);
            this.lblCycleWeeklyEvery.Name = "lblCycleWeeklyEvery";
            this.lblCycleWeeklyEvery.Size = new System.Drawing.Size(20, 13);
            this.lblCycleWeeklyEvery.TabIndex = 0;
            this.lblCycleWeeklyEvery.Text = "Co";
            // 
            // lblCycleWeeklyDescription
            // 
            this.lblCycleWeeklyDescription.AutoSize = true;
            this.lblCycleWeeklyDescription.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblCycleWeeklyDescription.Location = new System.Drawing.Point(17, 10);
            this.lblCycleWeeklyDescription.Name = "lblCycleWeeklyDescription";
            this.lblCycleWeeklyDescription.Size = new System.Drawing.Size(189, 14);
            this.lblCycleWeeklyDescription.TabIndex = 0;
            this.lblCycleWeeklyDescription.Text = "Szczegóły cyklu - tygodniowy";
            // 
            // pCycleDaily
            // 
            this.pCycleDaily.BackColor = System.Drawing.Color.White;
            this.pCycleDaily.Controls.Add(this.lblCycleDailySeparator);
            this.pCycleDaily.Controls.Add(this.rbCycleDailyIn);
            this.pCycleDaily.Controls.Add(this.rbCycleDailyEvery);
            this.pCycleDaily.Controls.Add(this.lblCycleDailyEveryDay);
            this.pCycleDaily.Controls.Add(this.nudCycleDailyEvery);
            this.pCycleDaily.Controls.Add(this.lblCycleDailyDescription);
            this.pCycleDaily.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.pCycleDaily.Location = new System.Drawing.Point(109, 20);
            this.pCycleDaily.Name = "pCycleDaily";
            this.pCycleDaily.Size = new System.Drawing.Size(423, 153);
            this.pCycleDaily.TabIndex = 6;
            this.pCycleDaily.Visible = false;
            // 
            // lblCycleDailySeparator
            // 
            this.lblCycleDailySeparator.BackColor = System.Drawing.SystemColors.ControlDark;
            this.lblCycleDailySeparator.Location = new System.Drawing.Point(17, 29);
            this.lblCycleDailySeparator.Name = "lblCycleDailySeparator";
            this.lblCycleDailySeparator.Size = new System.Drawing.Size(393, 1);
            this.lblCycleDailySeparator.TabIndex = 9;
            // 
            // rbCycleDailyIn
            // 
            this.rbCycleDailyIn.AutoSize = true;
            this.rbCycleDailyIn.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.rbCycleDailyIn.Location = new System.Drawing.Point(20, 66);
            this.rbCycleDailyIn.Name = "rbCycleDailyIn";
            this.rbCycleDailyIn.Size = new System.Drawing.Size(147, 17);
            this.rbCycleDailyIn.TabIndex = 2;
            this.rbCycleDailyIn.TabStop = true;
            this.rbCycleDailyIn.Text = "W każdy dzień powszedni";
            this.rbCycleDailyIn.UseVisualStyleBackColor = true;
            this.rbCycleDailyIn.CheckedChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // rbCycleDailyEvery
            // 
            this.rbCycleDailyEvery.AutoSize = true;
            this.rbCycleDailyEvery.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.rbCycleDailyEvery.Location = new System.Drawing.Point(20, 39);
            this.rbCycleDailyEvery.Name = "rbCycleDailyEvery";
            this.rbCycleDailyEvery.Size = new System.Drawing.Size(38, 17);
            this.rbCycleDailyEvery.TabIndex = 0;
            this.rbCycleDailyEvery.TabStop = true;
            this.rbCycleDailyEvery.Text = "Co";
            this.rbCycleDailyEvery.UseVisualStyleBackColor = true;
            this.rbCycleDailyEvery.CheckedChanged += new System.EventHandler(this.rbCycleDailyEvery_CheckedChanged);
            // 
            // lblCycleDailyEveryDay
            // 
            this.lblCycleDailyEveryDay.AutoSize = true;
            this.lblCycleDailyEveryDay.Enabled = false;
            this.lblCycleDailyEveryDay.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblCycleDailyEveryDay.Location = new System.Drawing.Point(182, 41);
            this.lblCycleDailyEveryDay.Name = "lblCycleDailyEveryDay";
            this.lblCycleDailyEveryDay.Size = new System.Drawing.Size(21, 13);
            this.lblCycleDailyEveryDay.TabIndex = 3;
            this.lblCycleDailyEveryDay.Text = "dni";
            // 
            // nudCycleDailyEvery
            // 
            this.nudCycleDailyEvery.Enabled = false;
            this.nudCycleDailyEvery.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.nudCycleDailyEvery.Location = new System.Drawing.Point(111, 39);
            this.nudCycleDailyEvery.Maximum = new decimal(new int[] {
            365,
            0,
            0,
            0});
            this.nudCycleDailyEvery.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleDailyEvery.Name = "nudCycleDailyEvery";
            this.nudCycleDailyEvery.Size = new System.Drawing.Size(56, 21);
            this.nudCycleDailyEvery.TabIndex = 1;
            this.nudCycleDailyEvery.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleDailyEvery.ValueChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // lblCycleDailyDescription
            // 
            this.lblCycleDailyDescription.AutoSize = true;
            this.lblCycleDailyDescription.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblCycleDailyDescription.Location = new System.Drawing.Point(17, 10);
            this.lblCycleDailyDescription.Name = "lblCycleDailyDescription";
            this.lblCycleDailyDescription.Size = new System.Drawing.Size(162, 14);
            this.lblCycleDailyDescription.TabIndex = 0;
            this.lblCycleDailyDescription.Text = "Szczegóły cyklu - dzienny";
            // 
            // pCycleMonthly
            // 
            this.pCycleMonthly.BackColor = System.Drawing.Color.White;
            this.pCycleMonthly.Controls.Add(this.lblCycleMonthlySeparator);
            this.pCycleMonthly.Controls.Add(this.lblCycleMonthlyInMonth);
            this.pCycleMonthly.Controls.Add(this.nudCycleMonthlyInDayEveryMonth);
            this.pCycleMonthly.Controls.Add(this.lblCycleMonthlyInEvery);
            this.pCycleMonthly.Controls.Add(this.cbCycleMonthlyInDay);
            this.pCycleMonthly.Controls.Add(this.cbCycleMonthlyIn);
            this.pCycleMonthly.Controls.Add(this.rbCycleMonthlyIn);
            this.pCycleMonthly.Controls.Add(this.lblCycleMonthlyEveryMonth);
            this.pCycleMonthly.Controls.Add(this.nudCycleMonthlyEveryMonth);
            this.pCycleMonthly.Controls.Add(this.lblCycleMonthlyEveryDay);
            this.pCycleMonthly.Controls.Add(this.nudCycleMonthlyEveryDay);
            this.pCycleMonthly.Controls.Add(this.rbCycleMonthlyEvery);
            this.pCycleMonthly.Controls.Add(this.lblCycleMonthlyDescription);
            this.pCycleMonthly.Location = new System.Drawing.Point(109, 20);
            this.pCycleMonthly.Name = "pCycleMonthly";
            this.pCycleMonthly.Size = new System.Drawing.Size(423, 153);
            this.pCycleMonthly.TabIndex = 8;
            this.pCycleMonthly.Visible = false;
            // 
            // lblCycleMonthlySeparator
            // 
            this.lblCycleMonthlySeparator.BackColor = System.Drawing.SystemColors.ControlDark;
            this.lblCycleMonthlySeparator.Location = new System.Drawing.Point(17, 29);
            this.lblCycleMonthlySeparator.Name = "lblCycleMonthlySeparator";
            this.lblCycleMonthlySeparator.Size = new System.Drawing.Size(393, 1);
            this.lblCycleMonthlySeparator.TabIndex = 7;
            // 
            // lblCycleMonthlyInMonth
            // 
            this.lblCycleMonthlyInMonth.AutoSize = true;
            this.lblCycleMonthlyInMonth.Enabled = false;
            this.lblCycleMonthlyInMonth.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblCycleMonthlyInMonth.Location = new System.Drawing.Point(182, 95);
            this.lblCycleMonthlyInMonth.Name = "lblCycleMonthlyInMonth";
            this.lblCycleMonthlyInMonth.Size = new System.Drawing.Size(91, 13);
            this.lblCycleMonthlyInMonth.TabIndex = 5;
            this.lblCycleMonthlyInMonth.Text = "miesiąc / miesięcy";
            // 
            // nudCycleMonthlyInDayEveryMonth
            // 
            this.nudCycleMonthlyInDayEveryMonth.Enabled = false;
            this.nudCycleMonthlyInDayEveryMonth.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.nudCycleMonthlyInDayEveryMonth.Location = new System.Drawing.Point(111, 93);
            this.nudCycleMonthlyInDayEveryMonth.Maximum = new decimal(new int[] {
            12,
            0,
            0,
            0});
            this.nudCycleMonthlyInDayEveryMonth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleMonthlyInDayEveryMonth.Name = "nudCycleMonthlyInDayEveryMonth";
            this.nudCycleMonthlyInDayEveryMonth.Size = new System.Drawing.Size(56, 21);
            this.nudCycleMonthlyInDayEveryMonth.TabIndex = 6;
            this.nudCycleMonthlyInDayEveryMonth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleMonthlyInDayEveryMonth.ValueChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // lblCycleMonthlyInEvery
            // 
            this.lblCycleMonthlyInEvery.AutoSize = true;
            this.lblCycleMonthlyInEvery.Enabled = false;
            this.lblCycleMonthlyInEvery.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblCycleMonthlyInEvery.Location = new System.Drawing.Point(37, 95);
            this.lblCycleMonthlyInEvery.Name = "lblCycleMonthlyInEvery";
            this.lblCycleMonthlyInEvery.Size = new System.Drawing.Size(18, 13);
            this.lblCycleMonthlyInEvery.TabIndex = 4;
            this.lblCycleMonthlyInEvery.Text = "co";
            // 
            // cbCycleMonthlyInDay
            // 
            this.cbCycleMonthlyInDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCycleMonthlyInDay.Enabled = false;
            this.cbCycleMonthlyInDay.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cbCycleMonthlyInDay.FormattingEnabled = true;
            this.cbCycleMonthlyInDay.Location = new System.Drawing.Point(238, 66);
            this.cbCycleMonthlyInDay.Name = "cbCycleMonthlyInDay";
            this.cbCycleMonthlyInDay.Size = new System.Drawing.Size(157, 21);
            this.cbCycleMonthlyInDay.TabIndex = 5;
            this.cbCycleMonthlyInDay.SelectedIndexChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // cbCycleMonthlyIn
            // 
            this.cbCycleMonthlyIn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCycleMonthlyIn.Enabled = false;
            this.cbCycleMonthlyIn.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cbCycleMonthlyIn.FormattingEnabled = true;
            this.cbCycleMonthlyIn.Location = new System.Drawing.Point(111, 66);
            this.cbCycleMonthlyIn.Name = "cbCycleMonthlyIn";
            this.cbCycleMonthlyIn.Size = new System.Drawing.Size(117, 21);
            this.cbCycleMonthlyIn.TabIndex = 4;
            this.cbCycleMonthlyIn.SelectedIndexChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // rbCycleMonthlyIn
            // 
            this.rbCycleMonthlyIn.AutoSize = true;
            this.rbCycleMonthlyIn.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.rbCycleMonthlyIn.Location = new System.Drawing.Point(20, 67);
            this.rbCycleMonthlyIn.Name = "rbCycleMonthlyIn";
            this.rbCycleMonthlyIn.Size = new System.Drawing.Size(35, 17);
            this.rbCycleMonthlyIn.TabIndex = 3;
            this.rbCycleMonthlyIn.TabStop = true;
            this.rbCycleMonthlyIn.Text = "W";
            this.rbCycleMonthlyIn.UseVisualStyleBackColor = true;
            this.rbCycleMonthlyIn.CheckedChanged += new System.EventHandler(this.rbCycleMonthlyIn_CheckedChanged);
            // 
            // lblCycleMonthlyEveryMonth
            // 
            this.lblCycleMonthlyEveryMonth.AutoSize = true;
            this.lblCycleMonthlyEveryMonth.Enabled = false;
            this.lblCycleMonthlyEveryMonth.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblCycleMonthlyEveryMonth.Location = new System.Drawing.Point(313, 41);
            this.lblCycleMonthlyEveryMonth.Name = "lblCycleMonthlyEveryMonth";
            this.lblCycleMonthlyEveryMonth.Size = new System.Drawing.Size(91, 13);
            this.lblCycleMonthlyEveryMonth.TabIndex = 0;
            this.lblCycleMonthlyEveryMonth.Text = "miesiąc / miesięcy";
            // 
            // nudCycleMonthlyEveryMonth
            // 
            this.nudCycleMonthlyEveryMonth.Enabled = false;
            this.nudCycleMonthlyEveryMonth.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.nudCycleMonthlyEveryMonth.Location = new System.Drawing.Point(244, 39);
            this.nudCycleMonthlyEveryMonth.Maximum = new decimal(new int[] {
            12,
            0,
            0,
            0});
            this.nudCycleMonthlyEveryMonth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleMonthlyEveryMonth.Name = "nudCycleMonthlyEveryMonth";
            this.nudCycleMonthlyEveryMonth.Size = new System.Drawing.Size(56, 21);
            this.nudCycleMonthlyEveryMonth.TabIndex = 2;
            this.nudCycleMonthlyEveryMonth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleMonthlyEveryMonth.ValueChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // lblCycleMonthlyEveryDay
            // 
            this.lblCycleMonthlyEveryDay.AutoSize = true;
            this.lblCycleMonthlyEveryDay.Enabled = false;
            this.lblCycleMonthlyEveryDay.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblCycleMonthlyEveryDay.Location = new System.Drawing.Point(182, 41);
            this.lblCycleMonthlyEveryDay.Name = "lblCycleMonthlyEveryDay";
            this.lblCycleMonthlyEveryDay.Size = new System.Drawing.Size(45, 13);
            this.lblCycleMonthlyEveryDay.TabIndex = 3;
            this.lblCycleMonthlyEveryDay.Text = "dnia, co";
            // 
            // nudCycleMonthlyEveryDay
            // 
            this.nudCycleMonthlyEveryDay.Enabled = false;
            this.nudCycleMonthlyEveryDay.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.nudCycleMonthlyEveryDay.Location = new System.Drawing.Point(111, 39);
            this.nudCycleMonthlyEveryDay.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.nudCycleMonthlyEveryDay.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleMonthlyEveryDay.Name = "nudCycleMonthlyEveryDay";
            this.nudCycleMonthlyEveryDay.Size = new System.Drawing.Size(56, 21);
            this.nudCycleMonthlyEveryDay.TabIndex = 1;
            this.nudCycleMonthlyEveryDay.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleMonthlyEveryDay.ValueChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // rbCycleMonthlyEvery
            // 
            this.rbCycleMonthlyEvery.AutoSize = true;
            this.rbCycleMonthlyEvery.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.rbCycleMonthlyEvery.Location = new System.Drawing.Point(20, 39);
            this.rbCycleMonthlyEvery.Name = "rbCycleMonthlyEvery";
            this.rbCycleMonthlyEvery.Size = new System.Drawing.Size(66, 17);
            this.rbCycleMonthlyEvery.TabIndex = 0;
            this.rbCycleMonthlyEvery.TabStop = true;
            this.rbCycleMonthlyEvery.Text = "Każdego";
            this.rbCycleMonthlyEvery.UseVisualStyleBackColor = true;
            this.rbCycleMonthlyEvery.CheckedChanged += new System.EventHandler(this.rbCycleMonthlyEvery_CheckedChanged);
            // 
            // lblCycleMonthlyDescription
            // 
            this.lblCycleMonthlyDescription.AutoSize = true;
            this.lblCycleMonthlyDescription.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblCycleMonthlyDescription.Location = new System.Drawing.Point(17, 10);
            this.lblCycleMonthlyDescription.Name = "lblCycleMonthlyDescription";
            this.lblCycleMonthlyDescription.Size = new System.Drawing.Size(179, 14);
            this.lblCycleMonthlyDescription.TabIndex = 0;
            this.lblCycleMonthlyDescription.Text = "Szczegóły cyklu - miesięczny";
            // 
            // pCycleQuarterly
            // 
            this.pCycleQuarterly.BackColor = System.Drawing.Color.White;
            this.pCycleQuarterly.Controls.Add(this.lblCycleQuarterlySeparator);
            this.pCycleQuarterly.Controls.Add(this.lblCycleQuarterlyInMonth);
            this.pCycleQuarterly.Controls.Add(this.nudCycleQuarterlyInMonth);
            this.pCycleQuarterly.Controls.Add(this.lblCycleQuarterlyInQuarter);
            this.pCycleQuarterly.Controls.Add(this.nudCycleQuarterlyInQuarter);
            this.pCycleQuarterly.Controls.Add(this.cbCycleQuarterlyInDay);
            this.pCycleQuarterly.Controls.Add(this.cbCycleQuarterlyIn);
            this.pCycleQuarterly.Controls.Add(this.lblCycleQuarterlyEveryQuarter);
            this.pCycleQuarterly.Controls.Add(this.nudCycleQuarterlyEveryQuarter);
            this.pCycleQuarterly.Controls.Add(this.lblCycleQuarterlyEveryEvery);
            this.pCycleQuarterly.Controls.Add(this.rbCycleQuarterlyIn);
            this.pCycleQuarterly.Controls.Add(this.lblCycleQuarterlyEveryMonth);
            this.pCycleQuarterly.Controls.Add(this.nudCycleQuarterlyEveryMonth);
            this.pCycleQuarterly.Controls.Add(this.lblCycleQuarterlyEveryDay);
            this.pCycleQuarterly.Controls.Add(this.nudCycleQuarterlyEveryDay);
            this.pCycleQuarterly.Controls.Add(this.rbCycleQuarterlyEvery);
            this.pCycleQuarterly.Controls.Add(this.lblCycleQuarterlyDescription);
            this.pCycleQuarterly.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.pCycleQuarterly.Location = new System.Drawing.Point(109, 20);
            this.pCycleQuarterly.Name = "pCycleQuarterly";
            this.pCycleQuarterly.Size = new System.Drawing.Size(423, 153);
            this.pCycleQuarterly.TabIndex = 9;
            this.pCycleQuarterly.Visible = false;
            // 
            // lblCycleQuarterlySeparator
            // 
            this.lblCycleQuarterlySeparator.BackColor = System.Drawing.SystemColors.ControlDark;
            this.lblCycleQuarterlySeparator.Location = new System.Drawing.Point(17, 29);
            this.lblCycleQuarterlySeparator.Name = "lblCycleQuarterlySeparator";
            this.lblCycleQuarterlySeparator.Size = new System.Drawing.Size(393, 1);
            this.lblCycleQuarterlySeparator.TabIndex = 15;
            // 
            // lblCycleQuarterlyInMonth
            // 
            this.lblCycleQuarterlyInMonth.AutoSize = true;
            this.lblCycleQuarterlyInMonth.Enabled = false;
            this.lblCycleQuarterlyInMonth.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblCycleQuarterlyInMonth.Location = new System.Drawing.Point(108, 122);
            this.lblCycleQuarterlyInMonth.Name = "lblCycleQuarterlyInMonth";
            this.lblCycleQuarterlyInMonth.Size = new System.Drawing.Size(110, 13);
            this.lblCycleQuarterlyInMonth.TabIndex = 2;
            this.lblCycleQuarterlyInMonth.Text = "miesiąca kwartału, co";
            // 
            // nudCycleQuarterlyInMonth
            // 
            this.nudCycleQuarterlyInMonth.Enabled = false;
            this.nudCycleQuarterlyInMonth.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.nudCycleQuarterlyInMonth.Location = new System.Drawing.Point(40, 120);
            this.nudCycleQuarterlyInMonth.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.nudCycleQuarterlyInMonth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleQuarterlyInMonth.Name = "nudCycleQuarterlyInMonth";
            this.nudCycleQuarterlyInMonth.Size = new System.Drawing.Size(56, 21);
            this.nudCycleQuarterlyInMonth.TabIndex = 7;
            this.nudCycleQuarterlyInMonth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleQuarterlyInMonth.ValueChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // lblCycleQuarterlyInQuarter
            // 
            this.lblCycleQuarterlyInQuarter.AutoSize = true;
            this.lblCycleQuarterlyInQuarter.Enabled = false;
            this.lblCycleQuarterlyInQuarter.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblCycleQuarterlyInQuarter.Location = new System.Drawing.Point(313, 122);
            this.lblCycleQuarterlyInQuarter.Name = "lblCycleQuarterlyInQuarter";
            this.lblCycleQuarterlyInQuarter.Size = new System.Drawing.Size(57, 13);
            this.lblCycleQuarterlyInQuarter.TabIndex = 14;
            this.lblCycleQuarterlyInQuarter.Text = "kwartałów";
            // 
            // nudCycleQuarterlyInQuarter
            // 
            this.nudCycleQuarterlyInQuarter.Enabled = false;
            this.nudCycleQuarterlyInQuarter.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.nudCycleQuarterlyInQuarter.Location = new System.Drawing.Point(238, 120);
            this.nudCycleQuarterlyInQuarter.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudCycleQuarterlyInQuarter.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleQuarterlyInQuarter.Name = "nudCycleQuarterlyInQuarter";
            this.nudCycleQuarterlyInQuarter.Size = new System.Drawing.Size(56, 21);
            this.nudCycleQuarterlyInQuarter.TabIndex = 8;
            this.nudCycleQuarterlyInQuarter.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleQuarterlyInQuarter.ValueChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // cbCycleQuarterlyInDay
            // 
            this.cbCycleQuarterlyInDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCycleQuarterlyInDay.Enabled = false;
            this.cbCycleQuarterlyInDay.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cbCycleQuarterlyInDay.FormattingEnabled = true;
            this.cbCycleQuarterlyInDay.Location = new System.Drawing.Point(238, 93);
            this.cbCycleQuarterlyInDay.Name = "cbCycleQuarterlyInDay";
            this.cbCycleQuarterlyInDay.Size = new System.Drawing.Size(157, 21);
            this.cbCycleQuarterlyInDay.TabIndex = 6;
            this.cbCycleQuarterlyInDay.SelectedIndexChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // cbCycleQuarterlyIn
            // 
            this.cbCycleQuarterlyIn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCycleQuarterlyIn.Enabled = false;
            this.cbCycleQuarterlyIn.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cbCycleQuarterlyIn.FormattingEnabled = true;
            this.cbCycleQuarterlyIn.Location = new System.Drawing.Point(111, 93);
            this.cbCycleQuarterlyIn.Name = "cbCycleQuarterlyIn";
            this.cbCycleQuarterlyIn.Size = new System.Drawing.Size(117, 21);
            this.cbCycleQuarterlyIn.TabIndex = 5;
            this.cbCycleQuarterlyIn.SelectedIndexChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // lblCycleQuarterlyEveryQuarter
            // 
            this.lblCycleQuarterlyEveryQuarter.AutoSize = true;
            this.lblCycleQuarterlyEveryQuarter.Enabled = false;
            this.lblCycleQuarterlyEveryQuarter.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblCycleQuarterlyEveryQuarter.Location = new System.Drawing.Point(182, 68);
            this.lblCycleQuarterlyEveryQuarter.Name = "lblCycleQuarterlyEveryQuarter";
            this.lblCycleQuarterlyEveryQuarter.Size = new System.Drawing.Size(57, 13);
            this.lblCycleQuarterlyEveryQuarter.TabIndex = 1;
            this.lblCycleQuarterlyEveryQuarter.Text = "kwartałów";
            // 
            // nudCycleQuarterlyEveryQuarter
            // 
            this.nudCycleQuarterlyEveryQuarter.Enabled = false;
            this.nudCycleQuarterlyEveryQuarter.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.nudCycleQuarterlyEveryQuarter.Location = new System.Drawing.Point(111, 66);
            this.nudCycleQuarterlyEveryQuarter.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudCycleQuarterlyEveryQuarter.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleQuarterlyEveryQuarter.Name = "nudCycleQuarterlyEveryQuarter";
            this.nudCycleQuarterlyEveryQuarter.Size = new System.Drawing.Size(56, 21);
            this.nudCycleQuarterlyEveryQuarter.TabIndex = 3;
            this.nudCycleQuarterlyEveryQuarter.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleQuarterlyEveryQuarter.ValueChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // lblCycleQuarterlyEveryEvery
            // 
            this.lblCycleQuarterlyEveryEvery.AutoSize = true;
            this.lblCycleQuarterlyEveryEvery.Enabled = false;
            this.lblCycleQuarterlyEveryEvery.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblCycleQuarterlyEveryEvery.Location = new System.Drawing.Point(37, 68);
            this.lblCycleQuarterlyEveryEvery.Name = "lblCycleQuarterlyEveryEvery";
            this.lblCycleQuarterlyEveryEvery.Size = new System.Drawing.Size(18, 13);
            this.lblCycleQuarterlyEveryEvery.TabIndex = 7;
            this.lblCycleQuarterlyEveryEvery.Text = "co";
            // 
            // rbCycleQuarterlyIn
            // 
            this.rbCycleQuarterlyIn.AutoSize = true;
            this.rbCycleQuarterlyIn.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.rbCycleQuarterlyIn.Location = new System.Drawing.Point(20, 94);
            this.rbCycleQuarterlyIn.Name = "rbCycleQuarterlyIn";
            this.rbCycleQuarterlyIn.Size = new System.Drawing.Size(35, 17);
            this.rbCycleQuarterlyIn.TabIndex = 4;
            this.rbCycleQuarterlyIn.TabStop = true;
            this.rbCycleQuarterlyIn.Text = "W";
            this.rbCycleQuarterlyIn.UseVisualStyleBackColor = true;
            this.rbCycleQuarterlyIn.CheckedChanged += new System.EventHandler(this.rbCycleQuarterlyIn_CheckedChanged);
            // 
            // lblCycleQuarterlyEveryMonth
            // 
            this.lblCycleQuarterlyEveryMonth.AutoSize = true;
            this.lblCycleQuarterlyEveryMonth.Enabled = false;
            this.lblCycleQuarterlyEveryMonth.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblCycleQuarterlyEveryMonth.Location = new System.Drawing.Point(313, 42);
            this.lblCycleQuarterlyEveryMonth.Name = "lblCycleQuarterlyEveryMonth";
            this.lblCycleQuarterlyEveryMonth.Size = new System.Drawing.Size(92, 13);
            this.lblCycleQuarterlyEveryMonth.TabIndex = 5;
            this.lblCycleQuarterlyEveryMonth.Text = "miesiąca kwartału";
            // 
            // nudCycleQuarterlyEveryMonth
            // 
            this.nudCycleQuarterlyEveryMonth.Enabled = false;
            this.nudCycleQuarterlyEveryMonth.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.nudCycleQuarterlyEveryMonth.Location = new System.Drawing.Point(244, 40);
            this.nudCycleQuarterlyEveryMonth.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.nudCycleQuarterlyEveryMonth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleQuarterlyEveryMonth.Name = "nudCycleQuarterlyEveryMonth";
            this.nudCycleQuarterlyEveryMonth.Size = new System.Drawing.Size(56, 21);
            this.nudCycleQuarterlyEveryMonth.TabIndex = 2;
            this.nudCycleQuarterlyEveryMonth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleQuarterlyEveryMonth.ValueChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // lblCycleQuarterlyEveryDay
            // 
            this.lblCycleQuarterlyEveryDay.AutoSize = true;
            this.lblCycleQuarterlyEveryDay.Enabled = false;
            this.lblCycleQuarterlyEveryDay.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblCycleQuarterlyEveryDay.Location = new System.Drawing.Point(182, 41);
            this.lblCycleQuarterlyEveryDay.Name = "lblCycleQuarterlyEveryDay";
            this.lblCycleQuarterlyEveryDay.Size = new System.Drawing.Size(27, 13);
            this.lblCycleQuarterlyEveryDay.TabIndex = 3;
            this.lblCycleQuarterlyEveryDay.Text = "dnia";
            // 
            // nudCycleQuarterlyEveryDay
            // 
            this.nudCycleQuarterlyEveryDay.Enabled = false;
            this.nudCycleQuarterlyEveryDay.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.nudCycleQuarterlyEveryDay.Location = new System.Drawing.Point(111, 39);
            this.nudCycleQuarterlyEveryDay.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.nudCycleQuarterlyEveryDay.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleQuarterlyEveryDay.Name = "nudCycleQuarterlyEveryDay";
            this.nudCycleQuarterlyEveryDay.Size = new System.Drawing.Size(56, 21);
            this.nudCycleQuarterlyEveryDay.TabIndex = 1;
            this.nudCycleQuarterlyEveryDay.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleQuarterlyEveryDay.ValueChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // rbCycleQuarterlyEvery
            // 
            this.rbCycleQuarterlyEvery.AutoSize = true;
            this.rbCycleQuarterlyEvery.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.rbCycleQuarterlyEvery.Location = new System.Drawing.Point(20, 39);
            this.rbCycleQuarterlyEvery.Name = "rbCycleQuarterlyEvery";
            this.rbCycleQuarterlyEvery.Size = new System.Drawing.Size(66, 17);
            this.rbCycleQuarterlyEvery.TabIndex = 0;
            this.rbCycleQuarterlyEvery.TabStop = true;
            this.rbCycleQuarterlyEvery.Text = "Każdego";
            this.rbCycleQuarterlyEvery.UseVisualStyleBackColor = true;
            this.rbCycleQuarterlyEvery.CheckedChanged += new System.EventHandler(this.rbCycleQuarterlyEvery_CheckedChanged);
            // 
            // lblCycleQuarterlyDescription
            // 
            this.lblCycleQuarterlyDescription.AutoSize = true;
            this.lblCycleQuarterlyDescription.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblCycleQuarterlyDescription.Location = new System.Drawing.Point(17, 10);
            this.lblCycleQuarterlyDescription.Name = "lblCycleQuarterlyDescription";
            this.lblCycleQuarterlyDescription.Size = new System.Drawing.Size(176, 14);
            this.lblCycleQuarterlyDescription.TabIndex = 0;
            this.lblCycleQuarterlyDescription.Text = "Szczegóły cyklu - kwartalny";
            // 
            // rbPeriodDaily
            // 
            this.rbPeriodDaily.AutoSize = true;
            this.rbPeriodDaily.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.rbPeriodDaily.Location = new System.Drawing.Point(23, 20);
            this.rbPeriodDaily.Name = "rbPeriodDaily";
            this.rbPeriodDaily.Size = new System.Drawing.Size(63, 17);
            this.rbPeriodDaily.TabIndex = 0;
            this.rbPeriodDaily.TabStop = true;
            this.rbPeriodDaily.Text = "Dzienny";
            this.rbPeriodDaily.UseVisualStyleBackColor = true;
            this.rbPeriodDaily.CheckedChanged += new System.EventHandler(this.rbPeriodDaily_CheckedChanged);
            // 
            // pCycleYearly
            // 
            this.pCycleYearly.BackColor = System.Drawing.Color.White;
            this.pCycleYearly.Controls.Add(this.lblCycleYearlySeparator);
            this.pCycleYearly.Controls.Add(this.cbCycleYearlyInMonth);
            this.pCycleYearly.Controls.Add(this.lblCycleYearlyInMonth);
            this.pCycleYearly.Controls.Add(this.cbCycleYearlyInDay);
            this.pCycleYearly.Controls.Add(this.cbCycleYearlyIn);
            this.pCycleYearly.Controls.Add(this.rbCycleYearlyIn);
            this.pCycleYearly.Controls.Add(this.cbCycleYearlyEveryMonth);
            this.pCycleYearly.Controls.Add(this.lblCycleYearlyEveryDay);
            this.pCycleYearly.Controls.Add(this.nudCycleYearlyEvery);
            this.pCycleYearly.Controls.Add(this.rbCycleYearlyEvery);
            this.pCycleYearly.Controls.Add(this.lblCycleYearlyDescription);
            this.pCycleYearly.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.pCycleYearly.Location = new System.Drawing.Point(109, 20);
            this.pCycleYearly.Name = "pCycleYearly";
            this.pCycleYearly.Size = new System.Drawing.Size(423, 153);
            this.pCycleYearly.TabIndex = 7;
            this.pCycleYearly.Visible = false;
            // 
            // lblCycleYearlySeparator
            // 
            this.lblCycleYearlySeparator.BackColor = System.Drawing.SystemColors.ControlDark;
            this.lblCycleYearlySeparator.Location = new System.Drawing.Point(17, 29);
            this.lblCycleYearlySeparator.Name = "lblCycleYearlySeparator";
            this.lblCycleYearlySeparator.Size = new System.Drawing.Size(393, 1);
            this.lblCycleYearlySeparator.TabIndex = 9;
            // 
            // cbCycleYearlyInMonth
            // 
            this.cbCycleYearlyInMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCycleYearlyInMonth.Enabled = false;
            this.cbCycleYearlyInMonth.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cbCycleYearlyInMonth.FormattingEnabled = true;
            this.cbCycleYearlyInMonth.Location = new System.Drawing.Point(111, 92);
            this.cbCycleYearlyInMonth.Name = "cbCycleYearlyInMonth";
            this.cbCycleYearlyInMonth.Size = new System.Drawing.Size(117, 21);
            this.cbCycleYearlyInMonth.TabIndex = 6;
            this.cbCycleYearlyInMonth.SelectedIndexChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // lblCycleYearlyInMonth
            // 
            this.lblCycleYearlyInMonth.AutoSize = true;
            this.lblCycleYearlyInMonth.Enabled = false;
            this.lblCycleYearlyInMonth.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblCycleYearlyInMonth.Location = new System.Drawing.Point(37, 95);
            this.lblCycleYearlyInMonth.Name = "lblCycleYearlyInMonth";
            this.lblCycleYearlyInMonth.Size = new System.Drawing.Size(47, 13);
            this.lblCycleYearlyInMonth.TabIndex = 7;
            this.lblCycleYearlyInMonth.Text = "miesiąca";
            // 
            // cbCycleYearlyInDay
            // 
            this.cbCycleYearlyInDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCycleYearlyInDay.Enabled = false;
            this.cbCycleYearlyInDay.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cbCycleYearlyInDay.FormattingEnabled = true;
            this.cbCycleYearlyInDay.Location = new System.Drawing.Point(238, 65);
            this.cbCycleYearlyInDay.Name = "cbCycleYearlyInDay";
            this.cbCycleYearlyInDay.Size = new System.Drawing.Size(157, 21);
            this.cbCycleYearlyInDay.TabIndex = 5;
            this.cbCycleYearlyInDay.SelectedIndexChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // cbCycleYearlyIn
            // 
            this.cbCycleYearlyIn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCycleYearlyIn.Enabled = false;
            this.cbCycleYearlyIn.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cbCycleYearlyIn.FormattingEnabled = true;
            this.cbCycleYearlyIn.Location = new System.Drawing.Point(111, 65);
            this.cbCycleYearlyIn.Name = "cbCycleYearlyIn";
            this.cbCycleYearlyIn.Size = new System.Drawing.Size(117, 21);
            this.cbCycleYearlyIn.TabIndex = 4;
            this.cbCycleYearlyIn.SelectedIndexChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // rbCycleYearlyIn
            // 
            this.rbCycleYearlyIn.AutoSize = true;
            this.rbCycleYearlyIn.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.rbCycleYearlyIn.Location = new System.Drawing.Point(20, 66);
            this.rbCycleYearlyIn.Name = "rbCycleYearlyIn";
            this.rbCycleYearlyIn.Size = new System.Drawing.Size(35, 17);
            this.rbCycleYearlyIn.TabIndex = 3;
            this.rbCycleYearlyIn.TabStop = true;
            this.rbCycleYearlyIn.Text = "W";
            this.rbCycleYearlyIn.UseVisualStyleBackColor = true;
            this.rbCycleYearlyIn.CheckedChanged += new System.EventHandler(this.rbCycleYearlyIn_CheckedChanged);
            // 
            // cbCycleYearlyEveryMonth
            // 
            this.cbCycleYearlyEveryMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCycleYearlyEveryMonth.Enabled = false;
            this.cbCycleYearlyEveryMonth.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cbCycleYearlyEveryMonth.FormattingEnabled = true;
            this.cbCycleYearlyEveryMonth.Location = new System.Drawing.Point(260, 38);
            this.cbCycleYearlyEveryMonth.Name = "cbCycleYearlyEveryMonth";
            this.cbCycleYearlyEveryMonth.Size = new System.Drawing.Size(135, 21);
            this.cbCycleYearlyEveryMonth.TabIndex = 2;
            this.cbCycleYearlyEveryMonth.SelectedIndexChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // lblCycleYearlyEveryDay
            // 
            this.lblCycleYearlyEveryDay.AutoSize = true;
            this.lblCycleYearlyEveryDay.Enabled = false;
            this.lblCycleYearlyEveryDay.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblCycleYearlyEveryDay.Location = new System.Drawing.Point(182, 41);
            this.lblCycleYearlyEveryDay.Name = "lblCycleYearlyEveryDay";
            this.lblCycleYearlyEveryDay.Size = new System.Drawing.Size(70, 13);
            this.lblCycleYearlyEveryDay.TabIndex = 2;
            this.lblCycleYearlyEveryDay.Text = "dnia miesiąca";
            // 
            // nudCycleYearlyEvery
            // 
            this.nudCycleYearlyEvery.Enabled = false;
            this.nudCycleYearlyEvery.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.nudCycleYearlyEvery.Location = new System.Drawing.Point(111, 39);
            this.nudCycleYearlyEvery.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.nudCycleYearlyEvery.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleYearlyEvery.Name = "nudCycleYearlyEvery";
            this.nudCycleYearlyEvery.Size = new System.Drawing.Size(56, 21);
            this.nudCycleYearlyEvery.TabIndex = 1;
            this.nudCycleYearlyEvery.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCycleYearlyEvery.ValueChanged += new System.EventHandler(this.Any_DataModified);
            // 
            // rbCycleYearlyEvery
            // 
            this.rbCycleYearlyEvery.AutoSize = true;
            this.rbCycleYearlyEvery.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.rbCycleYearlyEvery.Location = new System.Drawing.Point(20, 39);
            this.rbCycleYearlyEvery.Name = "rbCycleYearlyEvery";
            this.rbCycleYearlyEvery.Size = new System.Drawing.Size(66, 17);
            this.rbCycleYearlyEvery.TabIndex = 0;
            this.rbCycleYearlyEvery.TabStop = true;
            this.rbCycleYearlyEvery.Text = "Każdego";
            this.rbCycleYearlyEvery.UseVisualStyleBackColor = true;
            this.rbCycleYearlyEvery.CheckedChanged += new System.EventHandler(this.rbCycleYearlyEvery_CheckedChanged);
            // 
            // lblCycleYearlyDescription
            // 
            this.lblCycleYearlyDescription.AutoSize = true;
            this.lblCycleYearlyDescription.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblCycleYearlyDescription.Location = new System.Drawing.Point(17, 10);
            this.lblCycleYearlyDescription.Name = "lblCycleYearlyDescription";
            this.lblCycleYearlyDescription.Size = new System.Drawing.Size(155, 14);
            this.lblCycleYearlyDescription.TabIndex = 0;
            this.lblCycleYearlyDescription.Text = "Szczegóły cyklu - roczny";
            // 
            // pStartType
            // 
            this.pStartType.BackColor = System.Drawing.Color.White;
            this.pStartType.Controls.Add(this.rbStartTypeConstant);
            this.pStartType.Controls.Add(this.rbStartTypeToday);
            this.pStartType.Controls.Add(this.dtpStartBaseTime);
            this.pStartType.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.pStartType.Location = new System.Drawing.Point(12, 10);
            this.pStartType.Name = "pStartType";
            this.pStartType.Size = new System.Drawing.Size(266, 73);
            this.pStartType.TabIndex = 11;
            this.pStartType.TabStop = false;
            this.pStartType.Text = "Wyznacz okresy względem daty";
            // 
            // TimeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pStartType);
            this.Controls.Add(this.gbPeriodCycle);
            this.Controls.Add(this.gbTimeDisplay);
            this.Controls.Add(this.gbTimeStop);
            this.Controls.Add(this.gbTimeStart);
            this.Name = "TimeSelectionControl";
            this.Size = new System.Drawing.Size(694, 497);
            ((System.ComponentModel.ISupportInitialize)(this.nudStartAdjustYear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStartAdjustMonth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStartAdjustDay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStopCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStopAdjustDay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStopAdjustMonth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStopAdjustYear)).EndInit();
            this.gbTimeStart.ResumeLayout(false);
            this.gbTimeStart.PerformLayout();
            this.tabStart.ResumeLayout(false);
            this.tabStartOffset.ResumeLayout(false);
            this.tabStartOffset.PerformLayout();
            this.tabStartAlignment.ResumeLayout(false);
            this.tabStartAlignment.PerformLayout();
            this.tabStartPriority.ResumeLayout(false);
            this.tabStartPriority.PerformLayout();
            this.gbTimeStop.ResumeLayout(false);
            this.gbTimeStop.PerformLayout();
            this.tabStop.ResumeLayout(false);
            this.tabStopOffset.ResumeLayout(false);
            this.tabStopOffset.PerformLayout();
            this.tabStopAlignment.ResumeLayout(false);
            this.tabStopAlignment.PerformLayout();
            this.tabStopPriority.ResumeLayout(false);
            this.tabStopPriority.PerformLayout();
            this.gbTimeDisplay.ResumeLayout(false);
            this.gbPeriodCycle.ResumeLayout(false);
            this.gbPeriodCycle.PerformLayout();
            this.pCycleHalfAnually.ResumeLayout(false);
            this.pCycleHalfAnually.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleHalfAnuallyInMonth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleHalfAnuallyInHalfYear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleHalfAnuallyEveryHalfYear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleHalfAnuallyEveryMonth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleHalfAnuallyEveryDay)).EndInit();
            this.pCycleWeekly.ResumeLayout(false);
            this.pCycleWeekly.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleWeeklyEvery)).EndInit();
            this.pCycleDaily.ResumeLayout(false);
            this.pCycleDaily.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleDailyEvery)).EndInit();
            this.pCycleMonthly.ResumeLayout(false);
            this.pCycleMonthly.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleMonthlyInDayEveryMonth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleMonthlyEveryMonth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleMonthlyEveryDay)).EndInit();
            this.pCycleQuarterly.ResumeLayout(false);
            this.pCycleQuarterly.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleQuarterlyInMonth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleQuarterlyInQuarter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleQuarterlyEveryQuarter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleQuarterlyEveryMonth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleQuarterlyEveryDay)).EndInit();
            this.pCycleYearly.ResumeLayout(false);
            this.pCycleYearly.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCycleYearlyEvery)).EndInit();
            this.pStartType.ResumeLayout(false);
            this.pStartType.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
