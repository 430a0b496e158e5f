/*
 * Declares an empty internal class that has no members to use.
 */
namespace Calrito.PDUAPI.ConfigData
{
    internal class Cable
    {
    }
}
