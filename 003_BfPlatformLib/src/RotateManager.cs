/*
 * Moves the active log file into a ready subdirectory under a UTC-timestamped name and prunes
 * ready files older than RemainingHours. It also lists the ready directory for upload and clears
 * it afterwards. CollectUploadableFiles records the directory in a static field that
 * RemoveUploadedFiles reads, so they must be called in that order. RemoveUploadedFiles does
 * nothing if no directory has been recorded since the last clear.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace BfPlatformLib
{
    public class RotateManager
    {
        private static string upDir;
        private static string readyDir;
        public static void Rotate(string logFilePath)
        {
            if (File.Exists(logFilePath))
            {
                // bflog.log ⇒ Ready/bflog.log.20200908134419349
                File.Move(logFilePath, GetReadyFilePath(logFilePath));
            }

            // Pruning also sees the file just moved. File.Move keeps its last write time, so that
            // file is removed only if it was last written at least RemainingHours ago.
            RemoveExpiredLogsByTime(GetReadyDirPath(logFilePath));
        }

        private static string GetReadyFilePath(string targetFile)
        {
            // The 17-digit yyyyMMddHHmmssfff stamp is appended after a dot, giving a name of the
            // form bflog.log.<stamp> inside ready.
            string now = DateTime.UtcNow.ToString(Const.CO_FILE_TIMESTAMP_FORMAT);
            string targetFileName = Path.GetFileName(targetFile);
            string newFileName = targetFileName + Const.CO_TIMESTAMP_SAPARATOR + now;
            return Path.Combine(GetReadyDirPath(targetFile), newFileName);
        }

        private static string GetReadyDirPath(string targetFilePath)
        {
            string readyDir = Path.Combine(Path.GetDirectoryName(targetFilePath), Const.CO_READY_DIRECTORY);
            Directory.CreateDirectory(readyDir);
            return readyDir;
        }

        private static void RemoveExpiredLogsByTime(string readyDirPath)
        {
            var remainingHours = InternalBfPlatformLibrary.RemainingHours;
            RemoveExpiredLogs(Directory.GetFiles(readyDirPath)
                              .Select(fileName => Path.Combine(readyDirPath, fileName))
                              .Where(file => File.GetLastWriteTime(file).AddHours(remainingHours) <= DateTime.Now)
            );
        }
        private static int RemoveExpiredLogs(System.Collections.Generic.IEnumerable<string> query)
        {

            int fileCount = 0;
            Parallel.ForEach(query, target =>
            {
                File.Delete(target);
                fileCount++;
            });
            return fileCount;
        }

        public static string[] CollectUploadableFiles(string readyDirPath)
        {
            readyDir = readyDirPath;
            string[] files = Directory.GetFiles(readyDirPath).Select(fileName => Path.Combine(readyDirPath, fileName)).ToArray();
            return files;
        }
        public static void RemoveUploadedFiles()
        {
            if (!string.IsNullOrEmpty(readyDir))
            {
                // Deletes the directory with all its contents and recreates it empty. Clearing
                // readyDir afterwards makes a repeated call do nothing.
                Directory.Delete(readyDir, true);
                Directory.CreateDirectory(readyDir);
                readyDir = null;
            }
        }
    }
}
