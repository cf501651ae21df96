// Unity stand-in: UnityEngine.Networking.UnityWebRequest. There is no network here: a request for a local
// file (a file path or a file:// URL) reads the file. With STANDIN_WEB_FOLDER set, the web is that folder:
// http(s)://HOST/PATH?QUERY reads FOLDER/HOST/PATH, and a missing file answers 404 as a missing page would;
// without it any other URL fails with a network error.
using System;
using System.IO;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        private string url;
        public DownloadHandler downloadHandler { get; private set; } = new DownloadHandler();
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest { url = uri };
        }

        /// <summary>Performs the request; the operation returned is done when the answer (or the error) is in.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation();
            string path = LocalPath(url);
            if (path == null)
            {
                Fail("Cannot resolve destination host");
            }
            else
            {
                try
                {
                    downloadHandler.data = File.ReadAllBytes(path);
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    if (IsWeb(url))
                    {
                        isHttpError = true;
                        error = "HTTP/1.1 404 Not Found";
                    }
                    else
                    {
                        Fail("Cannot open file: " + path);
                    }
                }
            }
            operation.Complete();
            return operation;
        }

        private void Fail(string message)
        {
            isNetworkError = true;
            error = message;
        }

        // the file a URL names (a web URL in the web folder, if set), or null for a URL that needs the network
        private static string LocalPath(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }
            if (!IsWeb(url))
            {
                return url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
            }
            string web = Environment.GetEnvironmentVariable("STANDIN_WEB_FOLDER");
            if (string.IsNullOrEmpty(web))
            {
                return null;
            }
            Uri uri = new Uri(url);
            return Path.Combine(web, uri.Host, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/'));
        }

        // a URL of the web (any scheme but file://), not a local file
        private static bool IsWeb(string url)
            => url.Contains("://") && !url.StartsWith("file://", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>What SendWebRequest returns: a coroutine waits on it until the request is done.</summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class DownloadHandler
    {
        /// <summary>The bytes received (null until a request succeeds).</summary>
        public byte[] data { get; internal set; }
    }
}
