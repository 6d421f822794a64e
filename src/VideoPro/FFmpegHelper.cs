/*
 * Turns FFmpeg's negative return codes into exceptions. av_strerror writes the code's text into a
 * 1024-byte stack buffer and reads it back as an ANSI string. ThrowExceptionIfError passes
 * non-negative codes through, so a call can be wrapped and its result still used.
 */
using FFmpeg.AutoGen;
using System;
using System.IO.MemoryMappedFiles;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace VideoPro
{
    // FFmpeg的异常处理class
    internal static class FFmpegHelper
    {
        public static unsafe string av_strerror(int error)
        {
            var bufferSize = 1024;
            var buffer = stackalloc byte[bufferSize];
            ffmpeg.av_strerror(error, buffer, (ulong)bufferSize);
            var message = Marshal.PtrToStringAnsi((IntPtr)buffer);
            return message;
        }

        // 检查ffmpeg的返回码是否异常                
        public static int ThrowExceptionIfError(this int error)
        {
            if (error < 0) throw new ApplicationException(av_strerror(error));
            return error;
        }


    }


}
