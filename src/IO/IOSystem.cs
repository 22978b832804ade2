/*
 * Front end for reading and writing save data as bytes, text or JSON through pluggable SaveHandler
 * and LoadHandler objects. Each call may pass its own handler; otherwise the instance's defaults
 * are used, which are persistent-data handlers unless the constructor was given others. JSON is
 * routed through SaveText and LoadText, so it shares their encryption and their handling of empty
 * content. Text goes through SimpleCrypto only when the SaveFileInfo is marked Encrypted and the
 * encryption mode is active in the current environment; byte data is never encrypted.
 */
using System;
using Braravex.Engine;
using Newtonsoft.Json;
using UnityEngine;

namespace Braravex.IO
{
    public class IOSystem : ISystem
    {
        /// <summary>
        /// ONLY_IN_BUILD encrypts in player builds but not in the editor, so files saved from the
        /// editor stay readable.
        /// </summary>
        public enum EncryptionMode
        {
            ALWAYS,
            ONLY_IN_BUILD,
            NEVER
        }

        /// <summary>
        /// Shared by every instance built without explicit handlers.
        /// </summary>
        private static readonly SaveHandler DEFAULT_DEFAULT_SAVE_HANDLER = new PersistentSaveHandler();
        private static readonly LoadHandler DEFAULT_DEFAULT_LOAD_HANDLER = new PersistentLoadHandler();
        private static readonly EncryptionMode DEFAULT_ENCRYPTION_MODE = EncryptionMode.ONLY_IN_BUILD;

        private readonly EncryptionMode encryptionMode;
        private readonly SaveHandler defaultSaveHandler;
        private readonly LoadHandler defaultLoadHandler;

        private bool IsEncryptionEnabled
        {
            get
            {
                switch (encryptionMode)
                {
                case EncryptionMode.ONLY_IN_BUILD:
                    return Application.isEditor == false;
                case EncryptionMode.ALWAYS:
                    return true;
                case EncryptionMode.NEVER:
                    return false;
                }

                // Reached only for a value outside the enum, such as a cast integer, and it
                // disables encryption.
                return false;
            }
        }

        public IOSystem(EncryptionMode encryptionMode,
                        SaveHandler defaultSaveHandler,
                        LoadHandler defaultLoadHandler)
        {
            this.encryptionMode = encryptionMode;
            this.defaultSaveHandler = defaultSaveHandler;
            this.defaultLoadHandler = defaultLoadHandler;
        }

        public IOSystem(SaveHandler defaultSaveHandler,
                        LoadHandler defaultLoadHandler) : this(DEFAULT_ENCRYPTION_MODE, defaultSaveHandler, defaultLoadHandler)
        {
        }

        public IOSystem(EncryptionMode encryptionMode) : this(encryptionMode, DEFAULT_DEFAULT_SAVE_HANDLER, DEFAULT_DEFAULT_LOAD_HANDLER)
        {
        }

        public IOSystem() : this(DEFAULT_ENCRYPTION_MODE, DEFAULT_DEFAULT_SAVE_HANDLER, DEFAULT_DEFAULT_LOAD_HANDLER)
        {
        }

        public void Initialize()
        {
        }

        public void Reset()
        {
        }

        public void SaveJSON<T>(SaveFileInfo fileInfo, T data, SaveHandler saveHandler = null)
        {
            var json = JsonConvert.SerializeObject(data);
            SaveText(fileInfo, json, saveHandler);
        }

        public T LoadJSON<T>(SaveFileInfo fileInfo, LoadHandler loadHandler = null)
        {
            var json = LoadText(fileInfo, loadHandler);
            // A missing or empty file gives default(T), which is null for class types, so callers
            // must check the result before use.
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }

            Debug.Log("LoadJSON@IOSystem: type=" + typeof(T) + ", string=" + json);

            var obj = JsonConvert.DeserializeObject<T>(json);
            return obj;
        }

        public void SaveBytes(SaveFileInfo fileInfo, byte[] data, SaveHandler saveHandler = null)
        {
            if (fileInfo == null) throw new ArgumentNullException("filename");
            // An empty array is rejected like null, so an empty byte file can never be written
            // through this method.
            if (data == null || data.Length == 0) throw new ArgumentNullException("data");

            if (saveHandler == null) saveHandler = defaultSaveHandler;

            saveHandler.WriteAllBytes(fileInfo, data);
        }

        public byte[] LoadBytes(SaveFileInfo fileInfo, LoadHandler loadHandler = null)
        {
            if (fileInfo == null) throw new ArgumentNullException("filename");
            if (loadHandler == null) loadHandler = defaultLoadHandler;

            var data = loadHandler.ReadAllBytes(fileInfo);
            return data;
        }

        /// <summary>
        /// The path comes from the save handler, so deletion targets the file that this handler
        /// writes.
        /// </summary>
        public bool TryDelete(SaveFileInfo fileInfo, SaveHandler saveHandler = null)
        {
            if (fileInfo == null) throw new ArgumentNullException("filename");
            if (saveHandler == null) saveHandler = defaultSaveHandler;

            var path = saveHandler.GetPath(fileInfo);
            if (System.IO.File.Exists(path))
            {
                System.IO.File.Delete(path);
                return true;
            }

            return false;
        }

        public void Delete(SaveFileInfo fileInfo, SaveHandler saveHandler = null)
        {
            var deletionSuccess = TryDelete(fileInfo, saveHandler);
            if (!deletionSuccess)
            {
                // The path is recomputed with the same handler choice as TryDelete, so the message
                // names the file that was looked for.
                throw new FileNotFoundException((saveHandler ?? defaultSaveHandler).GetPath(fileInfo));
            }
        }

        public void SaveText(SaveFileInfo fileInfo, string data, SaveHandler saveHandler = null)
        {
            if (fileInfo == null) throw new ArgumentNullException("filename");
            // Empty text is rejected, which keeps in step with LoadText treating an empty file as
            // missing.
            if (string.IsNullOrEmpty(data)) throw new ArgumentNullException("data");

            if (saveHandler == null) saveHandler = defaultSaveHandler;

            if (fileInfo.Encrypted && IsEncryptionEnabled)
            {
                data = SimpleCrypto.Encrypt(data);
            }

            saveHandler.WriteAllText(fileInfo, data);
        }

        public string LoadText(SaveFileInfo fileInfo, LoadHandler loadHandler = null)
        {
            if (fileInfo == null) throw new ArgumentNullException("fileInfo");
            if (loadHandler == null) loadHandler = defaultLoadHandler;

            var data = loadHandler.ReadAllText(fileInfo);

            // PersistentLoadHandler returns null for a missing file and ResourcesLoadHandler
            // returns empty text; both come back here as null, before any decryption.
            if (string.IsNullOrEmpty(data))
            {
                return null;
            }

            // Uses the same two conditions as SaveText, so a file must be read with the same
            // Encrypted flag, and in the same kind of environment, as it was written with.
            if (fileInfo.Encrypted && IsEncryptionEnabled)
            {
                data = SimpleCrypto.Decrypt(data);
            }

            return data;
        }


        private void Replace(string sourcePath, string destinationPath)
        {
            // The final true overwrites an existing destination file.
            System.IO.File.Copy(sourcePath, destinationPath, true);
        }
    }
}
