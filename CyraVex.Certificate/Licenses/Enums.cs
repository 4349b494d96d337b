using System;
using System.ComponentModel;
using CyraVex.Types.Attribute.Specialized;

namespace CyraVex.Certificate.Licenses
{
	/// <summary>
	/// license enums
	/// </summary>
    public class Enums
    {

		/// <summary>
		/// license type
		/// </summary>
		[TypeConverter(typeof(SimpleEnumLocalizeConverter))]
		public enum LicenseType
		{
			/// <summary>
			/// none
			/// </summary>
			[SimpleEnumLocalize("Enums.LicenseType.None")]
			NONE = 0,
			/// <summary>
			/// module
			/// </summary>
			[SimpleEnumLocalize("Enums.LicenseType.Module")]
			Module = 1,
			/// <summary>
			/// database
			/// </summary>
			[SimpleEnumLocalize("Enums.LicenseType.Database")]
			Database = 2,
			/// <summary>
			/// function
			/// </summary>
			[SimpleEnumLocalize("Enums.LicenseType.Function")]
			Function = 3
		}

		/// <summary>
		/// database type
		/// </summary>
		[TypeConverter(typeof(SimpleEnumLocalizeConverter))]
		public enum DatabaseType
		{
			/// <summary>
			/// none
			/// </summary>
			[SimpleEnumLocalize("Enums.DatabaseType.None")]
			NONE = 0,
			/// <summary>
			/// warehouse
			/// </summary>
			[SimpleEnumLocalize("Enums.DatabaseType.Warehouse")]
			Warehouse = 1,
			/// <summary>
			/// repository
			/// </summary>
			[SimpleEnumLocalize("Enums.DatabaseType.Repository")]
			Repository = 2,
			/// <summary>
			/// test
			/// </summary>
			[SimpleEnumLocalize("Enums.DatabaseType.Test")]
			Test = 3
		}

		/// <summary>
		/// module type
		/// </summary>
		[TypeConverter(typeof(SimpleEnumLocalizeConverter))]
		[Flags]
		public enum ModuleType : long
		{
			/// <summary>
			/// none
			/// </summary>
			[SimpleEnumLocalize("Enums.ModuleType.None")]
			NONE = 0,
			/// <summary>
			/// information release
			/// </summary>
			[SimpleEnumLocalize("Enums.ModuleType.Report")]
			Report = 1,
			/// <summary>
			/// Information release-designer
			/// </summary>
			[SimpleEnumLocalize("Enums.ModuleType.ReportDesigner")]
			ReportDesigner = 2,
			/// <summary>
			/// dashboard
			/// </summary>
			[SimpleEnumLocalize("Enums.ModuleType.Dashboard")]
			Dashboard = 4,
			/// <summary>
			/// Dashboard-designer
			/// </summary>
			[SimpleEnumLocalize("Enums.ModuleType.DashboardDesigner")]
			DashboardDesigner = 8,
			/// <summary>
			/// multidimensional data set
			/// </summary>
			[SimpleEnumLocalize("Enums.ModuleType.Cube")]
			Cube = 16,
			/// <summary>
			/// Multidimensional Dataset-Designer
			/// </summary>
			[SimpleEnumLocalize("Enums.ModuleType.CubeDesigner")]
			CubeDesigner = 32,
			/// <summary>
			/// Reporting Service
			/// </summary>
			[SimpleEnumLocalize("Enums.ModuleType.Portfolio")]
			Portfolio = 64,
			/// <summary>
			/// report service-designer
			/// </summary>
			[SimpleEnumLocalize("Enums.ModuleType.PortfolioDesigner")]
			PortfolioDesigner = 128,
			/// <summary>
			/// Budgeting
			/// </summary>
			[SimpleEnumLocalize("Enums.ModuleType.Planning")]
			Planning = 256,
			/// <summary>
			/// Budget Startup-Designer
			/// </summary>
			[SimpleEnumLocalize("Enums.ModuleType.PlanningDesigner")]
			PlanningDesigner = 512,
			/// <summary>
			/// ABC Cost Accounting
			/// </summary>
			[SimpleEnumLocalize("Enums.ModuleType.ABC")]
			ABC = 1024,
			/// <summary>
			/// Reporting Management
			/// </summary>
			[SimpleEnumLocalize("Enums.ModuleType.Manager")]
			Manager = 2048,
			/// <summary>
			/// data cube
			/// </summary>
			[SimpleEnumLocalize("Enums.ModuleType.Integration")]
			Integration = 4096,
			/// <summary>
			/// information release-behavior
			/// </summary>
			[SimpleEnumLocalize("Enums.ModuleType.ResponsiveDashboard")]
			ResponsiveDashboard = 8192,
			/// <summary>
			/// decision model
			/// </summary>
			[SimpleEnumLocalize("Enums.ModuleType.DecisionModel")]
			DecisionModel = 16384,
			/// <summary>
			/// Information release-behavior-designer
			/// </summary>
			[SimpleEnumLocalize("Enums.ModuleType.ResponsiveDashboardDesign")]
			ResponsiveDashboardDesigner = 32768,
		}

