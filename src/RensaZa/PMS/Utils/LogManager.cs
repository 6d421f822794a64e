namespace RensaZa.PMS.Utils {
    using System;
    using System.IO;

    public enum LogLevel {
        Info,
        Error
    }

    public interface ILogWriter {
        void WriteLine(string text, LogLevel level);
    }

    public interface ILogModule {
        ILogWriter CreateWriter(string path);
    }

    public class LogManager : ILogModule {
        public ILogWriter CreateWriter(string path) {
            return new LogWriter(path);
        }

        /// <summary>
        /// Appends one line per call (time, level, text) to its file, making the folder first.
        /// Writers of the same file share one lock, as calls come from several threads.
        /// </summary>
        private class LogWriter : ILogWriter {
            private static readonly object _fileLock = new object();
            private readonly string _path;

            public LogWriter(string path) {
                _path = path;
            }

            public void WriteLine(string text, LogLevel level) {
                lock (_fileLock) {
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_path)));
                    File.AppendAllText(_path, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {text}{Environment.NewLine}");
                }
            }
        }
    }
}
