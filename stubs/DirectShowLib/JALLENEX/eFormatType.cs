/*
 * Defines three format type values numbered zero to two.
 */
using DirectShowLib;

namespace DirectShowLib.JALLENEX
{
    public enum eFormatType
    {
        Uncompressed = 0,
        MuxInputs = 1,
        Any = 2
    } ;
}
