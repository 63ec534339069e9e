// Stand-in for the Unity engine's WWW download and WWWForm (plain .NET replacement; not the engine).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> mFields = new List<KeyValuePair<string, string>>();

        public WWWForm()
        {
        }

        public void AddField(string fieldName, string value)
        {
            mFields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }

    // Fetches on a worker through HttpClient: a GET, or a form url-encoded POST when given a form.
    // Yielding it waits until the fetch ends.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient sClient = new HttpClient();

        private readonly CancellationTokenSource mCancel = new CancellationTokenSource();
        private readonly Task mTask;
        private byte[] mBytes;
        private string mError;

        public WWW(string url)
        {
            mTask = Task.Run(() => Fetch(url, null));
        }

        public WWW(string url, WWWForm form)
        {
            mTask = Task.Run(() => Fetch(url, form));
        }

        private async Task Fetch(string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage response;
                if (form == null)
                {
                    response = await sClient.GetAsync(url, mCancel.Token).ConfigureAwait(false);
                }
                else
                {
                    FormUrlEncodedContent content = new FormUrlEncodedContent(form.mFields);
                    response = await sClient.PostAsync(url, content, mCancel.Token).ConfigureAwait(false);
                }
                using (response)
                {
                    mBytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        mError = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                mError = e.Message;
            }
        }

        public override bool keepWaiting
        {
            get { return !mTask.IsCompleted; }
        }

        // Null until the fetch has ended, and after a successful one.
        public string error
        {
            get { return mTask.IsCompleted ? mError : null; }
        }

        public string text
        {
            get { return mTask.IsCompleted && mBytes != null ? Encoding.UTF8.GetString(mBytes) : string.Empty; }
        }

        // A new texture each time, sized from the PNG header of the downloaded bytes.
        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(2, 2);
                if (mTask.IsCompleted && mBytes != null)
                {
                    tex.LoadImage(mBytes);
                }
                return tex;
            }
        }

        public void Dispose()
        {
            mCancel.Cancel();
        }
    }
}
