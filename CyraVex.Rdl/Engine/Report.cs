/*
 * Loads an RDL report definition, compiles every expression and filter it collects into methods of
 * one in-memory Visual Basic class, and evaluates the report into containers. Load parses the XML
 * into the element tree and attaches the data space, fetching it through the client when none is
 * given. It then loads the data sets and chart templates, and only then compiles, because the data
 * space decides which method each Fields! reference becomes. Compile binds each Expression and
 * Filter to its compiled method through a delegate, and Render runs the header, footer and body
 * over those delegates. The class also resolves images, collects bookmarks and links per
 * evaluation, and supports interactive sorting and progress events.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.CodeDom.Compiler;
using System.IO;
using System.Drawing;
using Microsoft.VisualBasic;
using System.Reflection;
using CyraVex.Rdl.Render;
using CyraVex.Rdl.Runtime;
using CyraVex.DataEngine;
using CyraVex.Client;
using CyraVex.Renderer.Chart;
using CyraVex.Objects;
using System.Globalization;
using System.Threading;

namespace CyraVex.Rdl.Engine {
  using DataSpace = CyraVex.DataEngine.DataSpace;
  using RDLDocument = CyraVex.Document.Template.RDLReport.RDLDocument;

  /// <summary>
  /// Root of the element tree: it owns the data sets, parameters, images, body and page header and
  /// footer. It also hosts compilation and the runtime for every expression and filter registered
  /// through AddFunction and AddFilter.
  /// </summary>
  public class Report : ReportElement, IProcessingEvaluating {
    #region Public members
    internal Report (XmlNode node, ReportElement parent) : base(node, parent) {
      Initialize();
    }

    public Report () : base(null, null) {
      Initialize();
    }

    /// <summary>
    /// Handles both the attributes and the child elements of the Report node (see Parse). Names are
    /// compared lower-cased, and unknown names are ignored here rather than passed to the base
    /// parser.
    /// </summary>
    protected override void ParseAttribute (XmlNode attr) {
      switch (attr.Name.ToLower()) {
        case "autorefresh":
          _autoRefresh = int.Parse(attr.InnerText);
          break;
        case "datasources":
          break;
        case "datasets":
          _dataSets = new DataSets(attr, this);
          break;
        case "body":
          _body = new Body(attr, this);
          break;
        case "reportparameters":
          foreach (XmlElement param in attr.ChildNodes) {
            ReportParameter p = new ReportParameter(param, this);
            // Parameter names must be unique: Dictionary.Add throws on a second parameter with the
            // same name.
            _reportParameters.Add(p.Name, p);
          }
          break;
        case "width":
          _width = SizeConverter.Convert(attr.InnerText);
          break;
        case "pageheader":
          _pageHeader = new PageHeaderFooter(attr, this, PageHeaderFooter.HeaderFooterEnum.Header);
          break;
        case "pagefooter":
          _pageFooter = new PageHeaderFooter(attr, this, PageHeaderFooter.HeaderFooterEnum.Footer);
          break;
        case "pageheight":
          _pageHeight = SizeConverter.Convert(attr.InnerText);
          break;
        case "interactiveheight": {
          _interactiveHeight = SizeConverter.Convert(attr.InnerText);
          break;
        }
        case "pagewidth": {
            _pageWidth = SizeConverter.Convert(attr.InnerText);
            // The interactive width follows the page width; this switch has no separate element
            // for it.
            _interactiveWidth = _pageWidth;
            break;
          }
        case "leftmargin":
          _leftMargin = SizeConverter.Convert(attr.InnerText);
          break;
        case "rightmargin":
          _rightMargin = SizeConverter.Convert(attr.InnerText);
          break;
        case "topmargin":
          _topMargin = SizeConverter.Convert(attr.InnerText);
          break;
        case "bottommargin":
          _bottomMargin = SizeConverter.Convert(attr.InnerText);
          break;
        case "embeddedimages":
          foreach (XmlNode img in attr.ChildNodes) {
            EmbeddedImage embededImg = new EmbeddedImage(img, this);
            // A second embedded image with the same name makes Dictionary.Add throw.
            _embeddedImages.Add(embededImg.Name, embededImg);
          }
          break;
        case "language":
          _language = attr.InnerText;
          // The two-letter codes de, en and pl become specific cultures, so en becomes en-GB. Any
          // other value is kept as written and resolved in Render.
          if (_language.Equals("de", StringComparison.OrdinalIgnoreCase)) {
            _language = "de-DE";
          }
          if (_language.Equals("en", StringComparison.OrdinalIgnoreCase)) {
            _language = "en-GB";
          }
          if (_language.Equals("pl", StringComparison.OrdinalIgnoreCase)) {
            _language = "pl-PL";
          }
          break;
        case "codemodules":
          break;
        case "code":
          _code = attr.InnerText;
          break;
        case "classes":
          break;
        case "datatransform":
          break;
        case "dataschema":
          _dataSchema = attr.InnerText;
          break;
        case "dataelementname":
          _dataElementName = attr.InnerText;
          break;
        case "pagecolor":
          // ColorTranslator.FromHtml accepts HTML color names and #RRGGBB values.
          pageColor = System.Drawing.ColorTranslator.FromHtml(attr.InnerText);
          break;
        case "exportscalewidth": {
            this.exportScaleWidth = int.Parse(attr.InnerText);
            break;
          }
        case "exportscaleheight": {
          this.exportScaleHeight = int.Parse(attr.InnerText);
          break;
          }
      }
    }

    void Initialize() {
      Globals = new Runtime.Globals(this);
    }

    public void Load (RDLDocument cyravexDocument, DataSpace dataSpace) {
      // Without a client, the data space must be passed in, because fetching it uses
      // client.Connection.
      Load(cyravexDocument, null, dataSpace);
    }

    public void Load (Stream input, CyraVexClient client, DataSpace dataSpace) {
      XmlTextReader reader = new XmlTextReader(input);
      // With the resolver off, the reader fetches no external DTDs or entities; the input stream
      // is closed once the document is read.
      reader.XmlResolver = null;
      RDLDocument document = new RDLDocument(reader);
      input.Close();
      Load(document, client, dataSpace);
    }

    public void Load (RDLDocument cyravexDocument, CyraVexClient client, DataSpace dataSpace) {
      // The RDL text is encoded as UTF-8 and parsed with resolution off. The DOM is emptied once
      // the element tree has been built from it.
      MemoryStream input = new MemoryStream(Encoding.UTF8.GetBytes(cyravexDocument.RDLDefinition));
      XmlDocument document = new XmlDocument();
      document.XmlResolver = null;
      document.Load(input);
      Parse(document.DocumentElement);
      document.RemoveAll();
      this.client = client;
      this.dataSpace = dataSpace;
      // When no data space was supplied, it is read from the stored document named by
      // DataSpaceIdStr and loaded with the document's data selection. If that document is not
      // found, the data space stays null.
      if (this.dataSpace == null) {
        CyraVexDocument doc = CyraVexDocument.GetDocument(client.Connection, cyravexDocument.DataSpaceIdStr, false, true, false);
        if (doc != null) {
          this.dataSpace = DataSpace.CreateDataSpace(new MemoryStream(doc.Content), false);
          if (this.dataSpace != null) {
            new CyraVex.DataSpace.Manager.DataSpaceManager(client).Load(this.dataSpace, cyravexDocument.DataSelection);
          }
        }
      }
      // Data sets load before compiling, because Compile reads column names and types through the
      // data sets and the data space.
      foreach (DataSet set in _dataSets) {
        set.Load(this.dataSpace);
      }
      if (cyravexDocument.Extensions != null) {
        // Only BasicChart extensions become templates, keyed by chart name. Dictionary.Add throws
        // on a name seen twice, unlike AddChartTemplate, which replaces the earlier template.
        foreach (KeyValuePair<string, object> pair in cyravexDocument.Extensions) {
          if (pair.Value is BasicChart) {
            if (chartTemplates == null) {
              chartTemplates = new Dictionary<string, BasicChart>();
            }
            chartTemplates.Add(pair.Key, pair.Value as BasicChart);
          }
        }
      }
      Compile(this.dataSpace);
    }

    public void LoadDefaults() {
      // The constructor of the compiled class calls this method (see Compile), so defaults load
      // whenever the runtime instance is built. Afterwards a CyraVexUser parameter exists, holding
      // a one-item list with the user name, or an empty string when there is no client.
      foreach (ReportParameter param in this._reportParameters.Values) {
        param.LoadDefaultValues(this);
      }
      ReportParameter user = null;
      if (!this.ReportParameters.TryGetValue("CyraVexUser", out user)) {
        user = new ReportParameter("CyraVexUser", typeof(string), this);
        this.ReportParameters.Add("CyraVexUser", user);
      }
      System.Collections.ArrayList list = new System.Collections.ArrayList();
      list.Add(this.UserId);
      user.Value = list;
    }

    /// <summary>
    /// Counts newlines from where the last call stopped up to the end of source. Successive calls
    /// therefore give a running line count without rescanning; Compile resets both counters.
    /// </summary>
    int ComputeSourceLine () {
      while (sourceChar < source.Length) {
        if (source[sourceChar] == '\n') {
          ++sourceLine;
        }
        ++sourceChar;
      }
      return sourceLine;
    }

    /// <summary>
    /// Attributes a compiler error to the first expression, in registration order, whose recorded
    /// line count exceeds the error line. It writes that expression's owner path, formula and the
    /// error text into source, which Compile has already replaced, so Source returns the error
    /// report. An error past the last expression is dropped.
    /// </summary>
    void CollectErrors (CompilerError error) {
      Expression expression = null;
      foreach (Expression e in expressions) {
        if (error.Line < e.SourceLine) {
          expression = e;
          break;
        }
      }
      if (expression != null) {
        ReportElement item = expression.Parent;
        // The path starts with the owner's type name, followed by the Name of each enclosing
        // ReportItem, innermost first.
        source.Append(item.GetType().Name);
        while (item != null) {
          ReportItem reportItem = item as ReportItem;
          if (reportItem != null) {
            source.Append('.').Append(reportItem.Name);
          }
          item = item.Parent;
        }
        source.AppendLine();
        source.AppendLine(expression.Formula);
        source.AppendLine();
        source.AppendLine(error.ErrorText);
        source.AppendLine();
      }
    }

    /// <summary>
    /// Returns the cached method name when this name or body text was seen before; otherwise it
    /// emits methods only when the data space has the column. A column that references a dimension
    /// gets D&lt;name&gt; for the caption, SD&lt;name&gt; for IdStr and ID&lt;name&gt; for Id. Any
    /// other column gets C&lt;name&gt;, which returns its double, decimal or string data, or its
    /// dictionary description. In debug mode all of them return Object. A null result means no
    /// column was found, and nothing is cached.
    /// </summary>
    string CreateDataSpaceMethod (DataSpace dataSpace, string columnName) {
      if (functionNames.ContainsKey(columnName)) {
        return functionNames[columnName];
      }
      string functionName = null;
      int columnIndex = dataSpace.ConvertNameToIndex(_dataSets.DataField(columnName));
      if (columnIndex >= 0) {
        ColumnBase column = dataSpace.Columns[columnIndex];
        if ((column.Type & ColumnBase.ColumnType.reference_Dimension) != 0) {
          int dimensionIndex = dataSpace.ConvertNameToIndex(column.ReferenceName);
          if (dimensionIndex >= 0) {
            // Example: a dimension column Region yields DRegion, SDRegion and IDRegion; the End
            // Function that closes IDRegion is written below, shared with the other branch.
            functionName = "D" + columnName;
            source.Append("Private Function ").Append(functionName).Append("(ctx As CyraVex.Rdl.Runtime.Context) As ").AppendLine(debugMode ? "Object" : "String");
            source.Append("  Dim index As Integer = DataSpace.Columns(").Append(columnIndex).AppendLine(").integerData(ctx.CurrentRow)");
            source.Append("  Return DataSpace.Dimensions(").Append(dimensionIndex).AppendLine(").Caption(index)");
            source.AppendLine("End Function");
            source.Append("Private Function S").Append(functionName).Append("(ctx As CyraVex.Rdl.Runtime.Context) As ").AppendLine(debugMode ? "Object" : "String");
            source.Append("  Dim index As Integer = DataSpace.Columns(").Append(columnIndex).AppendLine(").integerData(ctx.CurrentRow)");
            source.Append("  Return DataSpace.Dimensions(").Append(dimensionIndex).AppendLine(").IdStr(index)");
            source.AppendLine("End Function");
            source.Append("Private Function I").Append(functionName).Append("(ctx As CyraVex.Rdl.Runtime.Context) As ").AppendLine(debugMode ? "Object" : "Integer");
            source.Append("  Dim index As Integer = DataSpace.Columns(").Append(columnIndex).AppendLine(").integerData(ctx.CurrentRow)");
            source.Append("  Return DataSpace.Dimensions(").Append(dimensionIndex).AppendLine(").Id(index)");
          }
        }
        else {
          functionName = "C" + columnName;
          source.Append("Private Function ").Append(functionName).Append("(ctx As CyraVex.Rdl.Runtime.Context) As ");
          if (column.Dictionary == null) {
            if (column.doubleData != null) {
              source.AppendLine(debugMode ? "Object" : "CyraVex.DataEngine.doubleType");
              source.Append("  Return DataSpace.Columns(").Append(columnIndex).AppendLine(").doubleData(ctx.CurrentRow)");
            }
            else if (column.decimalData != null) {
              source.AppendLine(debugMode ? "Object" : "CyraVex.DataEngine.decimalType");
              source.Append("  Return DataSpace.Columns(").Append(columnIndex).AppendLine(").decimalData(ctx.CurrentRow)");
            }
            else {
              source.AppendLine(debugMode ? "Object" : "String");
              source.Append("  Return DataSpace.Columns(").Append(columnIndex).AppendLine(").stringData(ctx.CurrentRow)");
            }
          }
          else {
            source.AppendLine(debugMode ? "Object" : "String");
            if (column.stringData != null) {
              source.Append("  Dim val As String = DataSpace.Columns(").Append(columnIndex).AppendLine(").stringData(ctx.CurrentRow)");
            }
            else {
              source.Append("  Dim val As Double = DataSpace.Columns(").Append(columnIndex).AppendLine(
                column.doubleData != null ?
                ").doubleData(ctx.CurrentRow)" :
                ").decimalData(ctx.CurrentRow)"
              );
            }
            source.Append("  Return DataSpace.Columns(").Append(columnIndex).AppendLine(").Dictionary.GetDescription(val)");
          }
        }
        // Only the D or C name is cached; BuildExpressionMethod derives the SD and ID names from
        // the D prefix.
        if (functionName != null) {
          source.AppendLine("End Function");
          functionNames.Add(columnName, functionName);
        }
      }
      return functionName;
    }

    const string AGGREGATE_RUNNING = "RunningValue(";
    const string AGGREGATE_ROWNUMBER = "RowNumber(";
    const string AGGREGATE_SUM = "Sum(";
    const string AGGREGATE_AVG = "Avg(";
    const string AGGREGATE_MIN = "Min(";
    const string AGGREGATE_MAX = "Max(";
    const string AGGREGATE_COUNT = "Count(";
    const string AGGREGATE_PREVIOUS = "Previous(";
    const string AGGREGATE_FIRST = "First(";
    const string AGGREGATE_LAST = "Last(";
    const string AGGREGATE_COUNT_DIST = "CountDistinct(";

    /// <summary>
    /// A field name or body built before reuses its method, because CreateDataSpaceMethod checks
    /// functionNames first. Otherwise a new Object-returning method Fn&lt;n&gt; is emitted, with n
    /// the number of names cached so far, and it is cached under the body text. A body that parses
    /// as a number is returned through CDbl, and any other goes to CreateEvalFunction.
    /// </summary>
    string CreateMethod(DataSpace dataSpace, string functionBody) {
      string functionName = CreateDataSpaceMethod(dataSpace, functionBody);
      if (functionName == null) {
        functionName = "Fn" + functionNames.Count.ToString();
        source.Append("Private Function ").Append(functionName).AppendLine("(ctx As CyraVex.Rdl.Runtime.Context) As Object");
        functionNames.Add(functionBody, functionName);
        double dummy;
        if (double.TryParse(functionBody, out dummy)) {
          source.Append("  Return CDbl(").Append(functionBody).AppendLine(")");
        }
        else {
          CreateEvalFunction(source, functionBody);
        }
        source.AppendLine("End Function");
      }
      return functionName;
    }

    /// <summary>
    /// A body starting with Eval has the form Eval(a As Double, b), then a newline and statements.
    /// Each declared name is upper-cased and recorded with the rest of its declaration as type
    /// text, and the statements after the newline are copied verbatim as the method body. If the
    /// parenthesis or the newline is missing, no body is written. Example: Eval(total As Double, n)
    /// records TOTAL with " As Double" and N with no type. Any other body becomes a single Return
    /// line.
    /// </summary>
    private void CreateEvalFunction(StringBuilder source, string functionBody) {
      if (functionBody.StartsWith("Eval")) {
        int startArgs = functionBody.IndexOf('(', 0);
        if (startArgs < 0)  return;
        int endArgs = functionBody.IndexOf(')', startArgs);
        if (endArgs < 0) return;
        int beginFunction = functionBody.IndexOf('\n', endArgs);
        if (beginFunction < 0) return;
        foreach (string strVar in functionBody.Substring(startArgs + 1, endArgs - startArgs - 1).Split(',')) {
          string varName = strVar.Trim();
          if (!string.IsNullOrEmpty(varName)) {
            int endName = varName.IndexOf(' ');
            if (endName < 0) endName = varName.Length;
            string typeName = varName.Substring(endName);
            varName = varName.Substring(0, endName).ToUpper();
            // A name seen before keeps its first type; Compile later declares each recorded name
            // once as a class field.
            if (!string.IsNullOrEmpty(varName) && !usedVariables.ContainsKey(varName)) usedVariables.Add(varName, typeName);
          }
        }
        source.AppendLine(functionBody.Substring(beginFunction + 1));
      }
      else {
        // Line breaks become spaces, because the body is emitted after Return on a single line.
        if (functionBody.IndexOf('\n') > 0) {
          functionBody = functionBody.Replace('\r', ' ');
          functionBody = functionBody.Replace('\n', ' ');
        }
        source.Append("  Return ").AppendLine(functionBody);
      }
    }

    /// <summary>
    /// Qualifies the last occurrence, past position 0, of the first name in AGGREGATE_FUNCTIONS
    /// that the text contains, and only that one. Example: RunningValue(CAmt(ctx), Sum, Nothing)
    /// becomes RunningValue(CAmt(ctx), RunningValueFunction.Sum, Nothing). Names are tried in array
    /// order, so text holding both Sum and Count changes only Sum.
    /// </summary>
    string TransformRunningFunctions (string formula) {
      foreach (string agg in AGGREGATE_FUNCTIONS) {
        int start = formula.LastIndexOf(agg, StringComparison.OrdinalIgnoreCase);
        if (start > 0) {
          return formula.Substring(0, start)
            + "RunningValueFunction." + agg
            + formula.Substring(start + agg.Length);
        }
      }
      return formula;
    }

    /// <summary>
    /// Rewrites each call of aggregateFunction so that its first argument becomes a method
    /// reference plus the context. The argument ends at the first comma outside nested parentheses
    /// or at the call's closing parenthesis. Example with functionName CAmt: Sum(CAmt(ctx) * 2)
    /// becomes Sum(AddressOf Fn4, ctx), where Fn4 returns CAmt(ctx) * 2, while outside debug mode
    /// Sum(CAmt(ctx)) becomes Sum(AddressOf CAmt, ctx).
    /// </summary>
    string AggregateTransform (string formula, string functionName, string aggregateFunction) {
      for (
        int startAggregate = formula.IndexOf(aggregateFunction, StringComparison.OrdinalIgnoreCase); 
        startAggregate >= 0; 
        startAggregate = formula.IndexOf(aggregateFunction, startAggregate, StringComparison.OrdinalIgnoreCase)
      ) {
        int parens = 0;
        int endAggregate;
        for (
          endAggregate = (startAggregate += aggregateFunction.Length); 
          endAggregate < formula.Length; 
          endAggregate++
        ) {
          char c = formula[endAggregate];
          if (c == ',' && parens == 0) {
            break;
          }
          if (c == '(') {
            parens++;
          }
          else if (c == ')') {
            if (--parens < 0) {
              break;
            }
          }
        }
        // For RunningValue, the aggregate-name argument is also qualified (see
        // TransformRunningFunctions) before the first argument is cut out.
        if (aggregateFunction == AGGREGATE_RUNNING) {
          formula = TransformRunningFunctions(formula);
        }
        string body = formula.Substring(startAggregate, endAggregate - startAggregate);
        if (debugMode || body != functionName + "(ctx)") {
          functionName = CreateMethod(dataSpace, body);
        }
        if (functionName != null) {
          formula = formula.Substring(0, startAggregate) + "AddressOf " + functionName + ", ctx" + formula.Substring(endAggregate);
        }
      }
      return formula;
    }

    /// <summary>
    /// Turns RDL value text into VB source. Text after a leading '=' is an expression, and a
    /// nonzero number or the single character 0 stays numeric. Everything else becomes a string
    /// literal with its quotes doubled and each CRLF joined in through vbCrLf. Example: 12 stays
    /// 12, while 0.00 parses as zero with length 4 and becomes the string "0.00", keeping its text.
    /// </summary>
    string CorrectFormula (string text) {
      tokenConverter.Length = 0;
      if (text[0] == '=') {
        tokenConverter.Append(text.Substring(1));
      }
      else {
        double cte;
        if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out cte)) {
          if (cte != 0 || text.Length == 1) {
            tokenConverter.Append(text);
          }
          else {
            tokenConverter.Append('"').Append(text.Replace("\"", "\"\"").Replace("\r\n", "\" + vbCrLf + \"")).Append('"');
          }
        }
        else {
          tokenConverter.Append('"').Append(text.Replace("\"", "\"\"").Replace("\r\n", "\" + vbCrLf + \"")).Append('"');
        }
      }
      return tokenConverter.ToString();
    }

    /// <summary>
    /// Rewrites each Fields!name.Value into a call of its column method, or of a method returning
    /// the name as text when the column is unknown. It then rewrites aggregate calls, emits the
    /// final method and stores its name on the expression. The loop repeats until no Fields!
    /// remains or one lacks .Value.
    /// </summary>
    void BuildExpressionMethod (Expression expression, DataSpace dataSpace) {
      string formula = CorrectFormula(expression.Formula);
      string functionName = null;
      int start = 0;
      do {
        start = formula.IndexOf("Fields!", StringComparison.Ordinal);
        if (start >= 0) {
          start += 7;
          int end = formula.IndexOf(".Value", start, StringComparison.Ordinal);
          if (end > start) {
            string columnName = formula.Substring(start, end - start);
            string columnSource = "Fields!" + columnName + ".Value";
            functionName = CreateDataSpaceMethod(dataSpace, columnName);
            if (functionName == null) {
              functionName = CreateMethod(dataSpace, '"' + columnName + '"');
            }
            // IdStr is replaced before Id, because .Value.Id is a prefix of .Value.IdStr and would
            // otherwise split it.
            if (functionName[0] == 'D') {
              formula = formula.Replace(columnSource + ".IdStr", "S" + functionName + "(ctx)");
              formula = formula.Replace(columnSource + ".Id", "I" + functionName + "(ctx)");
            }
            formula = formula.Replace(columnSource, functionName + "(ctx)");
          }
          else {
            start = -1;// Error at Fields! function
          }
        }
      } while (start >= 0);
      // A formula without any field reference gets only RowNumber( rewritten.
      if (functionName == null) {
        formula = AggregateTransform(formula, functionName, AGGREGATE_ROWNUMBER); // this one has no arguments...
        functionName = CreateMethod(dataSpace, formula);
      }
      else if (!debugMode || formula != functionName + "(ctx)") {
        formula = AggregateTransform(formula, functionName, AGGREGATE_ROWNUMBER);
        formula = AggregateTransform(formula, functionName, AGGREGATE_RUNNING);
        formula = AggregateTransform(formula, functionName, AGGREGATE_SUM);
        formula = AggregateTransform(formula, functionName, AGGREGATE_AVG);
        formula = AggregateTransform(formula, functionName, AGGREGATE_MIN);
        formula = AggregateTransform(formula, functionName, AGGREGATE_MAX);
        formula = AggregateTransform(formula, functionName, AGGREGATE_COUNT);
        formula = AggregateTransform(formula, functionName, AGGREGATE_COUNT_DIST);
        formula = AggregateTransform(formula, functionName, AGGREGATE_FIRST);
        formula = AggregateTransform(formula, functionName, AGGREGATE_LAST);
        formula = AggregateTransform(formula, functionName, AGGREGATE_PREVIOUS);
        formula = AggregateTransform(formula, functionName, "Oncoming(");
        formula = AggregateTransform(formula, functionName, "GetValueFromSet(");
        functionName = CreateMethod(dataSpace, formula);
      }
      expression.FunctionName = functionName;
      // The running line count after this expression's code is what CollectErrors compares
      // compiler error lines with.
      expression.SourceLine = ComputeSourceLine();
    }
    
    /// <summary>
    /// Filters compare calls of the expression methods, such as Fn3(ctx).
    /// </summary>
    string FindBodyForFunction (string functionName) {
      return functionName + "(ctx)";
    }

    /// <summary>
    /// Emits Cmp&lt;n&gt;, which returns the filter's result. It calls the methods of the filter
    /// expression and of only the first filter value, so those methods must be built first. Example
    /// for TopPercent with 40 groups and a value of 25: groups with GroupIndex below 10 pass. The
    /// Top and Bottom variants emit the same test.
    /// </summary>
    void BuildFilter (Filter filter) {
      filter.FunctionName = "Cmp" + (++filterSequencer).ToString();
      string secondOperand = filter.FilterValues[0].FunctionName;
      source.Append("Private Function ").Append(filter.FunctionName).AppendLine("(ctx As CyraVex.Rdl.Runtime.Context) As Object");
      switch (filter.Operator) {
        case Filter.FilterOperator.Like:
          source.Append("Return IsSqlLikeMatch(")
            .Append(filter.FilterExpression.FunctionName)
            .Append("(ctx), ")
            .Append(secondOperand)
            .AppendLine("(ctx))");
          break;
        case Filter.FilterOperator.In:
          source.AppendLine("Dim value as Object");
          source.Append("value =")
            .Append(filter.FilterExpression.FunctionName)
            .AppendLine("(ctx)");
          source.AppendLine("Dim list As System.Collections.ArrayList");
          source.Append("list = ")
            .Append(secondOperand)
            .AppendLine("(ctx)");
          source.AppendLine("Return ctx.FindInArray(value, list)");
          break;
        case Filter.FilterOperator.TopN:
        case Filter.FilterOperator.BottomN:
          source.Append("Return (ctx.GroupIndex < ")
            .Append(secondOperand)
            .AppendLine("(ctx))");
          break;
        case Filter.FilterOperator.TopPercent:
        case Filter.FilterOperator.BottomPercent:
          source.Append("Return (ctx.GroupIndex < ctx.GroupCount * 0.01 * ")
            .Append(secondOperand)
            .AppendLine("(ctx))");
          break;
        default: {
          string op = " = ";
          switch (filter.Operator) {
            case Filter.FilterOperator.GreaterThan: op = " > "; break;
            case Filter.FilterOperator.LessThan: op = " < "; break;
            case Filter.FilterOperator.NotEqual: op = " <> "; break;
            case Filter.FilterOperator.GreaterThanOrEqual: op = " >= "; break;
            case Filter.FilterOperator.LessThanOrEqual: op = " <= "; break;
          }
          source.Append("Return (")
            .Append(FindBodyForFunction(filter.FilterExpression.FunctionName))
            .Append(")")
            .Append(op)
            .Append("(")
            .Append(FindBodyForFunction(secondOperand))
            .AppendLine(")");
          break;
        }
      }
      source.Append("End Function")
        .AppendLine();
    }

    /// <summary>
    /// Blanks the first letter of every IIF, in any case, in the generated source, so IIF( becomes
    /// the VB If( operator, which evaluates only the branch it returns.
    /// </summary>
    void OptimizeIIF () {
      int start = source.ToString().IndexOf("IIF", StringComparison.OrdinalIgnoreCase);
      while (start >= 0) {
        source[start] = ' ';
        start = source.ToString().IndexOf("IIF", start, StringComparison.OrdinalIgnoreCase);
      }
    }

    /// <summary>
    /// Builds one VB class, RuntimeReportName deriving from RuntimeBase, with a method per
    /// expression and per filter. It compiles the class in memory and binds each Expression and
    /// Filter to its method by name through ExpressionExecDelegate.
    /// </summary>
    void Compile (DataSpace dataSpace) {
      System.CodeDom.Compiler.CompilerParameters arguments = new System.CodeDom.Compiler.CompilerParameters();
      arguments.CompilerOptions = "/optimize+ /optionexplicit+ /removeintchecks+";
      arguments.GenerateExecutable = false;
      arguments.GenerateInMemory = true;
      arguments.IncludeDebugInformation = false;
      arguments.TreatWarningsAsErrors = false;
      // LoadModule finds the referenced assemblies; the generated code imports CyraVex.Rdl.Engine
      // and CyraVex.DataEngine.
      LoadModule(arguments, "System.Xml.dll");
      LoadModule(arguments, "CyraVex.Rdl.Engine.dll");
      LoadModule(arguments, "CyraVex.DataEngine.dll");
      foreach (string module in _codeModules) {
        LoadModule(arguments, module);
      }
      // All generator state is reset, so each Compile starts a fresh class.
      sourceChar = 0; sourceLine = 0;
      functionNames = new Dictionary<string, string>();
      usedVariables = new Dictionary<string, string>();
      tokenConverter = new StringBuilder();
      source = new StringBuilder();
      source.AppendLine("Imports System");
      source.AppendLine("Imports System.Math");
      source.AppendLine("Imports System.Collections.Generic");
      source.AppendLine("Imports System.Text");
      source.AppendLine("Imports CyraVex.Rdl.Engine");
      source.AppendLine("Imports CyraVex.DataEngine");
      source.AppendLine("Imports Microsoft.VisualBasic");
      source.AppendLine("Namespace CyraVex.Rdl.Runtime");
      source.AppendLine("Public Class RuntimeReportName");
      source.AppendLine("  Inherits RuntimeBase").AppendLine();
      source.AppendLine("Public Sub New(rpt as Report)");
      source.AppendLine("  MyBase.New()");
      source.AppendLine("  Initialize(rpt)");
      // The generated constructor calls LoadDefaults, so parameter defaults load when the instance
      // is created below.
      source.AppendLine("  rpt.LoadDefaults()");
      source.AppendLine("End Sub").AppendLine();
      // Expressions are built before filters, because filters call the expressions' methods by
      // name.
      foreach (Expression expression in expressions) {
        BuildExpressionMethod(expression, dataSpace);
      }
      foreach (Filter filter in filters) {
        BuildFilter(filter);
      }
      OptimizeIIF();
      // Variables declared by Eval bodies become class fields; one without type text is declared
      // As Object.
      foreach (string decl in usedVariables.Keys) {
        string typeName = usedVariables[decl];
        source.Append("Dim ").Append(decl).AppendLine(string.IsNullOrEmpty(typeName) ? " As Object" : typeName);
      }
      source.AppendLine("End Class");
      source.AppendLine("End Namespace");

      Dictionary<string, string> providerOptions = new Dictionary<string, string>();
      // On a version 2 runtime the VB provider is asked for the 3.5 compiler.
      if (Assembly.GetAssembly(typeof(string)).ImageRuntimeVersion.StartsWith("v2.")) {
        providerOptions.Add("CompilerVersion", "v3.5");
      }
      VBCodeProvider codeGenerator = new VBCodeProvider(providerOptions);
      CompilerResults results = codeGenerator.CompileAssemblyFromSource(arguments, new string[] {
        source.ToString()
      });
      foreach (string resource in arguments.EmbeddedResources) {
        File.Delete(resource);
      }
      // The builder is replaced after compiling, so Source is empty on success and holds only the
      // error report on failure.
      source = new StringBuilder();
      if (results.Errors.Count == 0) {
        // The constructor receives this report, and each delegate is bound to that one instance.
        RuntimeBase runtimeReport = (RuntimeBase) Activator.CreateInstance(results.CompiledAssembly.GetType("CyraVex.Rdl.Runtime.RuntimeReportName"), new object[] {
          this
        });
        foreach (Expression e in expressions) {
          e.Execute = Delegate.CreateDelegate(typeof(ExpressionExecDelegate), runtimeReport, e.FunctionName) as ExpressionExecDelegate;
        }
        foreach (Filter f in filters) {
          f.Execute = Delegate.CreateDelegate(typeof(ExpressionExecDelegate), runtimeReport, f.FunctionName) as ExpressionExecDelegate;
        }
        runtimeReport.SetDataSpace(dataSpace);
      }
      else {
        foreach (CompilerError error in results.Errors) {
          CollectErrors(error);
        }
      }
    }

    /// <summary>
    /// Tries the name as given, then under the domain's relative search path, then under its base
    /// directory; failing all three, the bare name is left for the compiler to resolve.
    /// </summary>
    private static void LoadModule(System.CodeDom.Compiler.CompilerParameters cp, string module) {
      if (File.Exists(module)) {
        cp.ReferencedAssemblies.Add(module);
      }
      else if (File.Exists(AppDomain.CurrentDomain.RelativeSearchPath + "\\" + module)) {
        cp.ReferencedAssemblies.Add(AppDomain.CurrentDomain.RelativeSearchPath + "\\" + module);
      }
      else if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "\\" + module)) {
        cp.ReferencedAssemblies.Add(AppDomain.CurrentDomain.BaseDirectory + "\\" + module);
      }
      else {
        cp.ReferencedAssemblies.Add(module);
      }
    }

    /// <summary>
    /// Formulas are shared by text. The first call creates the Expression with its parent, and
    /// later calls with the same text return that object whatever parent they pass.
    /// </summary>
    public Expression AddFunction(string expression, ReportElement parent) {
      int index;
      if (!expressionCollector.TryGetValue(expression, out index)) {
        Expression f = new Expression(expression, parent);
        expressionCollector.Add(expression, index = expressions.Count);
        expressions.Add(f);
      }
      return expressions[index];
    }

    internal void AddFilter(Filter filter) {
      filters.Add(filter);
    }

    /// <summary>
    /// Bookmark and id lists are created on first use and dropped at the start of each Render.
    /// </summary>
    internal void AddBookmark (string bookmarkLabel, Element element) {
      if (this.bookmarks == null) {
        this.bookmarks = new List<KeyValuePair<string, Element>>();
      }
      this.bookmarks.Add(new KeyValuePair<string, Element>(bookmarkLabel, element));
    }

    internal void AddId(string idLink, Element element) {
      if (this.idLinks == null) {
        this.idLinks = new List<KeyValuePair<string, Element>>();
      }
      this.idLinks.Add(new KeyValuePair<string, Element>(idLink, element));
    }

    #endregion
    #region Non Public members

    /// <summary>
    /// Attributes and child elements go through the same ParseAttribute switch, attributes first.
    /// </summary>
    void Parse (XmlElement report) {
      _xmlNameSpace = report.NamespaceURI;
      foreach (XmlAttribute attr in report.Attributes) {
        ParseAttribute(attr);
      }
      foreach (XmlNode node in report.ChildNodes) {
        ParseAttribute(node);
      }
    }

    /// <summary>
    /// The loader is created once, on first need, and only when a client exists; a nonzero Load
    /// result means no data.
    /// </summary>
    byte[] GetImageFromDB (string docId) {
      if (this.documentLoader == null && client != null) {
        this.documentLoader = new CyraVexDocument(client.Connection);
      }
      if (this.documentLoader != null) {
        if (this.documentLoader.Load(docId, false, true) != 0) return null;
        return documentLoader.Content;
      }
      return null;
    }

    /// <summary>
    /// Returns null when the image already has data or loads successfully, otherwise the error
    /// message. loadType is combined with ImageLoadingFlag, so the flag's sources are always
    /// allowed. Embedded images come from the data space's binaries, database images from
    /// GetImageFromDB, and external ones from an http URL or a file path.
    /// </summary>
    public string LoadImage(EmbeddedImage embededImg, Image.ImageSourceEnum loadType) {
      if (embededImg.ImageData != null) return null;
      string source = embededImg.Name;
      string error = null;
      loadType |= ImageLoadingFlag;
      try {
        Stream stream = null;
        byte[] data;
        switch (embededImg.Source) {
          case Image.ImageSourceEnum.Embedded:
            data = dataSpace != null ? dataSpace.GetBinary(source) : null;
            if (data != null) {
              stream = new MemoryStream(data);
            }
            break;
          case Image.ImageSourceEnum.Database:
            if ((loadType & Image.ImageSourceEnum.Database) != 0) {
              data = this.Report.GetImageFromDB(source);
              if (data != null) {
                stream = new MemoryStream(data);
              }
            }
            break;
          case Image.ImageSourceEnum.External:
            if (source.StartsWith("http", StringComparison.OrdinalIgnoreCase)) {
              if ((loadType & Image.ImageSourceEnum.External) != 0) {
                System.Net.WebRequest req = System.Net.WebRequest.Create(source);
                req.Credentials = System.Net.CredentialCache.DefaultCredentials;
                req.Proxy = System.Net.WebRequest.GetSystemWebProxy();
                if (req.Proxy != null) {
                  req.Proxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
                }
                stream = req.GetResponse().GetResponseStream();
              }
            }
            else {
              string filename = source;
              if (filename.IndexOf("{AppFolder}", StringComparison.Ordinal) >= 0) {
                // {AppFolder} is replaced by the folder of the executing assembly.
                filename = filename.Replace("{AppFolder}", Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
              }
              // File paths are read whatever loadType allows.
              stream = new MemoryStream(File.ReadAllBytes(filename));
            }
            break;
        }
        if (stream != null) {
          embededImg.ImageData = System.Drawing.Image.FromStream(stream);
          // Memory streams stay open because GDI+ needs an image's source stream for as long as
          // the Image lives; the web response stream is disposed.
          if (!(stream is MemoryStream)) {
            stream.Dispose();
          }
        }
      }
      catch (Exception e) {
        error = e.Message;
      }
      // The report's Default image replaces an image whose loading threw, and the error is
      // cleared. A source that yields no stream leaves no error and gets no fallback.
      if (embededImg.ImageData == null && error != null && this._embeddedImages.ContainsKey("Default")) {
        error = null;
        embededImg.ImageData = this._embeddedImages["Default"].ImageData;
      }
      return error;
    }

    /// <summary>
    /// Top-level evaluation: EvaluationIsRunning stays set until StopEvaluation clears it.
    /// </summary>
    public EvaluatedReport Evaluate () {
      this.EvaluationIsRunning = true;
      return Render(null, null);
    }

    public void StopEvaluation() {
      this.EvaluationIsRunning = false;
    }

    /// <summary>
    /// Switches the thread culture to the report language for the run and restores it afterwards,
    /// and discards the bookmarks and links of the last run. Header, footer and body then render in
    /// one context over the data-schema data set, or the first data set. With no box, a new
    /// EvaluatedReport is created; with a box, rendering goes into that box's evaluated report.
    /// </summary>
    internal EvaluatedReport Render(Render.Container box, Runtime.Context parentContext) {
      CultureInfo saveCulture = null;
      CultureInfo reportCulture = null;
      try {
        // An unknown language name leaves the culture unchanged.
        reportCulture = string.IsNullOrEmpty(_language) ? null : CultureInfo.CreateSpecificCulture(_language);
      }
      catch {}
      if (reportCulture != null) {
        saveCulture = Thread.CurrentThread.CurrentCulture;
        if (reportCulture.Name == saveCulture.Name) { saveCulture = null; }
        else {
          Thread.CurrentThread.CurrentCulture = reportCulture;
        }
      }
      if (this.bookmarks != null) {
        this.bookmarks.Clear();
        this.bookmarks = null;
      }
      if (this.idLinks != null) {
        this.idLinks.Clear();
        this.idLinks = null;
      }
      // A DataSchema value is used as a data set name.
      DataSet dataSet = this._dataSchema != null ? this._dataSets[this._dataSchema] : this._dataSets.FirstDataSet;
      // A parent context is narrowed to the one over this report's data set.
      if (parentContext != null) parentContext = parentContext.FindContextByDS(dataSet);
      Runtime.Context context = new Runtime.Context(parentContext, dataSet, null, null, null);
      EvaluatedReport evaluatedReport;
      if (box == null) {
        evaluatedReport = new EvaluatedReport(this, context);
        box = evaluatedReport.BodyContainer;
      }
      else {
        evaluatedReport = box.EvaluatedReport;
      }
      if (this._pageHeader != null) this._pageHeader.Render(evaluatedReport.PageHeaderContainer, context);
      if (this._pageFooter != null) this._pageFooter.Render(evaluatedReport.PageFooterContainer, context);
      _body.Render(box, context);
      // The culture is restored before toggles are linked.
      if (saveCulture != null) {
        Thread.CurrentThread.CurrentCulture = saveCulture;
      }
      context.LinkToggles();
      return evaluatedReport;
    }

    #endregion
    #region Public properties
    public Dictionary<string, ReportParameter> ReportParameters {
      get { return _reportParameters; }
    }

    public DataSets DataSets {
      get { return _dataSets; }
    }

    public int Width {
      get { return _width; }
    }

    public Color PageColor {
      get { return pageColor; }
    }

    public int PageHeight {
      get { return _pageHeight; }
      set { _pageHeight = value; }
    }

    public int PageWidth {
      get { return _pageWidth; }
      set { _pageWidth = value; }
    }

    public int InteractiveHeight {
      get { return _interactiveHeight; }
      set { _interactiveHeight = value; }
    }

    public int InteractiveWidth {
      get { return _interactiveWidth; }
      set { _interactiveWidth = value; }
    }
    public int LeftMargin {
      get { return _leftMargin; }
    }

    public int RightMargin {
      get { return _rightMargin; }
    }

    public int TopMargin {
      get { return _topMargin; }
    }

    public int BottomMargin {
      get { return _bottomMargin; }
    }

    public PageHeaderFooter PageHeader {
      get { return _pageHeader; }
    }

    public PageHeaderFooter PageFooter {
      get { return _pageFooter; }
    }

    public Dictionary<string, TextBox> ReportItems {
      get { return _reportItems; }
    }

    public string XmlNameSpace {
      get { return _xmlNameSpace; }
    }

    public string Language {
      get {
        return _language;
      }
    }
    public int ExportScaleHeight {
      get {
        return exportScaleHeight;
      }
      set {
        exportScaleHeight = value;
      }
    }

    public int ExportScaleWidth {
      get {
        return exportScaleWidth;
      }
      set {
        exportScaleWidth = value;
      }
    }

    internal EmbeddedImage GetEmbeddedImage(string name) {
      if(_embeddedImages.ContainsKey(name))
        return _embeddedImages[name];
      return null;
    }
    /// <summary>
    /// Replaces any image of the same name, unlike parsing, which throws on duplicates.
    /// </summary>
    internal void AddEmbededImage(EmbeddedImage img) {
      this._embeddedImages[img.Name] = img;
    }

    /// <summary>
    /// The chart the report's chart of this name draws, in place of one read with the document.
    /// </summary>
    internal void AddChartTemplate(string name, BasicChart chart) {
      // Created on first use; a later template with the same name replaces the earlier one.
      if (this.chartTemplates == null) {
        this.chartTemplates = new Dictionary<string, BasicChart>();
      }
      this.chartTemplates[name] = chart;
    }

    internal BasicChart GetChartTemplate(string name) {
      BasicChart result = null;
      if (this.chartTemplates != null) {
        this.chartTemplates.TryGetValue(name, out result);
      }
      return result;
    }

    public List<KeyValuePair<string, Element>> Bookmarks {
      get { return this.bookmarks; }
    }

    public List<KeyValuePair<string, Element>> IdLinks {
      get { return this.idLinks; }
    }

    readonly string[] AGGREGATE_FUNCTIONS = new string[] {
      "Sum",
      "Max",
      "Min",
      "Avg",
      "Count"
    };

    /// <summary>
    /// Count formulas are treated as numbers. Otherwise the last Fields! column decides: a column
    /// that neither references a dimension nor stores strings reports its external type. Everything
    /// else, including a formula without a known column, is a string.
    /// </summary>
    internal ColumnBase.ExternalTypeEnum DataType(Expression expression) {
      string formula = expression.Formula;
      if (formula.StartsWith("=Count")) {
        return ColumnBase.ExternalTypeEnum.typeDouble;
      }
      int startColumn = formula.LastIndexOf("Fields!", StringComparison.Ordinal);
      if (startColumn >= 0) {
        startColumn += 7;
        int endColumn = formula.IndexOf(".Value", startColumn, StringComparison.Ordinal);
        if (endColumn > startColumn) {
          string columnName = formula.Substring(startColumn, endColumn - startColumn);
          int columnIndex = this.dataSpace.ConvertNameToIndex(_dataSets.DataField(columnName));
          if (columnIndex >= 0) {
            ColumnBase column = dataSpace.Columns[columnIndex];
            if ((column.Type & ColumnBase.ColumnType.reference_Dimension) == 0 && column.DataType != ColumnBase.ColumnType.type_String) {
              return column.ExternalType;
            }
          }
        }
      }
      return ColumnBase.ExternalTypeEnum.typeString;
    }

    #endregion
    #region Private members

    int _autoRefresh;
    int _width;
    int _leftMargin, _rightMargin;
    int _topMargin, _bottomMargin;
    string _language = null;
    DataSets _dataSets;
    string _dataSchema;
    string _dataElementName;
    /// <summary>
    /// Page size defaults to 8.5 by 11 inches when the definition gives none.
    /// </summary>
    int _pageHeight = SizeConverter.Convert("11 in");
    int _pageWidth = SizeConverter.Convert("8.5 in");
    /// <summary>
    /// Defaults used when the definition has no InteractiveHeight or PageWidth.
    /// </summary>
    int _interactiveHeight = int.MaxValue;
    int _interactiveWidth = -1;
    readonly Dictionary<string, ReportParameter> _reportParameters = new Dictionary<string, ReportParameter>();
    readonly List<string> _codeModules = new List<string>();
    Color pageColor;
    Body _body;
    PageHeaderFooter _pageHeader;
    PageHeaderFooter _pageFooter;
    string _code = null;
    string _xmlNameSpace = String.Empty;
    Dictionary<string, BasicChart> chartTemplates = null;
    int exportScaleHeight = 100;
    int exportScaleWidth = 100;

    readonly List<Expression> expressions = new List<Expression>();
    readonly List<Filter> filters = new List<Filter>();
    /// <summary>
    /// Formula text mapped to its index in expressions, used by AddFunction to share Expressions.
    /// </summary>
    readonly Dictionary<string, int> expressionCollector = new Dictionary<string, int>();
    readonly Dictionary<string, TextBox> _reportItems = new Dictionary<string, TextBox>();
    readonly Dictionary<string, EmbeddedImage> _embeddedImages = new Dictionary<string, EmbeddedImage>();
    /// <summary>
    /// Sources LoadImage may use even when the caller's loadType omits them.
    /// </summary>
    public Image.ImageSourceEnum ImageLoadingFlag = Image.ImageSourceEnum.Embedded | Image.ImageSourceEnum.Database | Image.ImageSourceEnum.External;

    int filterSequencer;
    CyraVexDocument documentLoader = null;
    /// <summary>
    /// Column name or method body mapped to the generated method name; rebuilt by each Compile.
    /// </summary>
    Dictionary<string, string> functionNames;
    /// <summary>
    /// Upper-cased Eval variable names mapped to their declared type text.
    /// </summary>
    Dictionary<string, string> usedVariables;
    StringBuilder source;
    /// <summary>
    /// Progress of ComputeSourceLine through source: the lines counted and the characters scanned
    /// so far.
    /// </summary>
    int sourceLine, sourceChar;
    StringBuilder tokenConverter;
    internal bool EvaluationIsRunning = false;
    List<KeyValuePair<string, Element>> bookmarks = null;
    List<KeyValuePair<string, CyraVex.Rdl.Render.Element>> idLinks = null;

    public object LicenseObject = null;
    string title;
    CyraVexClient client;
    DataSpace dataSpace;
    public Runtime.Globals Globals;
    bool debugMode = false;
    bool quietMode = false;

    public string Title {
      get { return this.title; }
      set { this.title = value; }
    }

    /// <summary>
    /// Empty without a client; LoadDefaults puts this value into CyraVexUser.
    /// </summary>
    public string UserId {
      get {
        if (this.client == null)
          return string.Empty;
        return this.client.Connection.UserInfo.Name;
      }
    }

    public string Source {
      get {
        return this.source != null ? this.source.ToString() : string.Empty;
      }
    }

    public bool DebugMode {
      get { return this.debugMode; }
      set { this.debugMode = value; }
    }

    public bool QuietMode {
      get { return this.quietMode; }
      set { this.quietMode = value; }
    }

    public DataSpace DataSpace {
      get { return this.dataSpace; }
    }

    /// <summary>
    /// Marks the element with HasError and builds a dotted path by walking up the parents. Each
    /// ReportItem contributes its Name, and elements below the innermost ReportItem contribute
    /// their type name. The path, a blank line and the message are shown in a warning box unless
    /// QuietMode is set.
    /// </summary>
    internal void PrintErrorInfo (ReportElement element, string message) {
      element.Flag |= ReportElement.FlagEnum.HasError;
      StringBuilder msg = new StringBuilder();
      bool itemFound = false;
      while (element != null) {
        ReportItem item = element as ReportItem;
        string itemName = null;
        if (item != null) {
          itemName = item.Name; itemFound = true;
        }
        else if (!itemFound){
          itemName = element.GetType().Name;
        }
        if (itemName != null) {
          if (msg.Length > 0) {
            msg.Insert(0, '.');
          }
          msg.Insert(0, itemName);
        }
        element = element.Parent;
      }
      msg.AppendLine().AppendLine().Append(message);
      if(!quietMode)
        MessageBox.Show(msg.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }

    /// <summary>
    /// Only a rendered text box with a formula can drive sorting. The target is the nearest element
    /// up the tree whose report element implements IOrderInterface.
    /// </summary>
    private IOrderInterface GetGroupToOrder(Element element) {
      if (element == null)
        return null;
      TextBox textBox = element.ReportElement as TextBox;
      if (textBox != null && !string.IsNullOrEmpty(textBox.Formula)) {
        for (; element != null; element = element.Parent) {
          IOrderInterface result = element.ReportElement as IOrderInterface;
          if (result != null)
            return result;
        }
      }
      return null;
    }

    /// <summary>
    /// Depth-first search for the first non-empty text in the element's subtree.
    /// </summary>
    private string AddText(Element element) {
      Container container = element as Container;
      if (container != null) {
        for (int i = 0; i < container.Children.Count; i++) {
          string s = AddText(container.Children[i]);
          if (!string.IsNullOrEmpty(s))
            return s;
        }
        return null;
      }
      TextElement textElement = element as TextElement;
      return textElement != null ? textElement.Text : null;
    }

    /// <summary>
    /// Collects the first text of each repeating flow container above the element whose report
    /// element is grouped. The texts are joined one per line, outermost first.
    /// </summary>
    public string GetLineContext(Element element) {
      if (element == null)
        return null;
      string result = string.Empty;
      for(;element != null; element = element.Parent) {
        if (element.IsFlowContainer && ((FlowContainer)element).RepeatList != null) {
          IOrderInterface oi = element.ReportElement as IOrderInterface;
          if (oi != null && oi.Groups != null) {
            string str = AddText(element);
            if (!string.IsNullOrEmpty(str))
              result = str + (result.Length > 0 ? "\n" : "") + result;
          }
        }
      }
      return result;
    }

    /// <summary>
    /// A direction of zero or below sorts descending, above zero ascending. The text box formula is
    /// the first key, and the target's group expressions follow ascending;
    /// SortBy.CheckIfSortingIsNeeded decides what is stored in Sort. Returns false when the element
    /// cannot drive sorting.
    /// </summary>
    public bool SortUsingItem(Element element, int direction) {
      IOrderInterface result = GetGroupToOrder(element);
      if (result != null) {
        List<SortBy> sort = new List<SortBy>();
        Expression expression = this.AddFunction(((TextBox) element.ReportElement).Formula, this);
        SortBy.SortDirection sortDir = direction <= 0 ? SortBy.SortDirection.Descending : SortBy.SortDirection.Ascending;
        sort.Add(new SortBy(expression, sortDir));
        if (result.Groups != null) {
          foreach (Expression groupExpr in result.Groups.GroupExpressions) {
            sort.Add(new SortBy(groupExpr, SortBy.SortDirection.Ascending));
          }
        }
        result.Sort = SortBy.CheckIfSortingIsNeeded(sort, result.Groups);
      }
      return result != null;
    }

    public bool CheckSortUsability(Element element) {
      return GetGroupToOrder(element) != null;
    }

    /// <summary>
    /// A snapshot array; changing it does not change the report's images.
    /// </summary>
    public EmbeddedImage[] Images {
      get {
        EmbeddedImage[] result = new EmbeddedImage[_embeddedImages.Count];
        int i = 0;
        foreach (KeyValuePair<string, EmbeddedImage> pair in _embeddedImages) {
          result[i++] = pair.Value;
        }
        return result;
      }
    }

    #endregion
    #region Progress reporting
    public event ProgressEvaluatingDelegate ProgressEvaluating = null;

    /// <summary>
    /// Percent is (currentStage + step) * 100 / TotalStages in integer math; for example, stage 2
    /// and step 1 of 6 stages give 50.
    /// </summary>
    internal void OnProgress (int step) {
      if (this.ProgressEvaluating != null) {
        this.ProgressEvaluating(this, (this.currentStage + step) * 100 / this.TotalStages, null);
      }
    }

    /// <summary>
    /// The stage is stored only when a handler is attached, because the assignment sits inside the
    /// event call.
    /// </summary>
    internal void OnProgress (int stage, string stageMessage) {
      if (this.ProgressEvaluating != null) {
        this.ProgressEvaluating(this, (this.currentStage = stage) * 100 / this.TotalStages, stageMessage);
      }
    }

    int currentStage = 0;
    /// <summary>
    /// Must be set before progress is reported, because every percentage divides by it.
    /// </summary>
    internal int TotalStages = 0;
    #endregion
  }
}
