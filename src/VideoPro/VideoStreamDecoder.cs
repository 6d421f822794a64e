using FFmpeg.AutoGen;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.MemoryMappedFiles;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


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

        // FFmpeg keeps only the function pointer of the read callback, so the delegate is held for the
        // life of the program; it keeps no state of its own.
        private static readonly avio_alloc_context_read_packet _readPacket = ReadPacket;

        // Set only when the recording is read from memory.
        private readonly AVIOContext* _pIOContext;

        public VideoStreamDecoder(string url) : this(url, null)
        {
        }

        /// <summary>
        /// Decodes a recording held in memory. FFmpeg reads it through an AVIO context with no seek
        /// callback, so TryGoToSpecifiedLocation returns false for a raw H.264 recording read this way.
        /// </summary>
        public VideoStreamDecoder(byte[] data) : this(null, CreateIOContext(data))
        {
        }

        private VideoStreamDecoder(string url, AVIOContext* pIOContext)
        {
            var pFormatContext = ffmpeg.avformat_alloc_context();
            // With pb set, avformat_open_input reads through it instead of opening the url.
            pFormatContext->pb = pIOContext;
            _pIOContext = pIOContext;
            ffmpeg.avformat_open_input(&pFormatContext, url, null, null).ThrowExceptionIfError();
            _pFormatContext = pFormatContext;
            ffmpeg.avformat_find_stream_info(_pFormatContext, null).ThrowExceptionIfError();

            AVCodec* codec = null;
            _streamIndex = ffmpeg.av_find_best_stream(_pFormatContext, AVMediaType.AVMEDIA_TYPE_VIDEO, -1, -1, &codec, 0).ThrowExceptionIfError();
            _pCodecContext = ffmpeg.avcodec_alloc_context3(codec);
            ffmpeg.avcodec_parameters_to_context(_pCodecContext, _pFormatContext->streams[_streamIndex]->codecpar).ThrowExceptionIfError();
            ffmpeg.avcodec_open2(_pCodecContext, codec, null).ThrowExceptionIfError();

            CodecName = ffmpeg.avcodec_get_name(codec->id);
            FrameSize = new Size(_pCodecContext->width, _pCodecContext->height);
            PixelFormat = _pCodecContext->pix_fmt;

            _pPacket = ffmpeg.av_packet_alloc();
            _pFrame = ffmpeg.av_frame_alloc();
        }

        /// <summary>
        /// The bytes and the buffer_data that reads them are copied to unmanaged memory, where
        /// FFmpeg can keep pointers to them; Dispose does not free them or the AVIO context.
        /// </summary>
        private static AVIOContext* CreateIOContext(byte[] data)
        {
            var bufferData = (buffer_data*)Marshal.AllocHGlobal(sizeof(buffer_data));
            bufferData->ptr = (sbyte*)Marshal.AllocHGlobal(data.Length);
            bufferData->size = (ulong)data.Length;
            Marshal.Copy(data, 0, (IntPtr)bufferData->ptr, data.Length);

            var ioBufferSize = 4096;
            var ioBuffer = (byte*)ffmpeg.av_malloc((ulong)ioBufferSize);
            return ffmpeg.avio_alloc_context(ioBuffer, ioBufferSize, 0, bufferData, _readPacket, null, null);
        }

        // Hands FFmpeg the next bytes of the buffer_data and moves it past them.
        private static int ReadPacket(void* opaque, byte* buf, int bufSize)
        {
            var bufferData = (buffer_data*)opaque;
            bufSize = (int)Math.Min((ulong)bufSize, bufferData->size);
            if (bufSize == 0) return ffmpeg.AVERROR_EOF;

            Buffer.MemoryCopy(bufferData->ptr, buf, bufSize, bufSize);
            bufferData->ptr += bufSize;
            bufferData->size -= (ulong)bufSize;
            return bufSize;
        }

        /// <summary>
        /// The container's metadata, such as its encoder; a raw stream may have none.
        /// </summary>
        public IReadOnlyDictionary<string, string> GetContextInfo()
        {
            AVDictionaryEntry* tag = null;
            var result = new Dictionary<string, string>();
            while ((tag = ffmpeg.av_dict_get(_pFormatContext->metadata, "", tag, ffmpeg.AV_DICT_IGNORE_SUFFIX)) != null)
            {
                var key = Marshal.PtrToStringAnsi((IntPtr)tag->key);
                var value = Marshal.PtrToStringAnsi((IntPtr)tag->value);
                result.Add(key, value);
            }

            return result;
        }

        /// <summary>
        /// Seeks the video stream back to its start and drops the frames the decoder still holds, so
        /// the next TryDecodeNextFrame returns the first frame again.
        /// </summary>
        public bool TryGoToSpecifiedLocation()
        {
            // A raw H.264 recording has no time stamps to seek by, so it goes back to byte 0 instead.
            // That byte seek reports success even when it cannot move, as in the memory reader, which
            // has no seek callback, so there it is not tried.
            if (ffmpeg.av_seek_frame(_pFormatContext, _streamIndex, 0, ffmpeg.AVSEEK_FLAG_BACKWARD) < 0
                && (_pIOContext != null || ffmpeg.av_seek_frame(_pFormatContext, _streamIndex, 0, ffmpeg.AVSEEK_FLAG_BYTE) < 0))
                return false;

            ffmpeg.avcodec_flush_buffers(_pCodecContext);
            return true;
        }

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
                            // A null packet drains the frames the decoder still holds, one a call.
                            ffmpeg.avcodec_send_packet(_pCodecContext, null);
                            error = ffmpeg.avcodec_receive_frame(_pCodecContext, _pFrame);
                            frame = *_pFrame;
                            return error == 0;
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
