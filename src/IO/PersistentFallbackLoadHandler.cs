/*
 * Reads from the persistent data folder first and falls back to the bundled Resources copy when
 * that gives null or empty content, so shipped defaults are served until a save file exists.
 */
namespace Braravex.IO
{
    public class PersistentFallbackLoadHandler : PersistentLoadHandler
    {
        private ResourcesLoadHandler resourcesLoadHandler;

        public PersistentFallbackLoadHandler ()
        {
            resourcesLoadHandler = new ResourcesLoadHandler();
        }

        public override byte[] ReadAllBytes (SaveFileInfo fileType)
        {
            var bytes = base.ReadAllBytes(fileType);
            if (bytes != null && bytes.Length > 0)
            {
                return bytes;
            }

            return resourcesLoadHandler.ReadAllBytes(fileType);
        }

        public override string ReadAllText (SaveFileInfo fileType)
        {
            var text = base.ReadAllText(fileType);
            if (!string.IsNullOrEmpty(text))
            {
                return text;
            }

            // Returns empty text, not null, when the Resources asset is also missing.
            return resourcesLoadHandler.ReadAllText(fileType);
        }
    }
}
