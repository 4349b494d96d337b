/*
 * Options for text input whose bit values combine, e.g. Password|OnlyNumbers = 3.
 */
using CyraVex.Forms.Utils;

namespace CyraVex.Forms
{
	[System.Flags]
	public enum InputFlags
	{
		Default = 0, Password = 1, OnlyNumbers = 2, DisallowEmpty = 4,
	};
}
