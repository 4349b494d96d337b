using System;
using System.ComponentModel;
using CyraVex.Resources;

namespace CyraVex.Types.Attribute
{
	/// <summary>
	/// Provides support for localizing the values of properties, events and categories.
	/// </summary>
	[
	AttributeUsage(AttributeTargets.Property)
	]
	public class SimpleLocalizeAttribute : CategoryAttribute
	{
		/// <summary>
		/// A null key leaves the category unlocalized; see GetLocalizedString.
		/// </summary>
		private string categoryKey;
		/// <summary>
		/// ローカライズされたカテゴリ名のキーを取得または設定します。
		/// </summary>
		public string CategoryKey
		{
			get { return categoryKey; }
			set { categoryKey = value; }
		}

		private string displayNameKey;
		/// <summary>
		/// ローカライズされた名前のキーを取得または設定します。
		/// </summary>
		public string DisplayNameKey
		{
			get { return displayNameKey; }
			set { displayNameKey = value; }
		}

		private string descriptionKey;
		/// <summary>
		/// ローカライズされた説明のキーを取得または設定します。
		/// </summary>
		public string DescriptionKey
		{
			get { return descriptionKey; }
			set { descriptionKey = value; }
		}

		/// <summary>
		/// SimpleLocalizeAttributeを初期化します。
		/// </summary>
		/// <param name="displayNameKey">属性のローカライズされた名前のキー。</param>
		/// <param name="descriptionKey">属性のローカライズされた説明のキー。</param>
		public SimpleLocalizeAttribute(string displayNameKey, string descriptionKey)
			: base()
		{
			this.displayNameKey = displayNameKey;
			this.descriptionKey = descriptionKey;
		}

		/// <summary>
		/// SimpleLocalizeAttributeを初期化します。
		/// </summary>
		/// <param name="displayNameKey">属性のローカライズされた名前のキー。</param>
		/// <param name="descriptionKey">属性のローカライズされた説明のキー。</param>
		/// <param name="categoryKey">属性のローカライズされたカテゴリのキー。</param>
		public SimpleLocalizeAttribute(string displayNameKey, string descriptionKey, string categoryKey)
			: base()
		{
			this.displayNameKey = displayNameKey;
			this.descriptionKey = descriptionKey;
			this.categoryKey = categoryKey;
		}

		/// <summary>
		/// カテゴリのキーからローカライズされたカテゴリ名を取得します。
		/// キーが設定されていない場合は、現在のカテゴリ名を返します。
		/// </summary>
		/// <param name="value">オーバーライド前の状態を表す文字列値。</param>
		/// <returns>ローカライズされたカテゴリ名、またはキーがない場合は現在のカテゴリ名。</returns>
		protected override string GetLocalizedString(string value)
		{
			if (categoryKey == null)
			{
				return Category;
			}
			// Uses Text.Get, not the Text.GetLocal with assembly used by the converters.
			return Text.Get(categoryKey);
		}
	}
}
