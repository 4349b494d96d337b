#region using

using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Reflection;
using System.Xml;

using CyraVex.Types;
using CyraVex.Types.Data;
using CyraVex.Types.Attribute;
using CyraVex.Types.Format;
using CyraVex.Types.Time;

using CyraVex.Resources;

using CyraVex.Document.Template.DataSpace.Strings;
using CyraVex.Designer.Controls.Property;

#endregion

namespace CyraVex.Document.Template.DataSpace {

	/// <summary>
	/// Class DataColumn.
	/// </summary>
	[TypeConverter(typeof(SimpleTypeConverter))]
	public sealed class DataColumn : BaseColumn, ISimplePropertyComboItem, IAdditiveModel {
		#region Static consts

		/// <summary>
		/// XML Settings atribut (DataColumn)
		/// </summary>
		internal const string XML_ATTR_SETTINGS = "Settings";
		/// <summary>
		/// XML EXTTYPE atribut (DataColumn)
		/// </summary>
		private const string XML_ATTR_EDITOR = "ExtType";

		/// <summary>
		/// XML Settings atribut (DataColumn) - výchozí
		/// </summary>
		internal const int DEFAULT_SETTINGS = 0;
		/// <summary>
		/// XML EXTTYPE atribut (DataColumn) - výchozí
		/// </summary>
		private const ColumnEditorTypeEnum DEFAULT_EDITOR = ColumnEditorTypeEnum.String;

		/// <summary>
		/// Jméno zdroje ikony.
		/// </summary>
		private const string IconResourceName = "OLAP.Measure.ico";

		/// <summary>
		/// XML Reference atribut (DataColumn)
		/// </summary>
		private const string XML_ATTR_REFERENCE = "Ref";

		#endregion

		#region Fields

		/// <summary>Převod sloupce na dimenzi.</summary>
		private ConvertToDimension convertToDimension;
		/// <summary>Zdroj dat datového sloupce.</summary>
		private VariableDescriptor variable;
		/// <summary>Definice odvozeného sloupce.</summary>
		private FormulaDescriptor formula;
		/// <summary>Typ datového sloupce.</summary>
		private DataColumnTypeEnum type;
		/// <summary>Formát dat datového sloupce.</summary>
		private ColumnUIFormat defaultFormat;
		/// <summary>Rozšířený typ v editoru datového sloupce.</summary>
		private ColumnEditorTypeEnum columnEditor;
		/// <summary>Bitové příznaky nastavení sloupce.</summary>
		private int columnSettings;

		#endregion

		#region Events

		/// <summary>
		/// Delegát pro zjišťování, zda globální parametry umožňují editaci dimenzí.
		/// </summary>
		/// <param name="column">Datový sloupec.</param>
		/// <returns><c>True</c>, jestliže je možné editovat sloupec, pro který je definován parametr využívaný dimenzí.</returns>
		public delegate bool RequestCheckDimensionsForVariableDelegate(DataColumn column);

		/// <summary>
		/// Událost pro zjišťování, zda globální parametry umožňují editaci dimenzí.
		/// </summary>
		public event RequestCheckDimensionsForVariableDelegate RequestCheckDimensionsForVariable;

		/// <summary>
		/// Událost pro zjišťování, zda globální parametry umožňují automatické rozšíření parametru.
		/// </summary>
		public event RequestCheckDimensionsForVariableDelegate RequestCheckExpandSpaceVariable;

		/// <summary>
		/// Metoda pro zjišťování, zda globální parametry umožňují editaci dimenzí.
		/// </summary>
		/// <param name="column">Datový sloupec.</param>
		/// <returns>
		/// <c>True</c>, jestliže je možné editovat sloupec, pro který je definován parametr využívaný dimenzí;jinak <c>false</c>.
		/// </returns>
		internal bool OnRequestCheckDimensionsForVariable(DataColumn column) {
			// All checks short-circuit, so a missing or invalid variable or a missing handler
			// gives false without raising the event. IsComplete depends on this.
			return column != null
				&& column.variable != null
				&& column.variable.IsValid
				&& RequestCheckDimensionsForVariable != null
				&& RequestCheckDimensionsForVariable(column);
		}

		/// <summary>
		/// Metoda pro zjišťování, zda globální parametry umožňují automatické rozšíření parametru.
		/// </summary>
		/// <param name="column">Datový sloupec.</param>
		/// <returns>
		/// <c>True</c>, jestliže je možné editovat sloupec, pro který je definován parametr využívaný dimenzí;jinak <c>false</c>.
		/// </returns>
		internal bool OnRequestCheckExpandSpaceVariable(DataColumn column) {
			return column != null
				&& column.variable != null
				&& column.variable.IsValid
				&& RequestCheckExpandSpaceVariable != null
				&& RequestCheckExpandSpaceVariable(column);
		}

		/// <summary>
		/// Delegát pro zjišťování popisku proměnné.
		/// </summary>
		/// <param name="column">Datový sloupec.</param>
		/// <returns>Přečtený popisek proměnné.</returns>
		public delegate string RequestVariableDBDescriptionDelegate(DataColumn column);

		/// <summary>
		/// Událost pro zjišťování popisku proměnné.
		/// </summary>
		internal event RequestVariableDBDescriptionDelegate RequestVariableDBDescription;

		/// <summary>
		/// Metoda pro zjišťování popisku proměnné.
		/// </summary>
		/// <returns>
		/// Přečtený popisek proměnné;jinak <c>null</c>.
		/// </returns>
		internal string OnRequestVariableDBDescription() {
			// This returns null when there is no valid variable or no subscriber, so callers must
			// handle null.
			if (variable != null && variable.IsValid && RequestVariableDBDescription != null) {
				return RequestVariableDBDescription(this);
			}
			return null;
		}

		/// <summary>
		/// Delegát pro zjišťování formátu zobrazení proměnné.
		/// </summary>
		/// <param name="column">Datový sloupec.</param>
		/// <returns>Přečtený reformát zobrazení proměnné.</returns>
		public delegate string RequestVariableDBFormatDelegate(DataColumn column);

		/// <summary>
		/// Událost pro zjišťování formátu zobrazení proměnné.
		/// </summary>
		internal event RequestVariableDBFormatDelegate RequestVariableDBFormat;

		/// <summary>
		/// Metoda pro zjišťování formátu zobrazení proměnné.
		/// </summary>
		/// <returns>
		/// Přečtený formát zobrazení proměnné;jinak <c>null</c>.
		/// </returns>
		internal string OnRequestVariableDBFormat() {
			if (variable != null && variable.IsValid && RequestVariableDBFormat != null) {
				return RequestVariableDBFormat(this);
			}
			return null;
		}

		/// <summary>
		/// Událost pro editaci výrazu pro odvození vstupů ze sloupců.
		/// </summary>
		public delegate bool RequestExpressionEditorDialogDelegate(DataColumn column);

		/// <summary>
		/// Událost pro editaci výrazu pro odvození vstupů ze sloupců.
		/// </summary>
		public event RequestExpressionEditorDialogDelegate RequestExpressionEditorDialogEvent;

		/// <summary>
		/// Metoda pro editaci výrazu pro odvození vstupů ze sloupců.
		/// </summary>
		///<returns>
		///   <c>true</c> pokud se podarilo editaci spustit.
		///</returns>
		internal bool RequestExpressionEditorDialog(DataColumn column) {
			// This returns false when no dialog handler is subscribed.
			return (RequestExpressionEditorDialogEvent != null && RequestExpressionEditorDialogEvent(column)) ? true : false;
		}

		/// <summary>
		/// Delegát pro zjištění shody prostoru a struktury.
		/// </summary>
		/// <param name="column">Datový sloupec.</param>
		public delegate DataColumnMatchPower RequestMatchPowerDelegate(DataColumn column);

		/// <summary>
		/// Událost pro zjištění shody prostoru a struktury.
		/// </summary>
		internal event RequestMatchPowerDelegate RequestMatchPower;

