using System;
using System.Collections;

namespace CyraVex.Log
{
	/// <summary>
	/// Writer 共同的Interface。<br/>
	/// NOTE: 當Logger將訊息寫入檔案時, 會呼叫 Write(String) 方法; 反之, 若將訊息寫至資料庫, 則成呼叫 Write(Hashtable) 方法。
	/// </summary>
	internal interface Writer
	{
		/// <summary>
		/// Used when messages go to a file.
		/// </summary>
		void Write(string value);
		/// <summary>
		/// Used when messages go to a database.
		/// </summary>
		void Write(Hashtable values);
		void Close();
	}
}
