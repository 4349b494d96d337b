/*
 * Checks that Text.GetLocal reads a resource key from an assembly as plain text, and fills a
 * format key's placeholder with the extra argument.
 */
using CyraVex.Resources;
using Xunit;

namespace ReportingPlus.Tests
{
    public class StringsTests
    {
        [Fact]
        public void KeysReadAsTheirTextAndFormattedKeysFillTheirArguments()
        {
            Assert.Equal("Next page", Text.GetLocal(typeof(Text).Assembly, "NextPage"));
            Assert.Equal("There is no license for the module Cube.", Text.GetLocal(typeof(Text).Assembly, "NoModuleLicenseFmt", "Cube"));
        }
    }
}
