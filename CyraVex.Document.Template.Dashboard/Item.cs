/*
 * Lists the closed choices that dashboard items offer: chart, axis, legend, gauge, shape, line,
 * link, status, table column, progress and time selection options. Each enum takes
 * SimpleEnumLocalizeConverter as its TypeConverter and gives each member a key of the form
 * "Enums.Item.<enum>.<member>", so the display text sits behind the key rather than in the member
 * name. Every member has an explicit number. All lists start at 0 except ChartLineStyle and
 * GaugeLabelAlignment, which start at 1. Several lists reuse names with different numbers, so
 * converting between them by name keeps the meaning, and converting by integer keeps it only where
 * the numbers line up as noted at each enum.
 */
using System;
using System.ComponentModel;

namespace CyraVex.Document.Template.Dashboard {
    namespace Enums {
        namespace Item {

          
            /// <summary>
            /// Auto is 0, and the four sides follow clockwise from North as 1 to 4. LineDirection
            /// uses the same names with diagonals in between, so the numbers differ:
            /// ArrowDirection.East is 2, while (LineDirection)2 is NorthEast and LineDirection.East
            /// is 3.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ArrowDirection {
                /// <summary>
                /// As the 0 member, Auto is what a new or unassigned ArrowDirection field holds.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ArrowDirection.Auto")]
                Auto = 0,
                
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ArrowDirection.North")]
                North = 1,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ArrowDirection.East")]
                East = 2,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ArrowDirection.South")]
                South = 3,

                /// <summary>
                /// West, 4, is the highest value; a larger number casts without error but has no
                /// name here.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ArrowDirection.West")]
                West = 4
            }




            /// <summary>
            /// Posição do título 
            /// </summary>   
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ChartXAxisTitlePlacement {
                /// <summary>
                /// Left, Center and Right take 0 to 2, the same numbers as ChartTitleAlignment, so
                /// an integer cast between the two keeps the position.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartXAxisTitlePlacement.Left")]
                Left = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartXAxisTitlePlacement.Center")]
                Center = 1,


                /// <summary>
                /// The comma after the last member is accepted by C# and changes no value.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartXAxisTitlePlacement.Right")]
                Right = 2,

            }




            /// <summary>
            /// Orientação do rótulo
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ChartAxisLabelOrientation {
                /// <summary>
                /// Vertical is 0 and so the default orientation. GradientType in Enums.System uses
                /// the reverse order, Horizontal 0 and Vertical 1, so an integer cast between the
                /// two lists swaps them.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartAxisLabelOrientation.Vertical")]
                Vertical = 0,

                /// <summary>
                /// Horizontal is 1 here, as in PerformanceMapType, but PerformanceMapType.Vertical
                /// is 2, not 0.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartAxisLabelOrientation.Horizontal")]
                Horizontal = 1

            }

            /// <summary>
            /// None 0 comes first, then Solid 1, Dash 2 and Dot 3, which match the first four
            /// numbers of ShapeBorderStyle. Enums.System.LineStyle has no None and starts Solid at
            /// 0, so (LineStyle)(int)ChartAxisLineStyle.Dash gives Dot.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ChartAxisLineStyle {
                /// <summary>
                /// Nenhum
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartAxisLineStyle.None")]
                None = 0,


                /// <summary>
                /// Sólida
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartAxisLineStyle.Solid")]
                Solid = 1,


                /// <summary>
                /// Tracejado
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartAxisLineStyle.Dash")]
                Dash = 2,


                /// <summary>
                /// Pontilhado
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartAxisLineStyle.Dot")]
                Dot = 3,



            }


        
            /// <summary>
            /// Auto 0, then Top 1, Bottom 2 and TopBottom 3. TopBottom equals Top | Bottom
            /// numerically, but the enum carries no Flags attribute, so the four members are
            /// separate choices, and ToString on 3 gives "TopBottom".
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ChartAxisMarginType {       
                /// <summary>
                /// Auto, 0, is what an unassigned margin type holds.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartAxisMarginType.Auto")]
                Auto = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartAxisMarginType.Top")]
                Top = 1,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartAxisMarginType.Bottom")]
                Bottom = 2,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartAxisMarginType.TopBottom")]
                TopBottom = 3,


            }


