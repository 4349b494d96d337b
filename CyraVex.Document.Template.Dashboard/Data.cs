/*
 * Declares three aggregation lists for dashboard data. All three carry the same ten names with the
 * same numbers, from None at 0 to External at 9, and each has its own localization key prefix.
 * Each enum is tagged with SimpleEnumLocalizeConverter as its TypeConverter, so
 * TypeDescriptor.GetConverter returns that converter for the type. Each member also names a key of
 * the form "Enums.Data.<enum>.<member>". The attributes are written as
 * global::System.ComponentModel because a sibling namespace Enums.System exists, and an
 * unqualified System inside Enums would bind to it instead of the framework namespace.
 */
using System;

namespace CyraVex.Document.Template.Dashboard { 
    namespace Enums {
        namespace Data {

            /// <summary>
            /// General list of aggregations. Each value is explicit, so reordering the declarations
            /// keeps every number. A cast from an integer picks the member by number:
            /// (AggregationType)2 is Average, while a number outside 0 to 9 still casts without
            /// error but has no name, and Enum.IsDefined returns false for it. The chart and table
            /// lists below share these numbers, so
            /// (ChartAggregationType)(int)AggregationType.Minimum yields
            /// ChartAggregationType.Minimum, value 5. Adding a member to only one of the three
            /// breaks that one-to-one mapping. None is 0, which is also what a field never assigned
            /// holds.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum AggregationType {
                /// <summary>
                /// Nenhum
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.AggregationType.None")]      
                None = 0,

                /// <summary>
                /// Soma
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.AggregationType.Sum")]       
                Sum  = 1,   

                /// <summary>
                /// Média
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.AggregationType.Average")]      
                Average = 2,

                /// <summary>
                /// Contagem
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.AggregationType.Count")]       
                Count = 3,


                /// <summary>
                /// Contagem (diferente de nulos)
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.AggregationType.CountNotNull")]       
                CountNotNull = 4,   


                /// <summary>
                /// Mínimo
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.AggregationType.Minimum")]       
                Minimum = 5,

                /// <summary>
                /// Máximo
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.AggregationType.Maximum")]       
                Maximum = 6,



                /// <summary>
                /// Valor esperado
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.AggregationType.ExpectedValue")]       
                ExpectedValue = 7,


                /// <summary>
                /// Desvio padrão
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.AggregationType.StandardDeviation")]       
                StandardDeviation = 8,


                /// <summary>
                /// Externo
                /// </summary>     
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.AggregationType.External")]     
                External = 9

            }


            /// <summary>
            /// Chart copy of the same ten aggregations. Its keys use the prefix
            /// "Enums.Data.ChartAggregationType.", so the display texts can differ from the general
            /// list even though the numbers agree; StandardDeviation is 8 and ExpectedValue 7 in
            /// all three lists. A member renamed in code keeps its old key, because the key is a
            /// literal string in the attribute and is not taken from the member name.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum ChartAggregationType {
                /// <summary>
                /// Nenhum
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.ChartAggregationType.None")]      
                None = 0,

                /// <summary>
                /// Soma
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.ChartAggregationType.Sum")]       
                Sum  = 1,   

                /// <summary>
                /// Média
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.ChartAggregationType.Average")]      
                Average = 2,

                /// <summary>
                /// Contagem
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.ChartAggregationType.Count")]       
                Count = 3,


                /// <summary>
                /// Contagem (diferente de nulos)
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.ChartAggregationType.CountNotNull")]       
                CountNotNull = 4,   


                /// <summary>
                /// Mínimo
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.ChartAggregationType.Minimum")]       
                Minimum = 5,

                /// <summary>
                /// Máximo
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.ChartAggregationType.Maximum")]       
                Maximum = 6,



                /// <summary>
                /// Valor esperado
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.ChartAggregationType.ExpectedValue")]       
                ExpectedValue = 7,


                /// <summary>
                /// Desvio padrão
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.ChartAggregationType.StandardDeviation")]       
                StandardDeviation = 8,


                /// <summary>
                /// Externo
                /// </summary>     
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.ChartAggregationType.External")]     
                External = 9

            }

           

            /// <summary>
            /// Table copy with the same ten names and numbers and the key prefix
            /// "Enums.Data.TableAggregationType.". Converting a general setting by integer, for
            /// example CountNotNull 4, gives TableAggregationType.CountNotNull. Converting by name
            /// through Enum.Parse also works, since each name is spelled the same in all three
            /// lists.
            /// </summary>
            [global::System.ComponentModel.TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
            public enum TableAggregationType {
                /// <summary>
                /// Nenhum
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.TableAggregationType.None")]      
                None = 0,

                /// <summary>
                /// Soma
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.TableAggregationType.Sum")]       
                Sum  = 1,   

                /// <summary>
                /// Média
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.TableAggregationType.Average")]      
                Average = 2,

                /// <summary>
                /// Contagem
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.TableAggregationType.Count")]       
                Count = 3,


                /// <summary>
                /// Contagem (diferente de nulos)
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.TableAggregationType.CountNotNull")]       
                CountNotNull = 4,   


                /// <summary>
                /// Mínimo
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.TableAggregationType.Minimum")]       
                Minimum = 5,

                /// <summary>
                /// Máximo
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.TableAggregationType.Maximum")]       
                Maximum = 6,



                /// <summary>
                /// Valor esperado
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.TableAggregationType.ExpectedValue")]       
                ExpectedValue = 7,


                /// <summary>
                /// Desvio padrão
                /// </summary>
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.TableAggregationType.StandardDeviation")]       
                StandardDeviation = 8,


                /// <summary>
                /// Externo
                /// </summary>     
                [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalize("Enums.Data.TableAggregationType.External")]     
                External = 9
            }


        }
    }
}
