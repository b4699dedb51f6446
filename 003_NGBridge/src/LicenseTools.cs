using System;
using Microsoft.Win32;

namespace NGBridge
{
    /// <summary>
    /// A license key text runs from the user name on its first line, through a line holding the
    /// product's full name, to the encoded text. The encoded text is not checked here.
    /// </summary>
    public static class LicenseTools
    {
        static string[] KeyLines(string text)
        {
            return Array.FindAll(text.Split('\r', '\n'), l => l.Trim().Length > 0);
        }

        /// <summary>
        /// match_product is only set when the text has the shape of a key.
        /// </summary>
        public static bool EditBoxHasLicenseKey(string text, string fullName, ref bool match_product)
        {
            string[] lines = KeyLines(text);
            if (lines.Length < 3)
                return false;
            match_product = lines[1].Contains(fullName);
            return true;
        }

        public static bool LooksLikeLicense(string text, string fullName)
        {
            bool match_product = false;
            return EditBoxHasLicenseKey(text, fullName, ref match_product) && match_product;
        }

        public static bool SaveLicenseKey(string text, string shortName, string fullName)
        {
            try
            {
                RegistryKey hk = Registry.CurrentUser.CreateSubKey("Software\\Dranoto\\" + shortName);
                if (hk == null)
                    return false;
                hk.SetValue("LicenseKey", text);
                hk.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool RemoveLicenseKey(string shortName)
        {
            RegistryKey hk = Registry.CurrentUser.OpenSubKey("Software\\Dranoto\\" + shortName, true);
            if (hk == null || hk.GetValue("LicenseKey") == null)
                return false;
            hk.DeleteValue("LicenseKey");
            hk.Close();
            return true;
        }

        /// <summary>
        /// The stored key's first line, the user name; "" when no key is stored.
        /// </summary>
        public static string GetLicenseeName(string shortName)
        {
            RegistryKey hk = Registry.CurrentUser.OpenSubKey("Software\\Dranoto\\" + shortName);
            string text = hk == null ? null : hk.GetValue("LicenseKey") as string;
            return text == null ? "" : KeyLines(text)[0].Trim();
        }
    }
}
