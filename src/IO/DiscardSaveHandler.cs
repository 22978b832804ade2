/*
 * Save handler that drops every write and reports an empty path, so IOSystem.TryDelete finds no
 * file and returns false and Delete throws. It offers no fallback handler.
 */
namespace Braravex.IO
{
    public class DiscardSaveHandler : SaveHandler
    {
        public DiscardSaveHandler ()
        {
        }
        
        public override void WriteAllBytes (SaveFileInfo fileType, byte[] bytes)
        {
        }

        public override void WriteAllText (SaveFileInfo fileType, string text)
        {
        }

        public override string GetPath (SaveFileInfo fileType)
        {
            return string.Empty;
        }

        protected override bool TryGetFallbackHandler (out SaveHandler saveHandler)
        {
            saveHandler = null;
            return false;
        }
    }
}