            /// <summary>
            /// Mostrar marca externa
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ChartExternalMark {        
                /// <summary>
                /// None 0, Percent 1 and Value 2 have the same numbers as in TableColumnStringType,
                /// so (TableColumnStringType)(int)ChartExternalMark.Value is
                /// TableColumnStringType.Value.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartExternalMark.None")]
                None = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartExternalMark.Percent")]
                Percent = 1,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartExternalMark.Value")]
                Value = 2,
            }

            /// <summary>
            /// Mostrar marca interna
            /// </summary>
            
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ChartInternalMark {

                /// <summary>
                /// Unlike ChartExternalMark, this list has no None, so Percent takes 0 and is what
                /// an unassigned field holds. Value is 1 here but 2 in ChartExternalMark, so
                /// casting ChartInternalMark.Value to ChartExternalMark yields Percent.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartInternalMark.Percent")]
                Percent = 0,
                
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartInternalMark.Value")]
                Value  = 1,

                /// <summary>
                /// Detail, 2, exists only in this list; cast to ChartExternalMark, 2 becomes Value.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartInternalMark.Detail")]
                Detail  = 2
              
            }

            /// <summary>
            /// Orientação da marca interna
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ChartInternalMarkLabelDirection {
            
                /// <summary>
                /// Radial is 0 and the default. Ortogonal here and Orthogonal in GaugeLabelAngle
                /// are different names, so Enum.Parse from one list to the other fails for that
                /// member. The numbers differ too: 1 here, 2 there.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartInternalMarkLabelDirection.Radial")]
                Radial = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartInternalMarkLabelDirection.Ortogonal")]
                Ortogonal = 1,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartInternalMarkLabelDirection.Horizontal")]
                Horizontal = 2,

                /// <summary>
                /// HorizontalCenter, 3, is the highest value.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartInternalMarkLabelDirection.HorizontalCenter")]
                HorizontalCenter = 3

            }



