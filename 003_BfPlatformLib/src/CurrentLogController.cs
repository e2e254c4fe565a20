/*
 * Owns the active log file bflog.log under LogBaseDir and the vendor and log subdirectories. Each
 * record is appended as one JSON line. Once the line count reaches
 * InternalBfPlatformLibrary.RotateLines, the file is moved into the ready subdirectory. If the
 * ping succeeds, everything in ready is gzipped and uploaded. The file path is built once and
 * cached in a static field, so changing LogBaseDir after the first write has no effect.
 */
using System.IO;
using System.Text;

namespace BfPlatformLib
{
    /// <summary>
    /// 現在時刻で書き込んでいるログがどっち?
    /// と管理するためのAPI
    /// </summary>
    public class CurrentLogController
    {
        private static readonly string LOG_FILE_BASE = "bflog.log";
        private static readonly Encoding utf8_no_bom = new UTF8Encoding(false);

        private static string TargetFilePath = "";
        public static void AddLog(BfLog bfLog)
        {
            WriteLines(bfLog.ToJson());

            // ログファイルの管理
            if (CountExistLines(GetTargetFilePath()) >= InternalBfPlatformLibrary.RotateLines)
            {
                // With the default RotateLines of 10, the tenth appended record triggers rotation
                // and upload. A count above the limit also triggers it, for example after the
                // limit was lowered.
                CurrentLogController.ForceUpload();
            }
        }

        /// <summary>
        /// TargetFileにファイル名を取得
        /// TargetFileにて指定パスが取得できない（指定ファイルがまだ存在しない）場合は新規で作る
        /// </summary>
        private static string GetTargetFilePath()
        {

            if (string.IsNullOrEmpty(TargetFilePath))
            {
                TargetFilePath = Path.Combine(getLogDir(), LOG_FILE_BASE);
            }

            if (!File.Exists(TargetFilePath))
            {
                File.Create(TargetFilePath).Close();
            }

            return TargetFilePath;
        }
        private static string getLogDir()
        {
            var BfLogDir = Path.Combine(InternalBfPlatformLibrary.LogBaseDir, Const.CO_DIRECTORY, Const.CO_LOG_DIRECTORY);
            if (!Directory.Exists(BfLogDir))
            {
                Directory.CreateDirectory(BfLogDir);
            }

            return BfLogDir;
        }

        /// <summary>
        /// 指定のログにテキスト行を追記する
        /// </summary>
        private static void WriteLines(string line)
        {
            // Each record is one JSON object followed by CRLF, written as UTF-8 without a byte
            // order mark, so the file holds one record per line.
            File.AppendAllText(GetTargetFilePath(), line + "\r\n", utf8_no_bom);
        }

        /// <summary>
        /// 指定のファイルの行数を返す
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        private static int CountExistLines(string file)
        {
            if (!File.Exists(file))
            {
                File.Create(file).Close();
            }
            int lines = 0;
            using (StreamReader sr = File.OpenText(file))
            {
                // Lines are counted by reading until Peek reports the end of the stream, so a
                // final line without a line break still counts once.
                while (sr.Peek() >= 0)
                {
                    sr.ReadLine();
                    lines++;
                }
            }
            return lines;
        }

        public static void ForceUpload()
        {
            // An empty active file is not rotated, so no empty file reaches the ready directory
            // and no upload is attempted.
            if (CountExistLines(GetTargetFilePath()) <= 0)
            {
                return;
            }

            var targetFilePath = GetTargetFilePath();
            RotateManager.Rotate(targetFilePath);
            //　Rotate Managerにてリネーム→Data Controllerにて新規作成はあるのだけれど
            //  送信側で短時間にアップロードが行われると、rotate時に送信ファイルがなくなるケースがあるので
            //　generateoption でファイルを再生成しています
            File.Create(targetFilePath).Close();
            // Rotation happens whether or not the server is reachable. When the ping fails,
            // rotated files stay in ready until a later upload succeeds or they age past
            // RemainingHours.
            if (UploadManager.IsConnective())
            {
                
                var files = RotateManager.CollectUploadableFiles(Path.Combine(Path.GetDirectoryName(GetTargetFilePath()), Const.CO_READY_DIRECTORY));
                var isSuccess = UploadManager.Upload(InternalBfPlatformLibrary.ClientId, files);

                // データ送信がたまたま成功した場合には、 
                if (isSuccess)
                {
                    RotateManager.RemoveUploadedFiles();
                }
            }
        }
    }
}
