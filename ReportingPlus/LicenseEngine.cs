/*
 * Provides a SOAP client for the license service. Its only operation, GetLicense, sends a byte
 * array and returns one, both carried as base64 in document-literal wrapped messages. The class
 * sets no endpoint, so callers assign Url, credentials and proxy before invoking.
 */
namespace ReportingPlus {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="LicenseEngineSoap", Namespace="http://licensing.example/ReportingPlus/LicenseEngine/")]
    internal class LicenseEngine : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public LicenseEngine() {
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://licensing.example/ReportingPlus/LicenseEngine/GetLicense", RequestNamespace="http://licensing.example/ReportingPlus/LicenseEngine/", ResponseNamespace="http://licensing.example/ReportingPlus/LicenseEngine/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetLicense([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] content) {
            // Invoke serializes the argument under the GetLicense action and returns the response
            // parts. The first part holds the returned bytes. SOAP faults and network failures
            // surface as exceptions.
            object[] results = this.Invoke("GetLicense", new object[] {
                        content});
            return ((byte[])(results[0]));
        }
    }
}
