namespace CyraVex
{
    /// <summary>
    /// Contains the Product information.
    /// </summary>
    internal static class ProductInfo
    {
        /// <summary> 
        /// Gets the company name.
        /// </summary>
        public const string Company = "Contoso Systems Ltd.";

        /// <summary> 
        /// Gets the copyright information.
        /// </summary>
        public const string Copyright = "Copyright © Contoso Systems Ltd. 2000-2020";
        
        /// <summary> 
        /// Gets the product name.
        /// </summary>
        public const string Product = "CyraVex Business Intelligence";
        
        /// <summary> 
        /// Gets the trademark.
        /// </summary>
        public const string TradeMark = "Contoso, CyraVex";
        
        /// <summary> 
        /// Gets the configuration.
        /// </summary>
        public const string Configuration = "Release";
        
        /// <summary> 
        /// Gets the culture.
        /// </summary>
        public const string Culture = "";
        
        /// <summary>
        /// Gets the resource languages.
        /// </summary>
        public const string NeutralResourcesLanguage = "";
        
        /// <summary> 
        /// Gets the version.
        /// </summary>
        public const string Version = "3.0.0.0";
    }
}
