using CyraVex.Document.Template.RDLReport;

namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// Класс представляющий собой выражение с возможным описанием.
	/// </summary>
	class ReportParameterStringValue : StringValue
	{
		/// <summary>
		/// Создать объект
		/// </summary>
		/// <param name="aParameter">Параметр</param>
		public ReportParameterStringValue(ReportParameter aParameter)
			: base(aParameter.Name, "Parameters!"+aParameter.Name+".Value")
		{
		}
	}
	/// <summary>
	/// Класс представляющий собой выражение с возможным описанием.
	/// </summary>
	class FieldStringValue : StringValue
	{
		/// <summary>
		/// Создать объект
		/// </summary>
		/// <param name="aFieldText">Поле</param>
		public FieldStringValue(string aFieldText)
			: base("["+aFieldText+"]", "[" + aFieldText + "]")
		{ }
	}

	/// <summary>
	/// Класс представляющий собой выражение с возможным описанием.
	/// </summary>
	class FieldSumStringValue : StringValue
	{
		/// <summary>
		/// Создать объект
		/// </summary>
		/// <param name="aFieldText">Поле</param>
		public FieldSumStringValue(string aFieldText)
			: base("Sum([" + aFieldText + "])", "Sum([" + aFieldText + "])")
		{ }
	}

	/// <summary>
	/// Класс представляющий собой выражение с возможным описанием.
	/// </summary>
	class FieldCountStringValue : StringValue
	{
		/// <summary>
		/// Создать объект
		/// </summary>
		/// <param name="aFieldText">Поле</param>
		public FieldCountStringValue(string aFieldText)
			: base("Count([" + aFieldText + "])", "Count([" + aFieldText + "])")
		{ }
	}

	/// <summary>
	/// The two base arguments differ: the first is the operation over the field alone, and the
	/// second adds the dataset as scope. With operation "Sum", field "Amount" and dataset "Orders"
	/// they are "Sum([Amount])" and "Sum([Amount], {Orders})". The dataset text goes between braces
	/// exactly as passed, so any quoting it needs must already be in it.
	/// </summary>
	class DataSetFieldStringValue : StringValue
	{
		/// <summary>
		/// Создать объект
		/// </summary>
		/// <param name="aDataSetText">Набор данных</param>
		/// <param name="aFieldText">Поле</param>
		/// <param name="aOperation">Операция</param>
		public DataSetFieldStringValue(string aDataSetText, string aFieldText, string aOperation)
			: base(aOperation + "([" + aFieldText + "])", aOperation + "([" + aFieldText + "], {" + aDataSetText + "})")
		{ }
	}

	/// <summary>
	/// The colour name is passed unchanged as both arguments, so it must already be in the form the
	/// report expects.
	/// </summary>
	class ColorStringValue : StringValue
	{
		/// <summary>
		/// Создать объект
		/// </summary>
		/// <param name="aColorName">Наименование цвета</param>
		public ColorStringValue(string aColorName)
			: base(aColorName, aColorName)
		{ }
	}
}
