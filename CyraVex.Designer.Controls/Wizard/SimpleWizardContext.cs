namespace CyraVex.Designer.Controls.Wizard
{
	/// <summary>
	/// Context for SimpleWizard
	/// </summary>
	public class SimpleWizardContext
	{
		/// <summary>
		/// Wizard
		/// </summary>
		SimpleWizard wizard;
		/// <summary>
		/// Public access to wizard
		/// </summary>
		public SimpleWizard Wizard
		{
			get
			{
				return wizard;
			}
		}

		/// <summary>
		/// Tag (used to communicate with wizard pages)
		/// </summary>
		object tag;
		/// <summary>
		/// Public access to tag
		/// </summary>
		public object Tag
		{
			get
			{
				return tag;
			}
			set
			{
				tag = value;
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="wizard">Wizard</param>
		internal SimpleWizardContext(SimpleWizard wizard)
		{
			this.wizard = wizard;
		}

		/// <summary>
		/// Initialization
		/// </summary>
		internal void Init()
		{
			// Every page gets the same context before any show or hide event is raised, so pages
			// can subscribe to its events or share data through Tag here.
			foreach (ISimpleWizardPage page in wizard.Pages)
				page.Init(this);
		}

		/// <summary>
		/// Call OnPageShow event
		/// </summary>
		/// <param name="page">Shown page</param>
		internal void Show(ISimpleWizardPage page)
		{
			// Every event is raised with the wizard as source, not this context; handlers that
			// need the context must keep the one given to ISimpleWizardPage.Init.
			if (OnPageShow != null)
				OnPageShow(this.wizard, page);
		}

		/// <summary>
		/// Call OnPageHide event
		/// </summary>
		/// <param name="page">Hidden page</param>
		internal void Hide(ISimpleWizardPage page)
		{
			if(OnPageHide != null)
				OnPageHide(this.wizard, page);
		}

		/// <summary>
		/// Call OnWizardCancel event
		/// </summary>
		internal void Cancel()
		{
			// With no subscriber, cancel and finish do nothing here; any closing of the wizard
			// must happen in the caller.
			if (OnWizardCancel != null)
				OnWizardCancel(this.wizard);
		}

		/// <summary>
		/// Call OnWizardFinish event
		/// </summary>
		internal void Finish()
		{
			if (OnWizardFinish != null)
				OnWizardFinish(this.wizard);
		}

		/// <summary>
		/// Event form page show
		/// </summary>
		public event PageShow OnPageShow;
		/// <summary>
		/// Event form page hide
		/// </summary>
		public event PageHide OnPageHide;
		/// <summary>
		/// Event for wizard cancel
		/// </summary>
		public event WizardCancel OnWizardCancel;
		/// <summary>
		/// Event for wizard finish
		/// </summary>
		public event WizardFinish OnWizardFinish;

		/// <summary>
		/// Delegate for OnPageShow
		/// </summary>
		/// <param name="page">Shown page</param>
		public delegate void PageShow(object source, ISimpleWizardPage page);
		/// <summary>
		/// Delegate for OnPageHide
		/// </summary>
		/// <param name="page">Hidden page</param>
		public delegate void PageHide(object source, ISimpleWizardPage page);
		/// <summary>
		/// Delegate for OnWizardCancel
		/// </summary>
		/// <param name="source">Wizard</param>
		public delegate void WizardCancel(object source);
		/// <summary>
		/// Delegate for OnWizardFinish
		/// </summary>
		/// <param name="source">Wizard</param>
		public delegate void WizardFinish(object source);
	}
}
