/*
 * Builds a data space that turns portfolio criteria into columns and generated formula text.
 * BuildDimensions adds a Date dimension and, when the project sets them, Portfolio and Parameter
 * dimensions; AddReferences then gives a measure one reference column per dimension that exists.
 * BuildCriterionTree adds one double column per criterion, recursively, and BuildFormula fills
 * each column's formula from a referenced criterion id, an explicit formula, or a weighted,
 * normalised sum over the child criteria. References between criteria are resolved later in
 * CollectMeasureLink, once all columns exist, and CollectConstants emits declarations and start-up
 * code for the Min_ and Max_ values that the generated formulas use.
 */
namespace CyraVex.Document.Template.Portfolio
{
    using CyraVex.DataEngine;
    using CyraVex.Types.Data;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Xml;

    public abstract class PortfolioMetaDataSpace : DataSpace
    {
        protected internal PortfolioProject portfolioProject;
        protected internal DimensionSpace portfolioDate;
        protected internal DimensionSpace portfolioLevel;
        protected internal DimensionSpace portfolioParamLevel;

        /// <summary>
        /// Set to the invariant culture in the constructor, so weights written into formulas always
        /// use "." as the decimal separator, for example "0.5d".
        /// </summary>
        protected internal System.Globalization.CultureInfo numberCulture;

        /// <summary>
        /// Columns whose formula holds only a referenced criterion id until CollectMeasureLink
        /// resolves it; created only when the first such column appears.
        /// </summary>
        List<ColumnBase> linkList;

        /// <summary>
        /// The reference column is named by joining the measure and dimension names, so measure
        /// "M1" with the Date dimension gives "M1Date".
        /// </summary>
        private void AddReference(MeasureSpace measure, DimensionSpace dimension)
        {
            ColumnBase refColumn = new ColumnBase(ColumnBase.ColumnType.reference_Dimension);
            refColumn.Name = measure.Name + dimension.Name;
            refColumn.ReferenceName = dimension.Name;
            refColumn.CoreText = dimension.Text;
            this.AddColumn(measure, refColumn);
        }

        /// <summary>
        /// Uses the same measure-plus-measure naming that CollectMeasureLink looks up before
        /// calling this, which stops a second reference between the same two measures from being
        /// added.
        /// </summary>
        private void AddReference(MeasureSpace measure, MeasureSpace refMeasure)
        {
            ColumnBase refColumn = new ColumnBase(ColumnBase.ColumnType.reference_Measure);
            refColumn.Name = measure.Name + refMeasure.Name;
            refColumn.ReferenceName = refMeasure.Name;
            refColumn.CoreText = refMeasure.Text; ;
            this.AddColumn(measure, refColumn);
        }

        /// <summary>
        /// BuildDimensions must run first, because the Date reference is added unconditionally and
        /// needs portfolioDate. The Portfolio and Parameter references are added only when those
        /// dimensions were built.
        /// </summary>
        protected void AddReferences(MeasureSpace measure)
        {
            AddReference(measure, this.portfolioDate);
            if (this.portfolioLevel != null)
                AddReference(measure, this.portfolioLevel);
            if (this.portfolioParamLevel != null)
                AddReference(measure, this.portfolioParamLevel);
            measure.DimensionCount = measure.LoadedColumns;
        }

        /// <summary>
        /// The Portfolio and Parameter dimensions are created only for non-empty project levels;
        /// when a level is empty its field stays null, and AddReferences and BuildFormula test for
        /// that null.
        /// </summary>
        protected void BuildDimensions(PortfolioProject portfolio)
        {
            this.portfolioDate = new DimensionSpace(0);
            this.portfolioDate.GroupIdStr = "Date";
            this.portfolioDate.Name = "Date";
            this.portfolioDate.Text = "Date";
            this.AddDimension(this.portfolioDate);

            if (!string.IsNullOrEmpty(portfolio.Level))
            {
                this.portfolioLevel = new DimensionSpace(0);
                this.portfolioLevel.GroupIdStr = portfolio.Level;
                this.portfolioLevel.Name = "Portfolio";
                this.portfolioLevel.Text = "Portfolio";
                this.AddDimension(this.portfolioLevel);
            }

            if (!string.IsNullOrEmpty(portfolio.ParamLevel))
            {
                this.portfolioParamLevel = new DimensionSpace(0);
                this.portfolioParamLevel.GroupIdStr = portfolio.ParamLevel;
                this.portfolioParamLevel.Name = "Parameter";
                this.portfolioParamLevel.Text = "Parameter";
                this.AddDimension(this.portfolioParamLevel);
            }
        }

