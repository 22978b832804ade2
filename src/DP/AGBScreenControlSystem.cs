/*
 * Tracks whether the AGB has been accepted by storing one boolean as JSON through the IO system
 * under a fixed save-file descriptor. SetSystemDependencies must run before Initialize, because
 * Initialize reads the stored flag through ioSystem. AcceptAGB sets and saves the flag, then fires
 * the proceed trigger so the UI moves on.
 */
using Braravex.Engine;
using Braravex.IO;
using Braravex.Unity.Engine.UI.ViewSystem;

namespace Braravex.DP {
    public class AGBScreenControlSystem : IDependencySystem {

        private readonly SaveFileInfo fileInfo;
        private IOSystem ioSystem;

        private bool hasAcceptedAGB;

        public AGBScreenControlSystem() {
            fileInfo = new SaveFileInfo("AGBAccepted", ".gbnga", "1.0.0", false, false);
        }

        #region ISystem implementation

        public bool HasAcceptedAGB {
            get { return hasAcceptedAGB; }
        }

        public void SetSystemDependencies() {
            ioSystem = Main.GetSystem<IOSystem>();
        }

        public void Initialize() {
            hasAcceptedAGB = ioSystem.LoadJSON<bool>(fileInfo);
        }

        public void Reset() {
        }

        public void AcceptAGB() {
            hasAcceptedAGB = true;

            // The flag is saved before the trigger fires, so the stored value is already current
            // when the next UI state starts.
            ioSystem.SaveJSON(fileInfo, hasAcceptedAGB);

            GameController.Self.UIController.FireUITrigger(DPUIController.OnProceed);
        }

        #endregion
    }
}
