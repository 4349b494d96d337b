using System;
using System.Text;

namespace CyraVex.Types.Util
{
	/// <summary>
	/// A new Guid written in base 36 (digits and capital letters, at most 26 characters), short
	/// enough for a database object name.
	/// </summary>
	public static class ShortGuid
	{
		private const string Digits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

		public static string Create()
		{
			byte[] bytes = Guid.NewGuid().ToByteArray();
			StringBuilder result = new StringBuilder(26);
			foreach (ulong half in new[] { BitConverter.ToUInt64(bytes, 0), BitConverter.ToUInt64(bytes, 8) })
				for (ulong rest = half; rest > 0; rest /= 36)
					result.Append(Digits[(int)(rest % 36)]);
			return result.ToString();
		}
	}
}
