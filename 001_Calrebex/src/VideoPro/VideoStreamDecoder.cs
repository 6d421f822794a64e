using FFmpeg.AutoGen;
using System;
using System.Drawing;
using System.IO.MemoryMappedFiles;
using System.Runtime.CompilerServices;


namespace VideoPro
{
    // 视频流转变器（操作以帧片为单位）
    public sealed unsafe class VideoStreamDecoder : IDisposable
    {
        /// <summary>
        /// Native FFmpeg objects that Dispose releases; the decoder must not be used after Dispose.
        /// </summary>
        private readonly AVCodecContext* _pCodecContext;
        private readonly AVFormatContext* _pFormatContext;
        private readonly int _streamIndex;
        private readonly AVFrame* _pFrame;
        private readonly AVPacket* _pPacket;

        public string CodecName { get; }
        public Size FrameSize { get; }
        public AVPixelFormat PixelFormat { get; }

        public unsafe void Dispose()
        {
            ffmpeg.av_frame_unref(_pFrame);
            ffmpeg.av_free(_pFrame);

            ffmpeg.av_packet_unref(_pPacket);
            ffmpeg.av_free(_pPacket);

            ffmpeg.avcodec_close(_pCodecContext);



            // avformat_close_input takes a pointer to the pointer and nulls it, which a readonly
            // field cannot be passed as, so a local copy is used.
            AVFormatContext* pFormatContext = _pFormatContext;
            ffmpeg.avformat_close_input(&pFormatContext);
        }

        /// <summary>
        /// The frame handed out is a struct copy that shares its data buffers with _pFrame. It
        /// stays valid only until the next call or Dispose.
        /// </summary>
        public unsafe bool TryDecodeNextFrame(out AVFrame frame)
        {
            // Releases the previous call's buffers before decoding into the same frame.
            ffmpeg.av_frame_unref(_pFrame);
            int error;
            do
            {
                try
                {
                    do
                    {
                        error = ffmpeg.av_read_frame(_pFormatContext, _pPacket);
                        if (error == ffmpeg.AVERROR_EOF)
                        {
                            frame = *_pFrame;
                            return false;
                        }

                        FFmpegHelper.ThrowExceptionIfError(error);
                    } while (_pPacket->stream_index != _streamIndex);

                    FFmpegHelper.ThrowExceptionIfError(ffmpeg.avcodec_send_packet(_pCodecContext, _pPacket));
                }
                finally
                {
                    // Runs even when a check throws, so the packet's buffers are released on every
                    // path.
                    ffmpeg.av_packet_unref(_pPacket);
                }

                error = ffmpeg.avcodec_receive_frame(_pCodecContext, _pFrame);
            } while (error == ffmpeg.AVERROR(ffmpeg.EAGAIN));

            FFmpegHelper.ThrowExceptionIfError(error);

            frame = *_pFrame;
            return true;
        }

        public struct buffer_data
        {
            public unsafe sbyte* ptr;
            public UInt64 size;
        }


    }

}
