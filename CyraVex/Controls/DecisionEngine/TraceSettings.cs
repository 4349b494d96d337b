using System;
using System.Collections.Generic;

using CyraVex.Designer.PlugIn;
using CyraVex.UserSettings.Manager;

namespace CyraVex.Controls.DecisionEngine
{
    /// <summary>
    /// Caches setting values in a static dictionary for the life of the process, keyed by setting
    /// name plus document id. Values are read from the settings service only on a cache miss, so
    /// changes made elsewhere are not seen until restart.
    /// </summary>
    public static class TraceSettings
    {
        /// <summary>
        /// Enumeration to denote the supported Decision Trace Settings.
        /// </summary>
        public enum TraceSettingKey
        {
            EngineAddress,
            RequestId,
            RecentDataSet
        }

        //** Constants

        public const string ENGINE_ADDRESS_DEFAULT = "http://127.0.0.1/DecisionEngine/DecisionService.asmx";

        /// <summary>
        /// Gets a value to a given setting.
        /// </summary>
        /// <param name="key">The setting key to the retrieve.</param>
        /// <returns>The value requested otherwise <c>null</c>.</returns>
        public static string GetSetting(TraceSettingKey key)
        {
            return GetSetting(key, null);
        }

        /// <summary>
        /// Gets a value to a given setting for an Document Id Specific Value.
        /// </summary>
        /// <param name="key">The setting key to the retrieve.</param>
        /// <param name="docIdStr">The Document Id</param>
        /// <returns>The value requested otherwise <c>null</c>.</returns>
        public static string GetSetting(TraceSettingKey key, string docIdStr)
        {
            // The cache key omits the "DecisionEngine.Trace." prefix; for example RequestId with
            // document "42" is cached as "RequestId.[42]" and stored as
            // "DecisionEngine.Trace.RequestId.[42]".
            string settingsKey = GetKey(key, docIdStr);
            if (!settingsCache.ContainsKey(settingsKey))
            {
                UserSettingsManager manager = (UserSettingsManager)Context.Client.GetBusinessObject(typeof(UserSettingsManager));
                string setKey = GetFull(key, docIdStr);

                // A null result from the service is cached too, so a missing setting is looked up
                // only once.
                settingsCache[settingsKey] =
                    string.IsNullOrWhiteSpace(docIdStr) ?
                    manager.Get(setKey, false) :
                    manager.Get(setKey, false, docIdStr);
            }

            return settingsCache[settingsKey];
        }

        /// <summary>
        /// Updates a setting value.
        /// </summary>
        /// <param name="key">The setting key to update.</param>
        /// <param name="settingValue">The new value for the given key.</param>
        /// <returns><c>true</c> if the setting value was updated otherwise <c>false</c>.</returns>
        public static bool SaveSetting(TraceSettingKey key, string settingValue)
        {
            return SaveSetting(key,settingValue,null);
        }

        /// <summary>
        /// Updates a setting value.
        /// </summary>
        /// <param name="key">The setting key to update.</param>
        /// <param name="settingValue">The new value for the given key.</param>
        /// <param name="docIdStr">The Document ID value specific settings key.</param>
        /// <returns><c>true</c> if the setting value was updated otherwise <c>false</c>.</returns>
        public static bool SaveSetting(TraceSettingKey key, string settingValue,string docIdStr)
        {
            string settingsKey = GetKey(key, docIdStr);

            // The cache is updated before the service is called, so it holds the new value even
            // when Set returns false or throws.
            if (!settingsCache.ContainsKey(settingsKey))
            {
                settingsCache.Add(settingsKey, null);
            }

            settingsCache[settingsKey] = settingValue;

            UserSettingsManager manager = (UserSettingsManager)Context.Client.GetBusinessObject(typeof(UserSettingsManager));
            string setKey = GetFull(key, docIdStr);

            // Same rule as the read path: only a non-blank document id uses the document-specific
            // overload.
            if (!string.IsNullOrWhiteSpace(docIdStr))
            {
                return manager.Set(setKey, settingsCache[settingsKey], false, docIdStr);
            }

            return manager.Set(setKey, settingsCache[settingsKey], false);
        }

        #region Private Methods

        /// <summary>
        /// Shared by all callers with no locking, so access is expected from a single thread.
        /// </summary>
        private static readonly Dictionary<string, string> settingsCache = new Dictionary<string, string>();

        /// <summary>
        /// Returns the Fully Qualified Settings Name
        /// </summary>
        /// <param name="key"></param>
        /// <param name="docIdStr"></param>
        /// <returns></returns>
        private static string GetFull(this TraceSettingKey key, string docIdStr)
        {
            return "DecisionEngine.Trace." + key.GetKey(docIdStr);
        }

        /// <summary>
        /// Returns the Document ID Specific Key Name
        /// </summary>
        /// <param name="key"></param>
        /// <param name="docIdStr"></param>
        /// <returns></returns>
        private static string GetKey(this TraceSettingKey key, string docIdStr)
        {
            // Only null counts as "no document"; an empty id yields a distinct key such as
            // "EngineAddress.[]".
            return (docIdStr == null)? key.ToString() : String.Format("{0}.[{1}]", key.ToString(), docIdStr);
        }

        #endregion
    }
}
