/*
 * Abstract writer that stores save data for a SaveFileInfo as bytes or text and reports its path;
 * Default is one shared persistent-data writer.
 */
namespace Braravex.IO
{
    public abstract class SaveHandler
    {
        public abstract void WriteAllBytes(SaveFileInfo fileType, byte[] bytes);
        public abstract void WriteAllText(SaveFileInfo fileType, string text);
        public abstract string GetPath(SaveFileInfo fileType);

        public static readonly SaveHandler Default = new PersistentSaveHandler();

        protected abstract bool TryGetFallbackHandler (out SaveHandler saveHandler);
    }
}