		/// <summary>
		/// Metoda pro zjištění shody prostoru a struktury.
		/// </summary>
		private DataColumnMatchPower OnRequestMatchPower() {
			// With no subscriber the match is None, which makes IsMatch false and keeps
			// DeleteBeforeSave read-only.
			return (RequestMatchPower != null)
				? RequestMatchPower(this)
				: DataColumnMatchPower.None;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Prostor, ve kterém je sloupec obsažen.
		/// </summary>
		private MeasureSpaceDef MeasureSpace {
			get { return ContainerSpace as MeasureSpaceDef; }
		}

		private void AdditiveModelController(SimpleAttributes simpleAttr) {
			// Like the effective getters, this locks the property for String editors and for
			// columns converted to a dimension.
			simpleAttr.IsReadOnly = (columnEditor == ColumnEditorTypeEnum.String || convertToDimension.Convert) ? true : false;
		}

		/// <summary>
		/// Veřejná vlastost pro aditivni model.
		/// </summary>
		[SimpleLocalize("Column_AdditiveModel_DisplayName", "Column_AdditiveModel_Description", "Property.Category.Edit")]
		[SimpleMethod("AdditiveModelController")]
		[MergableProperty(false)]
		public AdditiveModelProperty AdditiveModelDesign {
			get { return additiveModelDesign; }
			set { additiveModelDesign = value; }
		}

		/// <summary>
		/// Veřejná vlastost pro aditivni model.
		/// </summary>
		[Browsable(false)]
		public ColumnSettingsValueEnum AdditiveModel {
			get { return GetSettings(columnSettings, ColumnSettingsFlagEnum.AdditiveModel); }
			set { SetSettings(ref columnSettings, value, ColumnSettingsFlagEnum.AdditiveModel); }
		}

		/// <summary>
		/// Metoda pro ziskani efktivniho nastaveni aditivnt.modelu.
		/// </summary>
		public ColumnEffectiveSettingEnum GetEffectiveAdditiveModel() {
			ColumnEffectiveSettingEnum value = ColumnEffectiveSettingEnum.Blank;
			ColumnSettingsValueEnum csv = GetSettings(columnSettings, ColumnSettingsFlagEnum.AdditiveModel);

			// Je-li sloupec obsažen v nějakém prostoru
			if (MeasureSpace != null) {
				// Řeší se dědičnost z prostoru
				if ((csv & ColumnSettingsValueEnum.Inherit) == ColumnSettingsValueEnum.Inherit) {
					// Inherit replaces any local value with the space's effective setting, marked
					// with the Inherit flag so the UI can show where it comes from.
					value = ColumnEffectiveSettingEnum.Inherit | MeasureSpace.GetEffectiveAdditiveModel();
				} else {
					// Nastavení není nastaveno jako dědičné
					value |= ((csv & ColumnSettingsValueEnum.Yes) != 0 ? ColumnEffectiveSettingEnum.Yes : ColumnEffectiveSettingEnum.No);
				}
			} else {
				// Nastavení není nastaveno jako dědičné
				value |= ((csv & ColumnSettingsValueEnum.Yes) != 0 ? ColumnEffectiveSettingEnum.Yes : ColumnEffectiveSettingEnum.No);
			}
			// String editors and columns converted to a dimension always get the ReadOnly marker.
			// The stored value still stays as it is.
			if (columnEditor == ColumnEditorTypeEnum.String || convertToDimension.Convert) {
				value |= ColumnEffectiveSettingEnum.ReadOnly;
			}

			return value;
		}

		/// <summary>
		/// Veřejná vlastost pro aditivni model.
		/// </summary>
		[Browsable(false)]
		public ColumnSettingsValueEnum AdditiveModelFirst {
			get { return GetSettings(columnSettings, ColumnSettingsFlagEnum.AdditiveModelFirst); }
			set { SetSettings(ref columnSettings, value, ColumnSettingsFlagEnum.AdditiveModelFirst); }
		}

		/// <summary>
		/// Metoda pro ziskani efktivniho nastaveni aditivntho nastaveni aditivnt.modelu.
		/// </summary>
		public ColumnEffectiveSettingEnum GetEffectiveAdditiveModelFirst() {
			ColumnEffectiveSettingEnum value = ColumnEffectiveSettingEnum.Blank;
			ColumnSettingsValueEnum csv = GetSettings(columnSettings, ColumnSettingsFlagEnum.AdditiveModelFirst);

			// Je-li sloupec obsažen v nějakém prostoru
			if (MeasureSpace != null) {
				// Řeší se dědičnost z prostoru
				if ((csv & ColumnSettingsValueEnum.Inherit) == ColumnSettingsValueEnum.Inherit) {
					value = ColumnEffectiveSettingEnum.Inherit | MeasureSpace.GetEffectiveAdditiveModelFirst();
				} else {
					// Nastavení není nastaveno jako dědičné
					value |= ((csv & ColumnSettingsValueEnum.Yes) != 0 ? ColumnEffectiveSettingEnum.Yes : ColumnEffectiveSettingEnum.No);
				}
			} else {
				// Nastavení není nastaveno jako dědičné
				value |= ((csv & ColumnSettingsValueEnum.Yes) != 0 ? ColumnEffectiveSettingEnum.Yes : ColumnEffectiveSettingEnum.No);
			}
			if (columnEditor == ColumnEditorTypeEnum.String || convertToDimension.Convert) {
				value |= ColumnEffectiveSettingEnum.ReadOnly;
			}

			return value;
		}

		/// <summary>
		/// Veřejná vlastost pro aditivni model.
		/// </summary>
		[Browsable(false)]
		public ColumnSettingsValueEnum AdditiveModelRange {
			get { return GetSettings(columnSettings, ColumnSettingsFlagEnum.AdditiveModelRange); }
			set { SetSettings(ref columnSettings, value, ColumnSettingsFlagEnum.AdditiveModelRange); }
		}

		/// <summary>
		/// Metoda pro ziskani efktivniho nastaveni aditivntho nastaveni aditivnt.modelu.
		/// </summary>
		public ColumnEffectiveSettingEnum GetEffectiveAdditiveModelRange() {
			ColumnEffectiveSettingEnum value = ColumnEffectiveSettingEnum.Blank;
			ColumnSettingsValueEnum csv = GetSettings(columnSettings, ColumnSettingsFlagEnum.AdditiveModelRange);

			// Je-li sloupec obsažen v nějakém prostoru
			if (MeasureSpace != null) {
				// Řeší se dědičnost z prostoru
				if ((csv & ColumnSettingsValueEnum.Inherit) == ColumnSettingsValueEnum.Inherit) {
					value = ColumnEffectiveSettingEnum.Inherit | MeasureSpace.GetEffectiveAdditiveModelRange();
				} else {
					// Nastavení není nastaveno jako dědičné
					value |= ((csv & ColumnSettingsValueEnum.Yes) != 0 ? ColumnEffectiveSettingEnum.Yes : ColumnEffectiveSettingEnum.No);
				}
			} else {
				// Nastavení není nastaveno jako dědičné
				value |= ((csv & ColumnSettingsValueEnum.Yes) != 0 ? ColumnEffectiveSettingEnum.Yes : ColumnEffectiveSettingEnum.No);
			}
			if (columnEditor == ColumnEditorTypeEnum.String || convertToDimension.Convert) {
				value |= ColumnEffectiveSettingEnum.ReadOnly;
			}

			return value;
		}

		/// <summary>
		/// Metoda pro nastaveni kontroleru vlastost pro aditivni model.
		/// </summary>
		private void ParentChildModelController(SimpleAttributes simpleAttr) {
			simpleAttr.IsReadOnly = (columnEditor == ColumnEditorTypeEnum.String || convertToDimension.Convert) ? true : false;
		}

		/// <summary>
		/// Veřejná vlastost pro aditivni model.
		/// </summary>
		[DefaultValue(ColumnSettingsValueEnum.Inherit)]
		[SimpleLocalize("Column_ParentChildModel_DisplayName", "Column_ParentChildModel_Description", "Property.Category.Edit")]
		[SimpleMethod("ParentChildModelController")]
		public ColumnSettingsValueEnum ParentChildModel {
			get {
				// Není-li nastaveno jako hrana, pak se z globálního nastavení použije nastavení No
				if ((GetEffectiveParentChildModel() & ColumnEffectiveSettingEnum.ReadOnly) != 0) {
					return ColumnSettingsValueEnum.No;
				}
				return GetSettings(columnSettings, ColumnSettingsFlagEnum.ParentChildModel);
			}
			set { SetSettings(ref columnSettings, value, ColumnSettingsFlagEnum.ParentChildModel); }
		}

		/// <summary>
		/// Metoda pro ziskani efktivniho nastaveni aditivnt.modelu.
		/// </summary>
		public ColumnEffectiveSettingEnum GetEffectiveParentChildModel() {
			ColumnEffectiveSettingEnum value = ColumnEffectiveSettingEnum.Blank;
			ColumnSettingsValueEnum csv = GetSettings(columnSettings, ColumnSettingsFlagEnum.ParentChildModel);

			// Je-li sloupec obsažen v nějakém prostoru
			if (MeasureSpace != null) {
				// Řeší se dědičnost z prostoru
				if ((csv & ColumnSettingsValueEnum.Inherit) == ColumnSettingsValueEnum.Inherit) {
					value = ColumnEffectiveSettingEnum.Inherit | MeasureSpace.GetEffectiveParentChildModel();
				} else {
					// Nastavení není nastaveno jako dědičné
					value |= ((csv & ColumnSettingsValueEnum.Yes) != 0 ? ColumnEffectiveSettingEnum.Yes : ColumnEffectiveSettingEnum.No);
				}
			} else {
				// Nastavení není nastaveno jako dědičné
				value |= ((csv & ColumnSettingsValueEnum.Yes) != 0 ? ColumnEffectiveSettingEnum.Yes : ColumnEffectiveSettingEnum.No);
			}
			if (columnEditor == ColumnEditorTypeEnum.String || convertToDimension.Convert) {
				value |= ColumnEffectiveSettingEnum.ReadOnly;
			}

			return value;
		}

		#endregion

		#region Additive model

		// Vlasnost pro aditivi nmodel.
		private AdditiveModelProperty additiveModelDesign;

		#endregion

		/// <summary>
		/// Kontroler pro zviditelnění property ConvertToDimension.
		/// </summary>
		private SimpleAttributes ConvertToDimensionController(SimpleAttributes simpleAttr) {
			// Audit date and audit user columns hide the dimension conversion. A column with no
			// variable still shows it.
			simpleAttr.IsBrowsable = (variable == null || (variable != null) && !variable.AuditDateVariable && !variable.AuditUserVariable);
			return simpleAttr;
		}

		/// <summary>
		/// Veřejná vlastnost - Převést na dimenzi.
		/// </summary>
		[SimpleLocalize("ConvertToDimension", "ConvertToDimensionDescription", "Property.Category.Values")]
		[SimpleMethod("ConvertToDimensionController")]
		[RefreshProperties(RefreshProperties.All)]
		[MergableProperty(false)]
		public ConvertToDimension ConvertToDimension {
			get { return convertToDimension; }
			set {
				convertToDimension = value;
				// Turning the conversion on forces ParentChildModel, AllowSaveData and ReadOnly to
				// explicit Yes. Turning it off puts all three back to Inherit, which discards any
				// earlier explicit choice.
				ParentChildModel = convertToDimension.Convert ? ColumnSettingsValueEnum.Yes : ColumnSettingsValueEnum.Inherit;
				AllowSaveData = ReadOnly = (convertToDimension.Convert ? ColumnSettingsValueEnum.Yes : ColumnSettingsValueEnum.Inherit);
			}
		}

		/// <summary>
		/// Veřejná vlastnost - jméno datového sloupce.
		/// </summary>
		[TypeConverter(typeof(SingleObjectTypeConverter))]
		[SimpleLocalize("Column_Text_DisplayName", "Column_Text_Description", "Property.Category.Common")]
		public override string Text {
			get { return base.Text; }
			set {
				// Nalezne se unikátní jméno
				List<string> existingNamesList = new List<string>();
				// Names of the other columns in the same space are collected so GetUniqueText can
				// return a name that does not clash. A column outside any space keeps the name it
				// is given.
				if (MeasureSpace != null) {
					foreach (DataColumn curColumn in MeasureSpace.DataColumns) {
						if (curColumn != this) {
							existingNamesList.Add(curColumn.Text);
						}
					}
				}
				base.Text = Helper.GetUniqueText(value, existingNamesList);
			}
		}

		/// <summary>
		/// Veřejná vlastnost - zdroj dat datového sloupce.
		/// </summary>
		[SimpleLocalize("Column_Variable_DisplayName", "Column_Variable_Description", "Property.Category.Values")]
		[SimpleMethod("VariableController")]
		public VariableDescriptor Variable {
			get { return variable; }
			set { variable = value; }
		}

		/// <summary>
		/// Veřejná vlastnost - je-li sloupec kompletní.
		/// </summary>
		[Browsable(false)]
		private bool IsComplete {
			get { return OnRequestCheckDimensionsForVariable(this); }
		}

		/// <summary>
		/// Veřejná vlastnost - je-li prostr expandabilní
		/// </summary>
		[Browsable(false)]
		private bool IsSpaceExpandable {
			get { return OnRequestCheckExpandSpaceVariable(this); }
		}

		/// <summary>
		/// Veřejná vlastnost - definice odvozeného sloupce.
		/// </summary>
		[Editor(typeof(CyraVex.Designer.Editor.FormulaEditor), typeof(UITypeEditor))]
		[SimpleLocalize("Column_Formula_DisplayName", "Column_Formula_Description", "Property.Category.Values")]
		[MergableProperty(false)]
		public FormulaDescriptor Formula { get { return formula; } set { formula = value; } }

		/// <summary>
		/// Veřejná vlastnost - je-li datový sloupec odvozeným.
		/// </summary>
		[Browsable(false)]
		public bool IsFormula { get { return (formula != null && formula.IsValid); } }

		/// <summary>
		/// Veřejná vlastnost - typ datového sloupce.
		/// </summary>
		[Browsable(false)]
		public DataColumnTypeEnum Type { get { return type; } }

		/// <summary>
		/// Metoda pro zpřístupnění/znepřístupneni vlastnosti Format.
		/// </summary>
		private void DefaultFormatController(SimpleAttributes simpleAttr) {
			simpleAttr.IsReadOnly = false;
		}

		/// <summary>
		/// Veřejná vlastnost - formát dat datového sloupce
		/// </summary>
		[SimpleLocalize("Column_DefaultFormat_DisplayName", "Column_DefaultFormat_Description", "Property.Category.Values")]
		[SimpleMethod("DefaultFormatController")]
		[Browsable(false)]
		public ColumnUIFormat DefaultFormat { get { return defaultFormat; } set { defaultFormat = value; } }

		/// <summary>
		/// Veřejná vlastnost - rozsšířený typ v editoru datového sloupce
		/// </summary>
		[DefaultValue(ColumnEditorTypeEnum.String)]
		[SimpleLocalize("Column_ColumnEditor_DisplayName", "Column_ColumnEditor_Description", "Property.Category.Edit")]
		[RefreshProperties(RefreshProperties.All)]
		public ColumnEditorTypeEnum ColumnEditor {
			get { return columnEditor; }
			set {
				// The display format is reset only when the editor actually changes, because a
				// format written for one type may not fit another.
				if (columnEditor != value) {
					// Globální formát pro datum?
					defaultFormat.DisplayFormat = null;
				}
				columnEditor = value;
				// The stored type follows the editor: String maps to String, Decimal to Decimal,
				// and everything else, including Date, to Double.
				type = FromColumnEditorType(columnEditor);

				// U proměnných typu datum a řetězec nemá smysl použít sčítání
				if (columnEditor == ColumnEditorTypeEnum.Date || columnEditor == ColumnEditorTypeEnum.String) {
					// Date and String values cannot be summed, so their aggregation is forced to
					// Maximum. This needs the variable to be non-null, so the constructor creates
					// it before setting ColumnEditor.
					variable.Aggregation = VariableAggregation.Maximum;
				}
			}
		}

		/// <summary>
		/// Metoda pro zpřístupnění/znepřístupneni vlastnosti ReadOnly.
		/// </summary>
		private SimpleAttributes ReadOnlyController(SimpleAttributes simpleAttr) {
			if (variable == null) {
				simpleAttr.IsBrowsable = false;
			} else {
				simpleAttr.IsBrowsable = (!variable.AuditDateVariable && !variable.AuditUserVariable);
				simpleAttr.IsReadOnly = (IsFormula || (variable.IsValid && (!variable.DateRangeDesc.IsSinglePeriod || variable.Granularity == Granularity.Interval || convertToDimension.Convert || !IsComplete)));
			}
			return simpleAttr;
		}

		/// <summary>
		/// Veřejná vlastnost - jen pro čtení datového sloupce
		/// </summary>
		[DefaultValue(ColumnSettingsValueEnum.Inherit)]
		[SimpleLocalize("Column_ReadOnly_DisplayName", "Column_ReadOnly_Description", "Property.Category.Edit")]
		[SimpleMethod("ReadOnlyController")]
		public ColumnSettingsValueEnum ReadOnly {
			get {
				// Pokud je datový sloupec ReadOnly, pak se vrací No, pokud obsahuje cyklickou závislost
				if ((GetEffectiveReadOnly() & ColumnEffectiveSettingEnum.ReadOnly) != 0 && !IsComplete) {
					return ColumnSettingsValueEnum.No;
				}
				// ReadOnly is stored with reversed bits, so it must be read and written with
				// treatReverse = true.
				return GetSettings(columnSettings, ColumnSettingsFlagEnum.ReadOnly, true);
			}
			set { SetSettings(ref columnSettings, value, ColumnSettingsFlagEnum.ReadOnly, true); }
		}

		/// <summary>
		/// Metoda pro ziskani efktivniho nastaveni readonly.
		/// </summary>
		public ColumnEffectiveSettingEnum GetEffectiveReadOnly() {
			ColumnEffectiveSettingEnum value = ColumnEffectiveSettingEnum.Blank;
			ColumnSettingsValueEnum csv = GetSettings(columnSettings, ColumnSettingsFlagEnum.ReadOnly, true);

			// Je-li sloupec obsažen v nějakém prostoru
			if (MeasureSpace != null) {
				// Řeší se dědičnost z prostoru
				if ((csv & ColumnSettingsValueEnum.Inherit) != 0) {
					value = ColumnEffectiveSettingEnum.Inherit | MeasureSpace.GetEffectiveReadOnly();
				} else {
					// Nastavení není nastaveno jako dědičné
					value |= ((csv & ColumnSettingsValueEnum.Yes) != 0 ? ColumnEffectiveSettingEnum.Yes : ColumnEffectiveSettingEnum.No);
				}
			} else {
				// Nastavení není nastaveno jako dědičné
				value |= ((csv & ColumnSettingsValueEnum.Yes) != 0 ? ColumnEffectiveSettingEnum.Yes : ColumnEffectiveSettingEnum.No);
			}

			// Formula columns never get the ReadOnly marker here. For variable columns it appears
			// when the range spans several periods, the granularity is an interval, the column is
			// an audit or dimension column, or the dimension check fails.
			if (!IsFormula && variable != null && variable.IsValid
				&& (
					!variable.DateRangeDesc.IsSinglePeriod
					|| variable.Granularity == Granularity.Interval
					|| variable.AuditDateVariable
					|| variable.AuditUserVariable
					|| convertToDimension.Convert
					|| !IsComplete)) {
				value |= ColumnEffectiveSettingEnum.ReadOnly;
			}

			return value;
		}

		/// <summary>
		/// Metoda pro zpřístupnění/znepřístupneni vlastnosti AllowSaveData.
		/// </summary>
		private SimpleAttributes AllowSaveDataController(SimpleAttributes simpleAttr) {
			if (variable == null) {
				simpleAttr.IsBrowsable = false;
			} else {
				simpleAttr.IsBrowsable = (!variable.AuditDateVariable && !variable.AuditUserVariable);
				simpleAttr.IsReadOnly = (!variable.IsValid
					|| !variable.DateRangeDesc.IsSinglePeriod
					|| variable.Granularity == Granularity.Interval
					|| convertToDimension.Convert
					|| (!IsComplete && MeasureSpace.GetIsTimeOnly()));
			}
			return simpleAttr;
		}

		/// <summary>
		/// Veřejná vlastnost - povolit ukládání dat do datového sloupce
		/// </summary>
		[DefaultValue(ColumnSettingsValueEnum.Inherit)]
		[SimpleLocalize("Column_AllowSaveData_DisplayName", "Column_AllowSaveData_Description", "Property.Category.Edit")]
		[SimpleMethod("AllowSaveDataController")]
		public ColumnSettingsValueEnum AllowSaveData {
			get {
				// In a time-only space, an incomplete column can never save data. This check comes
				// before the stored value is read.
				if (MeasureSpace != null && !IsComplete && MeasureSpace.GetIsTimeOnly()) {
					return ColumnSettingsValueEnum.No;
				}
				// Pokud nemá sloupec editační parametr, tak se vrací No
				if ((GetEffectiveAllowSaveData() & ColumnEffectiveSettingEnum.ReadOnly) != 0 && !IsComplete) {
					return ColumnSettingsValueEnum.No;
				}
				return GetSettings(columnSettings, ColumnSettingsFlagEnum.AllowDataSave);
			}
			set { SetSettings(ref columnSettings, value, ColumnSettingsFlagEnum.AllowDataSave); }
		}

		/// <summary>
		/// Metoda pro ziskani efktivniho nastaveni allowsavedata.
		/// </summary>
		public ColumnEffectiveSettingEnum GetEffectiveAllowSaveData() {
			ColumnEffectiveSettingEnum value = ColumnEffectiveSettingEnum.Blank;
			ColumnSettingsValueEnum csv = GetSettings(columnSettings, ColumnSettingsFlagEnum.AllowDataSave);

			// Je-li sloupec obsažen v nějakém prostoru
			if (MeasureSpace != null) {
				// Je-li sloupec časově závislý a prostor obsahuje jen časové závislosti
				if (!IsComplete && MeasureSpace.GetIsTimeOnly()) {
					return ColumnEffectiveSettingEnum.No | ColumnEffectiveSettingEnum.ReadOnly;
				}
				// Řeší se dědičnost z prostoru
				if ((csv & ColumnSettingsValueEnum.Inherit) != 0) {
					value = ColumnEffectiveSettingEnum.Inherit | MeasureSpace.GetEffectiveAllowSaveData();
				} else {
					// Nastavení není nastaveno jako dědičné
					value |= ((csv & ColumnSettingsValueEnum.Yes) != 0 ? ColumnEffectiveSettingEnum.Yes : ColumnEffectiveSettingEnum.No);
				}
			} else {
				// Nastavení není nastaveno jako dědičné
				value |= ((csv & ColumnSettingsValueEnum.Yes) != 0 ? ColumnEffectiveSettingEnum.Yes : ColumnEffectiveSettingEnum.No);
			}
			// Unlike ReadOnly, a missing or invalid variable also locks AllowSaveData, so
			// formula-only columns stay locked.
			if (variable == null || !variable.IsValid
				|| !variable.DateRangeDesc.IsSinglePeriod
				|| variable.Granularity == Granularity.Interval
				|| variable.AuditDateVariable
				|| variable.AuditUserVariable
				|| convertToDimension.Convert
				|| !IsComplete) {
				value |= ColumnEffectiveSettingEnum.ReadOnly;
			}

			return value;
		}

		/// <summary>
		/// Metoda pro zpřístupnění/znepřístupneni vlastnosti IgnoreNulls
		/// </summary>
		private void IgnoreNullsController(SimpleAttributes simpleAttr) {
			if (variable == null) {
				simpleAttr.IsBrowsable = false;
				return;
			}

			simpleAttr.IsBrowsable = (!variable.AuditDateVariable && !variable.AuditUserVariable);
			// IgnoreNulls is locked whenever the effective ExpandSpace value contains the No flag,
			// whether explicit or inherited.
			simpleAttr.IsReadOnly = (GetEffectiveExpandSpace() & ColumnEffectiveSettingEnum.No) != 0;
		}

		/// <summary>
		/// Veřejná vlastnost - odfiltr.prázdných prvků v parametru
		/// </summary>
		[DefaultValue(ColumnSettingsValueEnum.Inherit)]
		[SimpleLocalize("Column_IgnoreNulls_DisplayName", "Column_IgnoreNulls_Description", "Property.Category.Filter")]
		[SimpleMethod("IgnoreNullsController")]
		[RefreshProperties(RefreshProperties.All)]
		public ColumnSettingsValueEnum IgnoreNulls {
			get { return GetSettings(columnSettings, ColumnSettingsFlagEnum.IgnoreNulls); }
			set {
				SetSettings(ref columnSettings, value, ColumnSettingsFlagEnum.IgnoreNulls);
			}
		}

		/// <summary>
		/// Metoda pro zpřístupnění/znepřístupneni vlastnosti SaveOnlyNotNulls
		/// </summary>
		private void SaveOnlyNotNullsController(SimpleAttributes simpleAttr) {
			// This dereferences the variable without a null check. It relies on the constructors
			// and ReadEndElement always creating a VariableDescriptor.
			simpleAttr.IsBrowsable = (!variable.AuditDateVariable && !variable.AuditUserVariable);
			simpleAttr.IsReadOnly = (variable.Granularity == Granularity.Interval || convertToDimension.Convert);
		}

		/// <summary>
		/// Veřejná vlastnost - ukládat do datového úložiště jen nenulové hodnoty
		/// </summary>
		[DefaultValue(ColumnSettingsValueEnum.Inherit)]
		[SimpleLocalize("Column_SaveOnlyNotNulls_DisplayName", "Column_SaveOnlyNotNulls_Description", "Property.Category.Edit")]
		[SimpleMethod("SaveOnlyNotNullsController")]
		public ColumnSettingsValueEnum SaveOnlyNotNulls { get { return GetSettings(columnSettings, ColumnSettingsFlagEnum.SaveOnlyNotNulls); } set { SetSettings(ref columnSettings, value, ColumnSettingsFlagEnum.SaveOnlyNotNulls); } }

		/// <summary>
		/// Metoda pro zpřístupnění/znepřístupneni vlastnosti DeleteBeforeSave
		/// </summary>
		private SimpleAttributes DeleteBeforeSaveController(SimpleAttributes simpleAttr) {
			if (variable == null) {
				simpleAttr.IsBrowsable = false;
			} else {
				simpleAttr.IsBrowsable = (!variable.AuditDateVariable && !variable.AuditUserVariable);
				simpleAttr.IsReadOnly = !variable.IsValid
					|| variable.Granularity == Granularity.Interval
					|| convertToDimension.Convert
					|| !IsComplete
					|| !IsMatch
					|| MeasureSpace.GetIsTimeOnly();
			}
			return simpleAttr;
		}

		/// <summary>
		/// Veřejná vlastnost - smazat reference před uložením dat
		/// </summary>
		[DefaultValue(ColumnSettingsValueEnum.Inherit)]
		[SimpleLocalize("Column_DeleteBeforeSave_DisplayName", "Column_DeleteBeforeSave_Description", "Property.Category.Edit")]
		[SimpleMethod("DeleteBeforeSaveController")]
		public ColumnSettingsValueEnum DeleteBeforeSave {
			get {
				if (!IsComplete) {
					return ColumnSettingsValueEnum.No;
				}
				return GetSettings(columnSettings, ColumnSettingsFlagEnum.DeleteBeforeSave);
			}
			set { SetSettings(ref columnSettings, value, ColumnSettingsFlagEnum.DeleteBeforeSave); }
		}

		/// <summary>
		/// Veřejná vlastnost - je-li sloupec shodný s místem.
		/// </summary>
		private bool IsMatch {
			get {
				DataColumnMatchPower match = OnRequestMatchPower();
				if (match == DataColumnMatchPower.Excellent || match == DataColumnMatchPower.Good) {
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Metoda pro zpřístupnění/znepřístupneni vlastnosti ExpandSpace
		/// </summary>
		private void ExpandSpaceController(SimpleAttributes simpleAttr) {
			simpleAttr.IsReadOnly = (IsFormula || !IsSpaceExpandable);
		}

		/// <summary>
		/// Veřejná vlastnost - povolit rozšíření prostoru o filtrované prvky
		/// </summary>
		[DefaultValue(ColumnSettingsValueEnum.Inherit)]
		[SimpleLocalize("Column_ExpandSpace_DisplayName", "Column_ExpandSpace_Description", "Property.Category.Filter")]
		[SimpleMethod("ExpandSpaceController")]
		public ColumnSettingsValueEnum ExpandSpace {
			get {
				// Pokud je datový sloupec ReadOnly, pak se vrací No, pokud obsahuje cyklickou závislost
				if ((GetEffectiveExpandSpace() & ColumnEffectiveSettingEnum.ReadOnly) != 0 && !IsComplete) {
					return ColumnSettingsValueEnum.No;
				}
				return GetSettings(columnSettings, ColumnSettingsFlagEnum.ExpandSpace, true);
			}
			set { SetSettings(ref columnSettings, value, ColumnSettingsFlagEnum.ExpandSpace, true); }
		}

		/// <summary>
		/// Metoda pro ziskani efktivniho nastaveni expandspace.
		/// </summary>
		public ColumnEffectiveSettingEnum GetEffectiveExpandSpace() {
			ColumnEffectiveSettingEnum value = ColumnEffectiveSettingEnum.Blank;
			ColumnSettingsValueEnum csv = GetSettings(columnSettings, ColumnSettingsFlagEnum.ExpandSpace, true);

			// Je-li sloupec obsažen v nějakém prostoru
			if (MeasureSpace != null) {
				// Řeší se dědičnost z prostoru
				if ((csv & ColumnSettingsValueEnum.Inherit) != 0) {
					value = ColumnEffectiveSettingEnum.Inherit | MeasureSpace.GetEffectiveExpandSpace();
				} else {
					// Nastavení není nastaveno jako dědičné
					value |= ((csv & ColumnSettingsValueEnum.Yes) != 0 ? ColumnEffectiveSettingEnum.Yes : ColumnEffectiveSettingEnum.No);
				}
			} else {
				// Nastavení není nastaveno jako dědičné
				value |= ((csv & ColumnSettingsValueEnum.Yes) != 0 ? ColumnEffectiveSettingEnum.Yes : ColumnEffectiveSettingEnum.No);
			}
			// Expanding the space needs a valid, non-audit variable column, and the external
			// handler must allow it. Formula columns are always locked.
			if (variable == null || !variable.IsValid
				|| variable.AuditDateVariable
				|| variable.AuditUserVariable
				|| IsFormula
				|| !IsSpaceExpandable) {
				value |= ColumnEffectiveSettingEnum.ReadOnly;
			}

			return value;
		}

		/// <summary>
		/// Veřejná vlastnost - může sloupec sloužit jako prvek pro vytvoření kartézského součinu
		/// </summary>
		[Browsable(false)]
		[DefaultValue(ColumnSettingsValueEnum.Inherit)]
		[SimpleLocalize("Column_CartesianProduct_DisplayName", "Column_CartesianProduct_Description", "Property.Category.Common")]
		public ColumnSettingsValueEnum CartesianProduct { get { return GetSettings(columnSettings, ColumnSettingsFlagEnum.UseForCartesianProduct); } set { SetSettings(ref columnSettings, value, ColumnSettingsFlagEnum.UseForCartesianProduct); } }

		/// <summary>
		/// Veřejná vlastnost - popis datového sloupce.
		/// </summary>
		[SimpleLocalize("Column.Description.DisplayName", "Column.Description.Description", "Property.Category.Common")]
		public override ObjectDescription Description { get { return base.Description; } set { base.Description = value; } }

		/// <summary>
		/// Konstruktor
		/// </summary>
		public DataColumn() {}

		/// <summary>Konstruktor</summary>
		/// <param name="parentMeasureSpace">Prostor sloupce</param>
		internal DataColumn(MeasureSpaceDef parentMeasureSpace) : this(parentMeasureSpace, null, null, ColumnEditorTypeEnum.String) { }

		/// <summary>Konstruktor</summary>
		/// <param name="parentMeasureSpace">Prostor sloupce</param>
		/// <param name="name">Jméno sloupce</param>
		/// <param name="type">Typ sloupce</param>
		internal DataColumn(MeasureSpaceDef parentMeasureSpace, string name, string text, ColumnEditorTypeEnum type) : this(parentMeasureSpace, name, text, null, null, Granularity.Month, type) {}

		/// <summary>Konstruktor</summary>
		/// <param name="parentMeasureSpace">Prostor sloupce</param>
		/// <param name="name">Jméno sloupce</param>
		/// <param name="variableId">Id zdroje dat</param>
		/// <param name="variableField">Pole zdroje dat</param>
		/// <param name="variableGranularity">Granularita proměnné</param>
		/// <param name="type">Typ sloupce</param>
		internal DataColumn(MeasureSpaceDef parentMeasureSpace, string name, string text, string variableId, string variableField, Granularity variableGranularity, ColumnEditorTypeEnum type)
			: base(parentMeasureSpace, name, text) {
			// Inicializace
			defaultFormat = new ColumnUIFormat(this);
			// The variable must exist before ColumnEditor is set, because that setter writes
			// variable.Aggregation.
			variable = new VariableDescriptor(this);
			variable.Id = variableId;
			variable.Field = variableField;
			variable.Granularity = variableGranularity;
			ColumnEditor = type;
			formula = new FormulaDescriptor();
			// A later formula edit clears an explicit ReadOnly, just as it does at load time.
			formula.ExpressionChanged += formula_ExpressionChanged;
			if (!variable.IsValid) {
				AllowSaveData = ColumnSettingsValueEnum.No;
				ReadOnly = ColumnSettingsValueEnum.No;
			}
			if (IsFormula) {
				ReadOnly = ColumnSettingsValueEnum.No;
			}

			// convertToDimension is created only after ColumnEditor and the settings writes.
			// Anything above that calls a getter reading convertToDimension.Convert would fail
			// here.
			convertToDimension = new ConvertToDimension(this);
			additiveModelDesign = new AdditiveModelProperty(this);

			// Přenastaví se explicitní nastavení na dědičnost v případě, že sloupec není závislý na prostoru
			RefreshVariableState();
		}

		/// <summary>
		/// Metoda pro nastavení datových sloupců, závislých na parametrech období.
		/// </summary>
		internal void RefreshVariableState() {
			// Nemá smysl dále pokračovat, pokud řešený sloupec není proměnná
			if (!IsFormula && !variable.IsValid) {
				return;
			}

			// Je nutné se sloupeček zařadit do prostoru, aby se testovalo, zda prostor je kompletní
			if (!IsComplete) {
				if (AllowSaveData == ColumnSettingsValueEnum.Yes) {
					AllowSaveData = ColumnSettingsValueEnum.Inherit;
				}
				if (ReadOnly == ColumnSettingsValueEnum.Yes) {
					ReadOnly = ColumnSettingsValueEnum.Inherit;
				}
			}
		}

		/// <summary>
		/// Metoda pro změnu jmen proměnné použité v datovém sloupci.
		/// </summary>
		public void ChangeVariable(string variableGroupIdStr, string variableIdStr, Granularity variableGranularity, DbType dbType) {
			// Uchování ObjectContext
			ContextGroupCollection curObjContext = variable.ObjectContext.Clone();

#pragma warning disable 612
#pragma warning disable 618
			variable = new VariableDescriptor(this);
#pragma warning restore 618
#pragma warning restore 612
			variable.ObjectContext = curObjContext;
			variable.Id = variableGroupIdStr;
			variable.Field = variableIdStr;
			variable.Granularity = variableGranularity;
			variable.CalculationModel = new CalculationModelList(variable);

			// Automatické nastavení editačního typu pro daný sloupec
			ColumnEditor = DbType2EditorType(dbType);
			if (IsFormula) {
				ReadOnly = ColumnSettingsValueEnum.No;
			}

			// Je-li parametr neplatný, pak se vypnou všechny editovací funkce Reriference, Pouze pro čtení, ...
			if (!variable.IsValid) {
				AllowSaveData = ColumnSettingsValueEnum.No;
				ReadOnly = ColumnSettingsValueEnum.No;
			}
		}

		/// <summary>
		/// Metoda pro odstranění odkazu na prostor datových proměnných.
		/// </summary>
		public void ZeroVariable() {
#pragma warning disable 612
#pragma warning disable 618
			// The variable is replaced with an empty descriptor rather than set to null, because
			// many getters dereference it without checking.
			variable = new VariableDescriptor(this);
#pragma warning restore 618
#pragma warning restore 612
			if (IsFormula) {
				ReadOnly = ColumnSettingsValueEnum.No;
			}
			AllowSaveData = ColumnSettingsValueEnum.No;
			ReadOnly = ColumnSettingsValueEnum.No;
		}

		/// <summary>
		/// Metoda pro čtení elementu z xml.
		/// </summary>
		protected override void ReadEndElement(XmlReader xml) {
			if (xml.NodeType != XmlNodeType.Element || xml.Name != XML_ELEM_COLUMN) {
				return;
			}

			// Nastavení nově načteného objektu
			int typeIntValue = Helper.TryParseInt(xml.GetAttribute(XML_ATTR_TYPE), 0x01);
			// Bit 0x100 of the stored type value carries the "convert to dimension" flag. It is
			// removed before the rest is cast to DataColumnTypeEnum, mirroring WriteEndElement.
			convertToDimension.Convert = (typeIntValue & 0x100) != 0;
			if (convertToDimension.Convert) {
				convertToDimension.RefDimension = (ConvertDimension)xml.GetAttribute(XML_ATTR_REFERENCE);
			}
			// This clears the convert bit so that, for example, a stored 0x101 becomes type value
			// 0x01.
			typeIntValue &= ~0x100;
			// Aby se nemusel provádět převod, je vhodnější změnit typ sloupce,
			// který byl do XML zapsán jako INT
			type = (DataColumnTypeEnum)typeIntValue;

			columnSettings = Helper.TryParseInt(xml.GetAttribute(XML_ATTR_SETTINGS), DEFAULT_SETTINGS);

			string extType = xml.GetAttribute(XML_ATTR_EDITOR);
			// Older files without ExtType derive the editor from the column type. The field is
			// assigned directly rather than through ColumnEditor, so the format reset and the
			// aggregation override in that setter do not run during load.
			if (extType != null) {
				columnEditor = Helper.TryParseEnum(extType, DEFAULT_EDITOR);
			} else {
				columnEditor = DataColumnType2EditorType(type);
			}

			// Inicializace, pokud objekty neexistují
			if (variable == null) {
				variable = new VariableDescriptor(this);
			}
			if (formula == null) {
				formula = new FormulaDescriptor();
				formula.ExpressionChanged += formula_ExpressionChanged;
			}

			// Pokud není prázdný, načte nastavení
			if (!xml.IsEmptyElement) {
				// Načtení podřízených elementů
				while (xml.Read()) {
					if (xml.NodeType == XmlNodeType.Element) {
						switch (xml.Name) {
						case "Variable":
							variable.ReadXml(xml);
							break;
						case "Formula":
							formula.ReadXml(xml);
							break;
						}
					}
					// The read stops at this column's own end tag. Child elements other than
					// Variable and Formula are skipped.
					if (xml.NodeType == XmlNodeType.EndElement && xml.Name == XML_ELEM_COLUMN) {
						break;
					}
				}
			}
			// A formula column is never stored as explicitly read-only. This is reapplied after
			// the formula is loaded because IsFormula depends on it.
			if (IsFormula) {
				ReadOnly = ColumnSettingsValueEnum.No;
			}

			// Nastavení ostatních potomků datového sloupce
			defaultFormat.ElementId = Name;
		}

		/// <summary>
		/// Metoda pro ošetření změny vzorce pro datový sloupec
		/// </summary>
		private void formula_ExpressionChanged(string expression) {
			if (IsFormula) {
				ReadOnly = ColumnSettingsValueEnum.No;
			}
		}

		/// <summary>
		/// Metoda pro ukládání elementu do XML.
		/// </summary>
		protected override void WriteEndElement(XmlWriter xml) {
			// Ukládá se reference na stránku jako INT z důvodu zpětné kompatibility
			int typeInt = (int)type;
			if (convertToDimension.Convert) {
				typeInt |= 0x100;
				// The Ref attribute is written only when a reference dimension is set. On read it
				// is taken only when the convert bit is present.
				if (!String.IsNullOrEmpty((string)convertToDimension.RefDimension)) {
					xml.WriteAttributeString(XML_ATTR_REFERENCE, convertToDimension.RefDimension.Value);
				}
			}
			xml.WriteAttributeString(XML_ATTR_TYPE, typeInt.ToString());
			// Default values are left out of the XML. On load, missing Settings and ExtType fall
			// back to the same defaults.
			if (columnSettings != DEFAULT_SETTINGS) {
				xml.WriteAttributeString(XML_ATTR_SETTINGS, columnSettings.ToString());
			}
			if (columnEditor != DEFAULT_EDITOR) {
				xml.WriteAttributeString(XML_ATTR_EDITOR, ((int)columnEditor).ToString());
			}

			// Jsou-li nadefinovány nepovinné elementy, tak se uloží
			if (variable.IsValid) {
				variable.WriteXml(xml);
			}
			if (formula.IsValid) {
				formula.WriteXml(xml);
			}

			// Ukládání potomků datového sloupce
			base.WriteEndElement(xml);
		}

		/// <summary>
		/// Metoda překládá hodnotu typu <see cref="ColumnSettingsValueEnum">ColumnSettingsValueEnum</see> na celočíselnou hodnotu bitových příznaků a uloží ji do celočíselné proměnné.
		/// </summary>
		/// <param name="settings">Hodnota, na kterou se zapíše výsledek.</param>
		/// <param name="value">Výchozí hodnota, která se bude překládat.</param>
		/// <param name="options">Nastavení příznaků v bitech.</param>
		/// <param name="treatReverse">Bool hodnota pro převrácení významu bitů</param>
		public static void SetSettings(ref int settings, ColumnSettingsValueEnum value, ColumnSettingsFlagEnum options, bool treatReverse) {
			// Each flag uses two bits. The low bit (options) holds the yes/no value, and the same
			// flag shifted left by 16 marks that the value was set explicitly. Flags must
			// therefore fit in the low 16 bits, or the two halves would collide.
			int maskSimpleValue = (int)options;
			int maskDoubleValue = ((int)options) << 16;

			// Binární pro všechny
			switch (value) {
			case ColumnSettingsValueEnum.No:
				// With treatReverse the low bit means "no", so an explicit No sets it and an
				// explicit Yes clears it. ReadOnly and ExpandSpace are stored this way, and they
				// must be read back with treatReverse too.
				if (treatReverse) {
					settings |= maskSimpleValue;
				} else {
					settings &= ~maskSimpleValue;
				}
				settings |= maskDoubleValue;
				break;
			case ColumnSettingsValueEnum.Yes:
				if (treatReverse) {
					settings &= ~maskSimpleValue;
				} else {
					settings |= maskSimpleValue;
				}
				settings |= maskDoubleValue;
				break;
			case ColumnSettingsValueEnum.Inherit:
				// Inherit clears both bits, so the stored word goes back to DEFAULT_SETTINGS for
				// this flag, and the attribute can be left out of the XML.
				settings &= ~maskSimpleValue;
				settings &= ~maskDoubleValue;
				break;
			}
		}

		/// <summary>
		/// Metoda překládá hodnotu typu <see cref="ColumnSettingsFlagEnum">ColumnSettingsFlagEnum</see> definovanou příslušným výčtem na bitové příznaky typu Integer.
		/// </summary>
		/// <param name="settings">Hodnota, na kterou se zapíše výsledek.</param>
		/// <param name="value">Výchozí hodnota, která se bude překládat.</param>
		/// <param name="options">Nastavení příznaků v bitech.</param>
		public static void SetSettings(ref int settings, ColumnSettingsValueEnum value, ColumnSettingsFlagEnum options) {
			SetSettings(ref settings, value, options, false);
		}

		/// <summary>
		/// Metoda překládá celočíselné bitové příznaky na hodnotu typu <see cref="ColumnSettingsValueEnum">ColumnSettingsValueEnum</see>, definovanou pro výčet <see cref="ColumnSettingsFlagEnum">ColumnSettingsFlagEnum</see>.
		/// </summary>
		/// <param name="settings">Zdrojové bitové příznaky typu celočíselného čísla.</param>
		/// <param name="options">Přeložené bitové příznaky na typ ColumnSettingsValueEnum.</param>
		/// <param name="treatReverse">Bool hodnota pro převrácení významu bitů</param>
		public static ColumnSettingsValueEnum GetSettings(int settings, ColumnSettingsFlagEnum options, bool treatReverse) {
			// The read masks are swapped against SetSettings: the flag shifted left by 16 marks an
			// explicit value and the low flag holds yes or no. With options = 0x4,
			// SetSettings(Yes) sets 0x40004, and this returns Yes because bit 0x40000 and bit 0x4
			// are both set.
			int maskSimpleValue = ((int)options) << 16;
			int maskDoubleValue = (int)options;

			// When the high "explicit" bit is clear, the result is always Inherit, whatever the
			// low bit holds. So an all-zero settings word reads as Inherit for every flag.
			if ((settings & maskSimpleValue) == maskSimpleValue) {
				if ((settings & maskDoubleValue) == maskDoubleValue) {
					return treatReverse ? ColumnSettingsValueEnum.No : ColumnSettingsValueEnum.Yes;
				} else {
					return treatReverse ? ColumnSettingsValueEnum.Yes : ColumnSettingsValueEnum.No;
				}
			} else {
				return ColumnSettingsValueEnum.Inherit;
			}
		}

		/// <summary>
		/// Metoda překládá celočíselné bitové příznaky na hodnotu typu <see cref="ColumnSettingsValueEnum">ColumnSettingsValueEnum</see>, definovanou pro výčet <see cref="ColumnSettingsFlagEnum">ColumnSettingsFlagEnum</see>.
		/// </summary>
		/// <param name="settings">Zdrojové bitové příznaky typu celočíselného čísla.</param>
		/// <param name="options">Přeložené bitové příznaky na typ ColumnSettingsValueEnum.</param>
		public static ColumnSettingsValueEnum GetSettings(int settings, ColumnSettingsFlagEnum options) {
			return GetSettings(settings, options, false);
		}

		/// <summary>
		/// Metoda pro převod datového typu <see cref="ColumnEditorTypeEnum">ColumnEditorTypeEnum</see>, která je svázána s datovou proměnnou, na <see cref="DataColumnTypeEnum">DataColumnTypeEnum</see>.
		/// </summary>
		/// <param name="editType">Datový typ editoru.</param>
		internal static DataColumnTypeEnum FromColumnEditorType(ColumnEditorTypeEnum editType) {
			switch (editType) {
			case ColumnEditorTypeEnum.String:
				return DataColumnTypeEnum.String;
			case ColumnEditorTypeEnum.Decimal:
				return DataColumnTypeEnum.Decimal;
			default:
				return DataColumnTypeEnum.Double;
			}
		}

		/// <summary>
		/// Metoda pro převod datového typu objektu <see cref="DataColumnTypeEnum">DataColumnTypeEnum</see> na <see cref="ColumnEditorTypeEnum">ColumnEditorTypeEnum</see> .
		/// </summary>
		/// <param name="dcType">Datový typ, který se má převést na editační typ .</param>
		private static ColumnEditorTypeEnum DataColumnType2EditorType(DataColumnTypeEnum dcType) {
			switch (dcType) {
			case DataColumnTypeEnum.Double:
				return ColumnEditorTypeEnum.Double;
			case DataColumnTypeEnum.Decimal:
				return ColumnEditorTypeEnum.Decimal;
			default:
				return ColumnEditorTypeEnum.String;
			}
		}

		/// <summary>
		/// Metoda pro převod datového typu objektu <see cref="DbType">DbType</see> na <see cref="ColumnEditorTypeEnum">ColumnEditorTypeEnum</see>.
		/// </summary>
		/// <param name="dbType">Datový typ, který se má převést na editační typ.</param>
		internal static ColumnEditorTypeEnum DbType2EditorType(DbType dbType) {
			switch (dbType) {
			case DbType.String:
			case DbType.Text:
				return ColumnEditorTypeEnum.String;
			case DbType.DateTime:
				return ColumnEditorTypeEnum.Date;
			case DbType.Int16:
			case DbType.Int32:
			case DbType.Int64:
			case DbType.Currency:
			case DbType.Double:
			case DbType.Single:
			case DbType.Date:
				return ColumnEditorTypeEnum.Double;
			default:
				return ColumnEditorTypeEnum.String;
			}
		}

		/// <summary>
		/// Metoda pro převod datového typu objektu <see cref="ColumnEditorTypeEnum">ColumnEditorTypeEnum</see> na <see cref="DbType">DbType</see>.
		/// </summary>
		/// <param name="editType">Datový typ editoru.</param>
		public static DbType EditorType2DBType(ColumnEditorTypeEnum editType) {
			switch (editType) {
			case ColumnEditorTypeEnum.String:
				return DbType.String;
			case ColumnEditorTypeEnum.Decimal:
				return DbType.Currency;
			case ColumnEditorTypeEnum.Date:
				return DbType.DateTime;
			default:
				return DbType.Double;
			}
		}

		/// <summary>
		/// Metoda pro zjištění lokalizovaného řetězce výčtu
		/// </summary>
		/// <returns>Výsledný řetězec</returns>
		public string GetEditorTypeLocaleString() {
			switch (columnEditor) {
			case ColumnEditorTypeEnum.String:
				return CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Enums_ColumnEditorType_String");
			case ColumnEditorTypeEnum.Decimal:
				return CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Enums_ColumnEditorType_Decimal");
			case ColumnEditorTypeEnum.Double:
				return CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Enums_ColumnEditorType_Double");
			case ColumnEditorTypeEnum.Date:
				return CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Enums_ColumnEditorType_Date");
			default:
				return columnEditor.ToString();
			}
		}

		#region Controllers

		/// <summary>
		/// Zjištuje, zda je možné vlastnost zviditelnit/zneviditelnit.
		/// </summary>
		/// <param name="simpleAttr">Výchozí SimpleAttributes k úpravě.</param>
		private SimpleAttributes VariableController(SimpleAttributes simpleAttr) {
			simpleAttr.IsBrowsable =
				(Variable != null) && Variable.IsValid;
			return simpleAttr;
		}

		#endregion (Controllers)

		#region Interface

		/// <summary>
		/// Tato metoda by měla vrátit text, který reprezentuje tuto položku.
		/// </summary>
		/// <returns>Vrací text.</returns>
		public string ToComboString() {
			return Text;
		}

		/// <summary>
		/// Tato metoda by měla vrátit ikonu, který reprezentuje tuto položku.
		/// </summary>
		/// <returns>Vrací ikonu.</returns>
		public Image ToComboIcon() {
			#pragma warning disable 612
			// The icon comes from an embedded resource in this assembly and is converted to a
			// bitmap for the combo list.
			return Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), IconResourceName).ToBitmap();
			#pragma warning restore 612
		}

		/// <summary>
		/// Metoda pro kopírování objektu DataColumn.
		/// </summary>
		/// <param name="targetDC">Cílový objektu DataColumn</param>
		/// <param name="copyObjectContext">Kopírovaní ObjectContex</param>
		public void CopyTo(DataColumn targetDC, bool copyObjectContext) {
			CopyTo(targetDC, copyObjectContext, null, null, null, null);
		}

		/// <summary>
		/// Metoda pro kopírování objektu DataColumn pro datový sloupec.
		/// </summary>
		/// <param name="targetDC">Cílový objektu DataColumn</param>
		/// <param name="copyObjectContext">Bool hodnota jestli se má kopírovat AjectContext</param>
		/// <param name="sourceDataColumns">Kolekce DataColumns zdrojového prostoru</param>
		/// <param name="referenceColumns">Kolekce ReferenceColumns zdrojového prostoru</param>
		/// <param name="copyIndex">Index pro nakopírování</param>
		/// <param name="targetMeasureSpace">Cíloví prostor kopírovaní</param>
		public void CopyTo(DataColumn targetDC, bool copyObjectContext, DataColumnCollection sourceDataColumns, ReferenceColumnCollection referenceColumns, string copyIndex, MeasureSpaceDef targetMeasureSpace) {
			if (targetDC == null) {
				return;
			}
			// Formula and variable contents are copied into the target's existing objects, not
			// shared. Settings, type and editor are assigned directly, bypassing the ColumnEditor
			// setter's side effects.
			if (Formula != null) {
				Formula.CopyTo(targetDC.Formula);
			}
			if (Variable != null) {
				Variable.CopyTo(targetDC.Variable, copyObjectContext);
			}
			targetDC.columnSettings = columnSettings;
			targetDC.type = type;
			targetDC.columnEditor = ColumnEditor;
			// The conversion settings are cloned so the two columns do not share one
			// ConvertToDimension instance.
			targetDC.convertToDimension = (ConvertToDimension)this.ConvertToDimension.Clone();
			targetDC.DefaultFormat.CopyFrom(DefaultFormat);
			targetDC.Description = Description;
		}

		/// <summary>
		/// Metoda pro kopírování objektu DataColumn bez kopírování ObjectContexu.
		/// </summary>
		/// <param name="targetDC">Cílový objektu DataColumn</param>
		public void CopyTo(DataColumn targetDC) {
			CopyTo(targetDC, false);
		}

		#endregion (Interface)

		/// <summary>
		/// Metoda pro kopírování objektu DataColumn.
		/// </summary>
		/// <param name="targetDC">Cílový objektu DataColumn</param>
		/// <param name="copyObjectContext">Kopírovaní ObjectContex</param>
		/// <param name="count">Počet kopírování</param>
		/// <param name="granularity">Granularita posunu</param>
		public void CopyTo(DataColumn targetDC, bool copyObjectContext, int count, Granularity granularity) {
			if (targetDC == null) {
				return;
			}
			CopyTo(targetDC, copyObjectContext);

			// Only Day, Month and Year shift the period. For any other granularity the copy keeps
			// the source dates. For example, count 3 with Month moves both ends of the range three
			// months.
			if (granularity == Granularity.Day) {
				targetDC.Variable.DateFrom.AddPeriod(count, granularity);
				targetDC.Variable.DateTo.AddPeriod(count, granularity);
			} else if (granularity == Granularity.Month) {
				targetDC.Variable.DateFrom.AddPeriod(count, granularity);
				targetDC.Variable.DateTo.AddPeriod(count, granularity);
			} else if (granularity == Granularity.Year) {
				targetDC.Variable.DateFrom.AddPeriod(count, granularity);
				targetDC.Variable.DateTo.AddPeriod(count, granularity);
			}
		}

		/// <summary>Cache pro převodník vzorců</summary>
		private static Dictionary<string, string> formulaCache = new Dictionary<string, string>();

		/// <summary>Prostor, pro který platí obsah cache převodníku vzorců</summary>
		private static SpaceDef formulaCacheSpace;

		/// <summary>
		/// Dekóduje ID sloupce na jména sloupců v převedeném vzorci
		/// z "[Group.Field]/[sGroup.sField]" na "[Name]/[sName]".
		/// </summary>
		public string DecodeFormula(string formula) {
			return DecodeFormula(ContainerSpace, formula);
		}

		/// <summary>
		/// Metoda pro vyčištění cache převodníku vzorců.
		/// </summary>
		public static void ClearFormulaCache() {
			formulaCache.Clear();
		}

		/// <summary>
		/// Dekóduje ID sloupce na jména sloupců v převedeném vzorci
		/// z "[Group.Field]/[sGroup.sField]" na "[Name]/[sName]".
		/// </summary>
		/// <param name="space">Prostor mimo který nesmí existovat žádné jiný převod</param>
		/// <param name="formula">Definice formule</param>
		public static string DecodeFormula(SpaceDef space, string formula) {
			// Kontrola na vstupní parametry
			if (formula == null) {
				return null;
			}

			// Výstupní hodnota
			string newValue = formula;

			// Cache platí jen pro jeden prostor
			if (formulaCacheSpace != space) {
				formulaCache.Clear();
				formulaCacheSpace = space;
			}

			// Prohledávání cache
			if (formulaCache.TryGetValue(formula, out newValue)) {
				return newValue;
			}

			// Vzorec v cache není, uchová se původní vzorec jako klíč
			newValue = formula;

			// Vytvoření slovníku sloupců všech prostorů
			Dictionary<string, BaseColumn> idLookup = new Dictionary<string, BaseColumn>();
			foreach (MeasureSpaceDef curSpace in space.DataSpace.MeasureSpaces) {
				foreach (ReferenceColumn curRefColumn in curSpace.RefColumns) {
					// Dictionary.Add throws if two columns anywhere in the data space share a
					// Name. Column names are assumed unique across all measure spaces.
					idLookup.Add(curRefColumn.Name, curRefColumn);
				}
				foreach (DataColumn curDataColumn in curSpace.DataColumns) {
					idLookup.Add(curDataColumn.Name, curDataColumn);
				}
			}

			// Ve vzorci se naleznou všechny podřetězce v hranatých závorkách
			// a jejich obsah se nahradí jménem odpovídajícího sloupce
			int lastPosition = 0;
			int openPar, closePar;
			// This scans the formula for "[...]" tokens. Each known column ID is replaced by the
			// column's display text, and the scan restarts at the same bracket because Replace
			// changes the string's length. The loop stops when no '[' is left, or when IndexOf for
			// ']' returns -1 and lastPosition turns negative.
			while (lastPosition >= 0 && (openPar = formula.IndexOf('[', lastPosition)) >= 0) {
				// openPar is advanced past '[', so the substring below holds only the text between
				// the brackets. For "[A.B]+1", tmpId is "A.B".
				if ((lastPosition = closePar = formula.IndexOf(']', ++openPar)) > 0) {
					string tmpId = formula.Substring(openPar, closePar - openPar);
					BaseColumn tmpColumn;
					if (idLookup.TryGetValue(tmpId, out tmpColumn)) {
						string convertTo = tmpColumn.Text;
						// Columns from another measure space get their space's text in
						// parentheses, for example "[Sales (Plan)]". This keeps names from
						// different spaces apart.
						if (tmpColumn.ContainerSpace != space) {
							convertTo += " (" + tmpColumn.ContainerSpace.Text + ")";
						}
						// Replace swaps every occurrence of this token at once, so later repeats
						// of the same ID are already converted when the scan reaches them.
						formula = formula.Replace("[" + tmpId + "]", "[" + convertTo + "]");
						lastPosition = openPar;
					}
				}
			}
			// The token "[Result]" is shown as "[this]". This runs after the ID replacement, so a
			// column whose text is "Result" also ends up as "[this]".
			formula = formula.Replace("[Result]", "[this]");
			// The cache is emptied once it holds more than 500 entries, which bounds memory
			// without tracking which entries are used.
			if (formulaCache.Count > 500) {
				formulaCache.Clear();
			}
			formulaCache[newValue] = formula;
			return formula;
		}

		/// <summary>
		/// Metoda pro nalezení odkazů na datový sloupec v ostatních datových sloupcích.
		/// </summary>
		/// <returns>
		/// Kolekce odkazů na datové sloupce.
		/// </returns>
		public List<DataColumn> GetDataColumnReferences() {
			List<DataColumn> reference = new List<DataColumn>();
			// A plain substring match on "[Name]" is used, so the expression, final block and
			// initial value are all searched for this column's ID token.
			string refPatern = "[" + this.Name + "]";
			foreach (MeasureSpaceDef measureSpace in ContainerSpace.DataSpace.MeasureSpaces) {
				foreach (DataColumn column in measureSpace.DataColumns) {
					if (column != this && column.Formula != null && (
						(!String.IsNullOrWhiteSpace(column.Formula.Expression) && column.Formula.Expression.Contains(refPatern))
						||
						(!String.IsNullOrWhiteSpace(column.Formula.FinalBlock) && column.Formula.FinalBlock.Contains(refPatern))
						||
						(!String.IsNullOrWhiteSpace(column.Formula.InitialValue) && column.Formula.InitialValue.Contains(refPatern)))) {
						reference.Add(column);
					}
				}
			}
			return reference;
		}

		/// <summary>
		/// Metoda pro nalezení odkazu datového sloupce.
		/// </summary>
		/// <returns>
		/// Kolekce odkazů datového sloupce.
		/// </returns>
		public List<DataColumn> GetReferencedDataColumns() {
			List<DataColumn> reference = new List<DataColumn>();
			if (formula != null && !String.IsNullOrEmpty(formula.Expression)) {
				foreach (MeasureSpaceDef measureSpace in ContainerSpace.DataSpace.MeasureSpaces) {
					foreach (DataColumn column in measureSpace.DataColumns) {
						// Only the expression is searched here, not FinalBlock or InitialValue,
						// which GetDataColumnReferences does check.
						if (column != this && formula.Expression.Contains("[" + column.Name + "]")) {
							reference.Add(column);
						}
					}
				}
			}
			return reference;
		}
	}
}