        /// <summary>
        /// Applies the first case that holds: a referenced criterion id, then an explicit formula,
        /// then child criteria. A criterion with none of these gets no formula.
        /// </summary>
        private void BuildFormula(ColumnBase criterionColumn, Criterion criterion)
        {
            if (!String.IsNullOrEmpty(criterion.RefCriterionId))
            {
                if (linkList == null)
                    linkList = new List<ColumnBase>();
                // For now the expression is just the referenced id; CollectMeasureLink later
                // replaces it with an assignment or clears it.
                linkList.Add(criterionColumn);

                criterionColumn.Formula = new FormulaDescriptor();
                criterionColumn.Formula.Expression = criterion.RefCriterionId;

            }
            else if (!String.IsNullOrEmpty(criterion.Formula))
            {
                criterionColumn.Formula = new FormulaDescriptor();
                criterionColumn.Formula.Expression = criterion.Formula;
            }
            else if (criterion.Criteria.Count > 0)
            {
                // build by criteria.
                StringBuilder buffer = new StringBuilder();
                List<string> parameters = criterion.CollectParameters();
                // With no Parameter dimension the parameters are ignored, and a single
                // unconditional assignment is generated with no switch.
                int parametersCount = (this.portfolioParamLevel == null ? 0 : parameters.Count);
                bool switchFlag = (parametersCount > 0);
                if (switchFlag)
                {
                    buffer.Append("switch ([").Append(this.portfolioParamLevel.Text).AppendLine("])");
                    buffer.AppendLine("{");
                }
                // Starting at -1 makes the first pass the default branch, with a null parameter
                // passed to GetWeight; each following pass is one case. For example, parameters
                // "A" and "B" give default, case "A" and case "B" in three passes, and the
                // do-while always runs at least once.
                int i = -1;
                do
                {
                    string parameter = (i < 0 ? null : parameters[i]);
                    if (switchFlag)
                    {
                        if (parameter == null)
                            buffer.AppendLine("default: ");
                        else
                            buffer.Append("case @\"").Append(parameter.Replace("\"", "\"\"")).AppendLine("\": ");
                    }
                    // Marks where this branch's assignment starts, so a zero weight total can cut
                    // the terms off without losing the case label.
                    int resultStart = buffer.Length;
                    buffer.Append("[Result]=(");
                    double totalLevel = 0;
                    for (int j = 0; j < criterion.Criteria.Count; j++)
                    {
                        Criterion child = criterion.Criteria[j];
                        // The weight can differ per parameter, so each case branch may get
                        // different multipliers and a different divisor.
                        Weight weight = child.GetWeight(parameter);

                        if (j > 0)
                            buffer.Append(" + ");
                        string minValue = "Min_" + child.Id;
                        string maxValue = "Max_" + child.Id;
                        // cond_[NULL]
                        buffer.Append("([").Append(child.Id).Append("] == NULL ? NULL : ");
                        // then expr
                        if (weight.IsNegative)
                        {
                            // negative:  (Max_500 - [500])/(Max_500 - Min_500)
                            buffer.Append("(").Append(maxValue).Append(" - [").Append(child.Id).Append("]))");
                        }
                        else
                        {
                            // positive:  ([500] - Min_500)/(Max_500 - Min_500)
                            buffer.Append("([").Append(child.Id).Append("] - ").Append(minValue).Append("))");
                        }
                        // For Quantity children the term is divided by the range. For child 500,
                        // positive, with weight 2, the term is "([500] == NULL ? NULL : ([500] -
                        // Min_500))/(Max_500 - Min_500)*2d".
                        if (child.TheType == Criterion.CriterionType.Quantity)
                        {
                            buffer.Append("/(").Append(maxValue).Append(" - ").Append(minValue).Append(")");
                        }
                        // A weight of exactly 1 adds no multiplier.
                        if (weight.Value != 1.0D)
                        {
                            buffer.Append("*").Append(weight.Value.ToString(numberCulture)).Append("d");
                        }
                        totalLevel += weight.Value;
                    }
                    // A zero weight total replaces the terms with "[Result]=(0);", which keeps the
                    // division below from being by zero.
                    if (totalLevel != 0.0D)
                    {
                        buffer.Append(")");
                        // Only a Quantity parent divides by the total weight; for example, child
                        // weights 2 and 3 append " / 5d". Other types keep the plain weighted sum.
                        if (criterion.TheType == Criterion.CriterionType.Quantity)
                        {
                            buffer.Append(" / ").Append(totalLevel.ToString(numberCulture)).Append("d");
                        }
                    }
                    else
                    {
                        // Truncating the buffer drops the "[Result]=(" text and every term
                        // appended after it, while keeping any case label written before it.
                        buffer.Length = resultStart;
                        buffer.Append("[Result]=(0)");
                    }
                    buffer.AppendLine(";");
                    if (switchFlag)
                        buffer.AppendLine("break;");
                    i++;
                }
                while (i < parametersCount);
                if (switchFlag)
                {
                    buffer.AppendLine("}");
                }

                criterionColumn.Formula = new FormulaDescriptor();
                criterionColumn.Formula.Expression = buffer.ToString();
            }
        }

