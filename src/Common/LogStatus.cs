/*
 * Status byte of a log entry. TypeMask keeps the kind in the high nibble (Rec 0, MdDos 16,
 * ClearLog 32), and DataMask keeps the record detail, 0 to 4, in the low nibble.
 */
namespace Sharp.Domain.Common
{
    internal enum LogStatus
    {
        TypeMask = 0xF0,
        RecInicio = 0x00,
        RecFim = RecInicio + 1,
        RecBlecaute = RecInicio + 2,
        RecCancelMan = RecInicio + 3,
        RecCancelMaq = RecInicio + 4,
        DataMask = 0x0F,
        Rec = 0,
        MdDos = 16,
        ClearLog = 32
    }
}
