/*
 * Turns a URL, an in-memory buffer or a directory of .media segments into a series of GDI+
 * bitmaps. VideoStreamDecoder yields frames, VideoFrameConverter turns them into BGRA, and
 * GetNextFrame wraps each result in a Bitmap. In directory mode the segments play in name order,
 * one decoder at a time. When a segment runs out, GetNextFrame opens the next one, asks
 * Models2.AudioPlayer for its audio and raises a progress event, and Skip jumps straight to a
 * chosen segment. A second path, GetDecoder with GenerateTempFile, pulls a segment's type 3
 * records into a .pcm file and hands it to the native player in the static AudioPlayer class
 * below, while a worker thread prepares the next segment.
 */
using FFmpeg.AutoGen;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VideoPro;
using Calrebex.Media.IPC_VideoPlayer.Models2;
using System.Runtime.InteropServices;
using System.Threading;

namespace Calrebex.Media.IPC_VideoPlayer.Models
{
    /// <summary>
    /// ProgressValue is a percentage from 0 to 100, computed in GetNextFrame from the index of the
    /// segment just opened.
    /// </summary>
    public class PlayerProgressChangeEventArgs : EventArgs
    {
        public double ProgressValue { get; set; }
    }
    public delegate void PlayerProgressChangeEventHandler(object sender, PlayerProgressChangeEventArgs e);
    /// <summary>
    /// The directory constructor stores Clear in _cleaner through this delegate type.
    /// </summary>
    public delegate void CleanHandler();

    /// <summary>
    /// Decodes frames from a URL, a byte array or a directory of .media segments, converting each
    /// frame to BGRA so it can back a GDI+ bitmap.
    /// </summary>
    public class VideoPlayer : IDisposable
    {
        /// <summary>
        /// Null when a directory has no segments or its first segment failed to open; GetNextFrame
        /// then returns null.
        /// </summary>
        VideoStreamDecoder _vsd = null;
        /// <summary>
        /// Built once, from the first source's frame size and pixel format; segments opened later
        /// by GetNextFrame or Skip are converted with these same settings.
        /// </summary>
        VideoFrameConverter _vfc = null;

        /// <summary>
        /// Each entry pairs a segment file at index 0 with its extracted .pcm file at index 1;
        /// GenerateTempFile adds entries, GetDecoder takes them and Skip clears them.
        /// </summary>
        Queue<FileInfo[]> _tempFileQueue = new Queue<FileInfo[]>();
        /// <summary>
        /// Set only by the directory constructor; it stays null for URL and byte sources, so the
        /// segment logic in GetNextFrame sees a length of 0.
        /// </summary>
        FileInfo[] _files;
        int _fileIndex;

        public PlayerProgressChangeEventHandler PlayerProgressChangeEvent;

        Stream _videoWriteStream;
        Stream _audioWriteStream;
        /// <summary>
        /// The one background GenerateTempFile run that GetDecoder and Skip abort before they start
        /// another.
        /// </summary>
        Thread _tempGenerateThread = null;


        /// <summary>
        /// GetContextInfo is called before the converter is built, which reads FrameSize and
        /// PixelFormat from the decoder.
        /// </summary>
        public VideoPlayer(string url)
        {
            _vsd = new VideoStreamDecoder(url);
            var data = _vsd.GetContextInfo();
            var size = _vsd.FrameSize;
            var format = _vsd.PixelFormat;
            var sizeConverted = size;
            // BGRA matches the in-memory byte order of Format32bppArgb, which libgdiplus (GDI+ under
            // Mono) can wrap, unlike 24-bit memory; keeping the source size means no scaling.
            var pixelFormatConverted = AVPixelFormat.AV_PIX_FMT_BGRA;
            _vfc = new VideoFrameConverter(size, format, sizeConverted, pixelFormatConverted);
        }

        /// <summary>
        /// Same setup as the URL constructor, but decoding from a buffer in memory; with no segment
        /// list, the end of the stream ends playback.
        /// </summary>
        public VideoPlayer(byte[] data)
        {
            _vsd = new VideoStreamDecoder(data);
            var info = _vsd.GetContextInfo();
            var size = _vsd.FrameSize;
            var format = _vsd.PixelFormat;
            var sizeConverted = size;
            var pixelFormatConverted = AVPixelFormat.AV_PIX_FMT_BGRA;
            _vfc = new VideoFrameConverter(size, format, sizeConverted, pixelFormatConverted);
        }

