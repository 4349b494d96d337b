/*
 * Alignment and border style lists under Enums.Web, each starting with NotSet at 0 so that a new
 * field holds NotSet. Each list is tagged for SimpleEnumLocalizeConverter with keys of the form
 * "Enums.Web.<enum>.<member>". BorderStyle numbers Dotted 1, Solid 2 and Double 3, so its Solid
 * differs from ShapeBorderStyle, where Solid is 1 and 2 means Dash.
 */
using System;

namespace CyraVex.Document.Template.Dashboard {
    namespace Enums {

      namespace Web {
        /// <summary>
        /// Estilo de borda 
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
        public enum BorderStyle
        {
            /// <summary>
            /// Não configurado 
            /// </summary>
            [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Web.BorderStyle.NotSet")]
            NotSet = 0,

            /// <summary>
            /// Pontilhado
            /// </summary>
            [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Web.BorderStyle.Dotted")]
            Dotted = 1,

            /// <summary>
            /// Solido
            /// </summary>
            [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Web.BorderStyle.Solid")]
            Solid = 2,

            /// <summary>
            /// Duplo
            /// </summary>
            [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Web.BorderStyle.Double")]
            Double = 3
        }

        /// <summary>
        /// Alinhamento horizontal
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
        public enum HorizontalAlign
        {
        
            /// <summary>
            /// Não configurado 
            /// </summary>
            [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Web.HorizontalAlign.NotSet")] 
            NotSet = 0,

            /// <summary>
            /// Left 1, Center 2 and Right 3 sit one above ChartTitleAlignment's Left 0, Center 1
            /// and Right 2, because NotSet takes 0.
            /// </summary>
            [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Web.HorizontalAlign.Left")] 
            Left = 1,
            [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Web.HorizontalAlign.Center")] 
            Center = 2,
            [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Web.HorizontalAlign.Right")] 
            Right = 3
        }


        /// <summary>
        /// Alinhamento vertical
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
        public enum VerticalAlign
        {
            /// <summary>
            /// Não configurado 
            /// </summary>
            [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Web.VerticalAlign.NotSet")] 
            NotSet = 0,

            /// <summary>
            /// Top 1, Middle 2 and Bottom 3 count downward, the same as GaugeLabelAlignment and the
            /// reverse of StatusValue, where Top is 3.
            /// </summary>
            [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Web.VerticalAlign.Top")] 
            Top = 1,

            [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Web.VerticalAlign.Middle")] 
            Middle = 2,

            [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Web.VerticalAlign.Bottom")] 
            Bottom = 3
        }
      }
    }
}
