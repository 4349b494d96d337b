using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CyraVex.Resources;
using CyraVex.Version;
using CyraVex.Client;

namespace CyraVex.Forms.AppInfo
{
	/// <summary>
	/// Prezentacja informacyj o aplikacji.
	/// </summary>
	internal class AppInfoDialog : Form, ILocalizable
	{
		private string appName;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox pbxBackground;
		private System.Windows.Forms.PictureBox pbxAppTitle;
		private System.Windows.Forms.Label lblCopyright;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label lblDD;
		private System.Windows.Forms.LinkLabel lnkCyraVex;
		private System.Windows.Forms.Button btnComponents;
		private System.Windows.Forms.Label lblAppName;
		private System.Windows.Forms.Label lblVersion;

		public AppInfoDialog(CyraVexApplication app, string appName)
		{
			// The image resource names are built from this string: a value whose ToString gives
			// "X" loads "XIcon.jpg" for the title and "X.jpg" for the background.
			string app_sign = app.ToString();
			// Assigned before Localize runs, because Localize builds the window caption from it.
			this.appName = appName;

			InitializeComponent();
			// Localize writes into controls, so it has to come after InitializeComponent creates
			// them.
			Localize();

			pbxAppTitle.Image = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), $"{app_sign}Icon.jpg");
			pbxBackground.Image = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), $"{app_sign}.jpg");
			lblAppName.Text = this.appName;
			lblVersion.Text = "v." + CurrentVersion.Application.Version.ToString();
			lblDD.Text = "© 2020 DalnoVo AG Sp. z o.o.";
			// The Tag, not the visible Text, holds the target that the click handler opens, so the
			// shown text and the opened address can differ.
			lnkCyraVex.Tag = "http://dalnovo.example/";
		}

		private void lnkCyraVex_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			lnkCyraVex.LinkVisited = true;

			try
			{
				// The link is marked visited before this call, so it stays visited even when
				// starting the target fails and the failure is swallowed.
				System.Diagnostics.Process.Start(lnkCyraVex.Tag.ToString());
			}
			catch
			{
			}
		}

		public void Localize()
		{
			lblCopyright.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Copyright");
			btnComponents.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Details");
			Text = $"{appName} - {CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Information")}";
		}

		private void btnComponents_Click(object sender, EventArgs e)
		{
			// The using block disposes the child dialog once its modal loop returns.
			using (LibraryDialog dlg = new LibraryDialog())
			{
				dlg.ShowDialog(this);
			}
		}

		/// <summary>
		/// Ustawienie tekstów do wyświetlenia o produkcie.
		/// </summary>
		public void SetProductTexts(string copyrightText, string siteText, string siteAddress)
		{
			// These assignments overwrite the defaults set in the constructor, so call this after
			// construction and before showing the dialog.
			lblDD.Text = copyrightText;
			lnkCyraVex.Text = siteText;
			lnkCyraVex.Tag = siteAddress;
		}

		/// <summary>
		/// Zwolnienie zasobów przez używane komponenty.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Kod generowany przez Projektanta formularzy systemu Windows
		/// <summary>
		/// Wymagana metoda obsługi projektanta - nie należy modyfikować 
		/// zawartość tej metody z edytorem kodu.
		/// </summary>
		private void InitializeComponent()
		{
			this.pbxBackground = new System.Windows.Forms.PictureBox();
			this.pbxAppTitle = new System.Windows.Forms.PictureBox();
			this.lblCopyright = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.lblDD = new System.Windows.Forms.Label();
			this.lnkCyraVex = new System.Windows.Forms.LinkLabel();
			this.btnComponents = new System.Windows.Forms.Button();
			this.lblAppName = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.pbxBackground)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbxAppTitle)).BeginInit();
			this.SuspendLayout();
			// 
			// pbxBackground
			// 
			this.pbxBackground.Location = new System.Drawing.Point(0, 0);
			this.pbxBackground.Name = "pbxBackground";
			this.pbxBackground.Size = new System.Drawing.Size(189, 284);
			this.pbxBackground.TabIndex = 2;
			this.pbxBackground.TabStop = false;
			// 
			// pbxAppTitle
			// 
			this.pbxAppTitle.Location = new System.Drawing.Point(202, 14);
			this.pbxAppTitle.Name = "pbxAppTitle";
			this.pbxAppTitle.Size = new System.Drawing.Size(64, 64);
			this.pbxAppTitle.TabIndex = 4;
			this.pbxAppTitle.TabStop = false;
			// 
			// lblCopyright
			// 
			this.lblCopyright.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblCopyright.Location = new System.Drawing.Point(200, 148);
			this.lblCopyright.Name = "lblCopyright";
			this.lblCopyright.Size = new System.Drawing.Size(231, 85);
			this.lblCopyright.TabIndex = 2;
			this.lblCopyright.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnOK.Location = new System.Drawing.Point(356, 257);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// lblDD
			// 
			this.lblDD.AutoSize = true;
			this.lblDD.Location = new System.Drawing.Point(199, 116);
			this.lblDD.Name = "lblDD";
			this.lblDD.Size = new System.Drawing.Size(23, 13);
			this.lblDD.TabIndex = 0;
			this.lblDD.Text = "DD";
			// 
			// lnkCyraVex
			// 
			this.lnkCyraVex.AutoSize = true;
			this.lnkCyraVex.Location = new System.Drawing.Point(199, 131);
			this.lnkCyraVex.Name = "lnkCyraVex";
			this.lnkCyraVex.Size = new System.Drawing.Size(86, 13);
			this.lnkCyraVex.TabIndex = 1;
			this.lnkCyraVex.TabStop = true;
			this.lnkCyraVex.Text = "www.dalnovo.example";
			this.lnkCyraVex.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCyraVex_LinkClicked);
			// 
			// btnComponents
			// 
			this.btnComponents.Location = new System.Drawing.Point(275, 257);
			this.btnComponents.Name = "btnComponents";
			this.btnComponents.Size = new System.Drawing.Size(75, 23);
			this.btnComponents.TabIndex = 6;
			this.btnComponents.Text = "Comp";
			this.btnComponents.UseVisualStyleBackColor = true;
			this.btnComponents.Click += new System.EventHandler(this.btnComponents_Click);
			// 
			// lblAppName
			// 
			this.lblAppName.Font = new System.Drawing.Font("Arial", 14.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblAppName.Location = new System.Drawing.Point(272, 2);
			this.lblAppName.Name = "lblAppName";
			this.lblAppName.Size = new System.Drawing.Size(159, 92);
			this.lblAppName.TabIndex = 7;
			this.lblAppName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblVersion
			// 
			this.lblVersion.AutoSize = true;
			this.lblVersion.Location = new System.Drawing.Point(199, 94);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(16, 13);
			this.lblVersion.TabIndex = 8;
			this.lblVersion.Text = "v.";
			// 
			// AppInfoDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(440, 284);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.lblAppName);
			this.Controls.Add(this.btnComponents);
			this.Controls.Add(this.lnkCyraVex);
			this.Controls.Add(this.lblDD);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblCopyright);
			this.Controls.Add(this.pbxAppTitle);
			this.Controls.Add(this.pbxBackground);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AppInfoDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize)(this.pbxBackground)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbxAppTitle)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