        public VideoPlayer(DirectoryInfo dirPath)
        {
            try
            {
                _fileIndex = 0;
                // Sorts by the name text before the first dot, as strings: "10.media" comes before
                // "2.media". Models2.AudioPlayer.SetMediaDir sorts the same way, so a segment
                // index means the same file to both classes.
                _files = dirPath.GetFiles("*.media").OrderBy(item => item.Name.Split('.')[0]).ToArray();

                // Runs before the empty check, so the audio state is reset even when there is
                // nothing to play.
                Models2.AudioPlayer.SetMediaDir(dirPath);

                if (_files.Length == 0)
                {
                    _vsd = null;
                    _vfc = null;
                    return;
                }
                else
                {
                    try
                    {
                        _vsd = new VideoStreamDecoder(_files[_fileIndex].FullName);

                        // Plays the first queued WAV item, which Models2.AudioPlayer pulls from
                        // the first segment on demand.
                        Models2.AudioPlayer.Play();
                    }
                    catch (Exception)
                    {
                        // Exceptions from opening the first segment or starting its audio end
                        // construction without rethrowing; the decoder is dropped too, so
                        // GetNextFrame returns null as for an empty directory.
                        _vsd?.Dispose();
                        _vsd = null;
                        return;
                    }
                }

                // Reached only once a first segment has opened; on the early returns above,
                // _cleaner stays null.
                _cleaner = Clear;

                var data = _vsd.GetContextInfo();
                var size = _vsd.FrameSize;
                var format = _vsd.PixelFormat;
                var sizeConverted = size;
                var pixelFormatConverted = AVPixelFormat.AV_PIX_FMT_BGRA;
                _vfc = new VideoFrameConverter(size, format, sizeConverted, pixelFormatConverted);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns null when there is no decoder, or once every segment is exhausted; a URL or byte
        /// source ends on its first failed decode.
        /// </summary>
        public unsafe Bitmap GetNextFrame()
        {
            if (_vsd == null)
                return null;

            try
            {
                if (_vsd.TryDecodeNextFrame(out var frame))
                {
                    var convertedFrame = _vfc.Convert(frame);
                    // This Bitmap constructor reads pixels from the converter's buffer at data[0],
                    // with row stride linesize[0], rather than copying them into storage of its
                    // own.
                    var bitmap = new Bitmap(convertedFrame.width,
                             convertedFrame.height,
                             convertedFrame.linesize[0],
                             System.Drawing.Imaging.PixelFormat.Format32bppArgb, (IntPtr)convertedFrame.data[0]);
                    return bitmap;
                }
                else if (++_fileIndex < (_files?.Length ?? 0))
                {
                    _vsd.Dispose();
                    _vsd = new VideoStreamDecoder(_files[_fileIndex].FullName);

                    Models2.AudioPlayer.Play();

                    PlayerProgressChangeEvent?.Invoke(this, new PlayerProgressChangeEventArgs()
                    {
                        ProgressValue = (double)_fileIndex * 100 / _files.Length
                    }
                    );

                    // Recursion takes a frame from the new segment; a segment with no frames
                    // advances again, so the depth is at most the number of segments.
                    return GetNextFrame();
                }
                else
                {
                    // Later calls keep incrementing _fileIndex and end here again, raising 100 and
                    // returning null each time.
                    PlayerProgressChangeEvent?.Invoke(this, new PlayerProgressChangeEventArgs()
                    {
                        ProgressValue = 100
                    }
                    );
                    return null;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Makes sure a prepared pair is ready. If the queue is empty, the current segment is
        /// extracted on this thread and a worker starts on the next one. If only one pair is left,
        /// a worker is started for the next segment.
        /// </summary>
        private VideoStreamDecoder GetDecoder()
        {
            try
            {
                if (_tempFileQueue.Count == 0)
                {
                    GenerateTempFile(_fileIndex);

                    if (_tempGenerateThread != null)
                    {
                        _tempGenerateThread.Abort();
                    }
                    _tempGenerateThread = new Thread(GenerateTempFile);

                    _tempGenerateThread.Start(_fileIndex + 1);
                }
                else
                {
                    if (_tempFileQueue.Count == 1)
                    {
                        if (_tempGenerateThread != null)
                        {
                            _tempGenerateThread.Abort();
                        }

                        _tempGenerateThread = new Thread(GenerateTempFile);
                        _tempGenerateThread.Start(_fileIndex + 1);
                    }
                    else
                    {
                        // thread exist
                    }
                }

            }
            catch (Exception)
            {
                throw;
            }
            // The synchronous GenerateTempFile call above enqueues the current segment when the
            // queue was empty, so at least one pair is available here.
            var tempvideo = _tempFileQueue.Dequeue();
            // Inside this namespace, AudioPlayer resolves to Models.AudioPlayer, so this .pcm goes
            // to the native player and not the SoundPlayer in Models2.
            AudioPlayer.Start(tempvideo[1].FullName);
            return new VideoStreamDecoder(tempvideo[0].FullName);
        }

        /// <summary>
        /// Percent maps to a segment by integer division: 4 segments at 60% gives 240 / 100 = index
        /// 2. 100 goes to the last segment; with no segments there is nothing to skip to.
        /// </summary>
        public void Skip(int percent)
        {
            // Needs a player built from a directory, because _files is set only there.
            if (_tempGenerateThread != null)
            {
                _tempGenerateThread.Abort();
            }
            if (_files.Length == 0) return;
            int skipIndex = Math.Min(percent * _files.Length / 100, _files.Length - 1);
            _fileIndex = skipIndex;
            _vsd.Dispose();
            _tempFileQueue.Clear();

            // Opens the target segment directly, without going through the .pcm queue.
            _vsd = new VideoStreamDecoder(_files[_fileIndex].FullName);

            Models2.AudioPlayer.Skip(_fileIndex);
        }

        public void Close()
        {
            Dispose();
            // Stops the SoundPlayer-based audio in Models2; Dispose only frees the decoder and
            // converter.
            Models2.AudioPlayer.Close();
        }

        /// <summary>
        /// Deletes the .pcm files GenerateTempFile wrote for this directory, if there are any.
        /// </summary>
        public void Clear()
        {
            // Builds the same Temp folder path as GenerateTempFile; it reads _files[0], so the
            // directory must hold at least one segment.
            DirectoryInfo dirInfo = new DirectoryInfo(Path.Combine(Calrebex.Media.IPC_VideoPlayer.Properties.Settings.Default.UserDataPath, @"Temp", _files[0].DirectoryName.Substring(Path.GetPathRoot(_files[0].DirectoryName).Length)));
            if (!dirInfo.Exists) return;

            foreach (FileInfo fileItem in dirInfo.GetFiles("*.pcm"))
            {
                fileItem.Delete();
            }
        }

        /// <summary>
        /// Parses a segment as records, each a 24-byte header followed by a payload. The type is
        /// read at offset 0 and the payload length at offset 4; only type 3 payloads are joined and
        /// written to "&lt;index&gt;.pcm".
        /// </summary>
        private void GenerateTempFile(object fileIndex)
        {
            int index = (int)fileIndex;

            // Mirrors the segment's folder under UserDataPath\Temp without its root: X:\a\b
            // becomes a\b.
            DirectoryInfo dirInfo = new DirectoryInfo(Path.Combine(Calrebex.Media.IPC_VideoPlayer.Properties.Settings.Default.UserDataPath, @"Temp", _files[index].DirectoryName.Substring(Path.GetPathRoot(_files[index].DirectoryName).Length)));
            if (!dirInfo.Exists)
            {
                dirInfo.Create();
            }

            var tempAudioPath = Path.Combine(dirInfo.FullName, index + ".pcm");

            var file = new FileInfo(_files[index].FullName);
            _audioWriteStream = new FileStream(tempAudioPath, FileMode.Create);

            Stream reader = new FileStream(file.FullName, FileMode.Open);
            // One Read of up to 1 MiB, so only that much of the segment is parsed.
            byte[] fileBuffer = new byte[1048576];
            int len = reader.Read(fileBuffer, 0, fileBuffer.Length);
            reader.Close();
            // The audio can never be longer than the bytes read, so a buffer of len bytes is
            // enough.
            byte[] spiltAudioBuffer = new byte[len];  // to store the audio data
            int flagNum = 0;
            int audioWriteFlag = 0;
            // Stops when less than a whole 24-byte header is left.
            while (flagNum < len && len - flagNum >= 24)
            {
                var type = BitConverter.ToUInt32(fileBuffer, flagNum);
                var length = BitConverter.ToUInt32(fileBuffer, flagNum + 4);
                var ntpStamp = BitConverter.ToUInt32(fileBuffer, flagNum + 8);
                var rtpStamp = BitConverter.ToUInt32(fileBuffer, flagNum + 16);
                // Trims the payload to the bytes left in the buffer: with len 200, flagNum 150 and
                // length 1000, frameLength is min(1000, 26) = 26.
                int frameLength = (int)Math.Min(length, (uint)(len - flagNum - 24));
                byte[] frame = fileBuffer.Skip(flagNum + 24).Take(frameLength).ToArray();
                if (type == 3)
                {
                    frame.CopyTo(spiltAudioBuffer, audioWriteFlag);
                    audioWriteFlag += frame.Length;
                }

                // The next record starts right after this payload: a record at 0 with 100 payload
                // bytes puts the next header at 124.
                flagNum += 24 + frame.Length;
            }
            _audioWriteStream.Write(spiltAudioBuffer, 0, audioWriteFlag);

            _audioWriteStream.Close();
            // If _fileIndex has already moved past this segment, for example after a Skip, the
            // result is not queued.
            if (index >= _fileIndex)
            {
                var fileWAV = new FileInfo(tempAudioPath);
                _tempFileQueue.Enqueue(new FileInfo[] { file, fileWAV });
            }
        }

        public void GotoFrame()
        {
            _vsd.TryGoToSpecifiedLocation();
        }

        #region Disposable

        /// <summary>
        /// Leaves threads and audio running; Close also stops the Models2 audio.
        /// </summary>
        public void Dispose()
        {
            if (_vsd != null)
            {
                _vsd.Dispose();
            }
            if (_vfc != null)
            {
                _vfc.Dispose();
            }
        }

        #endregion // Disposable

        #region PlayerControl

        /// <summary>
        /// Uses Models.AudioPlayer, the native player, not the Models2 SoundPlayer.
        /// </summary>
        public void SetVolume(int volume)
        {
            AudioPlayer.ControlVolume(volume);
        }

        #endregion // PlayerControl

        /// <summary>
        /// Holds Clear once the directory constructor has opened a first segment; otherwise it
        /// stays null.
        /// </summary>
        private CleanHandler _cleaner;
    }

    
    /// <summary>
    /// Plays one file at a time through the native library on a dedicated thread; Start aborts any
    /// previous thread before starting a new one.
    /// </summary>
    public static class AudioPlayer
    {
        private static Thread _thread;

        /// <summary>
        /// With no CharSet given, DllImport marshals the string argument as ANSI.
        /// </summary>
        [DllImport("Test_Audio.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void Play(string fileName);

        [DllImport("Test_Audio.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void SetVolume(int volume);

        public static void Start(string strFileName)
        {
            try
            {
                if (_thread != null)
                {
                    _thread.Abort();
                }

                _thread = new Thread(PlayThread);
                _thread.Start(strFileName);


            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Thread entry point: a non-string argument reaches the native call as null.
        /// </summary>
        public static void PlayThread(object fileName)
        {
            Play(fileName as string);
        }

        public static void ControlVolume(int volume)
        {
            SetVolume(volume);
        }

        /// <summary>
        /// Aborts the playback thread but leaves _thread set to it.
        /// </summary>
        public static void Close()
        {
            if (_thread != null)
            {
                _thread.Abort();
            }
        }
    }

    /// <summary>
    /// DeviceName starts as a non-null string.
    /// </summary>
    public class StorageDevice
    {
        public string DeviceName { get; set; } = "";

        public StorageDevice()
        {

        }
    }
}
