/*
 * Declares an internal class with only an empty constructor.
 */
namespace FractureHD
{
    internal class PacketTestClass
    {
        public PacketTestClass()
        {
        }
    }
}
