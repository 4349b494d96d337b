/*
 * Presents the settings of one external source's parent as editable rows of a WinForms
 * PropertyGrid, reading and writing straight through to that parent with no local copies.
 * SetObject points the wrapper and its nested Input and Output objects at the same source. Until
 * it has been called, or after it is called with null, every getter returns a default and every
 * setter does nothing. The contract booleans are bits of Parent.ContractFlag handled through
 * ExternalContractFlag, while cardinality and refresh mode are bits of the Settings integer on the
 * parent cast to ExternalMeasureSpace. Category choices come from the sibling spaces under the
 * parent's own parent.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

using CyraVex.Types.Attribute;

using CyraVex.Client;
using CyraVex.Document.Template.ExternalDataSpace;

namespace CyraVex.Designer.ExternalDataSpace
{
    /// <summary>
    /// Grid wrapper for one ExternalSource. Everything it edits lives on source.Parent, so Parent
    /// must be set whenever source is set.
    /// </summary>
    [TypeConverter(typeof(CyraVex.Types.Attribute.SimpleTypeConverter))]
    class PropertyGridSource
    {
        /// <summary>
        /// The edited source. Every property below tests this for null before it reaches
        /// source.Parent, so null is the "nothing selected" state.
        /// </summary>
        internal CyraVex.Document.Template.ExternalDataSpace.ExternalSource source = null;

        /// <summary>
        /// Contract input
        /// </summary>
        private InnerContractInput input = null;

        /// <summary>
        /// Contract output
        /// </summary>
        private InnerContractOutput output = null;

        public PropertyGridSource()
        {
            // Created once and kept; SetObject only repoints them, so expanded Input and Output
            // rows stay valid when the selection changes.
            input = new InnerContractInput();
            output = new InnerContractOutput();
        }

        /// <summary>
        /// Passing null is allowed and resets all three objects to their empty state, so the grid
        /// then shows defaults (null text, false, None, Lock).
        /// </summary>
        internal void SetObject(CyraVex.Document.Template.ExternalDataSpace.ExternalSource source)
        {
            // Input and output get the same source, so all three objects edit the same
            // ContractFlag.
            this.source = source;
            input.Source = source;
            output.Source = source;
        }

        [SimpleLocalizeAttribute("Property.CategoryIn.Contract", "Property.CategoryIn.Contract",
            "Property.Category.Contract")]
        public InnerContractInput Input
        {
            set
            {
                // An instance assigned here has no source until the next SetObject call, so its
                // rows read false and ignore edits until then.
                input = value;
            }
            get
            {
                return input;
            }
        }

        [SimpleLocalizeAttribute("Property.CategoryOut.Contract", "Property.CategoryOut.Contract",
            "Property.Category.Contract")]
        public InnerContractOutput Output
        {
            set
            {
                // As with Input, a replacement object stays unlinked until SetObject runs again.
                output = value;
            }
            get
            {
                return output;
            }
        }

        [SimpleLocalizeAttribute("Prop.Source.Name", "Prop.Source.Name.Desc", 
            "Property.Category.Common")]
        public string Name
        {
            get
            {
                if (source == null)
                    return null;

                // Reads through to the parent, so a change made elsewhere to the parent's Name
                // appears at the next grid refresh.
                return source.Parent.Name;
            }
            set
            {
                // Trim removes outer whitespace, so "  Sales " is stored as "Sales". Category and
                // TechName do the same, but Specification is stored as typed.
                if (source != null)
                    source.Parent.Name = value.Trim();
            }
        }

        [TypeConverter(typeof(CategoryList))]
        [SimpleLocalizeAttribute("Prop.Category.Name", "Prop.Category.Name.Desc", "Property.Category.Common")]
        public string Category
        {
            get
            {
                if (source == null)
                    return null;

                return source.Parent.Category;
            }
            set
            {
                if (source != null)
                    source.Parent.Category = value.Trim();
            }
        }

        [SimpleLocalizeAttribute("Prop.Specification.Name", "Prop.Specification.Name.Desc", 
            "Property.Category.Common")]
        public string Specification
        {
            get
            {
                if (source == null)
                    return null;

                return source.Parent.Specification;
            }
            set
            {
                // Specification is the one text property written without Trim, so its spacing is
                // kept exactly.
                if (source != null)
                    source.Parent.Specification = value;
            }
        }

        [SimpleLocalizeAttribute("Prop.TechName.Name", "Prop.TechName.Name.Desc",
            "Property.Category.Contract")]
        public string TechName
        {
            get
            {
                if (source == null)
                    return null;

                return source.Parent.TechName;
            }
            set
            {
                if (source != null)
                    source.Parent.TechName = value.Trim();
            }
        }


        [SimpleLocalizeAttribute("Prop.EnforcedArray", "Prop.EnforcedArray.Desc", 
            "Property.Category.Contract")]
        public bool EnforceArray
        {
            get
            {
                // Returns false rather than reading a flag when nothing is selected, matching the
                // contract rows in Input and Output.
                if (source == null)
                    return false;
                // Bit 4 of the parent's ContractFlag. Bits 0 to 3 hold the root and
                // single-hierarchy input and output flags.
                return ExternalContractFlag.IsEnforcedArray(source.Parent.ContractFlag);
            }
            set
            {
                // SetFlag takes the current flag, the new boolean and the index 4, and its result
                // replaces the whole ContractFlag. Only that index differs from the four contract
                // rows.
                if (source != null)
                    source.Parent.ContractFlag = ExternalContractFlag.SetFlag(source.Parent.ContractFlag, value, 4);
            }
        }

        /// <summary>
        /// Builds the Category drop-down from sibling spaces of the parent: non-empty categories
        /// only, each listed once, in first-seen order.
        /// </summary>
        internal TypeConverter.StandardValuesCollection CategoryList()
        {
            // Quick access to all elements in template
            if (source != null && source.Parent != null && source.Parent.Parent != null)
            {
                // The list both collects the results and is searched by Contains, which keeps
                // first-seen order at the cost of a linear search per space.
                List<String> q = new List<String>();
                foreach (ExternalMeasureSpace v in source.Parent.Parent.Spaces)
                {
                    // Null and empty categories are skipped, and repeats are dropped. For
                    // categories "A", "", "B", "A" the list is A, B.
                    if (!String.IsNullOrEmpty(v.Category) 
                        && !q.Contains(v.Category))
                        q.Add(v.Category);
                }

                // The list is passed in directly. No sorting is done, so the drop-down follows the
                // order of the Spaces collection.
                return new TypeConverter.StandardValuesCollection(q);
            }

            // Not possible to consider any kind of sources/space in device.
            return null;
        }

        [SimpleLocalizeAttribute("Prop.Cardinality.Name", "Prop.Cardinality.Desc",
            "Property.Category.Common")]
        public CardinalityUI Cardinality
        {
            get
            {
                // Settings exists only on ExternalMeasureSpace, so the parent must be one. For any
                // other parent type the casts here and in the setter throw InvalidCastException.
                if (source == null)
                    return CardinalityUI.None;

                // Cardinality is bits 11 and 12 of Settings. For example, Settings 4096 gives
                // (4096 >> 11) & 3 = 2, which is Date.
                return (CardinalityUI)((((ExternalMeasureSpace)source.Parent).Settings >> 11) & 3);
            }
            set
            {
                // ~6144 clears bits 11 and 12 (2048 + 4096), and the enum value is then shifted
                // into them, so other bits are kept. For example, Settings 130 set to Numeric
                // gives (130 & ~6144) | (1 << 11) = 2178, and the getter reads (2178 >> 11) & 3 =
                // 1.
                if (source != null)
                    ((ExternalMeasureSpace)source.Parent).Settings = (((ExternalMeasureSpace)source.Parent).Settings 
                        & (~6144)) | ((int)value << 11);
            }
        }

        [TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
        public enum CardinalityUI
        {
            [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeAttribute("Enums.Cardinal.None")]
            None = 0,

            [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeAttribute("Enums.Cardinal.Single")]
            Numeric = 1,

            [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeAttribute("Enums.Cardinal.Multi")]
            Date = 2
        }

        [SimpleLocalizeAttribute("Prop.Refresh.Name", "Prop.Refresh.Desc",
            "Property.Category.Contract")]
        public RefreshUI IsRefresh
        {
            get
            {
                // Lock is the default when nothing is selected, the same result as a clear bit 7.
                if (source == null)
                    return RefreshUI.Lock;

                // The refresh mode is bit 7 of Settings, 128: set means Dynamic, clear means Lock.
                return (((ExternalMeasureSpace)source.Parent).Settings & 
                        128) > 0 ? RefreshUI.Dynamic : RefreshUI.Lock;
            }
            set
            {
                if (source != null)
                {
                    // Only bit 7 changes, so cardinality and other Settings bits are kept.
                    if (value == RefreshUI.Lock)
                        ((ExternalMeasureSpace)source.Parent).Settings &= ~(int)ExternalMeasureSpace.MeasureSpaceSettings.IS_DYNAMIC_SPACE;
                    else
                        ((ExternalMeasureSpace)source.Parent).Settings |= (int)ExternalMeasureSpace.MeasureSpaceSettings.IS_DYNAMIC_SPACE;
                }
            }
        }

        [TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
        public enum RefreshUI
        {
            [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeAttribute("Enums.Refresh.Lock")]
            Lock = 0,

            [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeAttribute("Enums.Refresh.Dynamic")]
            Dynamic = 1,
        }

        #region Watch
        /// <summary>
        /// send as debug properties to the debugger
        /// </summary>
        [TypeConverter(typeof(DebugProperty.Converter))]
        [Editor(typeof(DebugProperty.Editor), typeof(System.Drawing.Design.UITypeEditor))]
        [Browsable(false)]
        public DebugProperty Debug
        {
            // A plain auto-property that SetObject never touches. Browsable(false) keeps it out of
            // the grid, so it is set and read only from code.
            get;
            set;
        }
        #endregion

        #region Inner Classes
        /// <summary>
        /// The input contract
        /// </summary>
        [TypeConverter(typeof(SimpleTypeConverter))]
        public class InnerContractInput
        {
            /// <summary>
            /// Set only by PropertyGridSource.SetObject, so this always matches the outer source.
            /// </summary>
            private CyraVex.Document.Template.ExternalDataSpace.ExternalSource source = null;

            /// <summary>
            /// Write-only. The nested object never exposes its source, and the only assignment in
            /// this code comes from SetObject.
            /// </summary>
            internal CyraVex.Document.Template.ExternalDataSpace.ExternalSource Source
            {
                set
                {
                    source = value;
                }
            }

            [SimpleLocalizeAttribute("Prop.Root.Name", "Prop.Root.Name.Desc",
                "Property.CategoryIn.Contract")]
            public bool RootInput
            {
                get
                {
                    // With no source this reports false, and the setter below ignores edits, as
                    // the outer properties do.
                    if (source == null)
                        return false;

                    // Root input is bit 0 of the parent's ContractFlag.
                    return ExternalContractFlag.IsRootInput(source.Parent.ContractFlag);
                }
                set
                {
                    // Index 0 is passed to SetFlag, and the result is written back to the parent's
                    // whole ContractFlag, which is shared with EnforceArray and the Output rows.
                    if (source != null)
                        source.Parent.ContractFlag = ExternalContractFlag.SetFlag(source.Parent.ContractFlag, value, 0);
                }
            }

            [SimpleLocalizeAttribute("Prop.SingleH.Name", "Prop.SingleH.Name.Desc",
                "Property.CategoryIn.Contract")]
            public bool SingleHierarchyInput
            {
                get
                {
                    if (source == null)
                        return false;

                    // Single hierarchy input is bit 2.
                    return ExternalContractFlag.IsSingleHierarchyInput(source.Parent.ContractFlag);
                }
                set
                {
                    // Index 2 is passed here. The other bits in the shared ContractFlag are kept
                    // in the value passed to SetFlag.
                    if (source != null)
                        source.Parent.ContractFlag = ExternalContractFlag.SetFlag(source.Parent.ContractFlag, value, 2);
                }
            }

            public override string ToString()
            {
                // Empty text keeps the collapsed Input row blank instead of showing the type name.
                return String.Empty;
            }
        }

        /// <summary>
        /// The output contract
        /// </summary>
        [TypeConverter(typeof(SimpleTypeConverter))]
        public class InnerContractOutput
        {
            /// <summary>
            /// Set only by PropertyGridSource.SetObject, together with the Input object's copy, so
            /// both nested objects edit the same parent flag.
            /// </summary>
            private CyraVex.Document.Template.ExternalDataSpace.ExternalSource source = null;

            internal CyraVex.Document.Template.ExternalDataSpace.ExternalSource Source
            {
                set
                {
                    source = value;
                }
            }

            [SimpleLocalizeAttribute("Prop.Root.Name", "Prop.Root.Name.Desc",
                "Property.CategoryOut.Contract")]
            public bool RootOutput
            {
                get
                {
                    if (source == null)
                        return false;

                    // Root output is bit 1 of the parent's ContractFlag.
                    return ExternalContractFlag.IsRootOutput(source.Parent.ContractFlag);
                }
                set
                {
                    // Index 1 is passed to SetFlag. Input and Output write the same ContractFlag
                    // integer, so one row's change is visible to the other at the next read.
                    if (source != null)
                        source.Parent.ContractFlag = ExternalContractFlag.SetFlag(source.Parent.ContractFlag, value, 1);
                }
            }

            [SimpleLocalizeAttribute("Prop.SingleH.Name", "Prop.SingleH.Name.Desc",
                "Property.CategoryOut.Contract")]
            public bool SingleHierarchyOutput
            {
                get
                {
                    if (source == null)
                        return false;

                    // Single hierarchy output is bit 3.
                    return ExternalContractFlag.IsSingleHierarchyOutput(source.Parent.ContractFlag);
                }
                set
                {
                    // Index 3 is passed here, the last of the four contract indexes used by the
                    // nested classes. EnforceArray uses index 4.
                    if (source != null)
                        source.Parent.ContractFlag = ExternalContractFlag.SetFlag(source.Parent.ContractFlag, value, 3);
                }
            }

            public override string ToString()
            {
                // Empty text keeps the collapsed Output row blank.
                return String.Empty;
            }
        }
        #endregion
    }
}
