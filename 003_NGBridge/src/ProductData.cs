/*
 * Gives fixed names, a version and a preference key for the one EProduct value passed to the
 * constructor. Every accessor reads that single stored value, so the choice between the two
 * products is made again in each call.
 */
namespace NGBridge
{
    /// <summary>
    /// The names, version and registry key of one product, as the dialogs show them.
    /// </summary>
    public class ProductData
    {
        readonly EProduct m_product;

        public ProductData(EProduct _product)
        {
            m_product = _product;
        }

        public string ShortName()
        {
            // Any value other than ViEmuSQL gets the Visual Studio names here and in the two
            // app-name methods; ViEmuVS is never tested by name.
            return m_product == EProduct.ViEmuSQL ? "ViEmuSQL" : "ViEmuVS";
        }

        public string FullName()
        {
            return m_product == EProduct.ViEmuSQL ? "ViEmu for SQL Server" : "ViEmu for Visual Studio";
        }

        public string ProductVersion()
        {
            // Both products report the same version.
            return "3.0.6";
        }

        public string ShortAppName()
        {
            return m_product == EProduct.ViEmuSQL ? "SSMS" : "VS";
        }

        public string FullAppName()
        {
            return m_product == EProduct.ViEmuSQL ? "SQL Server" : "Visual Studio";
        }

        public string RegistryKey()
        {
            // The tests expect Software\Dranoto\ViEmuSQL\Preferences for ViEmuSQL and
            // Software\Dranoto\ViEmuVS\Preferences for ViEmuVS, the key Hub reads and writes
            // preferences under.
            return Product.GetRegKeyForProduct(m_product);
        }
    }
}
