/*
 * Groups fixed integer values for the PocketNet namespace in one internal class, as compile-time
 * constants copied into each place they are used.
 */
namespace PocketNet
{
    class CommonConst
    {
        public const int MAX_PACKET_BUFFER = 1400;
        public const ushort COMMAND_RANGE_START = 1800;
        public const ushort COMMAND_RANGE_PRESERVED_MAX = 2047;
        public const int DISCONNECT_TIME_IN_LOBBY = 60000;
        public const int DISCONNECT_TIME = 6000;
    }
}
