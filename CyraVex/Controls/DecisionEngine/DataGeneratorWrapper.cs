/*
 * Builds a request document from a DataSpace, choosing the output format from the low bits of
 * option and the input or output side from bit 0x10.
 */
namespace CyraVex.Controls.DecisionEngine
{
    using System;
    using System.Collections.Generic;
    using CyraVex.DataEngine;

    public static class DataGeneratorWrapper
    {
        public static string Generate(DataSpace dataSpace, int option, Dictionary<string,string> hierarchy, bool anonymize)
        {
            if (dataSpace == null)
                throw new ArgumentNullException("dataSpace");

            BaseFormatter formater = null;
            switch (option & 0xF)
            {
                case 0: // SOAP Simple
                    formater = new SOAPSimpleFormatter();
                    break;
                case 1: // SOAP components
                    formater = new SOAPFullFormatter();
                    break;
                case 2: // JSON
                    formater = new JSONFormater();
                    break;
            }
            ServiceDataGenerator generator = new ServiceDataGenerator(formater, 4);
            // With bit 0x10 set, settings is 16, else 4. The generator takes the input branch only
            // when bit 4 is set, so 16 always produces output naming.
            return generator.Generate(dataSpace, (option & 0x10) > 0 ? 16 : 4, hierarchy, anonymize);
        }
    }
}
