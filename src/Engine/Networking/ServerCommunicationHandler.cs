using System;
using System.Collections;
using UnityEngine;

namespace Braravex.Engine.Networking
{
    /// <summary>
    /// Runs WWW requests on a coroutine and hands back the finished request.
    /// </summary>
    public class ServerCommunicationHandler
    {
        /// <summary>
        /// url is the server's state address, which no request uses yet; requests take their own
        /// absolute URIs.
        /// </summary>
        public ServerCommunicationHandler(string url)
        {
        }

        /// <summary>
        /// onResponse gets the finished request; a request with an error goes to onException instead.
        /// </summary>
        public void RequestWWWObjectAsync(string uri, Action<WWW> onResponse, Action<Exception> onException)
        {
            SlaveMB.Self.StartCoroutine(RequestCo(uri, onResponse, onException));
        }

        private IEnumerator RequestCo(string uri, Action<WWW> onResponse, Action<Exception> onException)
        {
            var www = new WWW(uri);
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                onException(new Exception("WWWError: " + www.error + ", uri=" + uri));
            }
            else
            {
                onResponse(www);
            }
        }
    }
}
