/*
 * Maps one AdditiveModelEnum choice onto three ColumnSettingsValueEnum fields of a parent
 * IAdditiveModel (AdditiveModel, AdditiveModelFirst, AdditiveModelRange), in both directions. The
 * ModelType getter tests those flags in a fixed order and derives a single value. The setter
 * writes all three fields at once. The class holds no model state of its own, so reads and writes
 * always go to whichever parent is current. Both properties are hidden from property browsers.
 */
using System.ComponentModel;

namespace CyraVex.Document.Template.DataSpace
{
    public class AdditiveModelProperty
    {
        /// <summary>
        /// The object that actually stores the three settings fields; ModelType reads and writes
        /// them through this reference.
        /// </summary>
        private IAdditiveModel parent;
        public AdditiveModelProperty(IAdditiveModel parent)
        {
            this.parent = parent;
        }
        [Browsable(false)]
        public AdditiveModelEnum ModelType
        {
            get
            {
                // Inherit is tested before No, so an AdditiveModel carrying the Inherit flag
                // yields Inherit whatever its other flags are; the First and Range fields are
                // consulted only when neither test matches.
                if ((parent.AdditiveModel & ColumnSettingsValueEnum.Inherit) == ColumnSettingsValueEnum.Inherit)
                {
                    return AdditiveModelEnum.Inherit;
                }
                else if ((parent.AdditiveModel & ColumnSettingsValueEnum.No) == ColumnSettingsValueEnum.No)
                {
                    return AdditiveModelEnum.None;
                }
                else
                {
                    // First and Range collapse to two booleans, and the pair picks one of four
                    // values: for example, First not Yes and Range Yes gives LastRange.
                    bool bFirst = false;
                    if ((parent.AdditiveModelFirst & ColumnSettingsValueEnum.Yes) == ColumnSettingsValueEnum.Yes)
                    {
                        bFirst = true;
                    }
                    bool bRange = false;
                    if ((parent.AdditiveModelRange & ColumnSettingsValueEnum.Yes) == ColumnSettingsValueEnum.Yes)
                    {
                        bRange = true;
                    }
                    if (bFirst)
                    {
                        if (bRange)
                        {
                            return AdditiveModelEnum.FirstRange;
                        }
                        else
                        {
                            return AdditiveModelEnum.First;
                        }
                    }
                    else
                    {
                        if (bRange)
                        {
                            return AdditiveModelEnum.LastRange;
                        }
                        else
                        {
                            return AdditiveModelEnum.Last;
                        }
                    }
                }
            }
            set
            {
                // Every case writes all three fields, so no First or Range value left from an
                // earlier choice survives the change.
                switch (value)
                {
                    case AdditiveModelEnum.First:
                        parent.AdditiveModel = ColumnSettingsValueEnum.Yes;
                        parent.AdditiveModelFirst = ColumnSettingsValueEnum.Yes;
                        parent.AdditiveModelRange = ColumnSettingsValueEnum.No;
                        break;

                    case AdditiveModelEnum.Last:
                        parent.AdditiveModel = ColumnSettingsValueEnum.Yes;
                        parent.AdditiveModelFirst = ColumnSettingsValueEnum.No;
                        parent.AdditiveModelRange = ColumnSettingsValueEnum.No;
                        break;

                    case AdditiveModelEnum.FirstRange:
                        parent.AdditiveModel = ColumnSettingsValueEnum.Yes;
                        parent.AdditiveModelFirst = ColumnSettingsValueEnum.Yes;
                        parent.AdditiveModelRange = ColumnSettingsValueEnum.Yes;
                        break;

                    case AdditiveModelEnum.LastRange:
                        parent.AdditiveModel = ColumnSettingsValueEnum.Yes;
                        parent.AdditiveModelFirst = ColumnSettingsValueEnum.No;
                        parent.AdditiveModelRange = ColumnSettingsValueEnum.Yes;
                        break;

                    case AdditiveModelEnum.Inherit:
                        parent.AdditiveModel = ColumnSettingsValueEnum.Inherit;
                        parent.AdditiveModelFirst = ColumnSettingsValueEnum.Inherit;
                        parent.AdditiveModelRange = ColumnSettingsValueEnum.Inherit;
                        break;

                    // Reached for None or any other value: switches the model off and resets First
                    // and Range to Inherit.
                    default:
                        parent.AdditiveModel = ColumnSettingsValueEnum.No;
                        parent.AdditiveModelFirst = ColumnSettingsValueEnum.Inherit;
                        parent.AdditiveModelRange = ColumnSettingsValueEnum.Inherit;
                        break;
                }
            }
        }

        /// <summary>
        /// Replacing the parent redirects all later ModelType reads and writes to the new object;
        /// nothing is copied across from the old one.
        /// </summary>
        [Browsable(false)]
        public IAdditiveModel Parent
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
            }
        }
    }
}
