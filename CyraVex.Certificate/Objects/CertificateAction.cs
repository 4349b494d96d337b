namespace CyraVex.Certificate.Objects
{
	/// <summary>
	/// certificate action
	/// </summary>
	public enum CertificateAction : byte
	{
		/// <summary>
		/// Add
		/// </summary>
		Add = 0,
		/// <summary>
		/// Overwrite
		/// </summary>
		Overwrite = 1,
		/// <summary>
		/// Delete
		/// </summary>
		Delete = 2
	}

}