            /// <summary>
            /// Default 0 is followed by Left 1, Right 2, Top 3 and Bottom 4. ChartTitlePlacement
            /// lists the same four sides in the same order but from 0, so each side here is one
            /// higher: legend Top 3 corresponds to ChartTitlePlacement.Top 2.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ChartLegendPlacement {
                /// <summary>
                /// Default, 0, is what an unassigned legend placement holds.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartLegendPlacement.Default")]
                Default = 0,
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartLegendPlacement.Left")]
                Left = 1,
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartLegendPlacement.Right")]
                Right = 2,
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartLegendPlacement.Top")]
                Top = 3,
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartLegendPlacement.Bottom")]
                Bottom = 4
            }






            /// <summary>
            /// Numbering starts at 1, so the language default 0, which a new field or
            /// default(ChartLineStyle) holds, has no name, and Enum.IsDefined returns false for it.
            /// The values 1 to 5 match ShapeBorderStyle from Solid to DashDotDot, while
            /// Enums.System.LineStyle gives the same five names 0 to 4.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ChartLineStyle {
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartLineStyle.Solid")]
                Solid = 1,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartLineStyle.Dash")]
                Dash = 2,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartLineStyle.Dot")]
                Dot = 3,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartLineStyle.DashDot")]
                DashDot = 4,

                /// <summary>
                /// DashDotDot is 5 here and in ShapeBorderStyle, but 4 in Enums.System.LineStyle.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartLineStyle.DashDotDot")]
                DashDotDot = 5
            }




            /// <summary>
            /// Layout do gráfico de pizza 
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ChartPieShadowStyle {
                /// <summary>
                /// Nenhum
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartPieShadowStyle.None")]
                None = 0,

                 /// <summary>
                /// Uniforme
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartPieShadowStyle.Uniform")]
                Uniform = 1,
                 /// <summary>
                /// Gradativo
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartPieShadowStyle.Gradual")]
                Gradual = 2
            }



            /// <summary>
            /// None 0, Details 1 and Normalized 2 are the same names and numbers as in
            /// ChartSerieDetailLine, so an integer cast between the two keeps the meaning; only the
            /// key prefixes differ.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ChartSerieDetailArea {

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartSerieDetailArea.None")]
                None = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartSerieDetailArea.Details")]
                Details = 1,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartSerieDetailArea.Normalized")]
                Normalized = 2

            }



            /// <summary>
            /// Same three members and numbers as ChartSerieDetailArea, under the key prefix
            /// "Enums.Item.ChartSerieDetailLine.".
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ChartSerieDetailLine {

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartSerieDetailLine.None")]
                None = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartSerieDetailLine.Details")]
                Details = 1,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartSerieDetailLine.Normalized")]
                Normalized = 2

            }



            /// <summary>
            /// Continuous is 0 and therefore the default; Cut is 1. TableProgressCalculation also
            /// gives Continuous 0.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ChartSerieEdge {
                
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartSerieEdge.Continuous")]
                Continuous = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartSerieEdge.Cut")]
                Cut = 1

         
            }


        

            /// <summary>
            /// Tipo de rótulo da série 
            /// </summary>  
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ChartSerieLabelType {

                /// <summary>
                /// Valor da série
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartSerieLabelType.Solid")]
                Solid = 0,


                /// <summary>
                /// Valores do detalhamento
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartSerieLabelType.Details")]
                Details = 1,


                /// <summary>
                /// Valores da série e do detalhamento
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartSerieLabelType.SolidDetails")]
                SolidDetails = 2      
            }


            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ChartSerieType {
            
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartSerieType.Bar")]
                Bar = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartSerieType.Line")]
                Line = 1,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartSerieType.Area")]
                Area = 2,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartSerieType.LineSpline")]
                LineSpline = 3,

                /// <summary>
                /// AreaSpline, 4, is the highest value; read as a ChartType, 4 is Bar.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartSerieType.AreaSpline")]
                AreaSpline = 4




            }



            /// <summary>
            /// Formato da marca 
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ChartSerieShape {
            
                /// <summary>
                /// Shape1 to Shape10 are numbered 0 to 9, so ShapeN has the value N minus 1: Shape1
                /// is 0 and the default, and Shape4 is 3.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartSerieShape.Shape1")]
                Shape1 = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartSerieShape.Shape2")]
                Shape2 = 1,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartSerieShape.Shape3")]
                Shape3 = 2,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartSerieShape.Shape4")]
                Shape4 = 3,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartSerieShape.Shape5")]
                Shape5 = 4,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartSerieShape.Shape6")]
                Shape6 = 5,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartSerieShape.Shape7")]
                Shape7 = 6,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartSerieShape.Shape8")]
                Shape8 = 7,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartSerieShape.Shape9")]
                Shape9 = 8,

                /// <summary>
                /// Shape10 is 9, the last; 10 and above have no name.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartSerieShape.Shape10")]
                Shape10 = 9

         
            }

          
            /// <summary>
            /// Left 0, Center 1, Right 2. Enums.Web.HorizontalAlign has the same three names one
            /// higher, after its NotSet 0, so ChartTitleAlignment.Center 1 pairs with
            /// HorizontalAlign.Center 2.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ChartTitleAlignment {      
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartTitleAlignment.Left")]
                Left = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartTitleAlignment.Center")]
                Center = 1,

                /// <summary>
                /// Right, 2, is also the number of ChartXAxisTitlePlacement.Right.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartTitleAlignment.Right")]
                Right = 2

            }



            /// <summary>
            /// Left 0, Right 1, Top 2, Bottom 3, one lower than the same sides in
            /// ChartLegendPlacement, which keeps 0 for Default. Casting ChartLegendPlacement.Left,
            /// 1, directly here gives Right.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ChartTitlePlacement {
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartTitlePlacement.Left")]
                Left = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartTitlePlacement.Right")]
                Right = 1,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartTitlePlacement.Top")]
                Top = 2,

                /// <summary>
                /// Bottom, 3, is the highest value; in ChartLegendPlacement, 3 means Top.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartTitlePlacement.Bottom")]
                Bottom = 3


            }



            /// <summary>
            /// Tipo do gráfico
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ChartType {

                /// <summary>
                /// Bubble is 0 and so the default chart type; PerformanceMap, Pie and Mixed follow
                /// as 1 to 3.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartType.Bubble")]
                Bubble = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartType.PerformanceMap")]
                PerformanceMap = 1,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartType.Pie")]
                Pie = 2,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartType.Mixed")]
                Mixed = 3,

                /// <summary>
                /// From Bar at 4 to AreaSpline at 8, the names repeat ChartSerieType in the same
                /// order, each 4 higher.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartType.Bar")]
                Bar = 4,


                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartType.Line")]
                Line = 5,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartType.Area")]
                Area = 6,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartType.LineSpline")]
                LineSpline = 7,

                /// <summary>
                /// AreaSpline, 8, is the last member; ChartSerieType.AreaSpline is 4.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartType.AreaSpline")]
                AreaSpline = 8
            }


            /// <summary>
            /// Bottom is 0 and the default; Top is 1.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ChartXAxisPlacement
            {
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartXAxisPlacement.Bottom")]
                Bottom = 0,
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartXAxisPlacement.Top")]
                Top = 1
            }




            /// <summary>
            /// Numbered from the bottom upward: Bottom 0, Middle 1, Top 2. GaugeLabelAlignment and
            /// Enums.Web.VerticalAlign count from the top instead, so Bottom 0 cast to
            /// GaugeLabelAlignment has no name, and cast to VerticalAlign it is NotSet.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ChartYAxisTitlePlacement {
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartYAxisTitlePlacement.Bottom")]
                Bottom = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartYAxisTitlePlacement.Middle")]
                Middle = 1,

                /// <summary>
                /// Top, 2, reads as Middle in GaugeLabelAlignment and in VerticalAlign.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartYAxisTitlePlacement.Top")]
                Top = 2


            }




            /// <summary>
            /// Left is 0 and the default; Right is 1.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ChartYAxisPlacement
            {

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartYAxisPlacement.Left")]
                Left = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ChartYAxisPlacement.Right")]
                Right = 1

            }


            /// <summary>
            /// Formato da shape do itemdata 'Equação'
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum EquationShape {            
                /// <summary>
                /// Addition is 0 and the default; the six operators run from 0 to 5 in the order
                /// declared.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.EquationShape.Addition")]
                Addition = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.EquationShape.Subtraction")]
                Subtraction = 1,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.EquationShape.Multiplication")]
                Multiplication = 2,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.EquationShape.Division")]
                Division = 3,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.EquationShape.Equality")]
                Equality = 4,

                /// <summary>
                /// Inequality, 5, is the last member; the comma after it is accepted by C#.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.EquationShape.Inequality")]
                Inequality = 5,

            }


            /// <summary>
            /// Numbering starts at 1 with Top, so the default 0 has no name, and Enum.IsDefined
            /// returns false for a field never set. Top 1, Middle 2 and Bottom 3 are the same
            /// numbers as Enums.Web.VerticalAlign, and the reverse of StatusValue, where Top is 3.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum GaugeLabelAlignment
            {

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.GaugeLabelAlignment.Top")]
                Top = 1,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.GaugeLabelAlignment.Middle")]
                Middle = 2,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.GaugeLabelAlignment.Bottom")]
                Bottom = 3

            }


            /// <summary>
            /// Default 0, Intelligent 1, Orthogonal 2, Horizontal 3. Horizontal is 3 here but 2 in
            /// ChartInternalMarkLabelDirection, so the two label direction lists do not share
            /// numbers.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum GaugeLabelAngle
            {

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.GaugeLabelAngle.Default")]
                Default = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.GaugeLabelAngle.Intelligent")]
                Intelligent = 1,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.GaugeLabelAngle.Orthogonal")]
                Orthogonal = 2,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.GaugeLabelAngle.Horizontal")]
                Horizontal = 3

            }


            /// <summary>
            /// Forma do Ponteiro 
            /// </summary>   
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum GaugeNeedleShape {

                /// <summary>
                /// Reta Curta
                /// </summary>    
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.GaugeNeedleShape.Straight")]
                Straight = 0,
            
                /// <summary>
                /// Short and long variants alternate: Straight 0 and StraightLong 1, Needle 2 and
                /// NeedleLong 3, Arrow 4 and ArrowLong 5. For 0 to 5, an odd number is the long
                /// form of the even number below it.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.GaugeNeedleShape.StraightLong")]
                StraightLong = 1,

                /// <summary>
                /// Pontudo Curto
                /// </summary> 
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.GaugeNeedleShape.Needle")]
                Needle = 2,

                 /// <summary>
                /// Pontudo Longo
                /// </summary> 
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.GaugeNeedleShape.NeedleLong")]
                NeedleLong = 3,

                /// <summary>
                /// Flecha 
                /// </summary>   
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.GaugeNeedleShape.Arrow")]
                Arrow = 4,

                /// <summary>
                /// ArrowLong, 5, closes the short and long pairs.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.GaugeNeedleShape.ArrowLong")]       
                ArrowLong = 5,


                /// <summary>
                /// ArrowShort, 6, comes after the pairs, so the even and odd rule above does not
                /// cover it.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.GaugeNeedleShape.ArrowShort")]       
                ArrowShort = 6
            }




            /// <summary>
            /// Tipo do gauge 
            /// </summary>     
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum GaugeType
            {
            
                /// <summary>
                /// None is 0 and the default gauge type; the three shapes follow as 1 to 3.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.GaugeType.None")]    
                None = 0,
                

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.GaugeType.Circular")]       
                Circular = 1,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.GaugeType.HalfCircular")] 
                HalfCircular = 2,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.GaugeType.MultiShape")]
                MultiShape = 3
            }


            /// <summary>
            /// Trapezoid 0 is the default, through Diamond 4. Shared names take different numbers
            /// across the shape lists: Triangle is 1 here, 2 in LineCap and 6 in StatusShape;
            /// Rectangle is 2 here, 1 in ShapeType and 5 in StatusShape.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum GaugeTickShape
            {

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.GaugeTickShape.Trapezoid")]
                Trapezoid = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.GaugeTickShape.Triangle")]
                Triangle = 1,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.GaugeTickShape.Rectangle")]
                Rectangle = 2,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.GaugeTickShape.Line")]
                Line = 3,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.GaugeTickShape.Diamond")]
                Diamond = 4
            }


            /// <summary>
            /// Static is 0 and the default; Dynamic is 1 and External is 2.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ImageType {
            
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ImageType.Static")]
                Static = 0,
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ImageType.Dynamic")]
                Dynamic = 1,
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ImageType.External")]
                External = 2


            }

            /// <summary>
            /// The plain ends Square 0, Round 1 and Triangle 2 come first, then the anchor forms
            /// from SquareAnchor 3 to ArrowAnchor 6. SquareAnchor and RoundAnchor are each 3 above
            /// their plain form, which does not hold for Triangle, since 5 is DiamondAnchor.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum LineCap {

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.LineCap.Square")]
                Square = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.LineCap.Round")]
                Round = 1,
                
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.LineCap.Triangle")]
                Triangle = 2,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.LineCap.SquareAnchor")]
                SquareAnchor = 3,
                
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.LineCap.RoundAnchor")]
                RoundAnchor = 4,
                
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.LineCap.DiamondAnchor")]
                DiamondAnchor = 5,
                
                /// <summary>
                /// ArrowAnchor, 6, is the last member.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.LineCap.ArrowAnchor")]
                ArrowAnchor = 6
            }

            /// <summary>
            /// Auto is 0, then the eight compass points run clockwise from North 1 to NorthWest 8.
            /// Opposite points are 4 apart, for example North 1 and South 5, or East 3 and West 7.
            /// The four main points are the odd numbers, unlike ArrowDirection, where East is 2.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum LineDirection {
                 [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.LineDirection.Auto")]
                Auto = 0,
                 [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.LineDirection.North")]
                North = 1,
                 [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.LineDirection.NorthEast")]
                NorthEast = 2 ,
                 [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.LineDirection.East")]
                East = 3,
                 [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.LineDirection.SouthEast")]
                SouthEast = 4 ,
                 [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.LineDirection.South")]
                South = 5,
                 [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.LineDirection.SouthWest")]
                SouthWest = 6,
                 [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.LineDirection.West")]
                West = 7 ,
                 /// <summary>
                 /// NorthWest, 8, is the highest value. Arithmetic that steps clockwise past it has
                 /// to skip 0, which is Auto and not a direction.
                 /// </summary>
                 [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.LineDirection.NorthWest")]
                NorthWest = 8
            }

            /// <summary>
            /// Panel 0 and Url 1, with no None. LinkType puts None 0 in front of the same names, so
            /// a LinkType number is the LinkTableType number plus 1: Url is 1 here and 2 there.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum LinkTableType {
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.LinkTableType.Panel")]
                Panel = 0,
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.LinkTableType.Url")]
                Url = 1

            }


            /// <summary>
            /// None, 0, is the default link type; casting LinkTableType.Panel, 0, straight to this
            /// list gives None.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum LinkType {
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.LinkType.None")]
                None = 0,
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.LinkType.Panel")]
                Panel = 1,
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.LinkType.Url")]
                Url = 2


            }


            /// <summary>
            /// The five hierarchy scopes are numbered 0 to 4, with All as the default. Appending a
            /// member after OnlyParent keeps every existing number.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ObjectHierarchyType
            {
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ObjectHierarchyType.All")]  
                All = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ObjectHierarchyType.OnlyChildren")]  
                OnlyChildren = 1,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ObjectHierarchyType.DirectChildren")]  
                DirectChildren = 2,


                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ObjectHierarchyType.OnlyDirectChildren")]  
                OnlyDirectChildren = 3,


                /// <summary>
                /// OnlyParent, 4, is the last member.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ObjectHierarchyType.OnlyParent")]  
                OnlyParent = 4
    

            }

            /// <summary>
            /// Default is 0 and Local is 1.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ObjectSelectStyle {
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ObjectSelectStyle.Default")]
                Default = 0,
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ObjectSelectStyle.Local")]
                Local = 1
            }

            /// <summary>
            /// Single 0 is the default, then Multi 1 and SingleBottom 2, so the two single forms
            /// are not adjacent numbers.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ObjectSelectType {
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ObjectSelectType.Single")]
                Single = 0,
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ObjectSelectType.Multi")]
                Multi = 1,
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ObjectSelectType.SingleBottom")]
                SingleBottom = 2
            }

          

            /// <summary>
            /// Mixed is 0 and the default; Horizontal is 1 and Vertical is 2.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum PerformanceMapType {
            
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.PerformanceMapType.Mixed")]
                Mixed = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.PerformanceMapType.Horizontal")]
                Horizontal = 1,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.PerformanceMapType.Vertical")]
                Vertical = 2



            }


            /// <summary>
            /// None 0, Solid 1, Dash 2, Dot 3, DashDot 4, DashDotDot 5. Values 1 to 5 match
            /// ChartLineStyle and 0 to 3 match ChartAxisLineStyle, so integer casts into either
            /// list keep the name within those ranges. Enums.System.LineStyle is shifted by one,
            /// with Solid at 0.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ShapeBorderStyle {
            
            
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ShapeBorderStyle.None")]
                None = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ShapeBorderStyle.Solid")]
                Solid = 1,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ShapeBorderStyle.Dash")]
                Dash = 2,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ShapeBorderStyle.Dot")]
                Dot = 3,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ShapeBorderStyle.DashDot")]
                DashDot = 4 ,


                /// <summary>
                /// DashDotDot is 5 here and in ChartLineStyle.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ShapeBorderStyle.DashDotDot")]
                DashDotDot = 5 
            }

            /// <summary>
            /// Line is 0 and the default, followed by Rectangle 1, Ellipse 2, Arrow 3 and Equation
            /// 4.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ShapeType {            
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ShapeType.Line")]
                Line = 0 ,
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ShapeType.Rectangle")]
                Rectangle = 1,
                  [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ShapeType.Ellipse")]
                Ellipse = 2,
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ShapeType.Arrow")]
                Arrow = 3,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ShapeType.Equation")]
                Equation = 4
            }

            /// <summary>
            /// Default is 0 and Custom is 1.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum StatusMode
            {
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.StatusMode.Default")]          
                Default = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.StatusMode.Custom")]          
                Custom = 1
            }

            /// <summary>
            /// Circle 0 is the default, and the four arrows 1 to 4 run Up, Down, Left, Right, not
            /// the clockwise order of ArrowDirection. ArrowDirection.East, 2, cast here gives
            /// ArrowDown.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum StatusShape
            {

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.StatusShape.Circle")]
                Circle = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.StatusShape.ArrowUp")]
                ArrowUp = 1,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.StatusShape.ArrowDown")]
                ArrowDown = 2,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.StatusShape.ArrowLeft")]
                ArrowLeft = 3,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.StatusShape.ArrowRight")]
                ArrowRight = 4,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.StatusShape.Rectangle")]
                Rectangle = 5,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.StatusShape.Triangle")]
                Triangle = 6,

                /// <summary>
                /// Star, 7, is the last member.
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.StatusShape.Star")]
                Star = 7

            }

            /// <summary>
            /// Case 0 and Point 1 are the same names and numbers as in TableColumnStatusType, so an
            /// integer cast between them keeps the meaning.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum StatusType {
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.StatusType.Case")]          
                Case = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.StatusType.Point")]          
                Point = 1
            }


            /// <summary>
            /// None 0, then Bottom 1, Middle 2 and Top 3, counted from the bottom up.
            /// GaugeLabelAlignment and VerticalAlign give Top 1 and Bottom 3, so StatusValue.Top,
            /// 3, cast to either becomes Bottom.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum StatusValue
            {
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.StatusValue.None")]
                None = 0,
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.StatusValue.Bottom")]           
                Bottom = 1,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.StatusValue.Middle")]           
                Middle = 2,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.StatusValue.Top")]           
                Top = 3
            }

            /// <summary>
            /// Same two members and numbers as StatusType, under the key prefix
            /// "Enums.Item.TableColumnStatusType.".
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum TableColumnStatusType
            {
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.TableColumnStatusType.Case")]          
                Case = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.TableColumnStatusType.Point")]          
                Point = 1
            }


            /// <summary>
            /// None 0, Percent 1 and Value 2 match ChartExternalMark by name and number.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum TableColumnStringType
            {

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.TableColumnStringType.None")]
                None = 0,


                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.TableColumnStringType.Percent")]
                Percent = 1,


                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.TableColumnStringType.Value")]
                Value = 2
            }


            /// <summary>
            /// String 0 is the default column kind, followed by Progress 1, Status 2 and Custom 3.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum TableColumnType
            {

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.TableColumnType.String")]
                String = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.TableColumnType.Progress")]
                Progress = 1,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.TableColumnType.Status")]
                Status = 2,

                /// <summary>
                /// Interface externa
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.TableColumnType.Custom")]
                Custom = 3

            }


            /// <summary>
            /// Continuous is 0 and the default; Discreet is 1.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum TableProgressCalculation
            {
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.TableProgressCalculation.Continuous")]      
                Continuous = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.TableProgressCalculation.Discreet")]      
                Discreet = 1
            }

            /// <summary>
            /// Circle is 0 and the default; Line is 1.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum TableProgressShape
            {     
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.TableProgressShape.Circle")]          
                Circle = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.TableProgressShape.Line")]           
                Line = 1
            }


            /// <summary>
            /// Default is 0 and Shape is 1.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum TableProgressStyle
            {           
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.TableProgressStyle.Default")]          
                Default = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.TableProgressStyle.Shape")]
                Shape = 1
            }


            /// <summary>
            /// Default is 0 and FromTo is 1.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum TimeDisplayType
            {
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.TimeDisplayType.Default")]          
                Default = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.TimeDisplayType.FromTo")]          
                FromTo = 1
            }


            /// <summary>
            /// Current is 0, so an unset field holds Current rather than the member named Default,
            /// which is 1. A test against 0 therefore finds Current.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum TimeSelectMacroValueType
            {
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.TimeSelectMacroValueType.Current")]
                Current = 0,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.TimeSelectMacroValueType.Default")]
                Default = 1,

                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.TimeSelectMacroValueType.Selected")]
                Selected = 2
            }

            /// <summary>
            /// Periods ascend in length from Daily 0 to Yearly 5, so comparing numbers, for example
            /// Monthly 2 less than Quarterly 3, orders them from shorter to longer.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum TimeSelectType
            {
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.TimeSelectType.Daily")]          
                Daily = 0,
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.TimeSelectType.Weekly")]
                Weekly = 1 ,
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.TimeSelectType.Monthly")]
                Monthly = 2,
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.TimeSelectType.Quarterly")]
                Quarterly = 3 ,
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.TimeSelectType.HalfYearly")]
                HalfYearly = 4,
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.TimeSelectType.Yearly")]
                Yearly = 5
            }


            /// <summary>
            /// Constant is 0 and the default; Variable is 1. Inside namespace Enums.Item, an
            /// unqualified ValueType names this enum rather than System.ValueType, so code there
            /// that needs the framework type must qualify it.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ValueType
            {
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ValueType.Constant")]                     
                Constant = 0,
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Item.ValueType.Variable")]
                Variable = 1
            }



        }
    }
}
