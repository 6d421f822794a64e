/*
 * Runs the main player window. It lists removable drives plus a browse entry, turns the DCIM tree
 * of a drive or folder into time-range nodes, and plays the segment folder behind a chosen node.
 * Load runs three steps in order: InitBefore sets up the user data folder and the log writer,
 * PatternProcessing sets the title, and InitAfter registers FFmpeg and fills the device list.
 * Picking a node starts a worker thread that builds a VideoPlayer and then, back on the UI thread,
 * sets IsPlay; from then on the 40 ms timer pulls frames and paints them on the picture box.
 * Starting a new segment or closing the form first aborts the old thread and closes the old
 * player.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Calrebex.Media.IPC_VideoPlayer.Models;
using Calrebex.Media.IPC_VideoPlayer.Properties;
using RensaZa.PMS.Models;
using RensaZa.PMS.Modules;
using RensaZa.PMS.Plugs;
using RensaZa.PMS.Utils;
using VideoPro;
using FFmpeg.AutoGen;
using Calrebex.Media.IPC_VideoPlayer.Models2;

namespace Calrebex.Media.IPC_VideoPlayer.UI
{
    public partial class MainForm : Calrebex.Controls.BaseForm
    {
        #region 变量
        /// <summary>
        /// Created in InitBefore; nothing may log before that method has run.
        /// </summary>
        private ILogWriter _logWriter;
        /// <summary>
        /// Client sizes of the play area and picture box, saved on entering full screen and put
        /// back on leaving; they hold no meaningful value until full screen has been entered once.
        /// </summary>
        private Size _pnlPlayAreaPrimarySize;
        private Size _pctPlayBoxPrimarySize;
        #endregion

        #region 菜单栏相关
        private ILogModule logManager = new LogManager();
        private List<IFormPlug> _formPlugList = new List<IFormPlug>();
        private bool _flag_isLoggedIn = false;//用户是否登录？
        private LoginResult _loginResult = null;
        private InfoForm _infoForm = new InfoForm();
        /// <summary>
        /// Holds, index for index, the value behind each combo box entry: "DEFAULT" for the
        /// placeholder, a drive root such as "E:\" for each removable drive, and "SELECT" for the
        /// browse entry.
        /// </summary>
        private List<string> _device = new List<string>();
        /// <summary>
        /// Worker thread that builds the current player, and the player itself; Play and
        /// MainForm_FormClosing abort the first and close the second before anything else happens.
        /// </summary>
        private Thread _Thread = null;
        private VideoPlayer _player = null;
        private bool _isPlay = false;
        private double _currentVideo_totalMilliseconds = 0;//毫秒量
        private double _currentVideo_playedMilliseconds = 0;//毫秒量
        private bool _isFullScreen = false;
        /// <summary>
        /// True while the pointer is over the play button, so state changes pick the hover image
        /// (suffix 2) instead of the normal one (suffix 1).
        /// </summary>
        private bool _isEnterPlayBtn = false;
       /// <summary>
       /// Last frame drawn, kept so the next tick can dispose it before fetching another.
       /// </summary>
       private Bitmap _currentImage=null;
        //音量控制
        [DllImport("user32.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, uint dwExtraInfo);//keybd_event函数原型
        [DllImport("user32.dll")]
        static extern byte MapVirtualKey(uint uCode, uint uMapType);//MapVirtualKey函数原型
        private const byte VK_VOLUME_MUTE = 0xAD;//静音
        private const byte VK_VOLUME_DOWN = 0xAE;//音量减
        private const byte VK_VOLUME_UP = 0xAF;//音量加
        private const uint KEYEVENTF_EXTENDEDKEY = 1;//定义按下
        private const uint KEYEVENTF_KEYUP = 2;//定义抬起

        public MainForm()
        {
            InitializeComponent();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // InitBefore must come first, because it creates _logWriter, which the last line uses.
            InitBefore();
            PatternProcessing();
            InitAfter();
            _logWriter.WriteLine("主窗体启动", LogLevel.Info);
        }
        private void CmbDeviceList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // InitDevice fills the combo entries and _device in lockstep, so the selected index
            // addresses the matching value.
            string deviceLetter = _device[cmbDeviceList.SelectedIndex];
            if (deviceLetter == "DEFAULT") return;
            if (deviceLetter == "SELECT")
            {
                // For the browse entry, the chosen folder takes the place of a drive root;
                // cancelling returns before the tree is cleared.
                if (fbdSelectFolder.ShowDialog() == DialogResult.OK)
                {
                    deviceLetter = fbdSelectFolder.SelectedPath;
                }
                else
                {
                    return;
                }                 
            }
            tvwFilesTree.Nodes.Clear();
            // For the drive "E:\" this gives "E:\DCIM".
            DirectoryInfo dirDCIM = new DirectoryInfo(Path.Combine(deviceLetter, "DCIM"));////可能是浏览的文件夹
            if (!dirDCIM.Exists) //不存在DCIIM
            {
                MessageBox.Show("没有在其下子目录中找到DCIM目录！", "提示");
                return;
            }
            // Expects DCIM/<a>/<b>/<c>/<segment>, sorted by name at every level; each third-level
            // folder becomes a top-level node titled "a-b-c", and its segment folders become that
            // node's children.
            foreach (var dir1 in dirDCIM.GetDirectories().OrderBy(item => item.Name))
            {
                string text1 = dir1.Name;
                foreach (var dir2 in dir1.GetDirectories().OrderBy(item => item.Name))
                {
                    string text2 = dir2.Name;
                    foreach (var dir3 in dir2.GetDirectories().OrderBy(item => item.Name))
                    {
                        string text3 = dir3.Name;
                        // Added without a key, so its Name is empty and selecting it plays
                        // nothing.
                        TreeNode root = tvwFilesTree.Nodes.Add($"{text1}-{text2}-{text3}");
                        foreach (var dir4 in dir3.GetDirectories().OrderBy(item => item.Name))
                        {
                            try
                            {                               
                                //_1234124(开始时间)_234(持续时间)_1000(0000)
                                string[] items = dir4.Name.Split('_');
                                // Example: the folder "1000_0600" gives the start "1000" and the
                                // duration "0600"; any text after a second underscore is not read.
                                string startTime_Unix = items[0];
                                string duration = items[1];
                                //当目录中文件名是0000时，就是当前最新时间段（正在发生）
                                if (duration == "0000")
                                {
                                    //求出当前最大duration
                                    var fileInfos = dir4.GetFiles("*.media").OrderBy(item => item.Name.Split('.')[0]);
                                    // A running segment with no .media files yet gets no node.
                                    if (fileInfos.Count() == 0)//如果为空，不处理
                                    {
                                        continue;
                                    }
                                    // Names before the first dot are compared as text, so among
                                    // equal-width names such as "0120" and "0300" the larger
                                    // number wins, and "0300" becomes a 300-second duration.
                                    duration= fileInfos.Max(item => item.Name.Split('.')[0]);
                                }


                                // Seconds after the Unix epoch plus a fixed eight hours. For the
                                // example, 1000 s gives 08:16:40, a 600 s duration ends at
                                // 08:26:40, and the node shows "08:16:40-08:26:40".
                                DateTime utcTime = DateTime.Parse("1970-01-01 00:00:00");
                                utcTime = utcTime.AddSeconds(Convert.ToInt32(startTime_Unix));
                                DateTime startTime = utcTime.AddSeconds(8 * 3600);
                                DateTime endTime = startTime.AddSeconds(Convert.ToInt32(duration));

                                // The full segment path becomes the node key, which
                                // TvwFilesTree_AfterSelect passes to Play; the time range becomes
                                // the node text.
                                string fileName = Path.Combine(dirDCIM.FullName, text1, text2, text3, dir4.Name);
                                string text4 = startTime.ToString("HH:mm:ss") + "-" + endTime.ToString("HH:mm:ss");
                                root.Nodes.Add(fileName, text4);
                            }
                            catch (Exception)
                            {
                                // A folder not named <start>_<duration> is no segment.
                                continue;
                            }
                        }

                    }
                }
            }


        }
        private void TvwFilesTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Top-level "a-b-c" nodes have an empty Name and are skipped here.
            if (tvwFilesTree.SelectedNode == null || string.IsNullOrEmpty(tvwFilesTree.SelectedNode.Name)) return;
            Play(tvwFilesTree.SelectedNode.Name, tvwFilesTree.SelectedNode.Text);
        }
        #endregion
        //-----------------------菜单栏相关-------------------

        #region 菜单栏相关方法
        private void InitBefore()
        {
            // 特殊的施工区，尽量保证该方法的纯净
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string resourceDictionary = executingAssembly.GetName().Name;
            // Language files are looked up under Resources\Language beside the running assembly.
            string applicationDirectoryName = Path.Combine(Path.GetDirectoryName(executingAssembly.Location), @"Resources\Language");
            LoadMultiLanguageModule2(new FormMultiLanguage("zn-hans"), new LanguageLibrary(resourceDictionary, applicationDirectoryName));
            //初始化变量
            Settings.Default.UserDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Calrebex\\" + SoftwareInfo.SftIdentity;
            // The user data folder named on the line above is created on first run, and its path
            // is saved to settings.
            if (!Directory.Exists(Settings.Default.UserDataPath))
            {
                Directory.CreateDirectory(Settings.Default.UserDataPath);
            }
            Settings.Default.Save();
           // A Temp folder that already exists is passed to CopyAllTo with the user data folder
           // and true; otherwise it is created, so Temp exists afterwards either way.
           DirectoryInfo diTemp= new DirectoryInfo(Path.Combine(Settings.Default.UserDataPath, "Temp"));
           if (diTemp.Exists)
           {
               diTemp.CopyAllTo(Settings.Default.UserDataPath, true);
           }else
           {
               diTemp.Create();
           }
            // The log file lives in the user data folder, so the writer can only be created after
            // that folder exists.
            _logWriter = logManager.CreateWriter(Path.Combine(Settings.Default.UserDataPath, "log_app.txt"));
            _logWriter.WriteLine("主窗体对象成员初始化完成", LogLevel.Info);
        }
        private void PatternProcessing()
        {
            string loginType = "";
            // Preview and Daily environments add a warning suffix to the title and show a message
            // box at startup; Release and any other value leave the title plain.
            switch (SoftwareInfo.ConfigLoginType)
            {
                case ElleLin.CalrebexCloudIf._LoginUrlType.Preview:
                    loginType = "--预发！！！";
                    MessageBox.Show("预发环境，仅作调试！！！");
                    break;
                case ElleLin.CalrebexCloudIf._LoginUrlType.Daily:
                    loginType = "--日常！！！";
                    MessageBox.Show("日常环境，仅作调试！！！");
                    break;
                case ElleLin.CalrebexCloudIf._LoginUrlType.Release:
                    break;
                default:
                    break;
            }
            this.Text = SoftwareInfo.SftName + SoftwareInfo.SftVersion + loginType;
        }
        private void InitAfter()
        {
            // 程序主要代码块
            FFmpegBinariesHelper.RegisterFFmpegBinaries();
            // Register ffmpeg log handler and forward text to the Console
            // (the ffmpeg *.exe wrappers typically do this already)
            // This can be useful to find out reasons if playback of a stream is not working.
            SetupLogging();

            InitDevice();
        }
        private void InitDevice()
        {
            // Rebuilt from scratch on each call, including every click on the combo box, so newly
            // plugged drives appear.
            cmbDeviceList.Items.Clear();
            _device.Clear();
            DriveInfo[] allDevices = DriveInfo.GetDrives();//真正包含所有设备集合
            cmbDeviceList.Items.Add("Select storage device...");
            _device.Add("DEFAULT");
            foreach (var item in allDevices)
            {
                if (item.DriveType == DriveType.Removable)
                {
                    // Shows the volume label, or a placeholder name, followed by the root without
                    // its backslash; for example, an unlabelled "E:\" shows as "Unknown storage
                    // device(E:)". Only removable drives are listed.
                    string tipStr = string.IsNullOrEmpty(item.VolumeLabel) ? $"Unknown storage device({item.Name.Trim('\\')})" : item.VolumeLabel + $"({item.Name.Trim('\\')})";
                    cmbDeviceList.Items.Add(tipStr);
                    _device.Add(item.Name);
                }
            }
            cmbDeviceList.Items.Add("<browse...>");
            _device.Add("SELECT");
            // If this changes the selection, the handler returns at once on "DEFAULT" and leaves
            // the tree as it is.
            cmbDeviceList.SelectedIndex = 0;
        }

        private static unsafe void SetupLogging()
        {
            // Verbose level; the callback below drops only messages above the level it reads when
            // each message arrives.
            ffmpeg.av_log_set_level(ffmpeg.AV_LOG_VERBOSE);

            // do not convert to local function
            av_log_set_callback_callback logCallback = (p0, level, format, vl) =>
            {
                if (level > ffmpeg.av_log_get_level()) return;

                // Each message is formatted into a 1024-byte stack buffer with ffmpeg's prefix,
                // then printed in yellow to the console.
                var lineSize = 1024;
                var lineBuffer = stackalloc byte[lineSize];
                var printPrefix = 1;
                ffmpeg.av_log_format_line(p0, level, format, vl, lineBuffer, lineSize, &printPrefix);
                var line = Marshal.PtrToStringAnsi((IntPtr)lineBuffer);
                Console.ForegroundColor = ConsoleColor.Yellow;
                Console.Write(line);
                Console.ResetColor();
            };

            ffmpeg.av_log_set_callback(logCallback);
        }

        private void Play(string path, string duration)
        {
            try
            {
                // Old playback is torn down before the new thread starts, so the timer drives only
                // the newest player.
                if (_Thread != null)
                {
                    _Thread.Abort();
                }
                if (_player != null)
                {
                    _player.Close();//主线程中调用关闭方法，会导致无法关闭。线程中调用关闭似乎也只能影响当下，没办法从根本影响。想单线程需要拷贝VideoPlayer.cs
                    _player = null;
                    // The bar is reset so the new segment starts from empty.
                    pgrPlayProgress.Value = 0;
                }

                // duration is the node's time-range text, shown while playing.
                lblVideoInfo.Text = duration;
                // The player is built on a worker thread; MediaPlayer switches back to the UI
                // thread to start playback.
                _Thread = new Thread(new ParameterizedThreadStart(MediaPlayer));
                _Thread.Start(path);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        private void MediaPlayer(object dirPath)
        {
            // Runs on the worker thread; _player is assigned here and then read by the timer and
            // the click handlers on the UI thread.
            _player = new VideoPlayer(new DirectoryInfo((string)dirPath));
            _player.PlayerProgressChangeEvent += VideoPlayer_ProgressChange;
            // Invoke is needed because the timer and controls belong to the UI thread; IsPlay's
            // setter gets past its null check because _player is now set.
            this.Invoke(new Action(() =>
            {
                IsPlay = true;//即设置进度条长度
                tmrPlay.Enabled = true;//获取图片的timer
                tmrPlay.Start();
            }));
        }
        //---------------播放画面框点击播放/暂停--------------------
        private void PctPlayBox_Click(object sender, EventArgs e)
        {
            // Clicking the video toggles play and pause through IsPlay, as the play button does.
            this.IsPlay = !this.IsPlay;
        }     

        private void TmrPlay_Tick(object sender, EventArgs e)
        {
            try
            {
                // Ticks before a player exists, or after one is closed, draw nothing.
                if (_player == null) return;
                // The previous frame is disposed first, so each tick holds at most one bitmap.
                _currentImage?.Dispose();
                _currentImage = _player.GetNextFrame();
                // A null frame marks the end; setting IsPlay to false stops both the timer and the
                // audio.
                if (_currentImage == null)//播放完毕
                {
                    IsPlay = false;
                }
                else
                {
                    // Drawn straight onto the control and scaled to its current size, so the frame
                    // also fills the box in full screen.
                    using (Graphics g = pctPlayBox.CreateGraphics())
                    {
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
                        g.DrawImage(_currentImage, 0, 0, pctPlayBox.Size.Width, pctPlayBox.Size.Height);
                    }
                    // Adds a fixed 80 for each frame drawn.
                    _currentVideo_playedMilliseconds += 80;//实时更新已播放时长
                }
            }
            catch
            {
            }

        }
        private void VideoPlayer_ProgressChange(object sender, PlayerProgressChangeEventArgs e)
        {
            // The bar keeps its default 0–100 range, so ProgressValue is taken as a percentage and
            // rounded by Convert.ToInt32.
            pgrPlayProgress.Value = Convert.ToInt32(e.ProgressValue);//进度条处理事件

        }

        private void ChangeProgerss()
        {
            if (_player == null) return;
            _player.GotoFrame();
        }

        private void GenerateVideoFile_264()
        {
            // Works on one fixed segment folder and writes the joined payload to 0000.264 in that
            // same folder.
            DirectoryInfo dirRoute = new DirectoryInfo(@"E:\DCIM\2018\11\18\1542471001_0600");
            Stream videoFileStream = new FileStream($@"E:\DCIM\2018\11\18\1542471001_0600\0000.264", FileMode.Create);
            foreach (var item in dirRoute.GetFiles("*.media"))
            {
                //连接hex文件，16进制输出（通过fiddler工具查看）
                #region //----思路1----
                Stream stream = new FileStream($@"{item.FullName}", FileMode.Open);
                // Only the first 1 MiB of each file is read; buffer2 is sized to the bytes read,
                // so the kept payload always fits.
                byte[] buffer = new byte[1024 * 1024];
                int readsize = stream.Read(buffer, 0, buffer.Length);
                byte[] buffer2 = new byte[readsize];
                var frameHeader = new List<Dictionary<string, object>>();
                int index = 0;
                int index2 = 0;
                while (index < readsize)
                {
                    // Each record is a 24-byte header read in host byte order, followed by size
                    // bytes of data. The header has the type at +0, the size at +4, the time stamp
                    // at +8 and the pts at +16; bytes +12 and +20 are not read.
                    uint type = BitConverter.ToUInt32(buffer, index);
                    uint size = BitConverter.ToUInt32(buffer, index + 4);
                    ulong timeStamp = BitConverter.ToUInt32(buffer, index + 8);
                    ulong pts = BitConverter.ToUInt32(buffer, index + 16);
                    byte[] data = buffer.Skip(index + 24).Take(Convert.ToInt32(size)).ToArray();
                    frameHeader.Add(new Dictionary<string, object>(){
                            { "type",type},
                            { "size",size},
                            { "timeStamp",timeStamp},
                            { "pts",pts},
                            { "data",data}});

                    // Records of type 3 are dropped; every other payload is appended to buffer2.
                    if (type != 3)
                    {
                        data.CopyTo(buffer2, index2);
                        index2 += data.Length; ;
                    }

                    // Example: a record at 0 with size 100 moves index to 124, where the next
                    // header starts.
                    index += 24 + data.Length;
                }
                videoFileStream.Write(buffer2, 0, index2);
                #endregion
            }
            videoFileStream.Close();
        }

        private void PgrPlayProgress_Click(object sender, EventArgs e)//不允许属性设置
        {
            // Seeking is ignored while paused or stopped.
            if (!this.IsPlay) return;
            if (e is MouseEventArgs args)
            {
                int x = args.X;//点击位置与整个进度条长度的比例
                // The click position becomes a percentage of the bar's width: with a width of 639,
                // a click at x = 320 gives 32000 / 639 = 50, and the player skips to 50.
                pgrPlayProgress.Value = x * 100 / (sender as ProgressBar).Width;
                _player.Skip(pgrPlayProgress.Value);
            }
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Same teardown as Play, so no worker thread or player outlives the form.
            if (_Thread != null)
            {
                _Thread.Abort();
            }
            if (_player != null)
            {
                _player.Close();//主线程中调用关闭方法，会导致无法关闭。线程中调用关闭似乎也只能影响当下，没办法从根本影响。想单线程需要拷贝VideoPlayer.cs
                _player = null;
                pgrPlayProgress.Value = 0;
            }

        }

        private void BtnFullScreen_Click(object sender, EventArgs e)
        {
            SwitchFullScreen();
        }

        private void BtnExitFullScreen_Click(object sender, EventArgs e)
        {
            SwitchFullScreen();
        }

        private void BtnPlay_Click(object sender, EventArgs e)
        {
            this.IsPlay = !this.IsPlay;
        }
        /// <summary>
        /// 进入或退出全屏
        /// </summary>
        private void SwitchFullScreen()
        {
            // To leave full screen, restore the window frame, then the sizes saved when full
            // screen was entered.
            if (_isFullScreen)
            {
                this.FormBorderStyle = FormBorderStyle.Fixed3D;
                this.WindowState = FormWindowState.Normal;
                // Undocked first: Mono keeps the docked bounds, so the sizes and the place beside
                // the tree are set after it.
                pnlPlayArea.Dock = DockStyle.None;
                pnlPlayArea.ClientSize = _pnlPlayAreaPrimarySize;
                // Put back at the right edge of the tree panel, where the designer places it.
                pnlPlayArea.Left = panel2.Right;
                pctPlayBox.Dock = DockStyle.None;
                pctPlayBox.ClientSize = _pctPlayBoxPrimarySize;

                _isFullScreen = false;
            }
            else
            {
                // To enter, make the window borderless and maximized, then stretch the play area
                // and picture box to the screen's working area and bring them to the front of
                // their siblings.
                this.FormBorderStyle = FormBorderStyle.None;
                this.WindowState = FormWindowState.Maximized;
                //获取当前屏幕工作区域
                Rectangle rect = Screen.GetWorkingArea(this);
                // Saved only here, and the restore branch can only run after this one, so there is
                // always a size to put back.
                _pnlPlayAreaPrimarySize = pnlPlayArea.ClientSize;
                pnlPlayArea.ClientSize = new Size(rect.Width, rect.Height);
                pnlPlayArea.Dock = DockStyle.Fill;
                pnlPlayArea.BringToFront();

                _pctPlayBoxPrimarySize = pctPlayBox.ClientSize;
                pctPlayBox.ClientSize = new Size(rect.Width, rect.Height);
                pctPlayBox.Dock = DockStyle.Fill;
                pctPlayBox.BringToFront();

                _isFullScreen = true;
            }
        }

        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set on the form, so Escape reaches this handler even when a child
            // control has focus; it only leaves full screen.
            if (e.KeyData == Keys.Escape && _isFullScreen)
            {
                SwitchFullScreen();
            }
        }

        /// <summary>
        /// Presses and releases the volume-up media key, which steps the system volume rather than
        /// the player's; the buttons that call these methods are hidden in the designer.
        /// </summary>
        public void VolumeUp()//不能设置输出音量大小，原因可能是底层以累加的方式控制音量
        {
            // The press carries only the extended-key flag; adding KEYEVENTF_KEYUP turns the
            // second call into the release.
            keybd_event(VK_VOLUME_UP, MapVirtualKey(VK_VOLUME_UP, 0), KEYEVENTF_EXTENDEDKEY, 0);
            keybd_event(VK_VOLUME_UP, MapVirtualKey(VK_VOLUME_UP, 0), KEYEVENTF_EXTENDEDKEY | KEYEVENTF_KEYUP, 0);
        }

        public void VolumeDown()
        {
            keybd_event(VK_VOLUME_DOWN, MapVirtualKey(VK_VOLUME_DOWN, 0), KEYEVENTF_EXTENDEDKEY, 0);
            keybd_event(VK_VOLUME_DOWN, MapVirtualKey(VK_VOLUME_DOWN, 0), KEYEVENTF_EXTENDEDKEY | KEYEVENTF_KEYUP, 0);
        }

        /// <summary>
        /// Same key tap, for the mute key.
        /// </summary>
        public void Mute()
        {
            keybd_event(VK_VOLUME_MUTE, MapVirtualKey(VK_VOLUME_MUTE, 0), KEYEVENTF_EXTENDEDKEY, 0);
            keybd_event(VK_VOLUME_MUTE, MapVirtualKey(VK_VOLUME_MUTE, 0), KEYEVENTF_EXTENDEDKEY | KEYEVENTF_KEYUP, 0);
        }

        private void BtnVolumeUp_Click(object sender, EventArgs e)
        {
            this.VolumeUp();
        }

        private void BtnVolumeDown_Click(object sender, EventArgs e)
        {
            this.VolumeDown();
        }

        private void Pct_btn_Play_MouseEnter(object sender, EventArgs e)
        {
            // Hover image (suffix 2) matching the current play state.
            if (this.IsPlay)
            {
                pct_btn_Play.Image = Resources.pause2;
            }
            else
            {
                pct_btn_Play.Image = Resources.play2;
            }
            _isEnterPlayBtn = true;
        }

        private void Pct_btn_Play_MouseLeave(object sender, EventArgs e)
        {
            if (this.IsPlay)
            {
                pct_btn_Play.Image = Resources.pause1;
            }
            else
            {
                pct_btn_Play.Image = Resources.play1;
            }
            _isEnterPlayBtn = false;
        }
        /// <summary>
        /// Play state shared by the play button, the picture box click, the end of the video and
        /// MediaPlayer. Setting it starts or stops the timer and audio together and swaps the
        /// button image and the labels.
        /// </summary>
        public bool IsPlay
        {
            get
            {
                return this._isPlay;
            }
            set
            {
                // Ignored until a player exists, so clicks before a segment is chosen change
                // nothing.
                if (_player == null) return;
                this._isPlay = value;
                // Invoke lets the setter be called from the worker thread in MediaPlayer as well
                // as from UI handlers.
                this.Invoke(new Action(() =>
                {

                    if (_isPlay)
                    {
                        this.tmrPlay.Start();
                        Models2.AudioPlayer.Start();
                        if (_isEnterPlayBtn)
                        {
                            pct_btn_Play.Image = Resources.pause2;
                        }
                        else
                        {
                            pct_btn_Play.Image = Resources.pause1;
                        }
                        lblTips.Text = "Playing：";
                        lblVideoInfo.Visible = true;
                    }
                    else
                    {
                        this.tmrPlay.Stop();
                        Models2.AudioPlayer.Stop();
                        if (_isEnterPlayBtn)
                        {
                            pct_btn_Play.Image = Resources.play2;
                        }
                        else
                        {
                            pct_btn_Play.Image = Resources.play1;
                        }
                        lblTips.Text = "Waiting for play...";
                        lblVideoInfo.Visible = false;
                    }
                }));
            }
        }

        private void PctFullScreen_Exit_MouseEnter(object sender, EventArgs e)
        {
            // The header icon shows the exit images while in full screen and the full-screen
            // images otherwise; suffix 2 is the hover version.
            if (_isFullScreen)
            {
                pctFullScreen_Exit.Image = Resources.existfullscreen2;
            }
            else
            {
                pctFullScreen_Exit.Image = Resources.fullscreen2;
            }
        }

        private void PctFullScreen_Exit_MouseLeave(object sender, EventArgs e)
        {

            if (_isFullScreen)
            {
                pctFullScreen_Exit.Image = Resources.existfullscreen1;
            }
            else
            {
                pctFullScreen_Exit.Image = Resources.fullscreen1;
            }



        }

        /// <summary>
        /// Each click rebuilds the list and resets it to the placeholder, so drives plugged in
        /// since load show up.
        /// </summary>
        private void CmbDeviceList_Click(object sender, EventArgs e)
        {
            InitDevice();
        }
        #endregion

    }
}
