/*
 * Writes save files to Application.persistentDataPath joined with the full file name, which is the
 * same path PersistentLoadHandler reads. It exposes that path so IOSystem.TryDelete can remove the
 * file, and it has no fallback.
 */
using System.IO;
using UnityEngine;

namespace Braravex.IO
{
    public class PersistentSaveHandler : SaveHandler
    {
        public PersistentSaveHandler ()
        {
        }

        private static string DataPath
        {
            get { return Application.persistentDataPath; }
        }
        
        public override void WriteAllBytes (SaveFileInfo fileType, byte[] bytes)
        {
            var path = GetPath(fileType);
            // File.WriteAllBytes creates the file or replaces its whole content.
            File.WriteAllBytes(path, bytes);
        }

        public override void WriteAllText (SaveFileInfo fileType, string text)
        {
            var path = GetPath(fileType);
            File.WriteAllText(path, text);
        }

        public override string GetPath (SaveFileInfo fileType)
        {
            var fullPath = PathUtil.Combine(DataPath, fileType.FullFilename);
            return fullPath;
        }
        
        protected override bool TryGetFallbackHandler (out SaveHandler saveHandler)
        {
            saveHandler = null;
            return false;
        }
    }
}
