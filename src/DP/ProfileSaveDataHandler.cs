/*
 * Loads the player profile from a JSON save file on construction. If loading returns null it
 * creates a fresh profile with a random story id, and it writes the profile back at once so the
 * file exists on later runs.
 */
using Braravex.IO;
using Braravex;
using Braravex.Engine;
using Newtonsoft.Json;

namespace Braravex.DP {
	public class ProfileSaveDataHandler {
		private PlayerProfileData profileData;
		
		private SaveFileInfo fileInfo = new SaveFileInfo("PlayerProfile", ".gbnga", "1.0.0", false, false);
		
		public ProfileSaveDataHandler() {
			LoadAll();
			SaveProfile();
		}
		
		public PlayerProfileData ProfileData { get { return profileData; } }
		
		private void SaveProfile() {
			Main.GetSystem<IOSystem>().SaveJSON<PlayerProfileData>(fileInfo, profileData, null);
		}
		
		private void LoadAll() {
			profileData = Main.GetSystem<IOSystem>().LoadJSON<PlayerProfileData>(fileInfo, null);
			
			if (profileData == null) {
				profileData = new PlayerProfileData();
			}
		}
	}
}
