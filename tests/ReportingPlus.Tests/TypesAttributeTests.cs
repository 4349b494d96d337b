using System.ComponentModel;
using CyraVex.Types.Attribute.Specialized;
using Xunit;

namespace ReportingPlus.Tests
{
    public class TypesAttributeTests
    {
        [TypeConverter(typeof(SimpleEnumLocalizeConverter))]
        public enum Shape
        {
            [SimpleEnumLocalize("Tests.Shape.Circle")]
            Circle,
            [SimpleEnumLocalize("Tests.Shape.Square")]
            Square
        }

        [Fact]
        public void LocalizedEnumConvertsBothWays()
        {
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(Shape));
            string text = CyraVex.Resources.Text.Get("Tests.Shape.Square");

            Assert.Equal(text, converter.ConvertToString(Shape.Square));
            Assert.Equal(Shape.Square, converter.ConvertFromString(text));
            Assert.Equal(Shape.Circle, converter.ConvertFromString("Circle"));
        }
    }
}
