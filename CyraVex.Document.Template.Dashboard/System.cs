/*
 * Holds the color, gradient, line style and sort order choices under namespace Enums.System, each
 * tagged for SimpleEnumLocalizeConverter with keys of the form "Enums.System.<enum>.<member>".
 * Because this namespace is named System, an unqualified System anywhere inside Enums resolves
 * here, which is why each TypeConverter attribute spells out global::System.ComponentModel. Every
 * list starts at 0, so a new field holds Solid, Horizontal, Solid or None respectively.
 */
using System;

namespace CyraVex.Document.Template.Dashboard {
    namespace Enums {
        namespace System {
       
            /// <summary>
            /// Tipo da cor 
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ColorType
            {
            
                /// <summary>
                /// Solid is 0 and so the default color type; Gradient is 1.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.System.ColorType.Solid")]   
                Solid = 0,


                /// <summary>
                /// Gradiente
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.System.ColorType.Gradient")]     
                Gradient = 1
            }

            /// <summary>
            /// Horizontal 0 and Vertical 1 come first, then the two diagonals at 2 and 3.
            /// ChartAxisLabelOrientation numbers Horizontal and Vertical the other way round.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum GradientType
            {
            


                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.System.GradientType.Horizontal")]    
                Horizontal = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.System.GradientType.Vertical")]         
                Vertical = 1,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.System.GradientType.ForwardDiagonal")]
                ForwardDiagonal = 2,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.System.GradientType.BackwardDiagonal")]     
                BackwardDiagonal = 3
            }


            /// <summary>
            /// Solid 0 to DashDotDot 4, with no None. ShapeBorderStyle and ChartLineStyle give the
            /// same names numbers one higher, so LineStyle.Dot, 2, cast to ShapeBorderStyle becomes
            /// Dash.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum LineStyle {

                /// <summary>
                /// Sólida
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.System.LineStyle.Solid")]   
                Solid = 0,


                /// <summary>
                /// Tracejada
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.System.LineStyle.Dash")]        
                Dash=1,


                /// <summary>
                /// Pontilhada
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.System.LineStyle.Dot")]         
                Dot = 2,


                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.System.LineStyle.DashDot")]          
                DashDot = 3,

                /// <summary>
                /// DashDotDot, 4, is DashDot in ShapeBorderStyle and ChartLineStyle.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.System.LineStyle.DashDotDot")]
                DashDotDot = 4
                

            }
            /// <summary>
            /// None is 0, so an unset OrderType is None; Ascending is 1 and Descending is 2.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum OrderType
            {
            
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.System.OrderType.None")]   
                None = 0 ,

                /// <summary>
                /// Ascendente
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.System.OrderType.Ascending")]    
                Ascending = 1 ,

                 /// <summary>
                /// Descendente
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.System.OrderType.Descending")]    
                Descending = 2 
            }
        }
    }
}
