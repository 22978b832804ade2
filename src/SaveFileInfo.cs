/*
 * Immutable description of one save file. Its name is built from an identifier, an optional
 * version and an optional index, followed by a file ending, and it carries the Encrypted flag that
 * IOSystem checks. AppendIndex makes a numbered copy, for example one file per slot, and leaves
 * the original unchanged.
 */
using System.Text;

namespace Braravex
{
    public class SaveFileInfo
    {
        private const string DEFAULT_FILE_ENDING = ".svdat";
        private const string DEFAULT_VERSION = "1.0.0";
        private const bool DEFAULT_ENCRYPTION = false;
        private const bool DEFAULT_INITIALIZE_FROM_RESOURCES = false;

        private readonly string identifier;
        private readonly string fileEnding;
        private readonly string version;
        /// <summary>
        /// Null unless set through AppendIndex, since only the private constructor accepts it.
        /// </summary>
        private readonly int? index;
        private readonly bool encrypted;
        private readonly bool initializeFromResources;

        public SaveFileInfo(
            string identifier,
            string fileEnding = DEFAULT_FILE_ENDING,
            string version = DEFAULT_VERSION,
            bool encrypted = DEFAULT_ENCRYPTION,
            bool initializeFromResources = DEFAULT_INITIALIZE_FROM_RESOURCES)
                : this(identifier, fileEnding, version, null, encrypted, initializeFromResources)
        {
        }

        private SaveFileInfo(string identifier, string fileEnding, string version, int? index, bool encrypted, bool initializeFromResources)
        {
            this.identifier = identifier;
            this.fileEnding = fileEnding;
            this.version = version;
            this.index = index;
            this.encrypted = encrypted;
            this.initializeFromResources = initializeFromResources;
        }

        /// <summary>
        /// Identifier "Slot", version "1.0.0" and index 2 give "Slot_1.0.0_2"; a null or empty
        /// version drops its part, giving "Slot_2".
        /// </summary>
        public string Filename
        {
            get
            {
                var sb = new StringBuilder();
                sb.Append(this.identifier);

                if (string.IsNullOrEmpty(version) == false)
                {
                    sb.Append("_");
                    sb.Append(version);
                }
                
                if (index.HasValue)
                {
                    sb.Append("_");
                    sb.Append(index.ToString());
                }

                return sb.ToString();
            }
        }

        public string FullFilename
        {
            // The ending is appended as it is, so it must include its dot: ".svdat" turns
            // "Slot_1.0.0" into "Slot_1.0.0.svdat".
            get { return Filename + this.fileEnding; }
        }

        public bool Encrypted
        {
            get { return encrypted; }
        }

        public bool InitializeFromResources
        {
            get { return initializeFromResources; }
        }

        /// <summary>
        /// An existing index is replaced, not added to, so calling this with 3 on a copy indexed 2
        /// gives "_3".
        /// </summary>
        public SaveFileInfo AppendIndex(int index)
        {
            return new SaveFileInfo(identifier, fileEnding, version, index, encrypted, initializeFromResources);
        }
    }
}
