using System;
using System.Reflection;

namespace CyraVex.Designer.Controls.Undo
{
	/// <summary>
	/// 필드 변경 항목
	/// </summary>
	public class FieldChangeUndoItem : UndoItem
	{
		/// <summary>
		/// 필드 변경항목
		/// </summary>
		public override BaseType Type
		{
			get
			{
				return BaseType.FieldChange;
			}
		}

		/// <summary>
		/// 초기화
		/// </summary>
		public FieldChangeUndoItem()
		{

		}

		/// <summary>
		/// 초기화하고 set해줌
		/// </summary>
		/// <param name="item">대상</param>
		/// <param name="name">속성 이름</param>
		/// <param name="value">값</param>
		public FieldChangeUndoItem(object item, string name, object value)
		{
			Add(item, name, value);
		}

		/// <summary>
		/// 단계 항목에 객체 추가
		/// </summary>
		/// <param name="item">대상</param>
		/// <param name="name">속성이름</param>
		/// <param name="value">값</param>
		public void Add(object item, string name, object value)
		{
			Steps.Add(new FieldChangeUndoItemStep(item, name, value));
		}
	}

	/// <summary>
	/// 필드 변경 항목
	/// </summary>
	public class FieldChangeUndoItemStep : UndoItemStep
	{
		private object item;
		private string name;
		private object value;

		/// <summary>
		/// 대상
		/// </summary>
		public object Item
		{
			get
			{
				return item;
			}
		}

		/// <summary>
		/// 속성 이름
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
		}

		/// <summary>
		/// 값
		/// </summary>
		public object Value
		{
			get
			{
				return value;
			}
			set
			{
				this.value = value;
			}
		}

		/// <summary>
		/// 대상/ 이름/ 값을 설정할 수 있게 만들어줌
		/// </summary>
		/// <param name="item">대상</param>
		/// <param name="name">이름</param>
		/// <param name="value">개체</param>
		public FieldChangeUndoItemStep(object item, string name, object value)
		{
			this.item = item;
			this.name = name;
			this.value = value;
		}

		/// <summary>
		/// 실행
		/// </summary>
		public override void Undo()
		{
			// Name can be a dotted path such as "a.b", walked one field at a time.
			string[] split = Name.Split('.');
			StructField[] path = new StructField[split.Length];
			Object attachedInstance = Item;
			Type type = attachedInstance.GetType();

			for (int i = 0; i < split.Length; i++)
			{
				path[i] = new StructField();
				// Public and non-public instance fields are both found; a missing name leaves
				// Reflect null, which fails on the next line.
				path[i].Reflect = type.GetField(split[i], System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
				path[i].Item = attachedInstance;
				// For a struct field this returns a boxed copy, so a change to it has to be
				// written back through every parent.
				attachedInstance = path[i].Reflect.GetValue(attachedInstance);
				type = path[i].Reflect.FieldType;
			}

			// Swaps values: the current value is saved into Value so that the next call restores
			// it, which lets Redo reuse Undo.
			object value = Value;
			Value = path[path.Length - 1].Reflect.GetValue(path[path.Length - 1].Item);

			// Writes from the innermost field outward, setting each boxed copy into its parent, so
			// changes to nested structs reach the root object.
			for (int i = path.Length - 1; 0 <= i; i--)
			{
				path[i].Reflect.SetValue(path[i].Item, value);
				value = path[i].Item;
			}
		}

		/// <summary>
		/// Undo 실행
		/// </summary>
		public override void Redo()
		{
			Undo();
		}

		internal class StructField
		{
			internal FieldInfo Reflect;
			internal object Item;
		}
	}
}
