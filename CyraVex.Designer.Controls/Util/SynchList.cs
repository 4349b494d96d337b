using System.Collections;
using System.Collections.Generic;

namespace CyraVex.Designer.Controls.Util
{
	/// <summary>
	/// Синхронный список
	/// </summary>
	/// <typeparam name="T">Тип элементов</typeparam>
	public class SynchList<T> : IList<T>
	{
		public int Count
		{
			get
			{
				return items.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public T this[int index]
		{
			get
			{
				return items[index];
			}
			set
			{
				items[index] = value;
			}
		}

		/// <summary>
		/// Массив (список)
		/// </summary>
		List<T> items = new List<T>();

		/// <summary>
		/// Конструктор
		/// </summary>
		public SynchList()
		{

		}

		/// <summary>
		/// Добавить элемент
		/// </summary>
		/// <param name="item">Элемент</param>
		public void Add(T item)
		{
			items.Add(item);
			if(OnItemAdded != null)
				OnItemAdded(items.Count - 1, item);
		}

		/// <summary>
		/// Добавить элемент по индексу
		/// </summary>
		/// <param name="index">Индекс</param>
		/// <param name="item">Элемент</param>
		public void Insert(int index, T item)
		{
			// The event fires only after the list has changed, so handlers see the new item
			// already at the index given.
			items.Insert(index, item);
			if (OnItemAdded != null)
				OnItemAdded(index, item);
		}

		/// <summary>
		/// Определить индекс элемента
		/// </summary>
		/// <param name="item">Элемент</param>
		/// <returns>Индекс</returns>
		public int IndexOf(T item)
		{
			return items.IndexOf(item);
		}

		/// <summary>
		/// Проверка наличия элемента
		/// </summary>
		/// <param name="item">Элемент</param>
		/// <returns>Наличие элемента</returns>
		public bool Contains(T item)
		{
			return items.Contains(item);
		}

		/// <summary>
		/// Удалить элемент
		/// </summary>
		/// <param name="item">Элемент</param>
		/// <returns>Удален ли элемент</returns>
		public bool Remove(T item)
		{
			int index = items.IndexOf(item);
			if (index != -1)
			{
				RemoveAt(index);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Удалить элемент по индексу
		/// </summary>
		/// <param name="index">Удаляемый элемент</param>
		public void RemoveAt(int index)
		{
			// The item is read before removal so the event can pass it; an index out of range
			// throws here before the list changes or any event fires.
			T item = items[index];
			items.RemoveAt(index);
			if (OnItemRemoved != null)
				OnItemRemoved(index, item);
		}

		/// <summary>
		/// Очистить список
		/// </summary>
		public void Clear()
		{
			// Removing one item at a time raises OnItemRemoved for every item, always at index 0;
			// a bulk clear would raise nothing.
			while (items.Count > 0)
				RemoveAt(0);
		}

		/// <summary>
		/// Скопировать список в массив
		/// </summary>
		/// <param name="array">Массив</param>
		/// <param name="index">Начальный индекс</param>
		public void CopyTo(T[] array, int index)
		{
			this.items.CopyTo(array, index);
		}

		/// <summary>
		/// Перевести список в массив
		/// </summary>
		/// <returns>Массив</returns>
		public T[] ToArray()
		{
			return items.ToArray();
		}

		/// <summary>
		/// Событие добавления элемента
		/// </summary>
		public event ItemAdded OnItemAdded;
		/// <summary>
		/// Событие удаления элемента
		/// </summary>
		public event ItemRemoved OnItemRemoved;
		
		/// <summary>
		/// Переместить элемент
		/// </summary>
		/// <param name="item">Элемент</param>
		/// <param name="index">Индекс</param>
		/// <returns>Удалось ли перетащить</returns>
		public bool Move(T item, int index)
		{
			int pos = items.IndexOf(item);
			if (pos != -1)
			{
				MoveAt(pos, index);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Переместить элемент по индексу
		/// </summary>
		/// <param name="itemIndex">Перетаскиваемый элемент</param>
		/// <param name="index">Новое положение элемента</param>
		public void MoveAt(int itemIndex, int index)
		{
			// Indices out of range or equal do nothing and raise no events; index is the final
			// position after the item has been taken out.
			if (0 <= itemIndex && itemIndex <= items.Count - 1 && 0 <= index && index <= items.Count - 1 && itemIndex != index)
			{
				T item = items[itemIndex];
				// A move is reported as a removal followed by an add, so listeners see two events
				// and never a separate move event.
				RemoveAt(itemIndex);
				Insert(index, item);
			}
		}

		/// <summary>
		/// Делегат события добавления элемента
		/// </summary>
		/// <param name="index">Индекс</param>
		/// <param name="item">Элемент</param>
		public delegate void ItemAdded(int index, T item);
		/// <summary>
		/// Делегат события удавления элемента
		/// </summary>
		/// <param name="index">Индекс</param>
		/// <param name="item">Элемент</param>
		public delegate void ItemRemoved(int index, T item);


		System.Collections.Generic.IEnumerator<T> IEnumerable<T>.GetEnumerator()
		{
			return items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((IEnumerable<T>)this).GetEnumerator();
		}

		public void Reverse()
		{
			// Reversing raises no events, so listeners tracking positions fall out of step with
			// the list.
			items.Reverse();
		}
	}
}
