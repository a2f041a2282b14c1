/*
 * Time span units are numbered 0 to 5, with MinMax set apart at 15.
 */
using System.Runtime.CompilerServices;

using ProtoBuf.Serializers;
using ProtoBuf.Meta;

namespace ProtoBuf
{
    internal enum TimeSpanScale
    {
        Days, Hours, Minutes, Seconds, Milliseconds, Ticks,
        MinMax = 15
    }
}
