/*
 * Turns raw PCM samples into a complete in-memory WAV file. ConvertToWAV fills a HeaderType with
 * the fixed mono, 8000 Hz, 16-bit format and with lengths taken from the input. It then writes the
 * header fields in RIFF order, followed by the unchanged samples.
 */
using System.IO;
using System.Text;

namespace Calrebex.Media.IPC_VideoPlayer
{
    /// <summary>
    /// Wraps the cameras' audio (PCM, 1 channel, 8000 Hz, 16 bits) as a WAV file with the plain
    /// 44-byte RIFF header.
    /// </summary>
    public static class WAVEncoder
    {
        public static byte[] ConvertToWAV(byte[] pcm)
        {
            // file_len counts what follows its own field: 36 header bytes plus the samples.
            // trans_speed is 8000 samples × 2 bytes = 16000 bytes a second. For example, 1600 PCM
            // bytes (0.1 s) give file_len 1636 and a 1644-byte file.
            var header = new HeaderType
            {
                riff = Encoding.ASCII.GetBytes("RIFF"),
                file_len = (uint)(36 + pcm.Length),
                wave = Encoding.ASCII.GetBytes("WAVE"),
                fmt = Encoding.ASCII.GetBytes("fmt "),
                fmt_len = 16,
                format_type = 1,
                Channels = 1,
                frequency = 8000,
                trans_speed = 8000 * 2,
                dataBlock = 2,
                sample_bits = 16,
                data = Encoding.ASCII.GetBytes("data"),
                wav_len = (uint)pcm.Length
            };
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                // The write order below sets the byte layout, so it must follow the RIFF field
                // order exactly.
                writer.Write(header.riff);
                writer.Write(header.file_len);
                writer.Write(header.wave);
                writer.Write(header.fmt);
                writer.Write(header.fmt_len);
                writer.Write(header.format_type);
                writer.Write(header.Channels);
                writer.Write(header.frequency);
                writer.Write(header.trans_speed);
                writer.Write(header.dataBlock);
                writer.Write(header.sample_bits);
                writer.Write(header.data);
                writer.Write(header.wav_len);
                writer.Write(pcm);
                return stream.ToArray();
            }
        }
    }
}
