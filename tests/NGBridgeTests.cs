/*
 * Covers NGBridge: the preference key of each product, LicenseTools' check of a key's line shape
 * and product line, and storing and removing a key under the current user's registry.
 */
using NGBridge;
using Xunit;

namespace Tests
{
    public class ProductTests
    {
        [Fact]
        public void EachProductKeepsItsOwnRegistryKey()
        {
            Assert.Equal("Software\\Dranoto\\ViEmuSQL\\Preferences", new ProductData(EProduct.ViEmuSQL).RegistryKey());
            Assert.Equal("Software\\Dranoto\\ViEmuVS\\Preferences", new ProductData(EProduct.ViEmuVS).RegistryKey());
        }
    }

    public class LicenseShapeTests
    {
        const string Sql = "ViEmu for SQL Server";

        [Fact]
        public void KeyTextIsRecognisedAndMatchedToItsProduct()
        {
            bool match = false;
            // Splitting "\r\n" on both characters leaves empty pieces, which KeyLines drops, so
            // three lines remain.
            Assert.True(LicenseTools.EditBoxHasLicenseKey("Jane Doe\r\n" + Sql + "\r\nABCD-EFGH\r\n", Sql, ref match));
            Assert.True(match);
            // The blank line between name and product is dropped, so the product name is still the
            // second line.
            Assert.True(LicenseTools.LooksLikeLicense("Jane Doe\n\n" + Sql + "\nABCD", Sql));

            string other = "Jane Doe\nViEmu for Visual Studio\nABCD";
            // The text still has a key's shape, but its second line names the other product, so
            // match turns false.
            Assert.True(LicenseTools.EditBoxHasLicenseKey(other, Sql, ref match));
            Assert.False(match);
            Assert.False(LicenseTools.LooksLikeLicense(other, Sql));
        }

        [Fact]
        public void TooFewLinesOrEmptyTextIsNoKey()
        {
            bool match = false;
            // The whitespace-only third line is dropped, leaving two lines, which is too few;
            // match is left as it was.
            Assert.False(LicenseTools.EditBoxHasLicenseKey("Jane Doe\n" + Sql + "\n  \n", Sql, ref match));
            // Splitting "" yields one empty piece, which is dropped, so no lines remain.
            Assert.False(LicenseTools.EditBoxHasLicenseKey("", Sql, ref match));
            Assert.False(LicenseTools.LooksLikeLicense("", Sql));
        }
    }

    /// <summary>
    /// Shares the "Registry" collection with AddInTests so writes under Software\Dranoto\ViEmuSQL
    /// never run in parallel with it.
    /// </summary>
    [Collection("Registry")]
    public class LicenseStoreTests
    {
        [Fact]
        public void SavedKeyNamesItsLicenseeAndIsRemovedOnce()
        {
            ProductData product = new ProductData(EProduct.ViEmuSQL);
            string key = "Jane Doe\n" + product.FullName() + "\nABCD";
            Assert.True(LicenseTools.SaveLicenseKey(key, product.ShortName(), product.FullName()));
            // The text is stored unchanged as LicenseKey directly under the product key, not under
            // Preferences.
            Assert.Equal(key, Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Dranoto\\ViEmuSQL").GetValue("LicenseKey"));
            // The licensee is the first non-blank line, trimmed.
            Assert.Equal("Jane Doe", LicenseTools.GetLicenseeName(product.ShortName()));
            Assert.True(LicenseTools.RemoveLicenseKey(product.ShortName()));
            // With no key stored the name reads as "".
            Assert.Equal("", LicenseTools.GetLicenseeName(product.ShortName()));
            // A second removal finds no value and returns false.
            Assert.False(LicenseTools.RemoveLicenseKey(product.ShortName()));
        }
    }
}
