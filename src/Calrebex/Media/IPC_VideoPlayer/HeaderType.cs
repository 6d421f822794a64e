/*
 * Holds one value per field of a RIFF/WAVE header, in header order; the byte arrays hold chunk
 * tags and have no fixed size, so whoever fills the struct must allocate them.
 */
namespace Calrebex.Media.IPC_VideoPlayer
{
    struct HeaderType
    {
        public byte[] riff;
        public uint file_len;
        public byte[] wave;
        public byte[] fmt;
        public uint fmt_len;
        public ushort format_type;
        public ushort Channels;
        public uint frequency;
        public uint trans_speed;
        public ushort dataBlock;
        public ushort sample_bits;
        public byte[] data;
        public uint wav_len;
    }
}
