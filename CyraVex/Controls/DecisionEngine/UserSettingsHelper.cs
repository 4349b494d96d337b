using System;

using CyraVex.Client;
using CyraVex.Designer.PlugIn;
using CyraVex.Forms.Exceptions;
using CyraVex.UserSettings.Manager;

namespace CyraVex.Controls.DecisionEngine
{
    /// <summary>
    /// Provides Helper methods to fetch and update various user settings values.
    /// </summary>
    public static class UserSettingsHelper
    {
        /// <summary>
        /// UserSetting/DataSpace Type
        /// </summary>
        public enum UserSettingsType
        {
            /// <summary>
            /// The numeric values index USER_SETTINGS_PREFIX, so new members need a matching prefix
            /// at the same position.
            /// </summary>
            None = 0,
            CubeView = 1,
            ExternalFormatedDocument = 2,
            ExternalDataSpaceSet = 3,
            /// <summary>The designer's names: a data set's view (the EGL's perspective) and its formatted document.</summary>
            Egl = CubeView,
            EglF = ExternalFormatedDocument,
            FormatedDocuments = ExternalFormatedDocument
        };

        /// <summary>
        /// The prefix is prepended to the setting name with no separator; for example CubeView with
        /// "Layout" gives "ViewLayout".
        /// </summary>
        private static string[] USER_SETTINGS_PREFIX = 
        { 
            string.Empty, 
            "View", 
            "ExternalData", 
            "eds" 
        };

        /// <summary>
        /// Gets the value for a given setting.
        /// </summary>
        /// <param name="documentIdStr">The Document Id</param>
        /// <param name="dataType">The Type of Data</param>
        /// <param name="setName">The Setting Name.</param>
        /// <returns>The value requested else <c>null</c>.</returns>
        public static string Get(string documentIdStr, UserSettingsType dataType, string setName)
        {
            CyraVexClient client = Context.Client;

            // Reads only document-specific settings; with no document id or no client nothing is
            // queried and null is returned.
            if (string.IsNullOrEmpty(documentIdStr) || client == null)
            {
                return null;
            }

            string content = null;
            // A null setting name reduces to the bare prefix, so None with a null name asks for an
            // empty setting name.
            setName = USER_SETTINGS_PREFIX[(int)dataType] + (setName != null ? setName : string.Empty);

            try
            {
                UserSettingsManager manager = client.GetBusinessObject(typeof(UserSettingsManager)) as UserSettingsManager;
                content = manager.Get(setName, true, documentIdStr);
            }
            catch (Exception ex)
            {
                using (ExceptionDialog dialog = new ExceptionDialog(ex))
                {
                    dialog.ShowDialog();
                }
            }

            return content;
        }

        /// <summary>
        /// Updates the setting value.
        /// </summary>
        /// <param name="content">the content value</param>
        /// <param name="documentIdStr">The document id</param>
        /// <param name="dataType">The Type of data.</param>
        /// <param name="setName">The setting name</param>
        /// <returns><c>true</c> if the setting was saved otherwise <c>false</c>.</returns>
        public static bool Put(string content, string documentIdStr, UserSettingsType dataType, string setName)
        {
            CyraVexClient client = Context.Client;

            // Empty content is never stored; callers cannot clear a setting through this method.
            if (string.IsNullOrEmpty(content) || string.IsNullOrEmpty(documentIdStr) || client == null)
            {
                return false;
            }

            bool result = false;
            setName = USER_SETTINGS_PREFIX[(int)dataType] + (setName != null ? setName : string.Empty);

            try
            {
                UserSettingsManager manager = client.GetBusinessObject(typeof(UserSettingsManager)) as UserSettingsManager;
                result = manager.Set(setName, content, true, documentIdStr);
            }
            catch (Exception ex)
            {
                using (ExceptionDialog dialog = new ExceptionDialog(ex))
                {
                    dialog.ShowDialog();
                }
            }

            return result;
        }
    }

}
