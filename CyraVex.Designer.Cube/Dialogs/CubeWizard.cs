/*
 * Drives a CubeLayout through three wizard pages, each with a button that calls into the layout
 * and a read-only text box that echoes the result. Button handlers call ChooseCyraVexDataSpace,
 * EditSelection or ChooseHiddenMeasureSpaces on the layout and then recompute wizard.NextEnabled
 * from its state. Page-show handlers reset the shared header description and recompute the same
 * flag. The layout is the only shared state, and the form never replaces it after construction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Resources = CyraVex.Resources;
using CyraVex.DataEngine;
using System.Reflection;
using DalnoVo.Controls.Wizard;

namespace CyraVex.Designer.Cube.Dialogs
{
    using DataSpace = CyraVex.DataEngine.DataSpace;
	/// <summary>
	/// Three-page wizard over a CubeLayout. Pages run in Pages order: data space, dimension
	/// selection, then visible measures. Next stays disabled until the layout holds a data space.
	/// </summary>
	internal class CubeWizard : Form, Resources.ILocalizable
	{
		/// <summary>
		/// Set once by the constructor. The Next-enabling checks treat a null layout the same as a
		/// layout without a data space.
		/// </summary>
		CubeLayout cubeLayout;
		private IContainer components;
		Wizard wizard;
		WizardPage wizardPageChooseDataspace;
        Header header;

		/// <summary>
		/// InitializeComponent must run first because it creates the header and text boxes written
		/// below. Localize then overwrites the designer's placeholder texts. NextEnabled is not set
		/// here but in the Load handler.
		/// </summary>
		public CubeWizard(CubeLayout cubeLayout)
		{
            this.cubeLayout = cubeLayout;
			InitializeComponent();
            // Replaces the designer-embedded header image with the one from this assembly's
            // resources.
            this.header.Image = Resources.Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "WizardHeader.png");
            // Shows the localized "Default" label until EditSelection returns a definition.
            this.tbDimensionSelection.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Default");
            this.Localize();
        }

		#region ILocalizable Members

		/// <summary>
		/// Every string is looked up by key in this assembly's resources. The header starts with
		/// the data-space prompt because that page is first in Pages order.
		/// </summary>
		public void Localize()
		{
            this.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CubeWizard");

            // The arrows sit outside the localized strings, so translations must not include them.
            this.wizard.TextBack = "< " + Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Back");
            this.wizard.TextCancel = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Cancel");
            this.wizard.TextFinish = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Finish");
            this.wizard.TextNext = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Next") + " >";

            this.header.Title = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CubeConfiguration");
            this.header.Description = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ChooseDataSpace");

            this.btnChooseDataspace.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ChooseDataSpace");
            this.btnChooseDimensionSelection.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ChooseDimensionsElementsSelection");
            this.btnChooseVisibleMeasurespaces.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ChooseVisibleMeasureSpaces");
        }

		#endregion

		/// <summary>
		/// Runs after the constructor, so a layout that already holds a data space lets the user
		/// press Next without choosing again.
		/// </summary>
		private void CubeWizard_Load(object sender, EventArgs e)
		{
			// A null layout also keeps Next disabled, so the wizard cannot advance without a data
			// space.
			wizard.NextEnabled = cubeLayout != null && cubeLayout.CyraVexDataSpace != null;
        }
       
		/// <summary>
		/// The layout's chooser decides the data space; this handler only reflects the outcome in
		/// the page's controls.
		/// </summary>
		private void btnChooseDataspace_Click(object sender, EventArgs e)
		{
			if (cubeLayout != null)
			{
                cubeLayout.ChooseCyraVexDataSpace();
				// Dimension-origin data spaces cannot have their dimension selection edited.
				btnChooseDimensionSelection.Enabled = cubeLayout.DataSpaceOrigin != DataSpace.DataSpaceOriginEnum.Dimension;
				// When the chooser leaves no data space, tbDataspace keeps whatever name it showed
				// before.
				if (cubeLayout.CyraVexDataSpace != null)
				{
					tbDataspace.Text = cubeLayout.CyraVexDataSpace.Name;
				}
                // Set to the "All" label after every pick, even when no data space resulted.
                tbVisibleMeasurespaces.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "All");
            }
			// Recomputed outside the null check so that a null layout also leaves Next disabled.
			wizard.NextEnabled = cubeLayout != null && cubeLayout.CyraVexDataSpace != null;
		}

        /// <summary>
        /// The header is shared by all pages, so each page restores its own description on entry
        /// from either direction.
        /// </summary>
        private void wizardPageChooseDataspace_ShowFromNext(object sender, EventArgs e)
        {
            this.header.Description = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ChooseDataSpace");
			wizard.NextEnabled = cubeLayout != null && cubeLayout.CyraVexDataSpace != null;
        }

        private void wizardPageChooseDataspace_ShowFromBack(object sender, EventArgs e)
        {
            this.header.Description = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ChooseDataSpace");
			wizard.NextEnabled = cubeLayout != null && cubeLayout.CyraVexDataSpace != null;
        }

		/// <summary>
		/// The layout performs the edit. A null return leaves the text box unchanged, so it keeps
		/// the "Default" label or the last definition.
		/// </summary>
		private void btnChooseDimensionSelection_Click(object sender, EventArgs e)
		{
			if (cubeLayout != null)
			{
				string subsetDefinition = cubeLayout.EditSelection();
				if (subsetDefinition != null)
				{
					tbDimensionSelection.Text = subsetDefinition;
				}
			}
			// Stricter than the page-show checks: here Next also needs a Selection on the data
			// space. Re-entering the page applies only the data-space condition again.
			wizard.NextEnabled = cubeLayout != null && cubeLayout.CyraVexDataSpace != null && cubeLayout.CyraVexDataSpace.Selection != null;
		}

		/// <summary>
		/// The same data-space check as the first page, so arriving here re-enables Next even
		/// before a selection is made on this page.
		/// </summary>
		private void wizardPageChooseDimensionSelection_ShowFromNext(object sender, EventArgs e)
		{
            this.header.Description = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ChooseDimensionsElementsSelection");
			wizard.NextEnabled = cubeLayout != null && cubeLayout.CyraVexDataSpace != null;
        }

		private void wizardPageChooseDimensionSelection_ShowFromBack(object sender, EventArgs e)
		{
            this.header.Description = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ChooseDimensionsElementsSelection");
			wizard.NextEnabled = cubeLayout != null && cubeLayout.CyraVexDataSpace != null;
        }

        /// <summary>
        /// Last page in Pages order, so it is only entered through Next.
        /// </summary>
        private void wizardPageSelectedMeasurespaces_ShowFromNext(object sender, EventArgs e)
        {
            this.header.Description = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ChooseVisibleMeasureSpaces");
        }
        
        /// <summary>
        /// The AllVisible check reads the layout after the chooser returns, so the label follows
        /// the layout's state rather than any value held by this form.
        /// </summary>
        private void btnChooseVisibleMeasurespaces_Click(object sender, EventArgs e)
		{
            this.cubeLayout.ChooseHiddenMeasureSpaces();
            // Shows "All" or "Selected" according to AllVisible after the dialog returns.
            this.tbVisibleMeasurespaces.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), this.cubeLayout.AllVisible() ? "All" : "Selected");
        }

		/// <summary>
		/// Only components is disposed here; child controls are released by base.Dispose through
		/// the form's control collection.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		#region Windows Form Designer generated code

		/// <summary>
		/// The Pages order (data space, dimension selection, measures) sets navigation, not the
		/// order of Controls.Add. The designer image, titles and button texts are replaced by the
		/// constructor and Localize. MinimumSize equals MaximumSize, so the form cannot be resized.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CubeWizard));
            this.wizard = new DalnoVo.Controls.Wizard.Wizard();
            this.wizardPageChooseDataspace = new DalnoVo.Controls.Wizard.WizardPage();
            this.tbDataspace = new System.Windows.Forms.TextBox();
            this.btnChooseDataspace = new System.Windows.Forms.Button();
            this.wizardPageSelectedMeasurespaces = new DalnoVo.Controls.Wizard.WizardPage();
            this.tbVisibleMeasurespaces = new System.Windows.Forms.TextBox();
            this.btnChooseVisibleMeasurespaces = new System.Windows.Forms.Button();
            this.wizardPageChooseDimensionSelection = new DalnoVo.Controls.Wizard.WizardPage();
            this.tbDimensionSelection = new System.Windows.Forms.TextBox();
            this.btnChooseDimensionSelection = new System.Windows.Forms.Button();
            this.header = new DalnoVo.Controls.Wizard.Header();
            this.wizard.SuspendLayout();
            this.wizardPageChooseDataspace.SuspendLayout();
            this.wizardPageSelectedMeasurespaces.SuspendLayout();
            this.wizardPageChooseDimensionSelection.SuspendLayout();
            this.SuspendLayout();
            // 
            // wizard
            // 
            this.wizard.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.wizard.Controls.Add(this.wizardPageChooseDataspace);
            this.wizard.Controls.Add(this.wizardPageSelectedMeasurespaces);
            this.wizard.Controls.Add(this.wizardPageChooseDimensionSelection);
            this.wizard.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wizard.Location = new System.Drawing.Point(1, 101);
            this.wizard.Name = "wizard";
            this.wizard.Pages.AddRange(new DalnoVo.Controls.Wizard.WizardPage[] {
            this.wizardPageChooseDataspace,
            this.wizardPageChooseDimensionSelection,
            this.wizardPageSelectedMeasurespaces});
            this.wizard.Size = new System.Drawing.Size(580, 335);
            this.wizard.TabIndex = 0;
            this.wizard.TextBack = "< Back";
            this.wizard.TextCancel = "Cancel";
            this.wizard.TextFinish = "Finish";
            this.wizard.TextNext = "Next >";
            this.wizard.WizardFinish = null;
            // 
            // wizardPageChooseDataspace
            // 
            this.wizardPageChooseDataspace.Controls.Add(this.tbDataspace);
            this.wizardPageChooseDataspace.Controls.Add(this.btnChooseDataspace);
            this.wizardPageChooseDataspace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardPageChooseDataspace.IsFinishPage = false;
            this.wizardPageChooseDataspace.IsShowFinishButton = false;
            this.wizardPageChooseDataspace.Location = new System.Drawing.Point(0, 0);
            this.wizardPageChooseDataspace.Name = "wizardPageChooseDataspace";
            this.wizardPageChooseDataspace.Size = new System.Drawing.Size(580, 287);
            this.wizardPageChooseDataspace.TabIndex = 1;
            this.wizardPageChooseDataspace.ShowFromBack += new System.EventHandler(this.wizardPageChooseDataspace_ShowFromBack);
            this.wizardPageChooseDataspace.ShowFromNext += new System.EventHandler(this.wizardPageChooseDataspace_ShowFromNext);
            // 
            // tbDataspace
            // 
            this.tbDataspace.Location = new System.Drawing.Point(63, 149);
            this.tbDataspace.Name = "tbDataspace";
            this.tbDataspace.ReadOnly = true;
            this.tbDataspace.Size = new System.Drawing.Size(220, 21);
            this.tbDataspace.TabIndex = 1;
            // 
            // btnChooseDataspace
            // 
            this.btnChooseDataspace.Location = new System.Drawing.Point(289, 147);
            this.btnChooseDataspace.Name = "btnChooseDataspace";
            this.btnChooseDataspace.Size = new System.Drawing.Size(220, 23);
            this.btnChooseDataspace.TabIndex = 0;
            this.btnChooseDataspace.Text = "Choose dataspace";
            this.btnChooseDataspace.UseVisualStyleBackColor = true;
            this.btnChooseDataspace.Click += new System.EventHandler(this.btnChooseDataspace_Click);
            // 
            // wizardPageSelectedMeasurespaces
            // 
            this.wizardPageSelectedMeasurespaces.Controls.Add(this.tbVisibleMeasurespaces);
            this.wizardPageSelectedMeasurespaces.Controls.Add(this.btnChooseVisibleMeasurespaces);
            this.wizardPageSelectedMeasurespaces.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardPageSelectedMeasurespaces.IsFinishPage = false;
            this.wizardPageSelectedMeasurespaces.IsShowFinishButton = false;
            this.wizardPageSelectedMeasurespaces.Location = new System.Drawing.Point(0, 0);
            this.wizardPageSelectedMeasurespaces.Name = "wizardPageSelectedMeasurespaces";
            this.wizardPageSelectedMeasurespaces.Size = new System.Drawing.Size(580, 287);
            this.wizardPageSelectedMeasurespaces.TabIndex = 3;
            this.wizardPageSelectedMeasurespaces.ShowFromNext += new System.EventHandler(this.wizardPageSelectedMeasurespaces_ShowFromNext);
            // 
            // tbVisibleMeasurespaces
            // 
            this.tbVisibleMeasurespaces.Location = new System.Drawing.Point(63, 149);
            this.tbVisibleMeasurespaces.Name = "tbVisibleMeasurespaces";
            this.tbVisibleMeasurespaces.ReadOnly = true;
            this.tbVisibleMeasurespaces.Size = new System.Drawing.Size(220, 21);
            this.tbVisibleMeasurespaces.TabIndex = 1;
            // 
            // btnChooseVisibleMeasurespaces
            // 
            this.btnChooseVisibleMeasurespaces.Location = new System.Drawing.Point(289, 147);
            this.btnChooseVisibleMeasurespaces.Name = "btnChooseVisibleMeasurespaces";
            this.btnChooseVisibleMeasurespaces.Size = new System.Drawing.Size(220, 23);
            this.btnChooseVisibleMeasurespaces.TabIndex = 0;
            this.btnChooseVisibleMeasurespaces.Text = "Choose visible measurespaces";
            this.btnChooseVisibleMeasurespaces.UseVisualStyleBackColor = true;
            this.btnChooseVisibleMeasurespaces.Click += new System.EventHandler(this.btnChooseVisibleMeasurespaces_Click);
            // 
            // wizardPageChooseDimensionSelection
            // 
            this.wizardPageChooseDimensionSelection.Controls.Add(this.tbDimensionSelection);
            this.wizardPageChooseDimensionSelection.Controls.Add(this.btnChooseDimensionSelection);
            this.wizardPageChooseDimensionSelection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardPageChooseDimensionSelection.IsFinishPage = false;
            this.wizardPageChooseDimensionSelection.IsShowFinishButton = false;
            this.wizardPageChooseDimensionSelection.Location = new System.Drawing.Point(0, 0);
            this.wizardPageChooseDimensionSelection.Name = "wizardPageChooseDimensionSelection";
            this.wizardPageChooseDimensionSelection.Size = new System.Drawing.Size(580, 287);
            this.wizardPageChooseDimensionSelection.TabIndex = 2;
            this.wizardPageChooseDimensionSelection.ShowFromBack += new System.EventHandler(this.wizardPageChooseDimensionSelection_ShowFromBack);
            this.wizardPageChooseDimensionSelection.ShowFromNext += new System.EventHandler(this.wizardPageChooseDimensionSelection_ShowFromNext);
            // 
            // tbDimensionSelection
            // 
            this.tbDimensionSelection.Location = new System.Drawing.Point(63, 149);
            this.tbDimensionSelection.Name = "tbDimensionSelection";
            this.tbDimensionSelection.ReadOnly = true;
            this.tbDimensionSelection.Size = new System.Drawing.Size(220, 21);
            this.tbDimensionSelection.TabIndex = 1;
            // 
            // btnChooseDimensionSelection
            // 
            this.btnChooseDimensionSelection.Location = new System.Drawing.Point(289, 147);
            this.btnChooseDimensionSelection.Name = "btnChooseDimensionSelection";
            this.btnChooseDimensionSelection.Size = new System.Drawing.Size(220, 23);
            this.btnChooseDimensionSelection.TabIndex = 0;
            this.btnChooseDimensionSelection.Text = "Choose dimension elements";
            this.btnChooseDimensionSelection.UseVisualStyleBackColor = true;
            this.btnChooseDimensionSelection.Click += new System.EventHandler(this.btnChooseDimensionSelection_Click);
            // 
            // header
            // 
            this.header.BackColor = System.Drawing.SystemColors.Control;
            this.header.Description = "Description";
            this.header.Dock = System.Windows.Forms.DockStyle.Top;
            this.header.Image = ((System.Drawing.Image)(resources.GetObject("header.Image")));
            this.header.Location = new System.Drawing.Point(0, 0);
            this.header.Name = "header";
            this.header.Size = new System.Drawing.Size(583, 102);
            this.header.TabIndex = 1;
            this.header.Title = "Title";
            // 
            // CubeWizard
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(583, 437);
            this.Controls.Add(this.wizard);
            this.Controls.Add(this.header);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(599, 473);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(599, 473);
            this.Name = "CubeWizard";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.CubeWizard_Load);
            this.wizard.ResumeLayout(false);
            this.wizardPageChooseDataspace.ResumeLayout(false);
            this.wizardPageChooseDataspace.PerformLayout();
            this.wizardPageSelectedMeasurespaces.ResumeLayout(false);
            this.wizardPageSelectedMeasurespaces.PerformLayout();
            this.wizardPageChooseDimensionSelection.ResumeLayout(false);
            this.wizardPageChooseDimensionSelection.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Assigned only in InitializeComponent, so they are null until the constructor has called
        /// it.
        /// </summary>
        private System.Windows.Forms.Button btnChooseDataspace;
        private System.Windows.Forms.TextBox tbDataspace;
        private WizardPage wizardPageChooseDimensionSelection;
        private System.Windows.Forms.Button btnChooseDimensionSelection;
        private System.Windows.Forms.TextBox tbDimensionSelection;
        private WizardPage wizardPageSelectedMeasurespaces;
        private System.Windows.Forms.TextBox tbVisibleMeasurespaces;
        private System.Windows.Forms.Button btnChooseVisibleMeasurespaces;
        #endregion
	}
}
