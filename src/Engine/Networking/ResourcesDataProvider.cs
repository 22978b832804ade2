/*
 * Turns each request path into a resource name and loads that text asset asynchronously, on a
 * coroutine run by SlaveMB.Self.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Braravex.Engine.Networking
{
    /// <summary>
    /// Reads request paths from bundled text assets: "/events/a.json" is the resource "events/a".
    /// </summary>
    public class ResourcesDataProvider : DataProvider
    {
        protected override void LoadText(string path, Action<string> onText)
        {
            // ChangeExtension with null drops only the last extension, so "/a.b.json" becomes
            // "a.b".
            var resourcePath = System.IO.Path.ChangeExtension(path.TrimStart('/'), null);
            SlaveMB.Self.StartCoroutine(LoadTextCo(resourcePath, onText));
        }

        private IEnumerator LoadTextCo(string path, Action<string> onText)
        {
            var request = Resources.LoadAsync<TextAsset>(path);
            yield return request;

            // When no asset exists at the path, asset is null and reading its text throws, so
            // onText is not called.
            onText(((TextAsset)request.asset).text);
        }
    }
}
