/*
 * Lists the two products, each of which gets its own names and registry key.
 */
namespace NGBridge
{
    public enum EProduct
    {
        ViEmuVS,
        ViEmuSQL
    }
}
