// Stand-in for the Unity engine's WWW and WWWForm (UnityEngine): requests handed on to HttpClient, polled by the
// coroutines that yield on them.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        /// <summary>
        /// Every request in this stub fails with a timeout error after ten seconds, unlike Unity's
        /// WWW, which has no timeout.
        /// </summary>
        static readonly HttpClient s_pClient = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(10) };

        string m_sUrl;
        Task m_pTask;
        byte[] m_arrBytes = new byte[0];
        string m_sError;

        public WWW(string url) : this(url, null)
        {
        }

        /// <summary>
        /// Posts the url-encoded form when postData is given, else gets the url.
        /// </summary>
        public WWW(string url, byte[] postData)
        {
            m_sUrl = url;
            m_pTask = Fetch(url, postData);
        }

        async Task Fetch(string sUrl, byte[] arrPostData)
        {
            try
            {
                HttpResponseMessage pResponse;
                if (arrPostData == null)
                {
                    pResponse = await s_pClient.GetAsync(sUrl);
                }
                else
                {
                    ByteArrayContent pContent = new ByteArrayContent(arrPostData);
                    pContent.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    pResponse = await s_pClient.PostAsync(sUrl, pContent);
                }
                m_arrBytes = await pResponse.Content.ReadAsByteArrayAsync();
                if (!pResponse.IsSuccessStatusCode)
                    m_sError = (int)pResponse.StatusCode + " " + pResponse.ReasonPhrase;
            }
            catch (Exception e)
            {
                m_sError = e.Message;
            }
        }

        public bool isDone
        {
            get { return m_pTask.IsCompleted; }
        }

        public string error
        {
            get { return isDone ? m_sError : null; }
        }

        public string text
        {
            get { return isDone ? Encoding.UTF8.GetString(m_arrBytes) : string.Empty; }
        }

        /// <summary>
        /// The size comes from the PNG header; anything else gives Unity's 8x8 error texture.
        /// </summary>
        public Texture2D texture
        {
            get
            {
                byte[] arr = isDone ? m_arrBytes : new byte[0];
                // Only PNG data is recognized here, so JPEG data also gives the 8x8 texture,
                // unlike Unity, which decodes JPEG as well as PNG. No pixels are decoded; the size
                // is taken from the header's width and height fields.
                bool bIsPng = arr.Length >= 24 && arr[1] == 'P' && arr[2] == 'N' && arr[3] == 'G';
                if (!bIsPng)
                    return new Texture2D(8, 8);
                return new Texture2D(ReadInt(arr, 16), ReadInt(arr, 20)) { name = m_sUrl.Substring(m_sUrl.LastIndexOf('/') + 1) };
            }
        }

        static int ReadInt(byte[] arr, int nOffset)
        {
            return (arr[nOffset] << 24) | (arr[nOffset + 1] << 16) | (arr[nOffset + 2] << 8) | arr[nOffset + 3];
        }
    }

    public class WWWForm
    {
        List<string> m_listFields = new List<string>();

        public void AddField(string fieldName, string value)
        {
            m_listFields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? string.Empty));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(string.Join("&", m_listFields)); }
        }
    }
}
