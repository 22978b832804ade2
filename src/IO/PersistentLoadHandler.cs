/*
 * Reads save files from Application.persistentDataPath joined with the file info's full name,
 * returning null for a missing file instead of throwing. It has no fallback handler.
 */
using System.IO;
using UnityEngine;

namespace Braravex.IO
{
    public class PersistentLoadHandler : LoadHandler
    {
        public PersistentLoadHandler ()
        {
        }

        private static string DataPath
        {
            get { return Application.persistentDataPath; }
        }

        public override byte[] ReadAllBytes (SaveFileInfo fileType)
        {
            // For SaveFileInfo("TestData", ".json") the full name is TestData_1.0.0.json, under
            // the persistent data folder.
            var path = PathUtil.Combine(DataPath, fileType.FullFilename);
            if (!File.Exists(path))
            {
                // Null lets IOSystem.LoadText and PersistentFallbackLoadHandler treat the file as
                // absent.
                return null;
            }
            
            var bytes = File.ReadAllBytes(path);
            return bytes;
        }

        public override string ReadAllText (SaveFileInfo fileType)
        {
            var path = PathUtil.Combine(DataPath, fileType.FullFilename);
            if (!File.Exists(path))
            {
                return null;
            }

            var text = File.ReadAllText(path);
            return text;
        }

        protected override bool TryGetFallbackHandler (out LoadHandler saveHandler)
        {
            saveHandler = null;
            return false;
        }

        protected override bool DoesFileExist (SaveFileInfo fileType)
        {
            var path = PathUtil.Combine(DataPath, fileType.FullFilename);
            return File.Exists(path);
        }
    }
}
