/*
 * Contract for a data header: raw header bytes, payload length, sequence number, a kind check and
 * a copy.
 */
namespace VideoOS.Platform.DriverFramework.Data
{
    public interface IDataHeader
    {
        byte[] HeaderData { get; }

        ulong Length { get; set; }

        int SequenceNumber { get; set; }

        BaseDataHeader Clone();

        HeaderType HeaderType { get; }

        bool IsType(HeaderType headerType);
    }
}
