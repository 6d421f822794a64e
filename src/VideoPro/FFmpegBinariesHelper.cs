using FFmpeg.AutoGen;
using System;
using System.IO;
using System.Linq;


namespace VideoPro
{
    // 查找程序自带的FFmpeg库
    public static class FFmpegBinariesHelper
    {
        /// <summary>
        /// Points ffmpeg.RootPath at the folder, the program's own or one below it, that holds the
        /// FFmpeg libraries shipped with the program. When there is none, RootPath is left as it is
        /// and the system's libraries are loaded by name.
        /// </summary>
        public static void RegisterFFmpegBinaries()
        {
            var libraryPattern = Environment.OSVersion.Platform == PlatformID.Win32NT ? "avcodec*.dll" : "libavcodec.so.59";
            var library = Directory.EnumerateFiles(AppDomain.CurrentDomain.BaseDirectory, libraryPattern, SearchOption.AllDirectories)
                .FirstOrDefault();
            if (library != null)
            {
                ffmpeg.RootPath = Path.GetDirectoryName(library);
            }
        }
    }

}
