// A stand-in for the FFmpeg.AutoGen package. It binds Debian 12's FFmpeg 5.1 (libavutil.so.57,
// libavcodec.so.59, libavformat.so.59, libswscale.so.6), because the only FFmpeg.AutoGen that NuGet
// serves (7.1.1) binds FFmpeg 7.1, whose struct layouts differ. It keeps FFmpeg.AutoGen's names and
// signatures but holds only the members this program uses, and the structs only the fields it reads,
// at FFmpeg 5.1's offsets (x86-64 and arm64, taken with offsetof() from the 5.1 headers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace FFmpeg.AutoGen
{
    public enum AVMediaType
    {
        AVMEDIA_TYPE_VIDEO = 0,
    }

    public enum AVPixelFormat
    {
        AV_PIX_FMT_BGRA = 28,
    }

    // Only passed from AVCodec.id to avcodec_get_name.
    public enum AVCodecID
    {
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct AVFrame
    {
        [FieldOffset(0)] public byte_ptrArray8 data;
        [FieldOffset(64)] public int_array8 linesize;
        [FieldOffset(104)] public int width;
        [FieldOffset(108)] public int height;
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct AVPacket
    {
        [FieldOffset(36)] public int stream_index;
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct AVCodecContext
    {
        [FieldOffset(116)] public int width;
        [FieldOffset(120)] public int height;
        [FieldOffset(136)] public AVPixelFormat pix_fmt;
    }

    [StructLayout(LayoutKind.Explicit)]
    public unsafe struct AVFormatContext
    {
        [FieldOffset(32)] public AVIOContext* pb;
        [FieldOffset(48)] public AVStream** streams;
        [FieldOffset(176)] public AVDictionary* metadata;
    }

    [StructLayout(LayoutKind.Explicit)]
    public unsafe struct AVStream
    {
        [FieldOffset(208)] public AVCodecParameters* codecpar;
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct AVCodec
    {
        [FieldOffset(20)] public AVCodecID id;
    }

    public unsafe struct AVDictionaryEntry
    {
        public byte* key;
        public byte* value;
    }

    // Handled only through pointers.
    public struct AVCodecParameters { }
    public struct AVDictionary { }
    public struct AVInputFormat { }
    public struct AVIOContext { }
    public struct SwsContext { }
    public struct SwsFilter { }

    // The pointer fields are written by FFmpeg (or through the pointers below), which the compiler
    // cannot see.
#pragma warning disable CS0649
    public unsafe struct byte_ptrArray4
    {
        private byte* _0, _1, _2, _3;

        public byte*[] ToArray() => new[] { _0, _1, _2, _3 };

        public static implicit operator byte*[](byte_ptrArray4 @struct) => @struct.ToArray();
    }

    public unsafe struct byte_ptrArray8
    {
        private byte* _0, _1, _2, _3, _4, _5, _6, _7;
#pragma warning restore CS0649

        /// <summary>
        /// Get only in this stub. FFmpeg.AutoGen's indexer on this struct also has a setter, so
        /// code that writes frame.data[i] compiles against the package but not here.
        /// </summary>
        public byte* this[uint i]
        {
            get
            {
                if (i >= 8) throw new ArgumentOutOfRangeException(nameof(i));
                fixed (byte** p0 = &_0) return p0[i];
            }
        }

        public byte*[] ToArray() => new[] { _0, _1, _2, _3, _4, _5, _6, _7 };

        public void UpdateFrom(byte*[] array)
        {
            fixed (byte** p0 = &_0)
            {
                for (uint i = 0; i < 8 && i < array.Length; i++) p0[i] = array[i];
            }
        }

        public static implicit operator byte*[](byte_ptrArray8 @struct) => @struct.ToArray();
    }

    public unsafe struct int_array4
    {
        private fixed int _[4];

        public int[] ToArray() => new[] { _[0], _[1], _[2], _[3] };

        public static implicit operator int[](int_array4 @struct) => @struct.ToArray();
    }

    public unsafe struct int_array8
    {
        private fixed int _[8];

        /// <summary>
        /// Get only in this stub, while FFmpeg.AutoGen's int_array8 indexer can also be set.
        /// </summary>
        public int this[uint i]
        {
            get
            {
                if (i >= 8) throw new ArgumentOutOfRangeException(nameof(i));
                return _[i];
            }
        }

        public int[] ToArray() => new[] { _[0], _[1], _[2], _[3], _[4], _[5], _[6], _[7] };

        public void UpdateFrom(int[] array)
        {
            for (uint i = 0; i < 8 && i < array.Length; i++) _[i] = array[i];
        }

        public static implicit operator int[](int_array8 @struct) => @struct.ToArray();
    }

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public unsafe delegate void av_log_set_callback_callback(void* p0, int level, string format, byte* vl);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public unsafe delegate int avio_alloc_context_read_packet(void* opaque, byte* buf, int buf_size);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public unsafe delegate int avio_alloc_context_write_packet(void* opaque, byte* buf, int buf_size);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public unsafe delegate long avio_alloc_context_seek(void* opaque, long offset, int whence);

    public static unsafe class ffmpeg
    {
        public const int EAGAIN = 11;
        public const int AVERROR_EOF = -541478725; // FFERRTAG('E', 'O', 'F', ' ')
        public const int AV_LOG_VERBOSE = 40;
        public const int AV_DICT_IGNORE_SUFFIX = 2;
        public const int AVSEEK_FLAG_BACKWARD = 1;
        public const int AVSEEK_FLAG_BYTE = 2;
        public const int SWS_FAST_BILINEAR = 1;

        public static int AVERROR(int errnum) => -errnum;

        /// <summary>
        /// The folder to load the libraries from; empty loads them by name from the system's
        /// library path. Read once, when the first function is called.
        /// </summary>
        public static string RootPath { get; set; } = string.Empty;

        #region Loading

        private const string AvUtil = "libavutil.so.57";
        private const string SwScale = "libswscale.so.6";
        private const string AvCodec = "libavcodec.so.59";
        private const string AvFormat = "libavformat.so.59";

        private const int RTLD_NOW = 2;
        private const int RTLD_GLOBAL = 0x100;

        /// <summary>
        /// Loads through libdl alone, so this stub can load FFmpeg only on Linux, while
        /// FFmpeg.AutoGen also loads it on Windows and macOS.
        /// </summary>
        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string fileName, int flags);

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlsym(IntPtr handle, string symbol);

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlerror();

        private static readonly object _loadLock = new object();
        private static Dictionary<string, IntPtr> _libraries;

        private static T GetFunction<T>(string libraryName, string functionName) where T : Delegate
        {
            lock (_loadLock)
            {
                if (_libraries == null)
                {
                    // All four load together, libavutil first, so that each library's dependency
                    // on another of them is met by the copy already loaded from RootPath.
                    var libraries = new Dictionary<string, IntPtr>();
                    foreach (var name in new[] { AvUtil, SwScale, AvCodec, AvFormat })
                    {
                        var path = string.IsNullOrEmpty(RootPath) ? name : Path.Combine(RootPath, name);
                        var handle = dlopen(path, RTLD_NOW | RTLD_GLOBAL);
                        if (handle == IntPtr.Zero) throw new DllNotFoundException(Marshal.PtrToStringAnsi(dlerror()));
                        libraries.Add(name, handle);
                    }
                    _libraries = libraries;
                }
            }

            var function = dlsym(_libraries[libraryName], functionName);
            if (function == IntPtr.Zero) throw new EntryPointNotFoundException(functionName);
            return Marshal.GetDelegateForFunctionPointer<T>(function);
        }

        #endregion // Loading

        #region libavutil

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int av_strerror_delegate(int errnum, byte* errbuf, ulong errbuf_size);
        private static av_strerror_delegate _av_strerror;
        public static int av_strerror(int errnum, byte* errbuf, ulong errbuf_size) =>
            (_av_strerror ?? (_av_strerror = GetFunction<av_strerror_delegate>(AvUtil, "av_strerror")))(errnum, errbuf, errbuf_size);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate AVFrame* av_frame_alloc_delegate();
        private static av_frame_alloc_delegate _av_frame_alloc;
        public static AVFrame* av_frame_alloc() =>
            (_av_frame_alloc ?? (_av_frame_alloc = GetFunction<av_frame_alloc_delegate>(AvUtil, "av_frame_alloc")))();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void av_frame_unref_delegate(AVFrame* frame);
        private static av_frame_unref_delegate _av_frame_unref;
        public static void av_frame_unref(AVFrame* frame) =>
            (_av_frame_unref ?? (_av_frame_unref = GetFunction<av_frame_unref_delegate>(AvUtil, "av_frame_unref")))(frame);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void* av_malloc_delegate(ulong size);
        private static av_malloc_delegate _av_malloc;
        public static void* av_malloc(ulong size) =>
            (_av_malloc ?? (_av_malloc = GetFunction<av_malloc_delegate>(AvUtil, "av_malloc")))(size);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void av_free_delegate(void* ptr);
        private static av_free_delegate _av_free;
        public static void av_free(void* ptr) =>
            (_av_free ?? (_av_free = GetFunction<av_free_delegate>(AvUtil, "av_free")))(ptr);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate AVDictionaryEntry* av_dict_get_delegate(AVDictionary* m, string key, AVDictionaryEntry* prev, int flags);
        private static av_dict_get_delegate _av_dict_get;
        public static AVDictionaryEntry* av_dict_get(AVDictionary* m, string key, AVDictionaryEntry* prev, int flags) =>
            (_av_dict_get ?? (_av_dict_get = GetFunction<av_dict_get_delegate>(AvUtil, "av_dict_get")))(m, key, prev, flags);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int av_image_get_buffer_size_delegate(AVPixelFormat pix_fmt, int width, int height, int align);
        private static av_image_get_buffer_size_delegate _av_image_get_buffer_size;
        public static int av_image_get_buffer_size(AVPixelFormat pix_fmt, int width, int height, int align) =>
            (_av_image_get_buffer_size ?? (_av_image_get_buffer_size = GetFunction<av_image_get_buffer_size_delegate>(AvUtil, "av_image_get_buffer_size")))(pix_fmt, width, height, align);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int av_image_fill_arrays_delegate(ref byte_ptrArray4 dst_data, ref int_array4 dst_linesize, byte* src, AVPixelFormat pix_fmt, int width, int height, int align);
        private static av_image_fill_arrays_delegate _av_image_fill_arrays;
        public static int av_image_fill_arrays(ref byte_ptrArray4 dst_data, ref int_array4 dst_linesize, byte* src, AVPixelFormat pix_fmt, int width, int height, int align) =>
            (_av_image_fill_arrays ?? (_av_image_fill_arrays = GetFunction<av_image_fill_arrays_delegate>(AvUtil, "av_image_fill_arrays")))(ref dst_data, ref dst_linesize, src, pix_fmt, width, height, align);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void av_log_set_level_delegate(int level);
        private static av_log_set_level_delegate _av_log_set_level;
        public static void av_log_set_level(int level) =>
            (_av_log_set_level ?? (_av_log_set_level = GetFunction<av_log_set_level_delegate>(AvUtil, "av_log_set_level")))(level);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int av_log_get_level_delegate();
        private static av_log_get_level_delegate _av_log_get_level;
        public static int av_log_get_level() =>
            (_av_log_get_level ?? (_av_log_get_level = GetFunction<av_log_get_level_delegate>(AvUtil, "av_log_get_level")))();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void av_log_set_callback_delegate(av_log_set_callback_callback callback);
        private static av_log_set_callback_delegate _av_log_set_callback;
        // FFmpeg keeps only the function pointer, so the delegate is held here until replaced.
        private static av_log_set_callback_callback _logCallback;
        public static void av_log_set_callback(av_log_set_callback_callback callback)
        {
            _logCallback = callback;
            (_av_log_set_callback ?? (_av_log_set_callback = GetFunction<av_log_set_callback_delegate>(AvUtil, "av_log_set_callback")))(callback);
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void av_log_format_line_delegate(void* ptr, int level, string fmt, byte* vl, byte* line, int line_size, int* print_prefix);
        private static av_log_format_line_delegate _av_log_format_line;
        public static void av_log_format_line(void* ptr, int level, string fmt, byte* vl, byte* line, int line_size, int* print_prefix) =>
            (_av_log_format_line ?? (_av_log_format_line = GetFunction<av_log_format_line_delegate>(AvUtil, "av_log_format_line")))(ptr, level, fmt, vl, line, line_size, print_prefix);

        #endregion // libavutil

        #region libavcodec

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate AVPacket* av_packet_alloc_delegate();
        private static av_packet_alloc_delegate _av_packet_alloc;
        public static AVPacket* av_packet_alloc() =>
            (_av_packet_alloc ?? (_av_packet_alloc = GetFunction<av_packet_alloc_delegate>(AvCodec, "av_packet_alloc")))();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void av_packet_unref_delegate(AVPacket* pkt);
        private static av_packet_unref_delegate _av_packet_unref;
        public static void av_packet_unref(AVPacket* pkt) =>
            (_av_packet_unref ?? (_av_packet_unref = GetFunction<av_packet_unref_delegate>(AvCodec, "av_packet_unref")))(pkt);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate AVCodecContext* avcodec_alloc_context3_delegate(AVCodec* codec);
        private static avcodec_alloc_context3_delegate _avcodec_alloc_context3;
        public static AVCodecContext* avcodec_alloc_context3(AVCodec* codec) =>
            (_avcodec_alloc_context3 ?? (_avcodec_alloc_context3 = GetFunction<avcodec_alloc_context3_delegate>(AvCodec, "avcodec_alloc_context3")))(codec);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int avcodec_parameters_to_context_delegate(AVCodecContext* codec, AVCodecParameters* par);
        private static avcodec_parameters_to_context_delegate _avcodec_parameters_to_context;
        public static int avcodec_parameters_to_context(AVCodecContext* codec, AVCodecParameters* par) =>
            (_avcodec_parameters_to_context ?? (_avcodec_parameters_to_context = GetFunction<avcodec_parameters_to_context_delegate>(AvCodec, "avcodec_parameters_to_context")))(codec, par);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int avcodec_open2_delegate(AVCodecContext* avctx, AVCodec* codec, AVDictionary** options);
        private static avcodec_open2_delegate _avcodec_open2;
        public static int avcodec_open2(AVCodecContext* avctx, AVCodec* codec, AVDictionary** options) =>
            (_avcodec_open2 ?? (_avcodec_open2 = GetFunction<avcodec_open2_delegate>(AvCodec, "avcodec_open2")))(avctx, codec, options);

        // Returns a constant string that the caller must not free, hence IntPtr here.
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr avcodec_get_name_delegate(AVCodecID id);
        private static avcodec_get_name_delegate _avcodec_get_name;
        public static string avcodec_get_name(AVCodecID id) =>
            Marshal.PtrToStringAnsi((_avcodec_get_name ?? (_avcodec_get_name = GetFunction<avcodec_get_name_delegate>(AvCodec, "avcodec_get_name")))(id));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int avcodec_send_packet_delegate(AVCodecContext* avctx, AVPacket* avpkt);
        private static avcodec_send_packet_delegate _avcodec_send_packet;
        public static int avcodec_send_packet(AVCodecContext* avctx, AVPacket* avpkt) =>
            (_avcodec_send_packet ?? (_avcodec_send_packet = GetFunction<avcodec_send_packet_delegate>(AvCodec, "avcodec_send_packet")))(avctx, avpkt);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int avcodec_receive_frame_delegate(AVCodecContext* avctx, AVFrame* frame);
        private static avcodec_receive_frame_delegate _avcodec_receive_frame;
        public static int avcodec_receive_frame(AVCodecContext* avctx, AVFrame* frame) =>
            (_avcodec_receive_frame ?? (_avcodec_receive_frame = GetFunction<avcodec_receive_frame_delegate>(AvCodec, "avcodec_receive_frame")))(avctx, frame);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void avcodec_flush_buffers_delegate(AVCodecContext* avctx);
        private static avcodec_flush_buffers_delegate _avcodec_flush_buffers;
        public static void avcodec_flush_buffers(AVCodecContext* avctx) =>
            (_avcodec_flush_buffers ?? (_avcodec_flush_buffers = GetFunction<avcodec_flush_buffers_delegate>(AvCodec, "avcodec_flush_buffers")))(avctx);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int avcodec_close_delegate(AVCodecContext* avctx);
        private static avcodec_close_delegate _avcodec_close;
        public static int avcodec_close(AVCodecContext* avctx) =>
            (_avcodec_close ?? (_avcodec_close = GetFunction<avcodec_close_delegate>(AvCodec, "avcodec_close")))(avctx);

        #endregion // libavcodec

        #region libavformat

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate AVFormatContext* avformat_alloc_context_delegate();
        private static avformat_alloc_context_delegate _avformat_alloc_context;
        public static AVFormatContext* avformat_alloc_context() =>
            (_avformat_alloc_context ?? (_avformat_alloc_context = GetFunction<avformat_alloc_context_delegate>(AvFormat, "avformat_alloc_context")))();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int avformat_open_input_delegate(AVFormatContext** ps, string url, AVInputFormat* fmt, AVDictionary** options);
        private static avformat_open_input_delegate _avformat_open_input;
        public static int avformat_open_input(AVFormatContext** ps, string url, AVInputFormat* fmt, AVDictionary** options) =>
            (_avformat_open_input ?? (_avformat_open_input = GetFunction<avformat_open_input_delegate>(AvFormat, "avformat_open_input")))(ps, url, fmt, options);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int avformat_find_stream_info_delegate(AVFormatContext* ic, AVDictionary** options);
        private static avformat_find_stream_info_delegate _avformat_find_stream_info;
        public static int avformat_find_stream_info(AVFormatContext* ic, AVDictionary** options) =>
            (_avformat_find_stream_info ?? (_avformat_find_stream_info = GetFunction<avformat_find_stream_info_delegate>(AvFormat, "avformat_find_stream_info")))(ic, options);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int av_find_best_stream_delegate(AVFormatContext* ic, AVMediaType type, int wanted_stream_nb, int related_stream, AVCodec** decoder_ret, int flags);
        private static av_find_best_stream_delegate _av_find_best_stream;
        public static int av_find_best_stream(AVFormatContext* ic, AVMediaType type, int wanted_stream_nb, int related_stream, AVCodec** decoder_ret, int flags) =>
            (_av_find_best_stream ?? (_av_find_best_stream = GetFunction<av_find_best_stream_delegate>(AvFormat, "av_find_best_stream")))(ic, type, wanted_stream_nb, related_stream, decoder_ret, flags);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int av_read_frame_delegate(AVFormatContext* s, AVPacket* pkt);
        private static av_read_frame_delegate _av_read_frame;
        public static int av_read_frame(AVFormatContext* s, AVPacket* pkt) =>
            (_av_read_frame ?? (_av_read_frame = GetFunction<av_read_frame_delegate>(AvFormat, "av_read_frame")))(s, pkt);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int av_seek_frame_delegate(AVFormatContext* s, int stream_index, long timestamp, int flags);
        private static av_seek_frame_delegate _av_seek_frame;
        public static int av_seek_frame(AVFormatContext* s, int stream_index, long timestamp, int flags) =>
            (_av_seek_frame ?? (_av_seek_frame = GetFunction<av_seek_frame_delegate>(AvFormat, "av_seek_frame")))(s, stream_index, timestamp, flags);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void avformat_close_input_delegate(AVFormatContext** s);
        private static avformat_close_input_delegate _avformat_close_input;
        public static void avformat_close_input(AVFormatContext** s) =>
            (_avformat_close_input ?? (_avformat_close_input = GetFunction<avformat_close_input_delegate>(AvFormat, "avformat_close_input")))(s);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate AVIOContext* avio_alloc_context_delegate(byte* buffer, int buffer_size, int write_flag, void* opaque, avio_alloc_context_read_packet read_packet, avio_alloc_context_write_packet write_packet, avio_alloc_context_seek seek);
        private static avio_alloc_context_delegate _avio_alloc_context;
        // FFmpeg keeps only the callbacks' function pointers: the caller must keep the delegates
        // alive as long as the context is used.
        public static AVIOContext* avio_alloc_context(byte* buffer, int buffer_size, int write_flag, void* opaque, avio_alloc_context_read_packet read_packet, avio_alloc_context_write_packet write_packet, avio_alloc_context_seek seek) =>
            (_avio_alloc_context ?? (_avio_alloc_context = GetFunction<avio_alloc_context_delegate>(AvFormat, "avio_alloc_context")))(buffer, buffer_size, write_flag, opaque, read_packet, write_packet, seek);

        #endregion // libavformat

        #region libswscale

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate SwsContext* sws_getContext_delegate(int srcW, int srcH, AVPixelFormat srcFormat, int dstW, int dstH, AVPixelFormat dstFormat, int flags, SwsFilter* srcFilter, SwsFilter* dstFilter, double* param);
        private static sws_getContext_delegate _sws_getContext;
        public static SwsContext* sws_getContext(int srcW, int srcH, AVPixelFormat srcFormat, int dstW, int dstH, AVPixelFormat dstFormat, int flags, SwsFilter* srcFilter, SwsFilter* dstFilter, double* param) =>
            (_sws_getContext ?? (_sws_getContext = GetFunction<sws_getContext_delegate>(SwScale, "sws_getContext")))(srcW, srcH, srcFormat, dstW, dstH, dstFormat, flags, srcFilter, dstFilter, param);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int sws_scale_delegate(SwsContext* c, byte** srcSlice, int* srcStride, int srcSliceY, int srcSliceH, byte** dst, int* dstStride);
        private static sws_scale_delegate _sws_scale;
        public static int sws_scale(SwsContext* c, byte*[] srcSlice, int[] srcStride, int srcSliceY, int srcSliceH, byte*[] dst, int[] dstStride)
        {
            var function = _sws_scale ?? (_sws_scale = GetFunction<sws_scale_delegate>(SwScale, "sws_scale"));
            fixed (byte** pSrcSlice = srcSlice)
            fixed (int* pSrcStride = srcStride)
            fixed (byte** pDst = dst)
            fixed (int* pDstStride = dstStride)
            {
                return function(c, pSrcSlice, pSrcStride, srcSliceY, srcSliceH, pDst, pDstStride);
            }
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void sws_freeContext_delegate(SwsContext* swsContext);
        private static sws_freeContext_delegate _sws_freeContext;
        public static void sws_freeContext(SwsContext* swsContext) =>
            (_sws_freeContext ?? (_sws_freeContext = GetFunction<sws_freeContext_delegate>(SwScale, "sws_freeContext")))(swsContext);

        #endregion // libswscale
    }
}
