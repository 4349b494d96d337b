using System.Collections.Generic;

namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// Верхний уровень объектов модели гобальных коллекций
	/// </summary>
	class CollectionGroup
	{
		#region Собственные свойства

		// Наименование группы
		string name;
		/// <summary>
		/// Наименование группы
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		//Описание для объекта когда значения нет
		string emptyDescription;
		/// <summary>
		/// Text meant for the case when the group has no values. It is stored as given, null
		/// included.
		/// </summary>
		public string EmptyDescription
		{
			get { return emptyDescription; }
		}
		// Коллекция групп
		System.Collections.ICollection collection;
		/// <summary>
		/// Список параметров
		/// </summary>
		public System.Collections.ICollection Collection
		{
			get { return collection; }
		}

		# endregion
		# region Конструктор

		/// <summary>
		/// Создать группу
		/// </summary>
		/// <param name="aName">Наименование группы</param>
		/// <param name="aCollection">Список коллекций</param>
		/// <param name="aEmptyDescription">Описание для объекта когда значения нет</param>
		public CollectionGroup(string aName, System.Collections.ICollection aCollection, string aEmptyDescription)
		{
			name = aName;
			// The collection is kept by reference, not copied, so later changes to it show through
			// Collection.
			collection = aCollection;
			emptyDescription = aEmptyDescription;
		}

		#endregion
		# region Переопределение методов
		/// <summary>
		/// Выпонить преобразование объекта в строку
		/// </summary>
		/// <returns>Строковое представление объекта</returns>
		public override string ToString()
		{
			// Returns only the name, so list controls that call ToString show the group by its
			// name.
			return name;
		}
		# endregion
	}
}
