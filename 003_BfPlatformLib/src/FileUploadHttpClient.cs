/*
 * Builds one multipart/form-data POST: the text fields added with AddText plus a single file set
 * with SetFile, sent through the shared HttpClient from InternalBfPlatformLibrary. SetFile must be
 * called before Send, because Send opens _filePath. Send blocks on the response and returns only
 * its status code.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace BfPlatformLib
{
    public class FileUploadHttpClient
    {
        private string _fileKey;
        private string _filePath;
        private string _url;

        private Dictionary<string, string> texts = new Dictionary<string, string>();

        internal FileUploadHttpClient(string url)
        {
            _url = url;
        }

        /// <summary>
        /// 文字列の送信
        /// </summary>
        /// <param name="name">名前</param>
        /// <param name="value">値</param>
        internal void AddText(string name, string value)
        {
            // Indexer assignment means a repeated name replaces the earlier value instead of
            // throwing.
            texts[name] = value;
        }

        /// <summary>
        /// ファイルの送信
        /// </summary>
        /// <param name="key">送信を受け取るサーバ側のパラメータ名</param>
        /// <param name="filePath">送信するファイルのパス</param>
        internal void SetFile(string key, string filePath)
        {
            _fileKey = key;
            _filePath = filePath;
        }

        /// <summary>
        /// 送信
        /// </summary>
        /// <returns>HTTPステータスコード</returns>
        internal HttpStatusCode Send()
        {
            HttpClient client = InternalBfPlatformLibrary.getHttpClient();

            using (var content = new MultipartFormDataContent())
            using (var fs = System.IO.File.OpenRead(_filePath))
            {
                foreach (KeyValuePair<string, string> t in texts)
                {
                    // テキスト
                    var textContent = new StringContent(t.Value);
                    // Clearing the Content-Type that StringContent sets by default leaves each
                    // text part with only its Content-Disposition header.
                    textContent.Headers.Add("content-disposition", "form-data; name=\"" + t.Key + "\"");
                    // サーバーに課題が残っており、この3行を指定しないと、パースに失敗する。
                    textContent.Headers.ContentType = null;
                    content.Add(textContent);
                }
                // ファイル
                var fileContent = new StreamContent(fs);
                fileContent.Headers.Add("Content-Disposition", $"form-data; name=\"{_fileKey}\"; filename=\"{System.IO.Path.GetFileName(_filePath)}\"");
                // The part is labeled as gzip, but Send does not compress anything, so the caller
                // must pass a file that is already gzipped.
                fileContent.Headers.ContentType = new MediaTypeHeaderValue($"application/gzip");
                content.Add(fileContent);

                // This sets ConnectionClose on the shared client's default headers, so it also
                // applies to every later request on that client, including the ping.
                client.DefaultRequestHeaders.ConnectionClose = true;
                return client.PostAsync(_url, content).Result.StatusCode;
            }
        }
    }
}
