/*
 * A combo box item that holds an id, an image type, a field name, a space name and a brush, each
 * set once by the constructor. The type is returned as the image index, the space as the
 * description and the field name by ToString. GetDescriptionColor returns the stored brush.
 */
using System.Drawing;
using DalnoVo.Controls;

namespace CyraVex.Designer.ExternalDataSpace
{
	#region Class ComboCalcItem (1) 

	internal class ComboCalcItem : ExpandComboItem, IExpandComboColor
    {
	    #region Fields (5) 

        private Brush color;
        internal int Id;
        private string field;
        private string space;
        private int type;

	    #endregion Fields 

	    #region Constructors (1) 

        /// <summary>
        /// Stores the arguments as given without checks, so a null field or space is returned as is
        /// by ToString and Description.
        /// </summary>
        internal ComboCalcItem(int id, int type, string field, string space, Brush color)
            :base()
        {
            this.Id = id;
            this.type = type;
            this.field = field;
            this.space = space;
            this.color = color;
        }

	    #endregion Constructors 


        #region IExpandComboColor Members

        public Brush GetDescriptionColor()
        {
            return color;
        }

        #endregion
        
        #region Properties (2) 

        internal override int ImageIndex
        {
            get { return this.type; }
        }


        internal override string Description
        {
            get { return space; }
        }

	    #endregion Properties 

	    #region Methods (1) 

        /// <summary>
        /// The field name, not the space name, is the text this item gives as its string.
        /// </summary>
        public override string ToString()
        {
            return field;
        }

        #endregion Methods 
    }
	#endregion Class ComboCalcItem 
}
