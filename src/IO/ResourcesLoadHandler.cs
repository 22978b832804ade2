/*
 * Reads bundled TextAssets from the Data subfolder of a Resources folder, addressed by Filename
 * without the file ending because Resources paths omit extensions. A missing asset yields null
 * bytes but empty text.
 */
using UnityEngine;

namespace Braravex.IO
{
    public class ResourcesLoadHandler : LoadHandler
    {
        public ResourcesLoadHandler ()
        {
        }

        private static string DataPath
        {
            get { return "Data"; }
        }

        public override byte[] ReadAllBytes(SaveFileInfo fileType)
        {
            var asset = ReadTextAsset(fileType);
            return asset != null ? asset.bytes : null;
        }

        public override string ReadAllText(SaveFileInfo fileType)
        {
            var asset = ReadTextAsset(fileType);
            // IOSystem.LoadText and PersistentFallbackLoadHandler treat this empty string like a
            // missing file.
            return asset != null ? asset.text : string.Empty;
        }

        protected override bool TryGetFallbackHandler(out LoadHandler saveHandler)
        {
            saveHandler = null;
            return false;
        }

        protected override bool DoesFileExist (SaveFileInfo fileType)
        {
            var path = PathUtil.Combine(DataPath, fileType.Filename);
            // Loads an asset of any type, so this can be true for a non-text asset that
            // ReadTextAsset would return as null.
            var asset = Resources.Load(path);
            return asset != null;
        }

        private TextAsset ReadTextAsset(SaveFileInfo fileType)
        {
            var path = DataPath + "/" + fileType.Filename;
            var asset = Resources.Load<TextAsset>(path);
            if (asset == null)
            {
                return null;
            }

            return asset;
        }
    }
}
