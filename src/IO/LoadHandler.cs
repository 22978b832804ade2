/*
 * Abstract reader that fetches save data for a SaveFileInfo as bytes or text; Default is one
 * shared persistent-data reader.
 */
using UnityEngine;

namespace Braravex.IO
{
    public abstract class LoadHandler
    {
        public abstract byte[] ReadAllBytes(SaveFileInfo fileType);
        public abstract string ReadAllText(SaveFileInfo fileType);

        public static readonly LoadHandler Default = new PersistentLoadHandler();

        protected abstract bool TryGetFallbackHandler(out LoadHandler saveHandler);
        protected abstract bool DoesFileExist(SaveFileInfo fileType);
    }
}
