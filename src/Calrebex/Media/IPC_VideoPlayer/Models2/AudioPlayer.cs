/*
 * Plays a directory of .media segments' audio through one SoundPlayer, one segment per Play call.
 * A worker thread in FramePool_Add extracts the type 3 records of the segment at _index with
 * GetFrame, turns them into WAV bytes and queues them. Play takes the oldest queued item, starts
 * it and asks for more when the queue runs low. All state is static and shared, so SetMediaDir
 * must run before Play or Skip. VideoPlayer calls Play each time it opens a segment.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Media;

namespace Calrebex.Media.IPC_VideoPlayer.Models2
{
    public static class AudioPlayer
    {
        /// <summary>
        /// The next segment GetFrame will extract, not the one playing; the worker increments it
        /// after each item it queues.
        /// </summary>
        static int _index = 0;
        static ConcurrentQueue<Frame_WAV> _wavFramePool = new ConcurrentQueue<Frame_WAV>();
        /// <summary>
        /// When queued plus pending items drop below this, Play asks for five more.
        /// </summary>
        static readonly int _queueLimit = 3;
        /// <summary>
        /// The number of items the worker still has to extract; FramePool_Add overwrites it rather
        /// than adding to it.
        /// </summary>
        static int _addCount = 0;

        static FileInfo[] _mediaFiles;

        static SoundPlayer _player = new SoundPlayer();

        static Thread _addingThread;

        /// <summary>
        /// Sorts the segments the same way VideoPlayer does, so indices match. It then resets the
        /// queue, the counters and the worker, and stops any sound.
        /// </summary>
        public static void SetMediaDir(DirectoryInfo mediaDir)
        {
            _mediaFiles = mediaDir.GetFiles("*.media").OrderBy(item => item.Name.Split('.')[0]).ToArray();

            _index = 0;

            _wavFramePool = new ConcurrentQueue<Frame_WAV>();

            if (_addingThread != null)
            {
                _addingThread.Abort();
                _addingThread = null;
            }

            _addCount = 0;

            _player.Stop();
        }


        public static void Play()
        {
            try
            {
                // Items already queued still play once every segment has been extracted.
                if (_index >= _mediaFiles.Length && _wavFramePool.IsEmpty)
                    return;
                
                if (_mediaFiles.Length == 0)
                    return;

                var tryTimes = 0;
                // Waits at most six rounds of about 500 ms, roughly 3 seconds in all, asking for
                // one item each time, then returns with no sound.
                while (_wavFramePool.IsEmpty)
                {
                    if (tryTimes++ > 5)
                    {
                        return;
                    }
                    FramePool_Add(1);
                    Thread.Sleep(500);
                }

                _wavFramePool.TryDequeue(out Frame_WAV item);
                // For example, one item left after the dequeue and none pending gives 1 + 0 < 3,
                // so five more are requested.
                if (_wavFramePool.Count + _addCount < _queueLimit)
                {
                    FramePool_Add(5);
                }
                // Data holds a complete WAV file, so SoundPlayer can load it straight from memory.
                MemoryStream stream = new MemoryStream(item.Data);
                _player.Stream = stream;

                _player.Load();
                _player.Play();
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static void Skip(int index)
        {
            // A request for the segment playing now, the last one taken from the queue, is ignored.
            if (index == _index - _wavFramePool.Count - 1)
            {
                return;
            }

            _index = index;
            _wavFramePool = new ConcurrentQueue<Frame_WAV>();
            if (_addingThread != null)
            {
                _addingThread.Abort();
                _addingThread = null;
            }
            _addCount = 0;

            _player.Stop();


            // The cleared queue makes Play wait for the worker to extract the new segment.
            Play();
        }

        /// <summary>
        /// Stops the worker and the sound but keeps _index and the queue.
        /// </summary>
        public static void Close()
        {
            if (_addingThread != null)
            {
                _addingThread.Abort();
                _addingThread = null;
            }
            _player.Stop();
        }

        public static void Start()
        {
            _player.Play();
        }

        public static void Stop()
        {
            _player.Stop();
        }


        /// <summary>
        /// Starts one worker, the first time it is called, that loops with no exit of its own:
        /// every 500 ms it extracts items while _addCount is above zero. A null from GetFrame
        /// zeroes the count without advancing _index, so the next request retries the same segment.
        /// </summary>
        public static void FramePool_Add(int count)
        {
            _addCount = count;
            if (_addingThread == null)
            {
                _addingThread = new Thread(() =>
                {
                    while (true)
                    {
                        while (_addCount > 0)
                        {
                            Frame_WAV item = GetFrame();
                            if (item != null)
                            {
                                _wavFramePool.Enqueue(item);
                                _index++;
                                _addCount--;
                            }
                            else
                            {
                                _addCount = 0;
                            }
                        }
                        Thread.Sleep(500);
                    }
                });
                _addingThread.Start();
            }
        }

        /// <summary>
        /// Reads up to 4 MiB of segment _index and parses the same 24-byte record headers as
        /// GenerateTempFile, here reading 64-bit values at offsets 8 and 16. It returns null at the
        /// end of the list, on an empty file or on any exception.
        /// </summary>
        public static Frame_WAV GetFrame()
        {
            try
            {
                if (_mediaFiles == null)
                {
                    return null;
                }
                if (_index >= _mediaFiles.Length)
                {
                    return null;
                }

                FileInfo file = _mediaFiles[_index];
                Stream reader = new FileStream(file.FullName, FileMode.Open);
                const int maxBufferSize = 4194304;
                byte[] fileBuffer = new byte[maxBufferSize];
                int len = reader.Read(fileBuffer, 0, fileBuffer.Length);
                reader.Close();
                if (len <= 0)
                {
                    return null;
                }
                List<byte> audioFrames = new List<byte>();
                int flagNum = 0;
                while (flagNum < len)
                {
                    // A header that would reach the end of the data drops the whole segment, even
                    // when only a trailing header is incomplete.
                    if (flagNum + 24 >= len)
                    {
                        return null;
                    }
                    var type = BitConverter.ToUInt32(fileBuffer, flagNum);
                    var length = BitConverter.ToUInt32(fileBuffer, flagNum + 4);
                    var ntpStamp = BitConverter.ToUInt64(fileBuffer, flagNum + 8);
                    var rtpStamp = BitConverter.ToUInt64(fileBuffer, flagNum + 16);
                    // Take stops at the end of the buffer, so a payload cut short is kept as it
                    // is.
                    byte[] frame = fileBuffer.Skip(flagNum + 24).Take(Convert.ToInt32(length)).ToArray();
                    if (type == 3)
                    {
                        audioFrames.AddRange(frame);
                    }
                    flagNum += 24 + frame.Length;
                }
                var frame_wav = new Frame_WAV()
                {
                    Data = WAVEncoder.ConvertToWAV(audioFrames.ToArray()),
                    TimeStamp = 0
                };
                return frame_wav;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// One segment's audio, with Data holding complete WAV file bytes.
    /// </summary>
    public class Frame_WAV
    {
        public byte[] Data { get; set; }
        public UInt64 TimeStamp { get; set; }
    }
}
