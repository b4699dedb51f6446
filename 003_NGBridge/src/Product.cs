namespace NGBridge
{
    public class Product
    {
        /// <summary>
        /// Only ViEmuSQL gets its own key; every other EProduct value falls through to the shared
        /// VS key.
        /// </summary>
        public static string GetRegKeyForProduct(EProduct _product)
        {
            if (_product == EProduct.ViEmuSQL)
            {
                return "Software\\Dranoto\\ViEmuSQL\\Preferences";
            }
            return "Software\\Dranoto\\ViEmuVS\\Preferences";
        }
    }
}
