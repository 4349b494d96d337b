/*
 * A wizard page set up from a shared wizard context through Init.
 */
namespace CyraVex.Designer.Controls.Wizard
{
    public interface ISimpleWizardPage
    {
        void Init(SimpleWizardContext context);
    }
}
