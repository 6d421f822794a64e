/*
 * Converts decoded FFmpeg frames to a fixed size and pixel format with swscale. The constructor
 * creates the scaling context and one unmanaged output buffer laid out for the destination.
 * Convert scales each frame into that buffer and returns a frame header pointing there, and
 * Dispose releases both the buffer and the context.
 */
using FFmpeg.AutoGen;
using System;
using System.Drawing;
using System.Runtime.InteropServices;


namespace VideoPro
{
    // 视频帧转换器（像素格式与尺寸）
    public sealed unsafe class VideoFrameConverter : IDisposable
    {
        /// <summary>
        /// Every converted frame is written into the one buffer owned here, described by _dstData
        /// and _dstLinesize.
        /// </summary>
        private readonly IntPtr _convertedFrameBufferPtr;
        private readonly Size _destinationSize;
        private readonly byte_ptrArray4 _dstData;
        private readonly int_array4 _dstLinesize;
        private readonly SwsContext* _pConvertContext;

        public VideoFrameConverter(Size sourceSize, AVPixelFormat sourcePixelFormat,
            Size destinationSize, AVPixelFormat destinationPixelFormat)
        {
            _destinationSize = destinationSize;

            _pConvertContext = ffmpeg.sws_getContext(sourceSize.Width,
                sourceSize.Height,
                sourcePixelFormat,
                destinationSize.Width,
                destinationSize.Height,
                destinationPixelFormat,
                ffmpeg.SWS_FAST_BILINEAR,
                null,
                null,
                null);
            // sws_getContext returns null when it cannot set up this conversion; throwing here
            // means Convert never runs on a null context.
            if (_pConvertContext == null)
                throw new ApplicationException("Could not initialize the conversion context.");

            // Alignment 1 leaves no padding between rows: a 640×480 BGRA destination needs 640 × 4
            // × 480 = 1,228,800 bytes, and its linesize[0] comes out as 2560.
            var convertedFrameBufferSize = ffmpeg.av_image_get_buffer_size(destinationPixelFormat,
                destinationSize.Width,
                destinationSize.Height,
                1);
            _convertedFrameBufferPtr = Marshal.AllocHGlobal(convertedFrameBufferSize);
            _dstData = new byte_ptrArray4();
            _dstLinesize = new int_array4();

            ffmpeg.av_image_fill_arrays(ref _dstData,
                ref _dstLinesize,
                (byte*)_convertedFrameBufferPtr,
                destinationPixelFormat,
                destinationSize.Width,
                destinationSize.Height,
                1);
        }

        public void Dispose()
        {
            Marshal.FreeHGlobal(_convertedFrameBufferPtr);
            ffmpeg.sws_freeContext(_pConvertContext);
        }

        /// <summary>
        /// The frame returned points into this converter's buffer: it is overwritten by the next
        /// call and freed by Dispose.
        /// </summary>
        public AVFrame Convert(AVFrame sourceFrame)
        {
            // Scales the whole picture as one slice, from row 0 through sourceFrame.height rows,
            // into the planes fixed in the constructor.
            ffmpeg.sws_scale(_pConvertContext,
                sourceFrame.data,
                sourceFrame.linesize,
                0,
                sourceFrame.height,
                _dstData,
                _dstLinesize);

            // The converter keeps four plane slots and AVFrame has eight, so the four are copied
            // across and slots 4 to 7 stay null and 0.
            var data = new byte_ptrArray8();
            data.UpdateFrom(_dstData);
            var linesize = new int_array8();
            linesize.UpdateFrom(_dstLinesize);

            return new AVFrame
            {
                data = data,
                linesize = linesize,
                width = _destinationSize.Width,
                height = _destinationSize.Height
            };
        }
    }

}
