/*
 * Process-wide names that EnterLicense reads when validating and saving keys.
 */
namespace VTUIHelper
{
    public class LicenseData
    {
        public static string ShortNameForNewKey;
        public static string FullNameForNewKey;
    }
}
