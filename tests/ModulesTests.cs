using System;
using System.IO;
using System.Windows.Forms;
using Calrebex.Controls;
using RensaZa.PMS.Modules;
using RensaZa.PMS.Utils;
using Xunit;

namespace IPC_VideoPlayer.Tests
{
    public class ModulesTests
    {
        internal static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ipc-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void LogWriterAppendsLevelledLinesAndMakesTheFolder()
        {
            string file = Path.Combine(NewFolder(), "Calrebex", "Player", "log_app.txt");
            ILogModule logManager = new LogManager();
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
            File.WriteAllText(Path.Combine(dir, "en.json"), "{\"demo\":\"Demo form\",\"btnOk\":\"OK\",\"lblName\":\"\"}");
            using (var form = new BaseForm { Name = "demo", Text = "old" })
            {
                var panel = new Panel { Name = "panel" };
                var button = new Button { Name = "btnOk", Text = "确定" };
                var label = new Label { Name = "lblName", Text = "名字" };
                panel.Controls.Add(button);
                form.Controls.Add(panel);
                form.Controls.Add(label);

                new FormMultiLanguage("en").Transform(form, new LanguageLibrary("demo", dir));

                Assert.Equal("Demo form", form.Text);
                Assert.Equal("OK", button.Text);
                Assert.Equal("名字", label.Text);
                Assert.Equal("", panel.Text);
            }
        }
    }
}
