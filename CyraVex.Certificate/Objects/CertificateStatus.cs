namespace CyraVex.Certificate.Objects
{
	/// <summary>
	/// certificate access status
	/// </summary>
	public enum CertificateStatus : byte
	{
		/// <summary>
		/// normal
		/// </summary>
		OK = 0,
		/// <summary>
		/// file exist
		/// </summary>
		FileExist = 100,
		/// <summary>
		/// error
		/// </summary>
		Error = 200
	}

}
