/*
 * Declares an empty class with default internal access and no members.
 */
namespace Calrito.PDUAPI.ConfigData
{
    class EDIC
    {
    }
}
