/*
 * Stores audio tracks as mp3 files, named from an id, in the app's persistent data folder, and
 * loads them back as clips. Saving writes the bytes inside a coroutine started through
 * SlaveMB.Self.StartCoroutineAsync. Loading checks that the file exists, opens it with a WWW
 * request on a file URL, and hands the decoded clip to a callback once the request finishes. Every
 * path comes from GetFilePath, which also creates the folder.
 */
using System;
using System.Collections;
using System.IO;

using UnityEngine;
using CielaSpike;
using Braravex.Engine;

namespace Braravex.DP {
	
	[Obsolete("Migrated to AudioTrackManagementSystem, legacy code still calls AudioSaveDataHandler for now")]
	public class AudioSaveDataHandler : ISystem {
		
		public AudioSaveDataHandler() {}
		
		// ISYSTEM IMPLEMENTATION ----
		
		public void Initialize() {}
		public void Reset() {}
		
		// ---------------------------
		
		public void SaveBytestreamToWav(string id, byte[] data)
		{
            string filePath = GetFilePath(id);
			SlaveMB.Self.StartCoroutineAsync(SaveBytesAsync(filePath, data));
		}
		public bool HasAudioClip (string id){
			var filePath = GetFilePath ( id );
			return File.Exists(filePath);
		}
		public WWW LoadAudioClipAsync(string id, Action<AudioClip> onClipLoaded) {
			var filePath = GetFilePath ( id );
			
			if(File.Exists(filePath))
			{
				var www = new WWW("file:///" + filePath);
				SlaveMB.Self.StartCoroutine(LoadAsyncCo(www, onClipLoaded));
				return www;
			}
			// With no file for the id there is no request and the callback is never called, so
			// callers must handle null.
			return null;
		}
		
		// --------------------------
		
		private IEnumerator SaveBytesAsync(string filePath, byte[] data)
		{
			File.WriteAllBytes(filePath, data);
			yield return null;
		}
		
		private void OnSaveBytesComplete(IAsyncResult result) {
			Debug.Log ( "OnSaveBytesComplete" );
		}
		
		private IEnumerator LoadAsyncCo(WWW www, Action<AudioClip> onLoaded) {
			yield return www;
			
			// Decodes as MPEG to match the .mp3 name that GetFilePath builds.
			var audioClip = www.GetAudioClipCompressed ( false, AudioType.MPEG );
			onLoaded.Invoke ( audioClip );
		}
		
		private string GetFilePath (string id){
			var fileName = "AudioTrack_" + id + ".mp3";
			var filePath = Path.Combine (Application.persistentDataPath , fileName);
			Directory.CreateDirectory (Path.GetDirectoryName (filePath));
			return filePath;
		}
	}
}
