/*
 * Tests the multi-language modules, BaseForm and its message boxes, the Excel language-pack export
 * and import, OpaqueLayer painting and TextBoxScan barcode input, all on the test's own WinForms
 * thread. Modal dialogs are handled by Answer, which queues replies built by Click, Reply or
 * ChooseFile and applies them from a timer while the dialog's message loop runs. PumpUntil keeps
 * the loop turning until background work reports back through its callback. Each test writes its
 * language JSON files into its own folder from NewFolder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Calrebex.Controls;
using Newtonsoft.Json.Linq;
using RensaZa.PMS.Modules;
using RensaZa.PMS.Modules.Extension;
using RensaZa.PMS.Utils;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace IPC_VideoPlayer.Tests
{
    public class ModulesTests
    {
        internal static string NewFolder()
        {
            // A GUID folder under the temp path keeps each test's language files apart.
            string dir = Path.Combine(Path.GetTempPath(), "ipc-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Answers the modal dialogs that open next, one reply each, from a timer of the test's
        /// thread, as a user would.
        /// </summary>
        private static void Answer(params Action<Form>[] replies)
        {
            // The timer ticks on this thread's message loop, which a modal dialog keeps running,
            // so dialogs get answered even while the test is blocked inside ShowDialog.
            var queue = new Queue<Action<Form>>(replies);
            Form answered = null;
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // The last visible modal form is the newest dialog; skipping the one just answered
                // keeps a reply from landing twice on a dialog that is still closing.
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && f != answered);
                if (dialog == null) return;
                answered = dialog;
                queue.Dequeue()(dialog);
                // Disposing after the last reply stops the polling, so Dequeue is never called on
                // an empty queue.
                if (queue.Count == 0) timer.Dispose();
            };
            timer.Start();
        }

        // Notes a CustomMessageBox's caption, text and button, then clicks the button.
        private static Action<Form> Click(List<string> seen) => dialog =>
        {
            // The caption comes first, then each control's text in control order; the tests expect
            // caption, message and button text.
            seen.Add(dialog.Text);
            seen.AddRange(dialog.Controls.Cast<Control>().Select(c => c.Text));
            // Single requires exactly one button, which holds for the one-button message boxes
            // these tests show.
            dialog.Controls.OfType<Button>().Single().PerformClick();
        };

        // Notes the text of Mono's MessageBox form, then answers it.
        private static Action<Form> Reply(DialogResult result, List<string> seen = null) => dialog =>
        {
            // The message text is read by reflection from the private msgbox_text field; setting
            // DialogResult closes the modal form with that answer.
            seen?.Add((string)dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog));
            dialog.DialogResult = result;
        };

        // Types a path into the file name box of Mono's file dialog and accepts it.
        private static Action<Form> ChooseFile(string path) => dialog =>
        {
            // Only the exact ComboBox type in DropDown style is taken for the file name box, and
            // First picks the earliest one in depth-first order.
            Descendants(dialog).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            ((Button)dialog.AcceptButton).PerformClick();
        };

        /// <summary>
        /// Depth-first, with each control listed before its children.
        /// </summary>
        private static IEnumerable<Control> Descendants(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));

        private static void PumpUntil(Func<bool> done)
        {
            // Runs the message loop for up to 30 seconds so that work reporting back on this
            // thread can finish; the closing Assert fails the test on timeout.
            for (DateTime end = DateTime.Now.AddSeconds(30); !done() && DateTime.Now < end; Thread.Sleep(10)) Application.DoEvents();
            Assert.True(done());
        }

        // Sends the keys as WM_CHAR messages, as a barcode scanner types them, gapMs apart.
        private static void Scan(TextBoxScan box, string keys, int gapMs = 0)
        {
            // 0x102 is WM_CHAR; calling TextBox's WndProc directly delivers each character as
            // typed input without a message loop, and reading Handle creates the window if needed.
            MethodInfo wndProc = typeof(TextBox).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (char key in keys)
            {
                // The sleep comes before every key, including the first, so the gaps reach
                // TextBoxScan's timing.
                Thread.Sleep(gapMs);
                wndProc.Invoke(box, new object[] { Message.Create(box.Handle, 0x102, (IntPtr)key, IntPtr.Zero) });
            }
        }

        [Fact]
        public void LogWriterAppendsLevelledLinesAndMakesTheFolder()
        {
            // The nested Calrebex and Player folders do not exist yet, so the writer has to create
            // them.
            string file = Path.Combine(NewFolder(), "Calrebex", "Player", "log_app.txt");
            ILogModule logManager = new LogManager();
            // Two separate writers on one file must append rather than overwrite, giving two
            // lines.
            logManager.CreateWriter(file).WriteLine("start", LogLevel.Info);
            logManager.CreateWriter(file).WriteLine("broken", LogLevel.Error);

            string[] lines = File.ReadAllLines(file);
            Assert.Equal(2, lines.Length);
            Assert.Contains("Info", lines[0]);
            Assert.EndsWith("start", lines[0]);
            Assert.Contains("Error", lines[1]);
        }

        [Fact]
        public void TransformSetsControlTextsFromTheLanguageFileAndKeepsEmptyOnes()
        {
            string dir = NewFolder();
            // lblName maps to an empty string, which Transform must skip, so the label keeps its
            // own text; the panel has no entry at all.
            File.WriteAllText(Path.Combine(dir, "en.json"), "{\"demo\":\"Demo form\",\"btnOk\":\"OK\",\"lblName\":\"\"}");
            using (var form = new BaseForm { Name = "demo", Text = "old" })
            {
                var panel = new Panel { Name = "panel" };
                var button = new Button { Name = "btnOk", Text = "确定" };
                var label = new Label { Name = "lblName", Text = "名字" };
                panel.Controls.Add(button);
                form.Controls.Add(panel);
                form.Controls.Add(label);

                // The form is looked up under its Name, demo, and the controls nested in the panel
                // are reached too.
                new FormMultiLanguage("en").Transform(form, new LanguageLibrary("demo", dir));

                Assert.Equal("Demo form", form.Text);
                Assert.Equal("OK", button.Text);
                Assert.Equal("名字", label.Text);
                Assert.Equal("", panel.Text);
            }
        }

        [Fact]
        public void BaseFormTranslatesOnLoadOnSwitchAndControlsAddedLater()
        {
            string dir = NewFolder();
            File.WriteAllText(Path.Combine(dir, "zh.json"), "{\"demo\":\"演示\",\"btnOk\":\"确定\",\"btnNew\":\"新建\"}");
            // The en file also holds the caption and button keys that MessageBox_Show reads.
            File.WriteAllText(Path.Combine(dir, "en.json"), "{\"demo\":\"Demo\",\"btnOk\":\"OK\",\"btnNew\":\"New\",\"msg_saved\":\"Saved\",\"msg_caption_default\":\"Tips\",\"msg_button_confirm\":\"Fine\"}");
            var module = new FormMultiLanguage("zh");
            using (var form = new BaseForm { Name = "demo" })
            {
                var button = new Button { Name = "btnOk" };
                form.Controls.Add(button);
                form.LoadMultiLanguageModule2(module, new LanguageLibrary("demo", dir));
                // Showing the form runs Load, which translates it into the module's starting
                // language, zh.
                form.Show();
                Assert.Equal(new[] { "演示", "确定" }, new[] { form.Text, button.Text });

                // Switching retranslates the open form, and a control added afterward is
                // translated as it is added, in the current language.
                module.SwitchLanguage("en");
                var added = new Button { Name = "btnNew" };
                form.Controls.Add(added);
                Assert.Equal(new[] { "Demo", "OK", "New" }, new[] { form.Text, button.Text, added.Text });
                Assert.Equal("Saved", form.ConvertMultiString("msg_saved"));

                var seen = new List<string>();
                Answer(Click(seen));
                // The caption comes from msg_caption_default and the button from
                // msg_button_confirm.
                Assert.Equal(DialogResult.OK, form.MessageBox_Show("msg_saved"));
                Assert.Equal(new[] { "Tips", "Saved", "Fine" }, seen);
            }
        }

        [Fact]
        public void BaseFormTwoKeyMessageFallsBackToTheKeysAndTheChineseConfirm()
        {
            string dir = NewFolder();
            File.WriteAllText(Path.Combine(dir, "en.json"), "{\"msg_empty\":\"\"}");
            using (var form = new BaseForm())
            {
                form.LoadMultiLanguageModule2(new FormMultiLanguage("en"), new LanguageLibrary("demo", dir));
                var seen = new List<string>();
                Answer(Click(seen));
                form.MessageBox_Show("msg_empty", "cap_missing");
                // Empty or missing entries fall back to the keys themselves for caption and
                // message, and the button falls back to the Chinese confirm text even under en.
                Assert.Equal(new[] { "cap_missing", "msg_empty", "确定" }, seen);
            }
        }

        [Fact]
        public void ManagerFindsLibrariesByNameAndMapsTheirValues()
        {
            string player = NewFolder(), cloud = NewFolder();
            File.WriteAllText(Path.Combine(player, "en.json"), "{\"btnOk\":\"OK\"}");
            File.WriteAllText(Path.Combine(cloud, "en.json"), "{\"btnOk\":\"Fine\"}");
            // GetMappingValue looks up by library, then language, then key, so the same key can
            // differ between libraries.
            IMultiLanguageManager manager = new FormMultiLanguage("en").Manager;
            manager.AddLanguageLibrary(new LanguageLibrary("player", player));
            manager.AddLanguageLibrary(new LanguageLibrary("cloud", cloud));

            Assert.True(manager.ContainsLibrary("cloud"));
            Assert.False(manager.ContainsLibrary("other"));
            Assert.Equal("OK", manager.GetMappingValue("player", "en", "btnOk"));
            Assert.Equal("Fine", manager.GetMappingValue("cloud", "en", "btnOk"));
        }

        [Fact]
        public void CommonModuleWritesTheDefaultsThenTranslatesEveryKindOfItemOncePerSwitch()
        {
            // The Language folder does not exist yet; the constructor creates it.
            string dir = Path.Combine(NewFolder(), "Language");
            var module = new CommonMultiLanguage(dir, "zh", "en");
            Assert.True(Directory.Exists(dir));
            using (var form = new Form())
            {
                var recent = new ToolStripMenuItem { Name = "mnuRecent", Text = "最近" };
                var menu = new MenuStrip();
                // The menu nests two levels so that mnuRecent is reached only by a recursive walk;
                // the other strips, the tree, the tabs, the grid and the list each add one more
                // kind of item.
                menu.Items.Add(new ToolStripMenuItem("文件", null, new ToolStripMenuItem("打开", null, recent)));
                var about = new ToolStripMenuItem { Name = "tsmiAbout", Text = "关于" };
                var more = new ToolStripDropDownButton("更多");
                more.DropDownItems.Add(about);
                var status = new StatusStrip();
                status.Items.Add(more);
                var play = new ToolStripButton { Name = "tsbPlay", Text = "播放" };
                var tools = new ToolStrip();
                tools.Items.Add(play);
                var child = new TreeNode("子") { Name = "nodeChild" };
                var tree = new TreeView();
                tree.Nodes.Add(new TreeNode("根", new[] { child }));
                var page = new TabPage { Name = "tabPlay", Text = "播放页" };
                var tabs = new TabControl();
                tabs.TabPages.Add(page);
                var grid = new DataGridView();
                grid.Columns.Add("colName", "名称");
                var list = new CheckedListBox { Name = "clbOptions" };
                list.Items.Add("选项");
                var empty = new Label { Name = "lblEmpty", Text = "留下" };
                form.Controls.AddRange(new Control[] { menu, status, tools, tree, tabs, grid, list, empty });

                // Current texts are collected by name and written to zh.json in the module's
                // folder.
                module.ExportDefaultLanguageFile("zh", ".json", module.GetAllControlsDefaultText(form));
                Assert.Equal("播放页", (string)JObject.Parse(File.ReadAllText(Path.Combine(dir, "zh.json")))["tabPlay"]);
                // Checked list items are keyed by list name, an underscore and the item index, as
                // in clbOptions_0; lblEmpty's empty value must keep the label's text.
                File.WriteAllText(Path.Combine(dir, "en.json"), "{\"mnuRecent\":\"Recent\",\"tsmiAbout\":\"About\",\"tsbPlay\":\"Play\",\"nodeChild\":\"Child\",\"tabPlay\":\"Playing\",\"colName\":\"Name\",\"clbOptions_0\":\"Option\",\"lblEmpty\":\"\"}");
                // ScanLanguageFiles names the languages from the .json files it finds.
                Assert.Equal(new[] { "en", "zh" }, module.ScanLanguageFiles().OrderBy(name => name));

                // SetAllControlsText is subscribed so that switching to en retranslates the form.
                module.SwitchMultiLanguageEvent += () => module.SetAllControlsText(form);
                module.SwitchLanguage("en");
                Assert.Equal(new[] { "Recent", "About", "Play", "Child", "Playing", "Name", "Option", "留下" },
                    new[] { recent.Text, about.Text, play.Text, child.Text, page.Text, grid.Columns[0].HeaderText, (string)list.Items[0], empty.Text });
                Assert.Equal("Recent", module.GetValue("mnuRecent"));

                // A second pass in the same language leaves the texts alone, so a manual change
                // survives until the next switch.
                recent.Text = "changed";
                module.SetAllControlsText(form);
                Assert.Equal("changed", recent.Text);
            }
        }

        [Fact]
        public void CommonModuleTranslatesTheFirstFormToTheApplicationLanguageBeforeAnySwitch()
        {
            string dir = NewFolder();
            File.WriteAllText(Path.Combine(dir, "zh.json"), "{\"btnOk\":\"确定\"}");
            File.WriteAllText(Path.Combine(dir, "en.json"), "{\"btnOk\":\"OK\"}");
            using (var form = new Form())
            {
                var button = new Button { Name = "btnOk", Text = "确定" };
                form.Controls.Add(button);
                // With no SwitchLanguage call, the first pass already applies en, the
                // constructor's third argument.
                new CommonMultiLanguage(dir, "zh", "en").SetAllControlsText(form);
                Assert.Equal("OK", button.Text);
            }
        }

        [Fact]
        public void ExportDefaultLanguageFileMergesIntoAnExistingFile()
        {
            string dir = NewFolder();
            File.WriteAllText(Path.Combine(dir, "zh.json"), "{\"btnOk\":\"旧\",\"lblGone\":\"留下\"}");
            var module = new CommonMultiLanguage(dir, "zh", "en");
            using (var form = new Form())
            {
                form.Controls.Add(new Button { Name = "btnOk", Text = "确定" });
                form.Controls.Add(new Label { Name = "lblNew", Text = "新" });
                // Export merges into the file: form keys overwrite existing values (btnOk becomes
                // 确定), keys found only in the file stay (lblGone), and new keys are added
                // (lblNew).
                module.ExportDefaultLanguageFile("zh", ".json", module.GetAllControlsDefaultText(form));
            }
            JObject file = JObject.Parse(File.ReadAllText(Path.Combine(dir, "zh.json")));
            Assert.Equal(new[] { "确定", "留下", "新" }, new[] { (string)file["btnOk"], (string)file["lblGone"], (string)file["lblNew"] });
        }

        [Fact]
        public void LanguagePackExportedToASheetAndImportedAgainGivesTheSameFiles()
        {
            string dir = NewFolder();
            var module = new CommonMultiLanguage(dir, "zh", "en");
            // The file texts are compared exactly after the round trip, so the import must rebuild
            // both JSON files character for character, empty value included.
            var files = new Dictionary<string, string> { [Path.Combine(dir, "zh.json")] = "{\"btnOk\":\"确定\",\"lblName\":\"\"}", [Path.Combine(dir, "en.json")] = "{\"btnOk\":\"OK\",\"lblName\":\"Name\"}" };
            foreach (var file in files) File.WriteAllText(file.Key, file.Value);
            module.SwitchLanguage("en");
            string pack = Path.Combine(NewFolder(), "pack.xlsx");

            bool done = false;
            // Export asks a yes/no question first and then opens the save dialog; the replies
            // answer them in that order.
            Answer(Reply(DialogResult.Yes), ChooseFile(pack));
            // Completion comes through the second callback on this thread, which is why PumpUntil
            // keeps the loop running.
            module.ExportLanguageFile(null, (s, e) => done = true);
            PumpUntil(() => done);
            // With the JSON files deleted, only the import can recreate them.
            foreach (var file in files) File.Delete(file.Key);

            done = false;
            Answer(Reply(DialogResult.Yes), ChooseFile(pack));
            module.ImportLanguageFile(null, (s, e) => done = true);
            PumpUntil(() => done);
            Assert.Equal(files.Values, files.Keys.Select(File.ReadAllText));
        }

        [Fact]
        public void ExportPairsEachKeyWithItsOwnTextInEveryFile()
        {
            string dir = NewFolder();
            File.WriteAllText(Path.Combine(dir, "en.json"), "{\"btnOk\":\"OK\",\"lblName\":\"Name\"}");
            // The files list keys in different orders and zh has an extra key, so rows must be
            // matched by key rather than by position.
            File.WriteAllText(Path.Combine(dir, "zh.json"), "{\"lblName\":\"名字\",\"lblOnly\":\"只\",\"btnOk\":\"确定\"}");
            var module = new CommonMultiLanguage(dir, "zh", "en");
            module.SwitchLanguage("en");
            string pack = Path.Combine(NewFolder(), "pack.xlsx");

            bool done = false;
            Answer(Reply(DialogResult.Yes), ChooseFile(pack));
            module.ExportLanguageFile(null, (s, e) => done = true);
            PumpUntil(() => done);
            object m = Type.Missing;
            var sheet = (Excel.Worksheet)new Excel.Application().Workbooks.Open(pack, m, true, m, m, m, m, m, m, m, m, m, m, m, m).Sheets[1];
            // The zh and en columns may come in either order, so the zh column is found from its
            // header in row 1.
            string zh = sheet.get_Range("B1", "B1").Value2 == "zh" ? "B" : "C";
            // Rows 2 to 4 must pair each key in column A with its own zh text, including lblOnly,
            // which en lacks.
            Assert.Equal(new[] { "btnOk 确定", "lblName 名字", "lblOnly 只" },
                Enumerable.Range(2, 3).Select(row => (string)(sheet.get_Range("A" + row, "A" + row).Value2 + " " + sheet.get_Range(zh + row, zh + row).Value2)));
        }

        [Fact]
        public void ExportWhoseWorkFailsHandsTheErrorToTheCaller()
        {
            string dir = NewFolder();
            var module = new CommonMultiLanguage(dir, "zh", "en");
            // With the folder gone the work throws, and the exception reaches the callback's Error
            // instead of escaping; only the first question needs a reply.
            Directory.Delete(dir);
            Exception error = null;
            Answer(Reply(DialogResult.Yes));
            module.ExportLanguageFile(null, (s, e) => error = e.Error);
            PumpUntil(() => error != null);
            Assert.IsType<DirectoryNotFoundException>(error);
        }

        [Fact]
        public void ImportRefusesASheetWhoseFirstCellIsNotKey()
        {
            string pack = Path.Combine(NewFolder(), "other.xlsx");
            Excel.Workbook workbook = new Excel.Application().Workbooks.Add(Type.Missing);
            var sheet = (Excel.Worksheet)workbook.Sheets[1];
            // A1 reads name instead of key, so the import must refuse the sheet.
            sheet.get_Range("A1", "A1").Value2 = "name";
            sheet.get_Range("B1", "B1").Value2 = "fr";
            sheet.get_Range("A2", "A2").Value2 = "btnOk";
            sheet.get_Range("B2", "B2").Value2 = "D'accord";
            object m = Type.Missing;
            workbook.SaveAs(pack, m, m, m, m, m, Excel.XlSaveAsAccessMode.xlExclusive, m, m, m, m, m);
            var module = new CommonMultiLanguage("Language", "zh", "en");

            bool done = false;
            Answer(Reply(DialogResult.Yes), ChooseFile(pack));
            module.ImportLanguageFile(null, (s, e) => done = true);
            PumpUntil(() => done);
            // The module uses the relative Language folder, where no fr.json may appear.
            Assert.False(File.Exists("Language/fr.json"));
        }

        [Fact]
        public void MessageBoxExShowsTheModuleTexts()
        {
            string dir = NewFolder();
            File.WriteAllText(Path.Combine(dir, "en.json"), "{\"msg_saved\":\"Saved\",\"msg_caption_default\":\"Tips\",\"msg_button_confirm\":\"Fine\",\"cap_warn\":\"Warning\"}");
            // Using en for both languages makes the texts come from en.json right away.
            IMultiLanguageModule module = new CommonMultiLanguage(dir, "en", "en");
            var seen = new List<string>();
            Answer(Click(seen), Click(seen));
            module.MessageBox_Show("msg_saved");
            module.MessageBox_Show("msg_saved", "cap_warn");
            // Without a caption key the default caption is shown; with one, that key's translation
            // replaces it.
            Assert.Equal(new[] { "Tips", "Saved", "Fine", "Warning", "Saved", "Fine" }, seen);
        }

        [Fact]
        public void MessageBoxExFallsBackToTipsConfirmAndTheKeysForEmptyTexts()
        {
            string dir = NewFolder();
            File.WriteAllText(Path.Combine(dir, "en.json"), "{\"msg_saved\":\"\",\"msg_caption_default\":\"\",\"msg_button_confirm\":\"\",\"cap_warn\":\"\"}");
            IMultiLanguageModule module = new CommonMultiLanguage(dir, "en", "en");
            var seen = new List<string>();
            Answer(Click(seen), Click(seen));
            module.MessageBox_Show("msg_saved");
            module.MessageBox_Show("msg_saved", "cap_warn");
            // Empty values fall back: the caption to tips, the button to confirm, and the message
            // and caption keys to themselves.
            Assert.Equal(new[] { "tips", "msg_saved", "confirm", "cap_warn", "msg_saved", "confirm" }, seen);
        }

        [Fact]
        public void OpaqueLayerPaintsItsColourAtAlphaOverWhatIsBeneathAndCentresItsImage()
        {
            using (var layer = new OpaqueLayer { BackColor = Color.Red, Alpha = 100, Location = new Point(40, 40), Size = new Size(300, 240) })
            using (var beneath = new Bitmap(300, 240))
            {
                Graphics.FromImage(beneath).Clear(Color.White);
                layer.DrawToBitmap(beneath, new Rectangle(0, 0, 300, 240));
                // Red at alpha 100 over white gives 255·100/255 + 255·155/255 = 255 for red and 0
                // + 155 = 155 for green and blue.
                Assert.Equal(Color.FromArgb(255, 155, 155).ToArgb(), beneath.GetPixel(150, 120).ToArgb());
                // With TransparentBG off the layer paints solid red.
                layer.TransparentBG = false;
                layer.DrawToBitmap(beneath, new Rectangle(0, 0, 300, 240));
                Assert.Equal(Color.Red.ToArgb(), beneath.GetPixel(150, 120).ToArgb());

                layer.Image = new Bitmap(48, 48);
                // The 48-pixel image is centred: (300 − 48) / 2 = 126 and (240 − 48) / 2 = 96.
                Assert.Equal(new Rectangle(126, 96, 48, 48), layer.Controls.OfType<PictureBox>().Single().Bounds);
            }
        }

        [Fact]
        public void TextBoxScanTakesAFastScanEndingInEnterAndDropsSlowTyping()
        {
            using (var box = new TextBoxScan())
            {
                // Ten characters and a carriage return with no gap count as one scan and are
                // accepted before any pattern is set.
                Scan(box, "ABCDE12345\r");
                Assert.Equal("ABCDE12345", box.Text);
                // The pattern admits exactly five digits.
                box.SetRegString("^[0-9]{5}$");
                Scan(box, "20245\r");
                Assert.Equal("20245", box.Text);
                // A 400 ms gap between keys counts as typing rather than scanning, so the Enter
                // sent afterward keeps the last good scan.
                Scan(box, "67890", 400);
                Scan(box, "\r");
                Assert.Equal("20245", box.Text);
            }
        }

        [Fact]
        public void TextBoxScanRejectsABarcodeOutsideThePatternInTheChosenLanguage()
        {
            using (var box = new TextBoxScan())
            {
                var seen = new List<string>();
                // Each rejection opens a message box with the barcode and the reason, and clears
                // the text.
                Answer(Reply(DialogResult.OK, seen), Reply(DialogResult.OK, seen));
                Scan(box, "XY12345\r");
                // SetLanguage(1) switches the messages to English and returns true; 2 is refused
                // and leaves English in place.
                Assert.True(box.SetLanguage(1));
                Assert.False(box.SetLanguage(2));
                Scan(box, "XY12345\r");
                Assert.Equal(new[] { "XY12345,输入的条码不合法！", "XY12345,The barcode you entered is illegal！" }, seen);
                Assert.Equal("", box.Text);
            }
        }
    }
}
