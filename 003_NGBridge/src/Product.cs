namespace NGBridge
{
    public class Product
    {
        /// <summary>
        /// Only SQLServer gets its own key; every other EProduct value falls through to the shared
        /// VS key.
        /// </summary>
        public static string GetRegKeyForProduct(EProduct _product)
        {
            if (_product == EProduct.SQLServer)
            {
                return "Software\\Dranoto\\ViEmuSQL\\Preferences";
            }
            return "Software\\Dranoto\\ViEmuVS\\Preferences";
        }
    }
}