        /// <summary>
        /// Each column is named by the criterion id, which is how formulas refer to it in brackets,
        /// for example "[500]". A parent's column is added before its children's.
        /// </summary>
        protected void BuildCriterionTree(MeasureSpace measure, Criterion criterion)
        {
            ColumnBase column = new ColumnBase(ColumnBase.ColumnType.type_Double);
            column.Name = criterion.Id;
            column.CoreText = criterion.Name;
            this.AddColumn(measure, column);

            // The VariableDescriptor is copied by writing it to XML in memory and reading it back,
            // so the column gets its own instance instead of the criterion's.
            if (criterion.Variable.IsValid)
            {
                // 克隆VariableDescriptor
                System.IO.MemoryStream varStream = new System.IO.MemoryStream();
                XmlWriter writer = new XmlTextWriter(varStream, Encoding.UTF8);
                criterion.Variable.WriteXml(writer);
                writer.Flush();
                varStream.Position = 0;
                XmlReader reader = new XmlTextReader(varStream);

                column.Variable = new VariableDescriptor();
                column.Variable.ReadXml(reader);
            }
            BuildFormula(column, criterion);
            foreach (Criterion child in criterion.Criteria)
                BuildCriterionTree(measure, child);
        }

        /// <summary>
        /// Must run after every criterion tree has been built, so referenced ids can be found among
        /// all the columns. A found id "700" becomes "[Result] = [700]", and the column shares the
        /// target column's Variable. An id that is not found leaves the column with no formula.
        /// </summary>
        internal void CollectMeasureLink()
        {
            if (this.linkList != null)
            {
                foreach (ColumnBase column in this.linkList)
                {
                    int index = this.ConvertNameToIndex(column.Formula.Expression);
                    if (index >= 0)
                    {
                        ColumnBase target = this.Columns[index];
                        MeasureSpace sourceSpace = column.Space as MeasureSpace;
                        MeasureSpace targetSpace = target.Space as MeasureSpace;
                        if (sourceSpace != targetSpace)
                        {
                            // When the target lies in another measure, a reference column between
                            // the two measures is added, but only if one of that name does not
                            // already exist.
                            if (this.ConvertNameToIndex(sourceSpace.Name + targetSpace.Name) < 0)
                                this.AddReference(sourceSpace, targetSpace);
                        }
                        column.Formula.Expression = "[Result] = [" + column.Formula.Expression + "]";
                        column.Variable = target.Variable;
                    }
                    else
                    {
                        column.Formula = null;
                    }
                }
            }
        }

