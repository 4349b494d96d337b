using System;
using System.Reflection;
using CyraVex.Forms.Messages;

namespace CyraVex.Forms.Exceptions
{
	/// <summary>
	/// Shows an exception: its message, with the full exception text (type, stack trace, inner
	/// exceptions) as the details that SimpleExceptionBox expands.
	/// </summary>
	public class ExceptionDialog : SimpleExceptionBox
	{
		public ExceptionDialog(Exception exception)
			: base(exception.Message, exception.ToString(), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExceptionDialog.Text"), MessageBoxImage.Error)
		{
		}
	}
}
