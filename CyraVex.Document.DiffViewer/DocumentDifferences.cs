/*
 * Compares two data-space documents and reports every difference to a DocumentDiff viewer, which
 * it shows at the end. MakeDifference first loads localized labels. It then flattens each document
 * into a map keyed by names and ids, compares the global code, and walks the named fields,
 * measures and dimensions of the first map, followed by those only in the second. Macros are
 * compared last. Most entries carry op 0 when both sides exist, 2 when only the first document has
 * the element and 1 when only the second does. Ids, flags, settings and formulas are turned into
 * readable text by the Convert helpers, which read the shared maps and the label fields that
 * Localize fills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CyraVex.Document.Template.ExternalDataSpace;
using CyraVex.Resources;


namespace CyraVex.Document.DiffViewer
{
    /// <summary>
    /// Holds one DocumentDiff for its whole lifetime. The label fields are filled at the start of
    /// each MakeDifference call, so the Compare and Convert methods only produce meaningful text
    /// after Localize has run.
    /// </summary>
    public class DocumentDifferences
    {
        /// <summary>
        /// Receives every difference and error. It is never replaced, so repeated MakeDifference
        /// calls on one instance all report into this same object.
        /// </summary>
        private DocumentDiff dv = new DocumentDiff(); 
        /// <summary>
        /// Compares document against documentDiff and shows the result with description. A null
        /// documentDiff is replaced by a new empty data space, so each element of document is
        /// reported as present only on the first side. freeDocDiff tells Show that this
        /// substitution happened.
        /// </summary>
        public void MakeDifference(ExternalDataSpace document, ExternalDataSpace documentDiff, string[] description)
        {
            bool freeDocDiff = documentDiff == null;

            // Labels must be loaded before BuildMap runs, because the duplicate-name errors raised
            // while building the maps already use the category and message texts.
            Localize();

            try
            {
                if (freeDocDiff)
                {
                    documentDiff = new ExternalDataSpace();
                }
                // Each map holds two keys per element, both pointing to the same object: a name
                // key such as "Region#", "Sales$" or "Sales$Amount", and an id key such as "#4",
                // "$2" or "!7".
                var mapDocument = BuildMap(document);
                var mapDiff = BuildMap(documentDiff);

                // Runs before the element loops, so the code entry is collected first.
                GlobalCodeCompare(document, documentDiff);

                var processed = new HashSet<string>();
                // First pass covers every named element of the first document, paired by key with
                // the second. Keys seen here are recorded, so the second pass handles only the
                // elements that the first document lacks.
                foreach (var item in mapDocument)
                {
                    // Id keys start with '!', '#' or '$', and all three sort at or below '$', so
                    // this test keeps name keys only. A name whose first character also sorts at
                    // or below '$' is skipped as well.
                    if (item.Key[0] > MEASURE_SYMBOL)
                    {
                        if (item.Value is ExternalField)
                        {
                            FieldCompare(item, mapDocument, mapDiff);
                        }
                        else if (item.Value is ExternalMeasureSpace)
                        {
                            MeasureCompare(item, mapDocument, mapDiff);
                        }
                        else if (item.Value is ExternalDimensionSpace)
                        {
                            DimensionCompare(item, mapDocument, mapDiff);
                        }
                        processed.Add(item.Key);
                    }
                }
                // Second pass covers name keys that exist only in the second map. The compare
                // methods then get the same object from both lookups, detect it with
                // ReferenceEquals, and report the element as present only in the second document.
                foreach (var item in mapDiff)
                {
                    if (item.Key[0] > MEASURE_SYMBOL && !processed.Contains(item.Key))
                    {
                        if (item.Value is ExternalField)
                        {
                            FieldCompare(item, mapDocument, mapDiff);
                        }
                        else if (item.Value is ExternalMeasureSpace)
                        {
                            MeasureCompare(item, mapDocument, mapDiff);
                        }
                        else if (item.Value is ExternalDimensionSpace)
                        {
                            DimensionCompare(item, mapDocument, mapDiff);
                        }
                        processed.Add(item.Key);
                    }
                }

                // Macros use the maps only to turn column references into measure.field names.
                CompareMacros(document, documentDiff, mapDocument, mapDiff);

            }
            catch (Exception ex)
            {
                // Any exception stops the remaining comparisons. Examples are a repeated id in
                // BuildMap or a repeated master measure in ReferencesCompare. It is recorded as an
                // error with the exception type name and its message.
                dv.AddError(string.Empty, ex.GetType().Name, ex.Message);
            }

            // Runs even after an exception, so whatever was collected before the failure is still
            // shown.
            dv.Show(description, freeDocDiff);
        }

        #region localized text

        /// <summary>
        /// Reads each label from the executing assembly's resources by key and stores it in the
        /// matching field. It runs at the start of every comparison; until it has run once, all
        /// label fields are null.
        /// </summary>
        private void Localize()
        {
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();

            // Messages used by BuildMap and CollectFields when a name repeats.
            FIELD_MULTIPLE = Text.GetLocal(asm, "errField");
            DIMENSION_MULTIPLE = Text.GetLocal(asm, "errDim");
            MEASURE_MULTIPLE = Text.GetLocal(asm, "errMeasure");

            MEASURE_CAT = Text.GetLocal(asm, "measureCat");
            DIMENSION_CAT = Text.GetLocal(asm, "dimCat");
            FIELD_CAT = Text.GetLocal(asm, "fieldCat");

            FIELD_TO_DIMENSION = Text.GetLocal(asm, "fieldToDim");
            FIELD_ALL_ROWS = Text.GetLocal(asm, "fldAllRows");
            FIELD_ENABLED_ROWS = Text.GetLocal(asm, "fldEnabledRows");

            FIELD_AS_FOLDER = Text.GetLocal(asm, "fldFolder");
            FIELD_TEXT = Text.GetLocal(asm, "fldText");
            FIELD_DATE = Text.GetLocal(asm, "fldDate");
            FIELD_NUMBER = Text.GetLocal(asm, "fldNumber");
            FIELD_INTERNAL = Text.GetLocal(asm, "fldInternal");

            FIELD_TYPE = Text.GetLocal(asm, "fldType");
            FIELD_SOURCE = Text.GetLocal(asm, "fldSource");
            FIELD_FORMEL = Text.GetLocal(asm, "fldFormel");
            FIELD_INIT = Text.GetLocal(asm, "fldInit");
            FIELD_FINAL = Text.GetLocal(asm, "fldfinal");
            FIELD_COMPUTATION = Text.GetLocal(asm, "fldComputation");
            FIELD_CONVERTION = Text.GetLocal(asm, "fldConvertion");

            SPACE_INPUT = Text.GetLocal(asm, "spcInput");
            SPACE_OUTPUT = Text.GetLocal(asm, "spcOutput");
            SPACE_MULTI = Text.GetLocal(asm, "spcMulti");
            SPACE_SINGLE = Text.GetLocal(asm, "spcSingle");

            MEASURE_SOURCE_CAT = Text.GetLocal(asm, "spcSource");
            MEASURE_REFERENCE_CAT = Text.GetLocal(asm, "spcReference");
            SOURCE_TYPE = Text.GetLocal(asm, "srcType");
            SOURCE_DATA = Text.GetLocal(asm, "srcData");
            SOURCE_CONNECTION = Text.GetLocal(asm, "srcConnection");
            SOURCE_DEFINITION = Text.GetLocal(asm, "srcDefinition");
            SOURCE_HIDDEN = Text.GetLocal(asm, "srcHidden");

            MEASURE_PROP_CAT = Text.GetLocal(asm, "mGeneral");
            MEASURE_PROP_VALUE = Text.GetLocal(asm, "mDesc");
            MEASURE_FILTER_INIT = Text.GetLocal(asm, "mInit");
            MEASURE_FILTER = Text.GetLocal(asm, "mFilter");
            MEASURE_FILTER_FINALIZE = Text.GetLocal(asm, "mFinal");
            MEASURE_CATEGORY = Text.GetLocal(asm, "mCategory");
            MEASURE_SETTINGS = Text.GetLocal(asm, "mSettings");

            DIMENSION_ADD_ELEMENTS = Text.GetLocal(asm, "dAddRows");
            DIMENSION_ADDED = Text.GetLocal(asm, "dAdded");
            DIMENSION_REMOVED = Text.GetLocal(asm, "dRemoved");
            DIMENSION_PROP_CAT = Text.GetLocal(asm, "dGeneral");
            DIMENSION_PROP_VALUE = Text.GetLocal(asm, "dDesc");
            DIMENSION_IDENTITY = Text.GetLocal(asm, "dIdentity");
            DIMENSION_DESCRIPTION = Text.GetLocal(asm, "dDescription");
            DIMENSION_SORT = Text.GetLocal(asm, "dSort");
            DIMENSION_CATEGORY = Text.GetLocal(asm, "dCategory");
            DIMENSION_FLAG = Text.GetLocal(asm, "dFlag");

            CODE_CATEGORY = Text.GetLocal(asm, "cCode");
            CODE_CATEGORY_VALUE = Text.GetLocal(asm, "cDescription");

            MACRO_CAT = Text.GetLocal(asm, "mMacro");
            MACRO_SOURCE = Text.GetLocal(asm, "mSource");
            MACRO_DEFAULT = Text.GetLocal(asm, "mDefault");

            MACRO_DATE = Text.GetLocal(asm, "macDate");
            MACRO_NUMBER = Text.GetLocal(asm, "macNumber");
            MACRO_TEXT = Text.GetLocal(asm, "macText");
            MACRO_MACRO = Text.GetLocal(asm, "macMacro");

            MEASURE_DESCRIPTION = Text.GetLocal(asm, "mDescr");
            MEASUER_CONTRACT = Text.GetLocal(asm, "mContract");
            MEASURE_CARDINALITY = Text.GetLocal(asm, "mCard");
            MEASURE_CARD_SINGLE = Text.GetLocal(asm, "mCard1");
            MEASURE_CARD_MULTI = Text.GetLocal(asm, "mCard2");
            MEASURE_ROOT_IN = Text.GetLocal(asm, "mRootIn");
            MEASURE_ROOT_OUT = Text.GetLocal(asm, "mRootOut");
            MEASURE_REL_1_1_IN = Text.GetLocal(asm, "m11In");
            MEASURE_REL_1_1_OUT = Text.GetLocal(asm, "m11Out");
            MEASURE_HIERARCHY = Text.GetLocal(asm, "mHieraRel");

            FIELD_DESCRIPTION = Text.GetLocal(asm, "fDecr");
            FIELD_CONTRACT = Text.GetLocal(asm, "fContract");
            FIELD_FOLDER = Text.GetLocal(asm, "fFolder");
            FIELD_FOLDER_STRUCT = Text.GetLocal(asm, "fFolderStruct");
            FIELD_BOOLEAN = Text.GetLocal(asm, "fBoolean");
            FIELD_REQUIRED = Text.GetLocal(asm, "fRequired");
            FIELD_ARR1 = Text.GetLocal(asm, "fArr1");
            FIELD_ARR2 = Text.GetLocal(asm, "fArr2");
            FIELD_ARR3 = Text.GetLocal(asm, "fArr3");
            FIELD_ARR4 = Text.GetLocal(asm, "fArr4");
            FIELD_RESULT = Text.GetLocal(asm, "fResult");
        }

        #endregion

        #region Compare Macros

        /// <summary>
        /// Pairs macros by name. A macro missing from the second document is compared with an empty
        /// macro and marked 2, and its second-side values are passed as null. A macro found only in
        /// the second document gets two entries marked 1: one for its source and one for its
        /// default value.
        /// </summary>
        void CompareMacros(ExternalDataSpace document, ExternalDataSpace documentDiff, Dictionary<string, ExternalElement> mapDocument, Dictionary<string, ExternalElement> mapDiff)
        {

            foreach (ExternalMacro macro in document.Macros)
            {
                ExternalMacro diffMacro = documentDiff.Macros.FindMacro(macro.Name);

                // op 0 means both documents have the macro; 2 means only the first has it.
                int op = 0;
                if (diffMacro == null)
                {
                    op = 2;
                    diffMacro = new ExternalMacro();
                }

                // Each reference is resolved in its own document's map, since ids belong to one
                // document.
                string sourceRef = ConvertMacroReference(macro.ReferenceColumn, mapDocument);
                string diffRef = ConvertMacroReference(diffMacro.ReferenceColumn, mapDiff);

                // The comparison is on text, so two different ids that resolve to the same
                // measure.field name count as equal.
                if (sourceRef != diffRef)
                {
                    dv.AddDifference(MACRO_CAT, MACRO_CAT, MACRO_CAT, macro.Name, MACRO_SOURCE, sourceRef, op != 2 ? diffRef : null, 0, op);
                }

                if (macro.Value != diffMacro.Value)
                {
                    dv.AddDifference(MACRO_CAT, MACRO_CAT, MACRO_CAT, macro.Name, MACRO_DEFAULT, macro.Value, op != 2 ? diffMacro.Value : null, 0, op);
                }
            }

            // Handles macros only in the second document; macros present in both were reported in
            // the loop above.
            foreach (ExternalMacro macro in documentDiff.Macros)
            {
                if (document.Macros.FindMacro(macro.Name) == null)
                {
                    string source = ConvertMacroReference(macro.ReferenceColumn, mapDiff);

                    dv.AddDifference(MACRO_CAT, MACRO_CAT, MACRO_CAT, macro.Name, MACRO_SOURCE, null, source, 0, 1);
                    dv.AddDifference(MACRO_CAT, MACRO_CAT, MACRO_CAT, macro.Name, MACRO_DEFAULT, null, macro.Value, 0, 1);
                }
            }
        }

        /// <summary>
        /// Turns a macro reference column into text. Values -3 to 0 map to fixed kinds. Any other
        /// value is a field id, looked up as "!&lt;id&gt;", after which the map is scanned for the
        /// name key of that same object. Example: 7, whose field sits under "Sales$Amount", yields
        /// "Sales.Amount". An id with no field in the map comes back as its digits, such as "12".
        /// </summary>
        string ConvertMacroReference(int reference, Dictionary<string, ExternalElement> mapDocument)
        {
            switch (reference)
            {
                case -3: return MACRO_DATE;
                case -2: return MACRO_NUMBER;
                case -1: return MACRO_TEXT;
                case 0: return MACRO_MACRO;
                default:
                    ExternalElement element;
                    if (mapDocument.TryGetValue(FIELD_SYMBOL + reference.ToString(), out element))
                    {
                        foreach (var keyValue in mapDocument)
                        {
                            // Skips the '!' id key, which points to the same object, so only the
                            // name key is used. A field whose name was a duplicate has neither key
                            // in the map, so it falls through to the number.
                            if (object.ReferenceEquals(keyValue.Value, element) && keyValue.Key[0] != FIELD_SYMBOL)
                            {
                                return keyValue.Key.Replace(MEASURE_SYMBOL, '.');
                            }
                        }
                    }
                    return reference.ToString();
            }
        }

        #endregion

        #region Compare Code

        /// <summary>
        /// The whole global code is compared as one string and shown as a multi-line entry whenever
        /// it differs at all.
        /// </summary>
        void GlobalCodeCompare(ExternalDataSpace document, ExternalDataSpace documentDiff)
        {
            if (document.Code != documentDiff.Code)
            {
                dv.AddMultiLineDifference(CODE_CATEGORY, CODE_CATEGORY, CODE_CATEGORY_VALUE, CODE_CATEGORY_VALUE, CODE_CATEGORY_VALUE, document.Code, documentDiff.Code);
            }
        }
        #endregion

        #region Compare Dimension

        /// <summary>
        /// Compares one dimension with its counterpart under the same name key. If the second
        /// document lacks it, an empty dimension stands in and op is 2. If item came from the
        /// second map, the lookup returns the same object, so the first side becomes the empty one
        /// and op is 1.
        /// </summary>
        void DimensionCompare(KeyValuePair<string, ExternalElement> item, Dictionary<string, ExternalElement> mapDocument, Dictionary<string, ExternalElement> mapDiff)
        {
            ExternalDimensionSpace dimension = item.Value as ExternalDimensionSpace;
            string spaceName = dimension.Name;
            ExternalElement diff;
            ExternalDimensionSpace diffDimension = null;
            if (mapDiff.TryGetValue(item.Key, out diff))
            {
                diffDimension = diff as ExternalDimensionSpace;
            }
            int op = 0;
            if (diffDimension == null)
            {
                op = 2;
                diffDimension = new ExternalDimensionSpace();
            }

            // This is only true in the second pass of MakeDifference, where item was taken from
            // mapDiff.
            if (object.ReferenceEquals(diffDimension, dimension))
            {
                op = 1;
                dimension = new ExternalDimensionSpace();
            }

            // Identity, description and sort are compared raw but displayed with field ids
            // replaced by names from each side's own map.
            if (dimension.Identity != diffDimension.Identity)
            {
                dv.AddDifference(DIMENSION_CAT, spaceName, DIMENSION_PROP_CAT, DIMENSION_PROP_VALUE, DIMENSION_IDENTITY, ConvertFormula(dimension.Identity, mapDocument), ConvertFormula(diffDimension.Identity, mapDiff), 0, op);
            }
            if (dimension.Description != diffDimension.Description)
            {
                dv.AddDifference(DIMENSION_CAT, spaceName, DIMENSION_PROP_CAT, DIMENSION_PROP_VALUE, DIMENSION_DESCRIPTION, ConvertFormula(dimension.Description, mapDocument), ConvertFormula(diffDimension.Description, mapDiff), 0, op);
            }
            if (dimension.Sort != diffDimension.Sort)
            {
                dv.AddDifference(DIMENSION_CAT, spaceName, DIMENSION_PROP_CAT, DIMENSION_PROP_VALUE, DIMENSION_SORT, ConvertFormula(dimension.Sort, mapDocument), ConvertFormula(diffDimension.Sort, mapDiff), 0, op);
            }
            if (dimension.Category != diffDimension.Category)
            {
                dv.AddDifference(DIMENSION_CAT, spaceName, DIMENSION_PROP_CAT, DIMENSION_PROP_VALUE, DIMENSION_CATEGORY, dimension.Category, diffDimension.Category, 0, op);
            }
            // A side whose Id is not positive shows null instead of flag text.
            if (dimension.Flag != diffDimension.Flag)
            {
                dv.AddDifference(DIMENSION_CAT, spaceName, DIMENSION_PROP_CAT, DIMENSION_PROP_VALUE, DIMENSION_FLAG, dimension.Id > 0 ? ConvertDimensionFlags(dimension.Flag) : null, diffDimension.Id > 0 ? ConvertDimensionFlags(diffDimension.Flag) : null, 0, op);
            }

            // source
            SourceCompare(DIMENSION_CAT, spaceName, dimension, diffDimension);

            // Runs in both directions. First it finds fields of the first document that convert to
            // this dimension but do not do so in the second (attrib 2, added label). Then it does
            // the reverse with the maps swapped (attrib 1, removed label).
            DimensionReference(dimension, diffDimension, mapDocument, mapDiff, 2);
            DimensionReference(diffDimension, dimension, mapDiff, mapDocument, 1);

        }

        /// <summary>
        /// Reports fields of mapDocument that convert to dimension when the same-named field in
        /// mapDiff is missing or converts to something other than diffDimension. Ids are compared
        /// within each document. So a field converting to 4 on one side and 9 on the other still
        /// matches when those are this dimension's ids on each side. The measure.field name goes in
        /// the left column for attrib 2 and in the right column for attrib 1.
        /// </summary>
        void DimensionReference(ExternalDimensionSpace dimension, ExternalDimensionSpace diffDimension, Dictionary<string, ExternalElement> mapDocument, Dictionary<string, ExternalElement> mapDiff, int attrib)
        {
            // encontrar todos os campos da dimensão em
            // source
            foreach (var item in mapDocument)
            {
                // Only name keys of fields pass; id keys start with '!' and fail the
                // first-character test.
                if (item.Key[0] > MEASURE_SYMBOL && item.Value is ExternalField)
                {
                    ExternalField field = item.Value as ExternalField;
                    // The positive test stops fields with no conversion (zero or negative) from
                    // matching a dimension whose Id is zero or negative.
                    if (field.ConvertToDimension > 0 && field.ConvertToDimension == dimension.Id)
                    {
                        ExternalElement diff;
                        ExternalField diffField = null;
                        if (mapDiff.TryGetValue(item.Key, out diff))
                        {
                            diffField = diff as ExternalField;
                        }
                        if (diffField == null || diffField.ConvertToDimension != diffDimension.Id)
                        {
                            // The field key has the form "Measure$Field", so GetSpace finds its
                            // owning measure under "Measure$" in the same map.
                            var measure = GetSpace(item.Key, mapDocument) as ExternalMeasureSpace;
                            var fieldFullName = attrib == 2 ? measure.Name + "." + field.ToString() : null;
                            var diffFieldFullName = attrib == 1 ? measure.Name + "." + field.ToString() : null;

                            dv.AddDifference(DIMENSION_CAT, dimension.Name, MEASURE_REFERENCE_CAT, DIMENSION_PROP_VALUE, attrib == 2 ? DIMENSION_ADDED : DIMENSION_REMOVED,
                                fieldFullName, diffFieldFullName, 0, attrib);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any non-zero flag shows as the single add-elements label; only zero yields null.
        /// </summary>
        string ConvertDimensionFlags(int flag)
        {
            return flag == 0 ? null : DIMENSION_ADD_ELEMENTS;
        }

        #endregion

        #region Compare Measures

        private void MeasureCompare(KeyValuePair<string, ExternalElement> item, Dictionary<string, ExternalElement> mapDocument, Dictionary<string, ExternalElement> mapDiff)
        {
            ExternalMeasureSpace measure = item.Value as ExternalMeasureSpace;
            string spaceName = measure.Name;
            ExternalElement diff;
            ExternalMeasureSpace diffMeasure = null;
            if (mapDiff.TryGetValue(item.Key, out diff))
            {
                diffMeasure = diff as ExternalMeasureSpace;
            }

            int op = 0;
            if (diffMeasure == null)
            {
                op = 2;
                diffMeasure = new ExternalMeasureSpace();
            }

            if (object.ReferenceEquals(diffMeasure, measure))
            {
                op = 1;
                measure = new ExternalMeasureSpace();
            }

            if (measure.InitBlock != diffMeasure.InitBlock)
            {
                dv.AddMultiLineDifference(MEASURE_CAT, spaceName, MEASURE_PROP_CAT, MEASURE_PROP_VALUE, MEASURE_FILTER_INIT,
                    ConvertFormula(measure.InitBlock, mapDocument),
                    ConvertFormula(diffMeasure.InitBlock, mapDiff));
            }
            if (measure.PredicateBlock != diffMeasure.PredicateBlock)
            {
                dv.AddMultiLineDifference(MEASURE_CAT, spaceName, MEASURE_PROP_CAT, MEASURE_PROP_VALUE, MEASURE_FILTER,
                    ConvertFormula(measure.PredicateBlock, mapDocument),
                    ConvertFormula(diffMeasure.PredicateBlock, mapDiff));
            }
            if (measure.FinalBlock != diffMeasure.FinalBlock)
            {
                dv.AddMultiLineDifference(MEASURE_CAT, spaceName, MEASURE_PROP_CAT, MEASURE_PROP_VALUE, MEASURE_FILTER_FINALIZE,
                    ConvertFormula(measure.FinalBlock, mapDocument),
                    ConvertFormula(diffMeasure.FinalBlock, mapDiff));
            }
            if (measure.Category != diffMeasure.Category)
            {
                dv.AddDifference(MEASURE_CAT, spaceName, MEASURE_PROP_CAT, MEASURE_PROP_VALUE, MEASURE_CATEGORY, measure.Category, diffMeasure.Category, 0, op);
            }
            // Settings text is built only for a side with a positive Id; the other side shows
            // null.
            if (measure.Settings != diffMeasure.Settings)
            {
                dv.AddDifference(MEASURE_CAT, spaceName, MEASURE_PROP_CAT, MEASURE_PROP_VALUE, MEASURE_SETTINGS,
                    measure.Id > 0 ? ConvertMeasureSettings(measure.Settings) : null,
                    diffMeasure.Id > 0 ? ConvertMeasureSettings(diffMeasure.Settings) : null, 0, op);
            }

            // Cardinality gets its own entry, read from bits 11 and 12 of Settings regardless of
            // the Id test above.
            string srcCardinality = ConvertCardinality(measure.Settings);
            string diffCardinality = ConvertCardinality(diffMeasure.Settings);

            if (srcCardinality != diffCardinality)
            {
                dv.AddDifference(MEASURE_CAT, spaceName, MEASURE_PROP_CAT, MEASURE_PROP_VALUE, MEASURE_CARDINALITY,
                    srcCardinality,
                    diffCardinality, 0, op);
            }


            // Contract flags and TechName are rendered to newline-joined text and compared as
            // text.
            string srcContract = ConvertContract(measure);
            string diffContract = ConvertContract(diffMeasure);

            if (srcContract != diffContract)
            {
                dv.AddMultiLineDifference(MEASURE_CAT, spaceName, MEASURE_PROP_CAT, MEASURE_PROP_VALUE, MEASUER_CONTRACT, srcContract, diffContract, op);
            }

            if (measure.Specification != diffMeasure.Specification)
            {
                dv.AddMultiLineDifference(MEASURE_CAT, spaceName, MEASURE_PROP_CAT, MEASURE_PROP_VALUE, MEASURE_DESCRIPTION, measure.Specification, diffMeasure.Specification, op);
            }

            SourceCompare(MEASURE_CAT, spaceName, measure, diffMeasure);

            ReferencesCompare(spaceName, measure, diffMeasure, mapDocument, mapDiff);
        }

        /// <summary>
        /// Renders settings bits as label lines. Bit 0 clear adds input, bit 1 set adds output, and
        /// the two-bit value at bits 11 to 12 adds single for 1 or multi for 2. Example: for
        /// 0x1003, bit 0 is set (no input), bit 1 is set (output), and (0x1003 &gt;&gt; 11) &amp; 3
        /// = 2, giving the output and multi labels, each ending in a newline. A value of 3 in those
        /// bits adds nothing.
        /// </summary>
        string ConvertMeasureSettings(int settings)
        {
            StringBuilder sb = new StringBuilder();
            if ((settings & 0x1) == 0)
            {
                sb.AppendLine(SPACE_INPUT);
            }
            if ((settings & 0x2) > 0)
            {
                sb.AppendLine(SPACE_OUTPUT);
            }
            settings = (settings >> 11) & 0x3;
            if (settings == 1)
            {
                sb.AppendLine(SPACE_SINGLE);
            }
            if (settings == 2)
            {
                sb.AppendLine(SPACE_MULTI);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads the same two bits as ConvertMeasureSettings. 0x800 gives single and 0x1000 gives
        /// multi. Both 0 and 3 give null, so they compare as equal.
        /// </summary>
        string ConvertCardinality(int settings)
        {
            switch ((settings >> 11) & 0x3)
            {
                case 0x02: return MEASURE_CARD_MULTI;
                case 0x01: return MEASURE_CARD_SINGLE;
                default: return null;
            }
        }

        /// <summary>
        /// Joins labels for root input, single-hierarchy input, root output and single-hierarchy
        /// output, then the hierarchy label followed by TechName. Items are separated with "\n",
        /// and the first one is added with no separator. With no flags set and an empty TechName,
        /// the result stays null.
        /// </summary>
        string ConvertContract(ExternalSpace measure)
        {
            string contractConverted = ExternalContractFlag.IsRootInput(measure.ContractFlag) ? MEASURE_ROOT_IN : null;
            string one2oneAttrib = ExternalContractFlag.IsSingleHierarchyInput(measure.ContractFlag) ? MEASURE_REL_1_1_IN : null;
            if (!string.IsNullOrEmpty(one2oneAttrib))
            {
                contractConverted += (string.IsNullOrEmpty(contractConverted) ? string.Empty : "\n") + one2oneAttrib;
            }

            one2oneAttrib = ExternalContractFlag.IsRootOutput(measure.ContractFlag) ? MEASURE_ROOT_OUT : null;
            if (!string.IsNullOrEmpty(one2oneAttrib))
            {
                contractConverted += (string.IsNullOrEmpty(contractConverted) ? string.Empty : "\n") + one2oneAttrib;
            }

            one2oneAttrib = ExternalContractFlag.IsSingleHierarchyOutput(measure.ContractFlag) ? MEASURE_REL_1_1_OUT : null;
            if (!string.IsNullOrEmpty(one2oneAttrib))
            {
                contractConverted += (string.IsNullOrEmpty(contractConverted) ? string.Empty : "\n") + one2oneAttrib;
            }

            one2oneAttrib = measure.TechName;
            if (!string.IsNullOrEmpty(one2oneAttrib))
            {
                contractConverted += (string.IsNullOrEmpty(contractConverted) ? string.Empty : "\n") + MEASURE_HIERARCHY + one2oneAttrib;
            }

            return contractConverted;
        }

        #endregion

        #region Compare Measures References

        /// <summary>
        /// Pairs this measure's references with those of diffMeasure by master measure name.
        /// Dictionary.Add throws on a second reference with the same master name, which ends the
        /// run through the handler in MakeDifference.
        /// </summary>
        void ReferencesCompare(string measureName, ExternalMeasureSpace measure, ExternalMeasureSpace diffMeasure, Dictionary<string, ExternalElement> mapDocument, Dictionary<string, ExternalElement> mapDiff)
        {
            Dictionary<string, ExternalReference> documentRefs = new Dictionary<string, ExternalReference>();
            foreach (var r in measure.References)
            {
                documentRefs.Add(r.MasterMeasure.Name, r);
            }

            Dictionary<string, ExternalReference> diffRefs = new Dictionary<string, ExternalReference>();
            foreach (var r in diffMeasure.References)
            {
                diffRefs.Add(r.MasterMeasure.Name, r);
            }

            foreach (var r in measure.References)
            {
                ExternalReference p;
                // Matched names are removed from diffRefs, so afterwards it holds only the
                // references the second measure alone has. p stays null when there is no match.
                if (diffRefs.TryGetValue(r.MasterMeasure.Name, out p))
                {
                    diffRefs.Remove(r.MasterMeasure.Name);
                }
                ReferenceCompare(r, p, mapDocument, mapDiff);
            }

            // Only the unmatched second-side references reach ReferenceCompare. For them p is
            // null, because any name also in documentRefs was matched and removed above.
            foreach (var r in diffMeasure.References)
            {
                if (diffRefs.ContainsKey(r.MasterMeasure.Name))
                {
                    ExternalReference p;
                    documentRefs.TryGetValue(r.MasterMeasure.Name, out p);
                    ReferenceCompare(p, r, mapDocument, mapDiff);
                }
            }

        }

        /// <summary>
        /// Compares the field link pairs of two references; either may be null, but not both.
        /// Nothing is reported when the two pair sets are equal. Otherwise every pair is listed
        /// under the master measure's name, numbered 01, 02 and so on. First side pairs come first,
        /// with op 0 when the second side also has them and 2 otherwise, followed by pairs only on
        /// the second side with op 1.
        /// </summary>
        void ReferenceCompare(ExternalReference reference, ExternalReference diffReference,
                                Dictionary<string, ExternalElement> mapDocument, Dictionary<string, ExternalElement> mapDiff)
        {
            string masterName = reference != null ? reference.MasterMeasure.Name : diffReference.MasterMeasure.Name;
            string slaveName = reference != null ? reference.SlaveMeasure.Name : diffReference.SlaveMeasure.Name;

            // A missing side counts as an empty set, so every pair of the other side differs.
            var source = reference != null ? BuildReference(reference, mapDocument) : new HashSet<string>();
            var diff = diffReference != null ? BuildReference(diffReference, mapDiff) : new HashSet<string>();

            // prepar comparison
            bool different = false;
            // The two subset tests together check set equality; the order of link pairs plays no
            // part.
            foreach (var s in source) if (!diff.Contains(s)) { different = true; break; }
            if (!different) foreach (var s in diff) if (!source.Contains(s)) { different = true; break; }

            if (different)
            {
                int i = 1;
                foreach (var s in source)
                {
                    // Splits "left!right" at the first '!'; for example "Code!9" is shown as
                    // Code->9.
                    int indexField = s.IndexOf(FIELD_SYMBOL);
                    string left = s.Substring(0, indexField);
                    string right = s.Substring(indexField + 1);

                    string diffLeft = null;
                    string diffRight = null;

                    if (diff.Contains(s))
                    {
                        diffLeft = left;
                        diffRight = right;
                    }

                    // The counter runs across both loops, so numbers stay unique within one
                    // reference. The "00" format pads to two digits and simply grows beyond 99.
                    dv.AddDifference(MEASURE_CAT, slaveName, MEASURE_REFERENCE_CAT, masterName, (i++).ToString("00"),
                        left + "->" + right, diffLeft == null ? null : diffLeft + "->" + diffRight, 0, diffLeft == null ? 2 : 0);
                }
                foreach (var s in diff)
                {
                    if (!source.Contains(s))
                    {
                        int indexField = s.IndexOf(FIELD_SYMBOL);
                        string left = s.Substring(0, indexField);
                        string right = s.Substring(indexField + 1);

                        dv.AddDifference(MEASURE_CAT, slaveName, MEASURE_REFERENCE_CAT, masterName, (i++).ToString("00"), null, left + "->" + right, 0, 1);
                    }
                }
            }
        }
        #endregion

        #region Compare Source

        /// <summary>
        /// Compares only the first source of each space, labelled "#1". A missing side gets an
        /// empty source. op is 2 when the second side is missing and 1 when the first is; when both
        /// are missing, the later test leaves op at 1.
        /// </summary>
        void SourceCompare(string spaceCat, string spaceName, ExternalSpace measure, ExternalSpace diffMeasure)
        {
            int pos_source = 0;

            ExternalSource source = (measure.Sources != null && measure.Sources.Count > 0) ? measure.Sources[pos_source] : null;
            ExternalSource diff = (diffMeasure.Sources != null && diffMeasure.Sources.Count > 0) ? diffMeasure.Sources[pos_source] : null;
            // This is always "#1", because only index 0 is compared.
            string indSource = DIMENSION_SYMBOL + (pos_source + 1).ToString();

            int op = 0;
            if (diff == null)
            {
                op = 2;
                diff = new ExternalSource();
            }
            if (source == null)
            {
                op = 1;
                source = new ExternalSource();
            }
            // The type row is also emitted whenever either side's Id is not positive, even when
            // both types match, so a one-sided source always shows its type.
            if (source.Type != diff.Type || source.Id <= 0 || diff.Id <= 0)
            {
                dv.AddDifference(spaceCat, spaceName, MEASURE_SOURCE_CAT, indSource, SOURCE_TYPE,
                    source.Id > 0 ? source.Type.ToString() : null, diff.Id > 0 ? diff.Type.ToString() : null, 0, op);
            }
            if (source.Data != diff.Data)
            {
                // Data and connection contents are never displayed. A change shows only the hidden
                // label, on each side whose Id is positive.
                dv.AddDifference(spaceCat, spaceName, MEASURE_SOURCE_CAT, indSource, SOURCE_DATA, source.Id > 0 ? SOURCE_HIDDEN : null, diff.Id > 0 ? SOURCE_HIDDEN : null, 0, op);
            }
            if (source.SourceConnection != diff.SourceConnection)
            {
                dv.AddDifference(spaceCat, spaceName, MEASURE_SOURCE_CAT, indSource, SOURCE_CONNECTION, source.Id > 0 ? SOURCE_HIDDEN : null, diff.Id > 0 ? SOURCE_HIDDEN : null, 0, op);
            }

            if (source.SourceDefinition != diff.SourceDefinition)
            {
                // The definition is compared raw, but path and internal definitions are displayed
                // as decoded settings.
                dv.AddMultiLineDifference(spaceCat, spaceName, MEASURE_SOURCE_CAT, indSource, SOURCE_DEFINITION,
                   source.Id > 0 ? ConvertSourceDefinition(source) : null,
                   diff.Id > 0 ? ConvertSourceDefinition(diff) : null,
                   op);
            }
        }

        /// <summary>
        /// Path and Internal sources hold flat-file parameters, which ConvertFlatFile turns into
        /// labelled lines. Every other type shows its definition as stored.
        /// </summary>
        string ConvertSourceDefinition(ExternalSource source)
        {

            var sourceType = source.Type;
            switch (sourceType)
            {
                case ExternalSource.SourceType.Path:
                case ExternalSource.SourceType.Internal:
                    return ConvertFlatFile(source);
                default:
                    return source.SourceDefinition;
            }
        }

        /// <summary>
        /// Builds one labelled line per flat-file setting from the six parameters of GetParams(6),
        /// in this order: encoding, header, separator and qualifier, then date and number formats
        /// when present. Line labels come from the assembly resources; the values are names chosen
        /// here.
        /// </summary>
        string ConvertFlatFile(ExternalSource source)
        {
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            string[] flatFileParam = source.GetParams(6);

            StringBuilder sb = new StringBuilder();

            sb.Append(Text.GetLocal(asm, "fileCoding"));
            // An encoding code outside 0 to 3 appends nothing, not even the line break, so the
            // header label continues on the same line.
            switch (flatFileParam[0])
            {
                case "0":
                    sb.AppendLine("Windows");
                    break;
                case "1":
                    sb.AppendLine("UTF-8");
                    break;
                case "2":
                    sb.AppendLine("UTF-7");
                    break;
                case "3":
                    sb.AppendLine("Unicode");
                    break;
            }

            sb.Append(Text.GetLocal(asm, "fileHeader"));
            // The header text is itself a resource keyed by the parameter; for "1" the key is
            // "fileHead1".
            sb.AppendLine(Text.GetLocal(asm, "fileHead" + flatFileParam[1]));

            sb.Append(Text.GetLocal(asm, "fileSeparator"));
            // Any code other than 1 to 6, including an empty one, shows Auto.
            switch (flatFileParam[2])
            {
                case "1":
                    sb.AppendLine("Tab");
                    break;
                case "2":
                    sb.AppendLine("Semicolon");
                    break;
                case "3":
                    sb.AppendLine("Coma");
                    break;
                case "4":
                    sb.AppendLine("Space");
                    break;
                case "5":
                    sb.AppendLine("Pipe");
                    break;
                case "6":
                    sb.AppendLine("Tilde");
                    break;
                default:
                    sb.AppendLine("Auto");
                    break;
            }

            sb.Append(Text.GetLocal(asm, "fileQualif"));
            // Any code other than 0 to 5 shows Custom.
            switch (flatFileParam[3])
            {
                case "0":
                    sb.AppendLine("None");
                    break;
                case "1":
                    sb.AppendLine("DoubleQuote");
                    break;
                case "2":
                    sb.AppendLine("SingleQuote");
                    break;
                case "3":
                    sb.AppendLine("[...]");
                    break;
                case "4":
                    sb.AppendLine("{...}");
                    break;
                case "5":
                    sb.AppendLine("$...$");
                    break;
                default:
                    sb.AppendLine("Custom");
                    break;
            }

            // Date and number formats are written exactly as stored, and only when they are
            // non-empty.
            if (!string.IsNullOrEmpty(flatFileParam[4]))
            {
                sb.Append(Text.GetLocal(asm, "fileDate")).AppendLine(flatFileParam[4]);
            }
            if (!string.IsNullOrEmpty(flatFileParam[5]))
            {
                sb.Append(Text.GetLocal(asm, "fileNumber")).AppendLine(flatFileParam[5]);
            }

            return sb.ToString();
        }

        #endregion

        #region Compare Field

        /// <summary>
        /// Compares one field with its same-named field in the second map. The measure name comes
        /// from the first map, or from the second when the measure exists only there. A missing
        /// side becomes an empty Number field, with op 2 or 1 as in DimensionCompare. Several
        /// converters return null for a side whose Id is not positive.
        /// </summary>
        private void FieldCompare(KeyValuePair<string, ExternalElement> item, Dictionary<string, ExternalElement> mapDocument, Dictionary<string, ExternalElement> mapDiff)
        {
            ExternalField field = item.Value as ExternalField;
            ExternalMeasureSpace measure = GetSpace(item.Key, mapDocument) as ExternalMeasureSpace;
            ExternalMeasureSpace diffMeasure = GetSpace(item.Key, mapDiff) as ExternalMeasureSpace;
            // In the second pass the measure may exist only in the second document, so the first
            // lookup can be null.
            string spaceName = measure != null ? measure.Name : diffMeasure.Name;
            string fieldName = field.ToString();
            ExternalElement diff;
            ExternalField diffField = null;
            if (mapDiff.TryGetValue(item.Key, out diff))
            {
                diffField = diff as ExternalField;
            }
            int op = 0;
            if (diffField == null)
            {
                op = 2;
                diffField = new ExternalField() { Type = DataEngine.ColumnBase.ExternalTypeEnum.Number };
            }

            if (object.ReferenceEquals(diffField, field))
            {
                op = 1;
                field = new ExternalField() { Type = DataEngine.ColumnBase.ExternalTypeEnum.Number };
            }

            // Internal ids are reported only when both sides have positive ids; a one-sided field
            // shows no id row.
            if (field.Id != diffField.Id && diffField.Id > 0 && field.Id > 0)
            {
                dv.AddDifference(MEASURE_CAT, spaceName, FIELD_CAT, fieldName, FIELD_INTERNAL, field.Id.ToString(), diffField.Id.ToString(), 0, op);
            }

            // Type text is null for a side whose Id is not positive, so a one-sided field shows
            // its type only where it exists.
            string srcTypeConv = field.Id <= 0 ? null : ConvertType(field);
            string diffTypeConv = diffField.Id <= 0 ? null : ConvertType(diffField);
            if (srcTypeConv != diffTypeConv)
            {
                dv.AddDifference(MEASURE_CAT, spaceName, FIELD_CAT, fieldName, FIELD_TYPE,
                    srcTypeConv, diffTypeConv, 0, op);
            }
            if (field.ColumnName != diffField.ColumnName)
            {
                dv.AddDifference(MEASURE_CAT, spaceName, FIELD_CAT, fieldName, FIELD_SOURCE, field.ColumnName, diffField.ColumnName, 0, op);
            }
            if (field.Formula != diffField.Formula)
            {
                dv.AddMultiLineDifference(MEASURE_CAT, spaceName, FIELD_CAT, fieldName, FIELD_FORMEL,
                    ConvertFormula(field.Formula, mapDocument),
                    ConvertFormula(diffField.Formula, mapDiff),
                    op);
            }
            if (field.InitBlock != diffField.InitBlock)
            {
                dv.AddMultiLineDifference(MEASURE_CAT, spaceName, FIELD_CAT, fieldName, FIELD_INIT,
                    ConvertFormula(field.InitBlock, mapDocument),
                    ConvertFormula(diffField.InitBlock, mapDiff), op);
            }
            if (field.FinalBlock != diffField.FinalBlock)
            {
                dv.AddMultiLineDifference(MEASURE_CAT, spaceName, FIELD_CAT, fieldName, FIELD_FINAL,
                    ConvertFormula(field.FinalBlock, mapDocument),
                    ConvertFormula(diffField.FinalBlock, mapDiff), op);
            }
            // Conversion, computation and contract are rendered to text before comparing, so only
            // changes that alter the displayed text are reported.
            string srcConvert = ConvertDimensionReference(field, mapDocument);
            string diffConvert = ConvertDimensionReference(diffField, mapDiff);
            if (srcConvert != diffConvert)
            {
                dv.AddDifference(MEASURE_CAT, spaceName, FIELD_CAT, fieldName, FIELD_CONVERTION, srcConvert, diffConvert, 0, op);
            }

            string srcComputation = ConvertSettings(field);
            string diffComputation = ConvertSettings(diffField);
            if (srcComputation != diffComputation)
            {
                dv.AddDifference(MEASURE_CAT, spaceName, FIELD_CAT, fieldName, FIELD_COMPUTATION, srcComputation, diffComputation, 0, op);
            }

            if (field.Specification != diffField.Specification)
            {
                dv.AddMultiLineDifference(MEASURE_CAT, spaceName, FIELD_CAT, fieldName, FIELD_DESCRIPTION, field.Specification, diffField.Specification, op);
            }

            string contractConverted = ConvertContract(field);
            string diffContractConverted = ConvertContract(diffField);
            if (contractConverted != diffContractConverted)
            {
                dv.AddMultiLineDifference(MEASURE_CAT, spaceName, FIELD_CAT, fieldName, FIELD_CONTRACT, contractConverted, diffContractConverted, op);
            }
        }

        /// <summary>
        /// Text and Date map directly. Any other type is a folder when the Settings bit value 2 is
        /// set, and a structured folder when 8 is also set. Otherwise it is Boolean when the
        /// contract flag says so, and Number if not. Example: Settings 10 (2 and 8) gives the
        /// structured-folder label.
        /// </summary>
        string ConvertType(ExternalField field)
        {
            switch (field.Type)
            {
                case DataEngine.ColumnBase.ExternalTypeEnum.Text:
                    return FIELD_TEXT;
                case DataEngine.ColumnBase.ExternalTypeEnum.Date:
                    return FIELD_DATE;
                default:
                    if ((field.Settings & 2) != 0)
                    {
                        return (field.Settings & 8) == 0 ? FIELD_FOLDER : FIELD_FOLDER_STRUCT;
                    }
                    else
                    {
                        return ExternalContractFlag.IsBoolean(field.ContractFlag) ? FIELD_BOOLEAN : FIELD_NUMBER;
                    }
            }
        }

        /// <summary>
        /// Returns null for a non-positive Id, for folders, and for fields with no formula, init
        /// block or final block. Other fields show all rows when Settings bit value 1 is clear and
        /// enabled rows when it is set.
        /// </summary>
        string ConvertSettings(ExternalField field)
        {
            if (field.Id <= 0 || (field.Settings & 2) != 0)
            {
                return null;
            }
            if (string.IsNullOrEmpty(field.Formula) && string.IsNullOrEmpty(field.InitBlock) && string.IsNullOrEmpty(field.FinalBlock))
            {
                return null;
            }
            return (field.Settings & 1) == 0 ? FIELD_ALL_ROWS : FIELD_ENABLED_ROWS;
        }

        /// <summary>
        /// Returns null for folders. Otherwise it joins with "\n" the required label, the result
        /// label when Settings has both 4 and 8, and an array label for contract types 1 to 4.
        /// Example: a required field with Settings 12 and type 2 gives three lines: required,
        /// result, and the second array label.
        /// </summary>
        string ConvertContract(ExternalField field)
        {
            if ((field.Settings & 2) != 0)
            {
                return null;
            }
            string contractAttrb = ExternalContractFlag.IsRequired(field.ContractFlag) ? FIELD_REQUIRED : null;
            string contract = ((field.Settings & 4) == 0) ? null :
                                ((field.Settings & 8) > 0) ? FIELD_RESULT : null;
            if (!string.IsNullOrEmpty(contract))
            {
                contractAttrb += (string.IsNullOrEmpty(contractAttrb) ? string.Empty : "\n") + contract;
            }
            // A type above 4 appends only the separator, so the text can end in a newline.
            int type = ExternalContractFlag.GetType(field.ContractFlag);
            if (type > 0)
            {
                contractAttrb += (string.IsNullOrEmpty(contractAttrb) ? string.Empty : "\n");
                switch (type)
                {
                    case 1:
                        contractAttrb += FIELD_ARR1;
                        break;
                    case 2:
                        contractAttrb += FIELD_ARR2;
                        break;
                    case 3:
                        contractAttrb += FIELD_ARR3;
                        break;
                    case 4:
                        contractAttrb += FIELD_ARR4;
                        break;
                }
            }
            return contractAttrb;
        }

        /// <summary>
        /// Returns null for a non-positive Id or a folder, and an empty string (distinct from null)
        /// for a negative target. A target of 0 gives the convert-to-dimension label. A positive id
        /// is looked up as "#&lt;id&gt;" and shown by name. When that dimension is not in the map,
        /// the key itself is shown, such as "#12".
        /// </summary>
        string ConvertDimensionReference(ExternalField field, Dictionary<string, ExternalElement> map)
        {
            if (field.Id <= 0 || (field.Settings & 2) != 0)
            {
                return null;
            }

            int convert = field.ConvertToDimension;
            if (convert < 0)
            {
                return string.Empty;
            }
            if (convert == 0)
            {
                return FIELD_TO_DIMENSION;
            }

            string dimKey = DIMENSION_SYMBOL + convert.ToString();
            if (map.ContainsKey(dimKey))
            {
                var dim = map[dimKey] as ExternalDimensionSpace;
                if (dim != null)
                {
                    return dim.Name;
                }
            }
            return dimKey;
        }
        #endregion

        #region Other Methods

        /// <summary>
        /// Replaces bracketed field ids with field names using the map. For example, with "!7"
        /// mapped to a field named Amount, "x+[C7]" becomes "x+[Amount]". Unknown ids are left as
        /// written.
        /// </summary>
        string ConvertFormula(string formula, Dictionary<string, ExternalElement> map)
        {
            // Null and empty formulas are returned unchanged, so a null side still differs from an
            // empty one.
            if (string.IsNullOrEmpty(formula))
            {
                return formula;
            }

            StringBuilder sb = new StringBuilder();
            int indexBegin = 0, indexOutput = 0;
            // When no '[' remains, IndexOf returns -1 and adding one gives zero, which ends the
            // scan.
            while ((indexBegin = formula.IndexOf('[', indexBegin) + 1) > 0)
            {
                // indexBegin is one past '[' of a column token "[C<id>]", so the id runs from
                // indexBegin+1 up to ']'. An empty "[]" gives an empty key, which is never in the map.
                int indexEnd = formula.IndexOf(']', indexBegin);
                if (indexEnd < indexBegin)
                {
                    break;
                }

                // For "x+[C7]", indexBegin is 3 and indexEnd is 5, so count is 1. "[C]" gives
                // count 0 and "[]" gives -1, and both become the empty key.
                int count = indexEnd - indexBegin - 1;
                string key = count > 0 ? FIELD_SYMBOL + formula.Substring(indexBegin + 1, count) : string.Empty;
                if (map.ContainsKey(key))
                {
                    // Copies the text from the last output point through the '[' and appends the
                    // map entry's own text. indexOutput then moves to ']', so the closing bracket
                    // is copied with the next chunk.
                    sb.Append(formula.Substring(indexOutput, indexBegin - indexOutput));
                    sb.Append(map[key]);
                    indexOutput = indexEnd;
                }
                else
                {
                    // An unknown id is left in place, and the next search starts one character
                    // further on.
                    indexBegin++;
                }
            }
            if (formula.Length - indexOutput > 0)
            {
                sb.Append(formula.Substring(indexOutput, formula.Length - indexOutput));
            }
            else
            {
                return string.Empty;
            }

            return sb.ToString();
        }

        /// <summary>
        /// Finds the space that owns a key. For "Sales$Amount" or "Sales$" it looks up "Sales$".
        /// For a key without '$', such as "Region#", it looks up the part up to and including '#'.
        /// Returns null when that key is not in the map.
        /// </summary>
        ExternalElement GetSpace(string key, Dictionary<string, ExternalElement> map)
        {
            var i = key.IndexOf(MEASURE_SYMBOL);
            string spaceKey = i > 0 ? key.Substring(0, i + 1) : key.Substring(0, key.IndexOf(DIMENSION_SYMBOL) + 1);
            ExternalElement element;
            map.TryGetValue(spaceKey, out element);
            return element;
        }

        /// <summary>
        /// Adds each field and, recursively, its child fields under rootName ("Measure$"), so
        /// nested fields share one name space per measure. A repeated name is reported with the
        /// measure name (rootName without its trailing '$'), and neither of its keys is added. Its
        /// children are still visited.
        /// </summary>
        void CollectFields(ExternalFieldCollection fields, Dictionary<string, ExternalElement> map, string rootName)
        {
            if (fields == null)
            {
                return;
            }
            foreach (ExternalField f in fields)
            {
                string name = rootName + f.ToString();
                if (map.ContainsKey(name))
                {
                    dv.AddError(rootName.Substring(0, rootName.Length - 1), f.ToString(), FIELD_MULTIPLE);
                }
                else
                {
                    map.Add(name, f);
                    // Field ids must be unique across the whole document; a repeated id makes
                    // Dictionary.Add throw.
                    map.Add(FIELD_SYMBOL + f.Id.ToString(), f);
                }
                CollectFields(f.Fields, map, rootName);
            }
        }

        /// <summary>
        /// Flattens a data space into one map: dimensions first, then measures and their fields. A
        /// duplicate name is reported as an error, and only the first element keeps the key. A
        /// repeated id throws from Dictionary.Add, and MakeDifference catches the exception.
        /// </summary>
        Dictionary<string, ExternalElement> BuildMap(ExternalDataSpace ds)
        {
            Dictionary<string, ExternalElement> map = new Dictionary<string, ExternalElement>();
            foreach (var d in ds.Dimensions)
            {
                // The '#' suffix keeps a dimension and a measure of the same name apart in the
                // shared map.
                string name = d.Name + DIMENSION_SYMBOL;
                if (map.ContainsKey(name))
                {
                    dv.AddError(DIMENSION_CAT, d.Name, DIMENSION_MULTIPLE);
                }
                else
                {
                    map.Add(name, d);
                    map.Add(DIMENSION_SYMBOL + d.Id.ToString(), d);
                }
            }
            foreach (var meas in ds.Spaces)
            {
                // Measure name keys end in '$', which also makes them the prefix of their fields'
                // name keys.
                string name = meas.Name + MEASURE_SYMBOL;
                if (map.ContainsKey(name))
                {
                    dv.AddError(MEASURE_CAT, meas.Name, MEASURE_MULTIPLE);
                }
                else
                {
                    map.Add(name, meas);
                    map.Add(MEASURE_SYMBOL + meas.Id.ToString(), meas);
                }
                // Fields of a measure whose name repeats are still collected under the same root,
                // so they join the first measure's fields.
                CollectFields(meas.Fields, map, name);
            }
            return map;
        }

        /// <summary>
        /// Turns each link pair into "left!right" text, using field names where the ids are in the
        /// map and the raw ids otherwise. Example: a pair 3 to 9 where only 3 is field Code gives
        /// "Code!9". Pairs that render the same collapse into one set entry.
        /// </summary>
        private HashSet<string> BuildReference(ExternalReference reference, Dictionary<string, ExternalElement> map)
        {
            HashSet<string> referenceSet = new HashSet<string>();
            foreach (var kv in reference.LinkPair)
            {
                ExternalElement diff;
                map.TryGetValue(FIELD_SYMBOL + kv.Key.ToString(), out diff);
                ExternalField field1 = diff as ExternalField;
                map.TryGetValue(FIELD_SYMBOL + kv.Value.ToString(), out diff);
                ExternalField field2 = diff as ExternalField;
                string str = (field1 != null ? field1.ToString() : kv.Key.ToString()) + FIELD_SYMBOL + (field2 != null ? field2.ToString() : kv.Value.ToString());
                referenceSet.Add(str);
            }
            return referenceSet;
        }

        private const string SIGNAL_ADD = " (+)";
        private const string SIGNAL_REMOVE = " (-)";

        /// <summary>
        /// Key markers: '$' ends a measure name and starts a measure id key, '#' does the same for
        /// dimensions, and '!' starts a field id key. In ASCII '!' &lt; '#' &lt; '$', and the
        /// first-character tests in MakeDifference and DimensionReference rely on that order.
        /// </summary>
        private const char MEASURE_SYMBOL = '$';
        private const char DIMENSION_SYMBOL = '#';
        private const char FIELD_SYMBOL = '!';

        /// <summary>
        /// Label fields filled by Localize; they stay null until its first call.
        /// </summary>
        private string MEASURE_CAT;
        private string DIMENSION_CAT;
        private string FIELD_CAT;

        private string MEASURE_SOURCE_CAT;
        private string MEASURE_REFERENCE_CAT;

        private string MEASURE_PROP_CAT;
        private string MEASURE_PROP_VALUE;
        private string FIELD_MULTIPLE;
        private string DIMENSION_MULTIPLE;
        private string MEASURE_MULTIPLE;

        private string FIELD_TO_DIMENSION;
        private string FIELD_ALL_ROWS;
        private string FIELD_ENABLED_ROWS;

        private string FIELD_AS_FOLDER;
        private string FIELD_TEXT;
        private string FIELD_DATE;
        private string FIELD_NUMBER;
        private string FIELD_INTERNAL;

        private string FIELD_TYPE;
        private string FIELD_SOURCE;
        private string FIELD_FORMEL;
        private string FIELD_INIT;
        private string FIELD_FINAL;
        private string FIELD_COMPUTATION;
        private string FIELD_CONVERTION;

        private string SPACE_INPUT;
        private string SPACE_OUTPUT;
        private string SPACE_MULTI;
        private string SPACE_SINGLE;

        private string SOURCE_TYPE;
        private string SOURCE_DATA;
        private string SOURCE_CONNECTION;
        private string SOURCE_DEFINITION;
        private string SOURCE_HIDDEN;

        private string MEASURE_FILTER_INIT;
        private string MEASURE_FILTER;
        private string MEASURE_FILTER_FINALIZE;
        private string MEASURE_CATEGORY;
        private string MEASURE_SETTINGS;

        private string DIMENSION_PROP_CAT;
        private string DIMENSION_PROP_VALUE;
        private string DIMENSION_ADD_ELEMENTS;
        private string DIMENSION_ADDED;
        private string DIMENSION_REMOVED;

        private string DIMENSION_IDENTITY;
        private string DIMENSION_DESCRIPTION;
        private string DIMENSION_SORT;
        private string DIMENSION_CATEGORY;
        private string DIMENSION_FLAG;

        private string CODE_CATEGORY;
        private string CODE_CATEGORY_VALUE;

        private string MACRO_CAT;
        private string MACRO_SOURCE;
        private string MACRO_DEFAULT;

        private string MACRO_DATE;
        private string MACRO_NUMBER;
        private string MACRO_TEXT;
        private string MACRO_MACRO;

        private string MEASURE_DESCRIPTION;
        private string MEASUER_CONTRACT;
        private string MEASURE_CARDINALITY;
        private string MEASURE_CARD_SINGLE;
        private string MEASURE_CARD_MULTI;
        private string MEASURE_ROOT_IN;
        private string MEASURE_ROOT_OUT;
        private string MEASURE_REL_1_1_IN;
        private string MEASURE_REL_1_1_OUT;
        private string MEASURE_HIERARCHY;

        private string FIELD_DESCRIPTION;
        private string FIELD_CONTRACT;
        private string FIELD_FOLDER;
        private string FIELD_FOLDER_STRUCT;
        private string FIELD_BOOLEAN;
        private string FIELD_REQUIRED;
        private string FIELD_ARR1;
        private string FIELD_ARR2;
        private string FIELD_ARR3;
        private string FIELD_ARR4;
        private string FIELD_RESULT;
        #endregion
    }
}
