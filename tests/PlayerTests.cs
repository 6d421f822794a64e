/*
 * xUnit tests that run the IPC video player against the sample card and its three segments, and
 * check the picture, the sound and the progress it reports. The sound is checked by reading the
 * private static SoundPlayer of the Models2 AudioPlayer through reflection and measuring the tone
 * of the WAV it holds. That tone tells which segment's audio is loaded. The form tests reach
 * private controls by field name, so renaming a field breaks them. The audio player's media folder
 * and the UserDataPath setting are static, so tests that set them change them for every later
 * test.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Calrebex.Media.IPC_VideoPlayer;
using Calrebex.Media.IPC_VideoPlayer.Models;
using Calrebex.Media.IPC_VideoPlayer.UI;
using Xunit;
using Xunit.Abstractions;
using AudioPlayer2 = Calrebex.Media.IPC_VideoPlayer.Models2.AudioPlayer;

[assembly: TestCollectionOrderer("IPC_VideoPlayer.Tests.ByName", "IPC_VideoPlayer.Tests")]

namespace IPC_VideoPlayer.Tests
{
    /// <summary>
    /// Runs the test classes by name, so the player's run last: without a sound card, Mono's
    /// SoundPlayer keeps a core busy for each sound that a later one replaced.
    /// </summary>
    public class ByName : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            // Ordering is by DisplayName alone, so renaming a test class can move it before or
            // after the player's tests.
            return testCollections.OrderBy(collection => collection.DisplayName);
        }
    }

    /// <summary>
    /// The player over tests/card, written by make_media.py: three segments of 25 frames of
    /// 160x120, segment k with a tone of 400 + 100 * k Hz.
    /// </summary>
    public class PlayerTests
    {
        /// <summary>
        /// The path is relative to the test output directory, three levels up, so it depends on the
        /// build output layout.
        /// </summary>
        private static readonly string _card = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "card");
        private static readonly string _segments = Path.Combine(_card, "DCIM", "2018", "11", "18", "1542471001_0600");

        // The tone of the WAV the audio player holds now, from its zero crossings.
        private static int PlayingTone()
        {
            // If the field is renamed, GetField returns null and the GetValue call throws. The
            // cast of Stream to MemoryStream assumes the player was loaded from a MemoryStream.
            var player = (SoundPlayer)typeof(AudioPlayer2).GetField("_player", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return Tone(((MemoryStream)player.Stream).ToArray());
        }

        private static int Tone(byte[] wav)
        {
            // This reads 8000 16-bit samples after the 44-byte header, which is one second at the
            // 8000 Hz rate checked in the header test. A shorter WAV makes BitConverter throw.
            short[] samples = Enumerable.Range(0, 8000).Select(i => BitConverter.ToInt16(wav, 44 + 2 * i)).ToArray();
            // This counts the neighbouring pairs whose signs differ, that is, the zero crossings.
            int crossings = samples.Zip(samples.Skip(1), (a, b) => (a < 0) != (b < 0)).Count(c => c);
            // A tone crosses zero twice per cycle, so half the crossings in one second is its
            // frequency. For example, about 800 crossings gives 400.0, which rounds to 4 hundreds,
            // so 400. Math.Round rounds halves to even, so 450 gives 400.
            return (int)Math.Round(crossings / 2.0 / 100) * 100;
        }

        private static object Field(object target, string name)
        {
            // Only private instance fields declared on the object's own runtime type are found.
            return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        [Fact]
        public void WavEncoderWritesThePlainPcmHeaderThenTheData()
        {
            byte[] pcm = { 1, 2, 3, 4, 5, 6 };
            byte[] wav = WAVEncoder.ConvertToWAV(pcm);

            Assert.Equal(44 + pcm.Length, wav.Length);
            Assert.Equal("RIFF", Encoding.ASCII.GetString(wav, 0, 4));
            // The RIFF size is 36 header bytes after this field plus the data length.
            Assert.Equal(36u + 6, BitConverter.ToUInt32(wav, 4));
            Assert.Equal("WAVEfmt ", Encoding.ASCII.GetString(wav, 8, 8));
            Assert.Equal(16u, BitConverter.ToUInt32(wav, 16));
            // Format 1 is plain PCM, with one channel.
            Assert.Equal(1, BitConverter.ToUInt16(wav, 20));
            Assert.Equal(1, BitConverter.ToUInt16(wav, 22));
            Assert.Equal(8000u, BitConverter.ToUInt32(wav, 24));
            // The byte rate is 8000 samples × 1 channel × 2 bytes = 16000.
            Assert.Equal(16000u, BitConverter.ToUInt32(wav, 28));
            // The block align is 2 bytes per sample frame, and the next assert checks 16 bits per
            // sample.
            Assert.Equal(2, BitConverter.ToUInt16(wav, 32));
            Assert.Equal(16, BitConverter.ToUInt16(wav, 34));
            Assert.Equal("data", Encoding.ASCII.GetString(wav, 36, 4));
            Assert.Equal(6u, BitConverter.ToUInt32(wav, 40));
            Assert.Equal(pcm, new ArraySegment<byte>(wav, 44, 6));
        }

        [Fact]
        public void SegmentAudioIsAWavThatSoundPlayerPlays()
        {
            AudioPlayer2.SetMediaDir(new DirectoryInfo(_segments));
            // The frame's Data is the whole WAV of the first segment, whose tone is 400 + 100 × 0.
            byte[] wav = AudioPlayer2.GetFrame().Data;

            Assert.Equal(400, Tone(wav));
            // Mono's SoundPlayer reads the header with this class, and refuses what it cannot read.
            Type wavData = typeof(SoundPlayer).Assembly.GetType("Mono.Audio.WavData");
            // No assert is needed: the constructor throws on a header it cannot read, and that
            // fails the test.
            Activator.CreateInstance(wavData, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { new MemoryStream(wav) }, null);
        }

        [Fact]
        public void DirectoryPlaysEverySegmentWithItsOwnAudioAndReportsProgress()
        {
            var progress = new List<int>();
            var tones = new List<int>();
            var player = new VideoPlayer(new DirectoryInfo(_segments));
            // The constructor already loads the first segment's audio, so its tone is taken before
            // any frame is read.
            tones.Add(PlayingTone());
            player.PlayerProgressChangeEvent += (s, e) =>
            {
                progress.Add((int)e.ProgressValue);
                // The tone is taken only before 100, so the reading after the last segment is
                // skipped, leaving one tone per segment.
                if (e.ProgressValue < 100) tones.Add(PlayingTone());
            };

            var sizes = new List<Size>();
            for (Bitmap frame; (frame = player.GetNextFrame()) != null;)
            {
                sizes.Add(frame.Size);
            }
            player.Close();

            // 75 frames is 3 segments × 25 frames.
            Assert.Equal(75, sizes.Count);
            Assert.All(sizes, size => Assert.Equal(new Size(160, 120), size));
            Assert.Equal(new[] { 33, 66, 100 }, progress);
            Assert.Equal(new[] { 400, 500, 600 }, tones);
        }

        [Fact]
        public void SeekMovesPictureAndSoundToTheSegmentAtThatPercentage()
        {
            var player = new VideoPlayer(new DirectoryInfo(_segments));
            player.GetNextFrame();
            // A user clicks the bar a moment later, once the later segments' audio is queued.
            System.Threading.Thread.Sleep(1000);

            // 70% of three segments lands in the third one, index 2, whose tone is 400 + 100 × 2 =
            // 600.
            player.Skip(70);

            Assert.Equal(600, PlayingTone());
            int frames = 0;
            while (player.GetNextFrame() != null) frames++;
            Assert.Equal(25, frames);

            // The bar's far end is the last segment; a folder with no segments has nothing to seek.
            player.Skip(100);
            for (frames = 0; player.GetNextFrame() != null; frames++) ;
            Assert.Equal(25, frames);
            player.Close();
            // The test passes if Skip on an empty folder does not throw.
            new VideoPlayer(new DirectoryInfo(ModulesTests.NewFolder())).Skip(50);
        }

        [Fact]
        public void ClearDeletesTheSegmentsTempFilesAndWantsNoTempFolder()
        {
            var settings = (ApplicationSettingsBase)typeof(VideoPlayer).Assembly.GetType("Calrebex.Media.IPC_VideoPlayer.Properties.Settings").GetProperty("Default").GetValue(null);
            // A fresh folder keeps this test's temp files apart from the others.
            settings["UserDataPath"] = ModulesTests.NewFolder();
            // Trimming the leading slash makes the absolute segment path relative. Path.Combine
            // would otherwise drop everything before it.
            string temp = Path.Combine((string)settings["UserDataPath"], "Temp", new DirectoryInfo(_segments).FullName.TrimStart('/'));
            var player = new VideoPlayer(new DirectoryInfo(_segments));

            // This first Clear runs when there is no temp folder and must not throw.
            player.Clear();
            Directory.CreateDirectory(temp);
            File.WriteAllText(Path.Combine(temp, "1.pcm"), "");
            player.Clear();
            player.Close();

            Assert.Empty(Directory.GetFiles(temp));
        }

        [Fact]
        public void UrlAndBytePlayersGiveTheSegmentsFramesThenEndAt100()
        {
            string segment = Path.Combine(_segments, "0001.media");
            // Both the path constructor and the byte-array constructor must behave the same.
            foreach (var player in new[] { new VideoPlayer(segment), new VideoPlayer(File.ReadAllBytes(segment)) })
            {
                double last = 0;
                player.PlayerProgressChangeEvent += (s, e) => last = e.ProgressValue;
                int frames = 0;
                for (Bitmap frame; (frame = player.GetNextFrame()) != null; frames++)
                {
                    Assert.Equal(new Size(160, 120), frame.Size);
                }
                // Setting the volume after playback has ended must not throw before the player is
                // disposed.
                player.SetVolume(50);
                player.Dispose();

                Assert.Equal(25, frames);
                Assert.Equal(100, last);
            }
        }

        [Fact]
        public void CardOpensAsADateTreeAndATimeNodePlaysWithItsOwnSound()
        {
            string root = ModulesTests.NewFolder();
            string day = Path.Combine(root, "DCIM", "2018", "11", "18");
            Directory.CreateDirectory(Path.Combine(day, "1542471001_0600"));
            // The second folder holds the same segments under another name, so the tree gets two
            // time nodes under one date.
            Directory.CreateDirectory(Path.Combine(day, "1542472000_0000"));
            foreach (var file in Directory.GetFiles(_segments))
            {
                File.Copy(file, Path.Combine(day, "1542471001_0600", Path.GetFileName(file)));
                File.Copy(file, Path.Combine(day, "1542472000_0000", Path.GetFileName(file)));
            }

            using (var form = new MainForm())
            {
                form.Show();
                Application.DoEvents();
                var devices = (List<string>)Field(form, "_device");
                var deviceList = (ComboBox)Field(form, "cmbDeviceList");
                var tree = (TreeView)Field(form, "tvwFilesTree");
                // The private device list and the combo box must stay aligned at the same index.
                // Selecting index 1 then loads the tree from the injected folder.
                devices.Insert(1, root);
                deviceList.Items.Insert(1, "card");
                deviceList.SelectedIndex = 1;

                TreeNode date = tree.Nodes.Cast<TreeNode>().Single();
                Assert.Equal("2018-11-18", date.Text);
                Assert.Equal(new[] { "00:10:01-00:20:01", "00:26:40-00:26:42" }, date.Nodes.Cast<TreeNode>().Select(node => node.Text));

                tree.SelectedNode = date.Nodes[0];
                // Playback starts through form events, so the message loop is pumped for up to 20
                // seconds until IsPlay turns true.
                DateTime end = DateTime.Now.AddSeconds(20);
                while (!form.IsPlay && DateTime.Now < end) Application.DoEvents();

                Assert.True(form.IsPlay);
                Assert.Equal("00:10:01-00:20:01", ((Label)Field(form, "lblVideoInfo")).Text);
                // The first time node plays the first segment's audio, whose tone is 400.
                Assert.Equal(400, PlayingTone());
                form.Close();
            }
        }

        [Fact]
        public void EscapeLeavesFullScreenAndDoesNothingOtherwise()
        {
            using (var form = new MainForm())
            {
                form.Show();
                // Calling OnKeyDown through reflection simulates a key press without a real
                // keyboard. Escape outside full screen must leave the border style unchanged.
                MethodInfo keyDown = typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance);
                keyDown.Invoke(form, new object[] { new KeyEventArgs(Keys.Escape) });
                Assert.Equal(FormBorderStyle.Fixed3D, form.FormBorderStyle);

                // Clicking the full-screen picture box switches the form to a borderless window,
                // and Escape then restores Fixed3D.
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Field(form, "pctFullScreen_Exit"), new object[] { EventArgs.Empty });
                Assert.Equal(FormBorderStyle.None, form.FormBorderStyle);
                keyDown.Invoke(form, new object[] { new KeyEventArgs(Keys.Escape) });
                Assert.Equal(FormBorderStyle.Fixed3D, form.FormBorderStyle);
                form.Close();
            }
        }
    }
}
