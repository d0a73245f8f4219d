// Stand-in for Unity's UnityEngine.WWW and WWWForm: file:// read at once, http(s) only to this machine, anything else blocked.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    // Also an IEnumerator that runs until the request is done, so `yield return www` waits for it.
    public sealed class WWW : IDisposable, IEnumerator
    {
        private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private Task<HttpResponseMessage> request;
        private byte[] body;
        private string failure;
        private bool finished;
        private Texture2D textureValue;

        public WWW(string url)
        {
            this.url = url;
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                Finish(null, "Invalid URL: " + url);
            }
            else if (uri.IsFile)
            {
                try
                {
                    Finish(File.ReadAllBytes(uri.LocalPath), null);
                }
                catch (Exception e)
                {
                    Finish(null, "Couldn't open file " + uri.LocalPath + ": " + e.Message);
                }
            }
            else if ((uri.Scheme == "http" || uri.Scheme == "https") && (uri.IsLoopback || uri.Host == "127.0.0.1"))
            {
                request = http.GetAsync(uri);
            }
            else
            {
                Finish(null, "blocked: no network");
            }
        }

        public string url { get; private set; }

        public bool isDone
        {
            get
            {
                Poll();
                return finished;
            }
        }

        public float progress
        {
            // This gives only 0 or 1, never a value in between; Unity's WWW reports partial
            // download progress.
            get { return isDone ? 1f : 0f; }
        }

        public string error
        {
            get
            {
                Poll();
                return failure;
            }
        }

        public byte[] bytes
        {
            get
            {
                Poll();
                return body ?? new byte[0];
            }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        // A texture sized from the PNG/JPEG bytes, or null when they are not an image.
        public Texture2D texture
        {
            get
            {
                if (textureValue == null && isDone && body != null)
                {
                    Texture2D t = new Texture2D(2, 2);
                    if (t.LoadImage(body))
                    {
                        t.name = Path.GetFileNameWithoutExtension(url);
                        textureValue = t;
                    }
                }
                return textureValue;
            }
        }

        /// <summary>
        /// The body is empty here, so an unfinished request is neither aborted nor released, unlike
        /// Unity, whose Dispose aborts the download.
        /// </summary>
        public void Dispose()
        {
        }

        object IEnumerator.Current
        {
            get { return null; }
        }

        bool IEnumerator.MoveNext()
        {
            return !isDone;
        }

        void IEnumerator.Reset()
        {
        }

        private void Poll()
        {
            if (finished || request == null || !request.IsCompleted)
            {
                return;
            }
            if (request.IsFaulted || request.IsCanceled)
            {
                Exception e = request.Exception != null ? request.Exception.GetBaseException() : null;
                Finish(null, e != null ? e.Message : "Request canceled");
                return;
            }
            HttpResponseMessage response = request.Result;
            byte[] data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
            Finish(data, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
        }

        private void Finish(byte[] data, string error)
        {
            body = data;
            failure = error;
            finished = true;
        }
    }

    public sealed class WWWForm
    {
        private readonly List<KeyValuePair<string, object>> fields = new List<KeyValuePair<string, object>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, object>(fieldName, value));
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            fields.Add(new KeyValuePair<string, object>(fieldName, contents));
        }

        // Fields in the order added (strings or byte arrays), for whoever posts the form.
        public IList<KeyValuePair<string, object>> Fields
        {
            get { return fields.AsReadOnly(); }
        }
    }
}