        public PortfolioMetaDataSpace(PortfolioProject portfolio)
            : base()
        {
            base.DataSpaceOrigin = DataSpaceOriginEnum.PMT_PORTFOLIO;
            this.portfolioProject = portfolio;
            numberCulture = System.Globalization.CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// Adds one VersionDescriptor for each distinct version name used by a column variable; an
        /// indexer result below zero is treated as not yet present.
        /// </summary>
        public void CollectVersions()
        {
            for (int i = 0; i < this.LoadedColumns; i++)
            {
                VariableDescriptor variable = this.Columns[i].Variable;
                if (variable != null)
                {
                    if (this.Versions[variable.VersionName] < 0)
                    {
                        VersionDescriptor version = new VersionDescriptor();
                        version.Name = variable.VersionName;
                        this.Versions.Add(version);
                    }
                }
            }
        }

        /// <summary>
        /// Only criteria with a non-empty description are added, keyed by criterion id, and the
        /// whole subtree is visited.
        /// </summary>
        private void CollectDescriptionsRecursive(Criterion criterion)
        {
            if (!String.IsNullOrEmpty(criterion.Description))
                this.Descriptions.Add(criterion.Id, criterion.Description);
            foreach (Criterion child in criterion.Criteria)
                CollectDescriptionsRecursive(child);
        }

        public void CollectDescriptions()
        {
            foreach (Criterion criterion in this.portfolioProject.Criteria)
                CollectDescriptionsRecursive(criterion);
        }

        /// <summary>
        /// For criterion 500 this emits "doubleType Min_500, Max_500;" into iCode, plus assignments
        /// into sCode that read that column's Dictionary minimum and maximum. Without a dictionary
        /// the values fall back to 0 and 1, so Max_500 - Min_500 is 1 and the divisor in the
        /// formulas is not zero.
        /// </summary>
        private void CollectConstantsRecursive(Criterion criterion, StringBuilder iCode, StringBuilder sCode)
        {
            iCode.Append("doubleType Min_").Append(criterion.Id).Append(", Max_").Append(criterion.Id).AppendLine(";");
            sCode.Append("pColumn = ts.Columns[ts.ConvertNameToIndex(\"").Append(criterion.Id).AppendLine("\")];");
            sCode.Append("Min_").Append(criterion.Id).AppendLine("=(pColumn.Dictionary == null ? 0d : pColumn.Dictionary.Minimum);");
            sCode.Append("Max_").Append(criterion.Id).AppendLine("=(pColumn.Dictionary == null ? 1d : pColumn.Dictionary.Maximum);");
            foreach (Criterion child in criterion.Criteria)
                CollectConstantsRecursive(child, iCode, sCode);
        }

        /// <summary>
        /// Code receives the declarations and InitialCalculationCode the assignments. The pColumn
        /// variable declared first is reused by every assignment.
        /// </summary>
        public void CollectConstants()
        {
            StringBuilder iCode = new StringBuilder();
            StringBuilder sCode = new StringBuilder();
            sCode.AppendLine("ColumnBase pColumn = null;");
            foreach (Criterion criterion in this.portfolioProject.Criteria)
                CollectConstantsRecursive(criterion, iCode, sCode);
            this.Code = iCode.ToString();
            this.InitialCalculationCode = sCode.ToString();
        }

        public PortfolioProject LocalPortfolio
        {
            get { return this.portfolioProject; }
        }

        /// <summary>
        /// 生成指定立方体的分析视角
        /// </summary>
        /// <param name="xml">输出数据的XML</param>
        /// <returns>如果返回true则表示立方体使用了指定的分析视角。否则，使用默认的分析视角</returns>
        public virtual bool GenerateCubePerspective(System.Xml.XmlWriter xml)
        {
            // 我们没有自己的分析视角
            return false;
        }

        /// <summary>
        /// Only the first version receives the map. Afterwards every column variable is reset,
        /// whether or not any version exists.
        /// </summary>
        public void SetVersion(string versionIdStr)
        {
            if (this.Versions.Count > 0)
            {
                this.Versions[0].VersionMap = versionIdStr;
            }
            for (int i = 0; i < this.LoadedColumns; i++)
            {
                if (this.Columns[i].Variable != null)
                    this.Columns[i].Variable.Reset();
            }
        }

    }

}