		/// <summary>
		/// fuction type
		/// </summary>
		[TypeConverter(typeof(SimpleEnumLocalizeConverter))]
		public enum FunctionType
		{
			/// <summary>
			/// none
			/// </summary>
			[SimpleEnumLocalize("Enums.FunctionType.None")]
			NONE = 0,
			/// <summary>
			/// Report-issued
			/// </summary>
			[SimpleEnumLocalize("Enums.FunctionType.ReportPublish")]
			ReportPublish = 1,
			/// <summary>
			/// debug tool
			/// </summary>
			[SimpleEnumLocalize("Enums.FunctionType.DebugTool")]
			DebugTool = 2,
			/// <summary>
			/// decision model-log archive
			/// </summary>
			[SimpleEnumLocalize("Enums.FunctionType.DecisionModelLogArchive")]
			DecisionModelLogArchive = 3,
			/// <summary>
			/// decision model-data export
			/// </summary>
			[SimpleEnumLocalize("Enums.FunctionType.DecisionModelDataExport")]
			DecisionModelDataExport = 4
		}

		/// <summary>
		/// certificate type
		/// </summary>
		[TypeConverter(typeof(SimpleEnumLocalizeConverter))]
		public enum CertificateType
		{
			/// <summary>
			/// Demo
			/// </summary>
			[SimpleEnumLocalize("Enums.CertificateType.Demo")]
			Demo = 0,
			/// <summary>
			/// Time-limited
			/// </summary>
			[SimpleEnumLocalize("Enums.CertificateType.TimeLimited")]
			TimeLimited = 1,
			/// <summary>
			/// permanent
			/// </summary>
			[SimpleEnumLocalize("Enums.CertificateType.Permanent")]
			Permanent = 2
		}

		/// <summary>
		/// Fault type
		/// </summary>
		[TypeConverter(typeof(SimpleEnumLocalizeConverter))]
		[Flags]
		public enum FaultType
		{
			/// <summary>
			/// None
			/// </summary>
			[SimpleEnumLocalize("Enums.FaultType.None")]
			NONE = 0,
			/// <summary>
			/// Invalid cipher
			/// </summary>
			[SimpleEnumLocalize("Enums.FaultType.InvalidKey")]
			InvalidKey = 0x01,
			/// <summary>
			/// Expired
			/// </summary>
			[SimpleEnumLocalize("Enums.FaultType.Expired")]
			Expired = 0x02,
			/// <summary>
			/// Demo version
			/// </summary>
			[SimpleEnumLocalize("Enums.FaultType.Demo")]
			Demo = 0x04,
			/// <summary>
			/// Version too old
			/// </summary>
			[SimpleEnumLocalize("Enums.FaultType.Old")]
			Old = 0x08
		}
	}
}
