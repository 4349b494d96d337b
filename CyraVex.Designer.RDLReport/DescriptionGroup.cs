namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// Верхний уровень объектов модели гобальных коллекций
	/// </summary>
	class DescriptionGroup
	{
		#region Собственные свойства

		// Наименование значения
		string name;
		/// <summary>
		/// Наименование значения
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		// Значение
		string value;
		/// <summary>
		/// Значение
		/// </summary>
		public string Value
		{
			get { return value; }
		}

		// Описание
		string description;
		/// <summary>
		/// Описание
		/// </summary>
		public string Description
		{
			get { return description; }
		}

		#endregion
		#region Конструктор

		/// <summary>
		/// Создать группу
		/// </summary>
		/// <param name="aName">Наименование значения</param>
		/// <param name="aValue">Значение</param>
		/// <param name="aDescription">Описание</param>
		public DescriptionGroup(
			string aName, string aValue, string aDescription
			)
		{
			name = aName;
			value = aValue;
			description = aDescription;
		}

		#endregion
		# region Переопределение методов
		/// <summary>
		/// Выпонить преобразование объекта в строку
		/// </summary>
		/// <returns>Строковое представление объекта</returns>
		public override string ToString()
		{
			return name;
		}
		#endregion
	}
	/// <summary>
	/// Value is the collection name, "!" and the value name. For example, collection "Globals" and
	/// name "PageNumber" give "Globals!PageNumber", while Name keeps only "PageNumber".
	/// </summary>
	class GlobalDescriptionGroup : DescriptionGroup
	{
		/// <summary>
		/// Создать группу
		/// </summary>
		/// <param name="aCollection">Наименование коллекции</param>
		/// <param name="aName">Наименование значения</param>
		/// <param name="aDescription">Описание</param>
		public GlobalDescriptionGroup(string aCollection,
			string aName, string aDescription)
			: base(aName, aCollection + "!" + aName, aDescription)
		{
		}
	}

	/// <summary>
	/// Name and Value are the same string, for entries used as written with no collection prefix.
	/// </summary>
	class SimpleDescriptionGroup : DescriptionGroup
	{
		/// <summary>
		/// Создать группу
		/// </summary>
		/// <param name="aName">Наименование значения</param>
		/// <param name="aDescription">Описание</param>
		public SimpleDescriptionGroup(string aName, string aDescription)
			: base(aName, aName, aDescription)
		{
		}
	}

}
