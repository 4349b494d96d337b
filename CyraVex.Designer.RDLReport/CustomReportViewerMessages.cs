/*
 * Supplies every caption the Microsoft WinForms report viewer asks for through
 * IReportViewerMessages, taking each one from this assembly's localized resources. Each property
 * is read-only and does one thing: it passes the executing assembly and a fixed key to
 * Text.GetLocal and returns the result. No field is kept and nothing is cached, so properties can
 * be read in any order and as often as needed. Every key is the class's full name, a dot and the
 * property name. Most keys turn the first letter lower-case; the last seven keep it upper-case.
 */
using System.Reflection;
using Microsoft.Reporting.WinForms;
using CyraVex.Resources;

namespace CyraVex.Designer.RDLReport
{
    /// <summary>
    /// The class has no state, so one instance can be shared by several viewers, or a new one
    /// created each time, with the same result.
    /// </summary>
    public class CustomReportViewerMessages : IReportViewerMessages
    {
        public string BackButtonToolTip
        {
            get
            {
                // Assembly.GetExecutingAssembly() names the assembly that contains this class, so
                // the lookup goes to this designer assembly's resources even when code in another
                // assembly reads the property.
                return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.backButtonToolTip");
            }
        }
        
        public string BackMenuItemText
        {
            get
            {
            	// The key is built by hand from the property name with a lower-case first letter,
            	// so BackMenuItemText reads the entry ending in ".backMenuItemText".
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.backMenuItemText");
            }
        }
        
        public string ChangeCredentialsText
        {
            get
            {
            	// Keys are string literals, so renaming a property leaves its key as it was; the
            	// resource entry has to be renamed separately to keep them matched.
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.changeCredentialsText");
            }
        }

        public string CurrentPageTextBoxToolTip
        {
            get
            {
            	// Each read calls Text.GetLocal again, so the caption is whatever that call
            	// returns at the moment the viewer asks, not a value fixed when the object was
            	// created.
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.currentPageTextBoxToolTip");
            }
        }
        
        public string DocumentMapButtonToolTip
        {
            get
            {
            	// Three separate keys cover the document map: this tooltip, the menu item text
            	// below and the capitalized "DocumentMap" entry near the end, so each needs its
            	// own resource.
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.documentMapButtonToolTip");
            }
        }
        
