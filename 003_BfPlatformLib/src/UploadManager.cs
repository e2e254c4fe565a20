/*
 * Checks the collector with a GET to ping/ and keeps the response body as the address text. It
 * then gzips the ready files into one archive and posts it with FileUploadHttpClient. The base URL
 * is copied from ServerBaseUrl on first use and then cached, so a later Initialize with another
 * server URL does not change it. The address from the last ping replaces the marker token in every
 * line during compression. Upload therefore relies on IsConnective having run first; without an
 * address the token becomes Unknown.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;

namespace BfPlatformLib
{
    public class UploadManager
    {
        private static string url ;
        private static string[] logFiles;
        private static string ipAddr;

        public static bool IsConnective()
        {
            try
            {
                initUrl();
                System.Net.Http.HttpResponseMessage response = InternalBfPlatformLibrary.getHttpClient().GetAsync(url + "ping/").Result;
                ipAddr = response.Content.ReadAsStringAsync().Result;
                // Only a 200 response counts as reachable. Any exception, including network errors
                // surfaced through Result, gives false.
                return (int)response.StatusCode== Const.CO_OK;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static void initUrl()
        {
            url = string.IsNullOrEmpty(url) ? InternalBfPlatformLibrary.ServerBaseUrl : url;
        }
        public static bool Upload(string clientId, string[] files)
        {
            string gzip = null;
            try
            {
                initUrl();
                // The file list is passed to CompressTargetFiles through a static field.
                logFiles = files;
                var tmpFile = CompressTargetFiles();
                if (string.IsNullOrEmpty(tmpFile))
                {
                    return false;
                }

                gzip = tmpFile;

                var httpClient = new FileUploadHttpClient(url +Const.CO_UPLOAD_PATH);
                httpClient.AddText(Const.CO_CLIENT_ID, clientId);
                httpClient.SetFile(Const.CO_FILE, tmpFile);

                var statusCode = httpClient.Send();
                if (statusCode.Equals(HttpStatusCode.OK))
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // The temporary archive is deleted whether the post succeeded, failed or threw.
                // The source files in ready are left for RemoveUploadedFiles.
                if (!string.IsNullOrEmpty(gzip))
                {
                    File.Delete(gzip);
                }
            }
        }

        private static string CompressTargetFiles()
        {
            string gzip = string.Empty;
            if (logFiles.Length > 0)
            {
              // The archive is named after the first file plus a second UTC stamp and .gz, so it
              // is created inside the ready directory itself, for example
              // bflog.log.<stamp>.<stamp>.gz.
              gzip = (logFiles[0] + DateTime.UtcNow.ToString(Const.CO_GZ_DATETIME_NOEXT_FORMAT) + Const.CO_GZIP_EXT);
            }
            else
            {
                return null;
            }
             
            using (FileStream stream = new FileStream(gzip, FileMode.Create))
            using (var gzipStream = new GZipStream(stream, CompressionMode.Compress))
            {
                // All files go into one gzip stream, so the archive decompresses to their lines
                // run together with no boundary between files.
                foreach (var file in logFiles)
                {
                    addFile(gzipStream, file);
                }
            }

            return gzip;
        }

        private static void addFile(GZipStream gz, string file)
        {
            using (var reader = new StreamReader(file, Encoding.UTF8))
            {
                using (var buffer = new MemoryStream())
                {
                    using (var writer = new StreamWriter(buffer))
                    {
                        int size;
                        byte[] data = new byte[1024];

                        // BFPlatで取得したIP
                        if (string.IsNullOrEmpty(ipAddr))
                        {
                            // An empty or unset address becomes Unknown, and that value stays in
                            // the static field until a later ping overwrites it.
                            ipAddr = Const.CO_UNKNOWN_IP;
                        }
                        


                        string line;
                        // Reading continues to the end of the file, blank lines included.
                        while ((line = reader.ReadLine()) != null)
                        {
                            // Each line is re-encoded through the StreamWriter's default UTF-8
                            // encoding and newline, then copied to the gzip stream in 1024-byte
                            // chunks. Clearing the buffer afterwards keeps memory use to a single
                            // line.
                            writer.WriteLine(line.Replace(Const.RE_REPLACE_TARGET, ipAddr));
                            writer.Flush();
                            buffer.Position = 0;
                            while ((size = buffer.Read(data, 0, data.Length)) > 0)
                            {
                                gz.Write(data, 0, size);
                            }
                            clearBuffer(buffer);

                        }

                    }
                }
            }
        }

        private static void clearBuffer(MemoryStream buffer)
        {
            buffer.Position = 0;
            buffer.SetLength(0);
        }
    }

}
