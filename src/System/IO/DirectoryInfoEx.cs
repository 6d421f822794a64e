/*
 * Extends DirectoryInfo with a recursive copy of a directory's contents into another existing
 * directory, overwriting files of the same name. If asked, it deletes each source item once it is
 * copied, so the call works as a move. CopyDirectory does the walk and rethrows any failure, which
 * leaves a partial copy.
 */
using System.IO;
namespace System.IO
{
    /// <summary>
    /// DirectoryInfo扩展
    /// </summary>
    public static class DirectoryInfoEx
    {
        /// <summary>
        /// 复制目录下所有文件夹到目标位置
        /// </summary>
        /// <param name="info"></param>
        /// <param name="destPath">目标路径</param>
        /// <param name="isDeleteOld">是否删除老的文件</param>
        public static void CopyAllTo(this DirectoryInfo info, string destPath, bool isDeleteOld)
        {
            // If either directory is missing, the call does nothing and raises no error.
            if (Directory.Exists(info.FullName) && Directory.Exists(destPath))
            {
                CopyDirectory(info.FullName, destPath, isDeleteOld);
            }
        }

        /// <summary>
        /// 遍历文件复制
        /// </summary>
        /// <param name="srcPath">源路径</param>
        /// <param name="destPath">目标路径</param>
        /// <param name="isDeleteOld">是否删除老的位置的文件</param>
        private static void CopyDirectory(string srcPath, string destPath, bool isDeleteOld)
        {
            try
            {
                DirectoryInfo dir = new DirectoryInfo(srcPath);
                FileSystemInfo[] fileInfo = dir.GetFileSystemInfos();
                foreach (FileSystemInfo x in fileInfo)
                {
                    if (x is DirectoryInfo) //为文件夹
                    {
                        if (!Directory.Exists(destPath + "\\" + x.Name))
                        {
                            Directory.CreateDirectory(destPath + "\\" + x.Name);
                        }
                        // The recursive call empties the subdirectory first, so the non-recursive
                        // Directory.Delete can remove it. The root source directory itself is
                        // kept. Example: moving A\f.txt and A\B\g.txt to D gives D\f.txt and
                        // D\B\g.txt and leaves A empty.
                        CopyDirectory(x.FullName, destPath + "\\" + x.Name, isDeleteOld);

                        //是否删除文件夹
                        if (isDeleteOld) Directory.Delete(x.FullName);
                    }
                    else //为文件
                    {
                        File.Copy(x.FullName, destPath + "\\" + x.Name, true);
                        //是否删除文件
                        if (isDeleteOld) File.Delete(x.FullName);
                    }
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