        public string DocumentMapMenuItemText
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.documentMapMenuItemText");
            }
        }
        
        public string ExportButtonToolTip
        {
            get
            {
            	// The button tooltip, the menu item text and ExportButtonText further down use
            	// three distinct keys, so one can be translated without touching the others.
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.exportButtonToolTip");
            }
        }
        
        public string ExportMenuItemText
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.exportMenuItemText");
            }
        }
        
        public string FalseValueText
        {
            get
            {
            	// FalseValueText, TrueValueText and NullValueText read their own keys, so all
            	// three need resource entries.
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.falseValueText");
            }
        }
        
        public string FindButtonText
        {
            get
            {
            	// The find button's text and its tooltip are separate entries, and the same holds
            	// for the find-next pair below.
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.findButtonText");
            }
        }
        
        public string FindButtonToolTip
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.findButtonToolTip");
            }
        }
        
        public string FindNextButtonText
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.findNextButtonText");
            }
        }
        
        public string FindNextButtonToolTip
        {
            get
            {
            	// Like every getter here, this one adds nothing to the looked-up string and
            	// returns it unchanged.
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.findNextButtonToolTip");
            }
        }
        
        public string FirstPageButtonToolTip
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.firstPageButtonToolTip");
            }
        }
        
        public string LastPageButtonToolTip
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.lastPageButtonToolTip");
            }
        }
        
        public string NextPageButtonToolTip
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.nextPageButtonToolTip");
            }
        }
        
        public string NoMoreMatches
        {
            get
            {
            	// NoMoreMatches and TextNotFound are two different keys, so the two search
            	// outcomes can carry different wording.
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.noMoreMatches");
            }
        }
        
        public string NullCheckBoxText
        {
            get
            {
            	// The null check box has separate keys for its label and its tooltip.
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.nullCheckBoxText");
            }
        }
        
        public string NullCheckBoxToolTip
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.nullCheckBoxToolTip");
            }
        }
        
        public string NullValueText
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.nullValueText");
            }
        }
        
        public string PageOf
        {
            get
            {
            	// The key is the short "pageOf". The getter fills in no page numbers; it returns
            	// only the resource text.
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.pageOf");
            }
        }
        
        public string PageSetupButtonToolTip
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.pageSetupButtonToolTip");
            }
        }
        
        public string PageSetupMenuItemText
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.pageSetupMenuItemText");
            }
        }
        
        public string ParameterAreaButtonToolTip
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.parameterAreaButtonToolTip");
            }
        }
        
        public string PasswordPrompt
        {
            get
            {
            	// PasswordPrompt and UserNamePrompt below read separate keys, one for each
            	// credential field.
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.passwordPrompt");
            }
        }
        
        public string PreviousPageButtonToolTip
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.previousPageButtonToolTip");
            }
        }
        
        public string PrintButtonToolTip
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.printButtonToolTip");
            }
        }
        
        public string PrintLayoutButtonToolTip
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.printLayoutButtonToolTip");
            }
        }
        
        public string PrintLayoutMenuItemText
        {
            get
            {
            	// The print layout button and its menu item use different keys, ending in ToolTip
            	// and MenuItemText, the same split used for print, refresh, stop and zoom.
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.printLayoutMenuItemText");
            }
        }
        
        public string PrintMenuItemText
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.printMenuItemText");
            }
        }
        
        public string ProgressText
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.progressText");
            }
        }
        
        public string RefreshButtonToolTip
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.refreshButtonToolTip");
            }
        }
        
        public string RefreshMenuItemText
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.refreshMenuItemText");
            }
        }
        
        public string SearchTextBoxToolTip
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.searchTextBoxToolTip");
            }
        }
        
        public string SelectAll
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.selectAll");
            }
        }
        
        public string SelectAValue
        {
            get
            {
            	// The capital A inside "selectAValue" is kept; only the first letter of the
            	// property name was turned lower-case.
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.selectAValue");
            }
        }
        
        public string StopButtonToolTip
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.stopButtonToolTip");
            }
        }
        
        public string StopMenuItemText
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.stopMenuItemText");
            }
        }
        
        public string TextNotFound
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.textNotFound");
            }
        }
        
        public string TotalPagesToolTip
        {
            get
            {
            	// TotalPagesToolTip reads its own key, separate from CurrentPageTextBoxToolTip and
            	// PageOf.
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.totalPagesToolTip");
            }
        }
        
        public string TrueValueText
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.trueValueText");
            }
        }
        
        public string UserNamePrompt
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.userNamePrompt");
            }
        }
        
        public string ViewReportButtonText
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.viewReportButtonText");
            }
        }
        
        public string ViewReportButtonToolTip
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.viewReportButtonToolTip");
            }
        }
        
        public string ZoomControlToolTip
        {
            get
            {
            	// The zoom control's tooltip and its menu item text are separate entries. The two
            	// zoom modes below also read keys of their own.
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.zoomControlToolTip");
            }
        }
        
        public string ZoomMenuItemText
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.zoomMenuItemText");
            }
        }
        
        public string ZoomToPageWidth
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.zoomToPageWidth");
            }
        }
        
        public string ZoomToWholePage
        {
            get
            {
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.zoomToWholePage");
            }
        }
        
		public string ChangeCredentialsToolTip
		{
			get
			{
            	// From here to the end, keys keep the property's upper-case first letter. For
            	// example, this one ends in ".ChangeCredentialsToolTip", while
            	// ChangeCredentialsText above ends in ".changeCredentialsText".
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.ChangeCredentialsToolTip");
			}
		}
		
		public string InvalidPageNumber
		{
			get
			{
            	// This key follows the upper-case spelling, "InvalidPageNumber".
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.InvalidPageNumber");
			}
		}
		
		public string DocumentMap
		{
			get
			{
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.DocumentMap");
			}
		}
		
		public string SelectFormat
		{
			get
			{
            	// "SelectFormat" and the export keys after it also keep the upper-case first
            	// letter.
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.SelectFormat");
			}
		}
		
		public string ExportButtonText
		{
			get
			{
            	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.ExportButtonText");
			}
		}

		public string ExportFormatsToolTip
		{
			get
			{
             	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.ExportFormatsToolTip");
			}
		}

		public string TodayIs
		{
			get
			{
             	// Only the resource text is returned; no date is appended here.
             	return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.CustomReportViewerMessages.TodayIs");
			}
		}
    }
}
