namespace CyraVex.Client
{
	public abstract class BusinessObject
	{
		protected CyraVexClient CyraVexClient
		{
			get { return cyraVexClient; }
		}

		/// <summary>
		/// Subclasses need a constructor with this single parameter, because the client creates
		/// them with Activator.
		/// </summary>
		protected BusinessObject(CyraVexClient cyraVexClient)
		{
			this.cyraVexClient = cyraVexClient;
		}

		protected virtual void Close()
		{
		}

		/// <summary>
		/// Called by CyraVexClient.Close for every cached instance; subclasses override Close to
		/// release their resources.
		/// </summary>
		internal void Destroy()
		{
			Close();
		}

		private CyraVexClient cyraVexClient;
	}
}
