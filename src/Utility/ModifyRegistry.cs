using System;
using Microsoft.Win32;

namespace Utility.ModifyRegistry
{
    /// <summary>
    /// Reads and writes the add-in's values under the current user's key of the product.
    /// </summary>
    public class ModifyRegistry
    {
        private const string SubKey = @"SOFTWARE\TALNELIA\LevelUp";

        /// <summary>
        /// Returns the stored value as text, or defaultValue when the value was never written.
        /// </summary>
        public string Read(string keyName, string defaultValue)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(SubKey))
            {
                object value = key?.GetValue(keyName);
                return value == null ? defaultValue : value.ToString();
            }
        }

        /// <summary>
        /// Returns false when the key cannot be written.
        /// </summary>
        public bool Write(string keyName, object value)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SubKey))
                {
                    key.SetValue(keyName, value ?? "");
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
