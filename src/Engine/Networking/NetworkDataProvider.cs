using System;
using System.Collections;
using UnityEngine;

namespace Braravex.Engine.Networking
{
    /// <summary>
    /// Fetches request paths from the server under UriBuilderSystem.BaseUri.
    /// </summary>
    public class NetworkDataProvider : DataProvider, IDependencySystem
    {
        private UriBuilderSystem uriBuilderSystem;

        public void SetSystemDependencies()
        {
            uriBuilderSystem = Main.GetSystem<UriBuilderSystem>();
        }

        protected override void LoadText(string path, Action<string> onText)
        {
            // The base ends in "/", so a leading "/" of the path is dropped: "/events/a.json" and
            // "main.json" both land under the base path.
            var uri = uriBuilderSystem.BaseUri.AbsoluteUri + path.TrimStart('/');
            SlaveMB.Self.StartCoroutine(LoadTextCo(uri, onText));
        }

        private IEnumerator LoadTextCo(string uri, Action<string> onText)
        {
            var www = new WWW(uri);
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                throw new Exception("WWWError: " + www.error + ", uri=" + uri);
            }
            onText(www.text);
        }
    }
}
