using System;
using System.IO;
using System.Text;
using Calrebex.Media.IPC_VideoPlayer;
using Xunit;

namespace IPC_VideoPlayer.Tests
{
    public class PlayerTests
    {
        [Fact]
        public void WavEncoderWritesThePlainPcmHeaderThenTheData()
        {
            byte[] pcm = { 1, 2, 3, 4, 5, 6 };
            byte[] wav = WAVEncoder.ConvertToWAV(pcm);

            Assert.Equal(44 + pcm.Length, wav.Length);
            Assert.Equal("RIFF", Encoding.ASCII.GetString(wav, 0, 4));
            Assert.Equal(36u + 6, BitConverter.ToUInt32(wav, 4));
            Assert.Equal("WAVEfmt ", Encoding.ASCII.GetString(wav, 8, 8));
            Assert.Equal(16u, BitConverter.ToUInt32(wav, 16));
            Assert.Equal(1, BitConverter.ToUInt16(wav, 20));
            Assert.Equal(1, BitConverter.ToUInt16(wav, 22));
            Assert.Equal(8000u, BitConverter.ToUInt32(wav, 24));
            Assert.Equal(16000u, BitConverter.ToUInt32(wav, 28));
            Assert.Equal(2, BitConverter.ToUInt16(wav, 32));
            Assert.Equal(16, BitConverter.ToUInt16(wav, 34));
            Assert.Equal("data", Encoding.ASCII.GetString(wav, 36, 4));
            Assert.Equal(6u, BitConverter.ToUInt32(wav, 40));
            Assert.Equal(pcm, new ArraySegment<byte>(wav, 44, 6));
        }
    }
}
