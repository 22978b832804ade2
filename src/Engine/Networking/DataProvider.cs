using System;
using Newtonsoft.Json;

namespace Braravex.Engine.Networking
{
    /// <summary>
    /// Answers GetRequests with the JSON text at their path, deserialised into the request's type.
    /// </summary>
    public abstract class DataProvider : ISystem
    {
        public virtual void Initialize()
        {
        }

        public virtual void Reset()
        {
        }

        /// <summary>
        /// Calls back once the response has arrived.
        /// </summary>
        public void Request<T>(GetRequest<T> request, Action<T> onResponse)
        {
            LoadText(request.Path, text => onResponse(JsonConvert.DeserializeObject<T>(text)));
        }

        /// <summary>
        /// Loads the text at the path and passes it to onText.
        /// </summary>
        protected abstract void LoadText(string path, Action<string> onText);
    }
}
