// Stand-in for the smartLib namespace of the Smart IAP plugin: the game only names it in a using.
namespace smartLib
{
    // Placeholder so the namespace exists.
    internal class Placeholder
    {
    }
}
