/*
 * Fetches the audio clip for an AudioClipData by one of three routes that the constructor flags
 * choose: a bundled resource under a per-language folder, an MP3 file cached under the persistent
 * data path, or a download from the base URI. A download is checked, optionally written to that
 * same cache file, and then decoded. Results come back through callbacks, mostly from coroutines
 * run on SlaveMB.Self. SetSystemDependencies must run before any network method, because it fills
 * uriBuilderSystem. Downloads and cache lookups find the same file because both build its path
 * with GenerateFilePath from the clip id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Braravex.Engine;
using Braravex.Engine.Networking;
using Braravex.Unity;
using I2.Loc;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Braravex.DP
{
	/// <summary>
	/// This system resolves the IO for audio clips to/from cache and network.
	/// </summary>
	public class AudioClipIOSystem : IDependencySystem
	{
		private const bool DEFAULT_DO_CACHE = true;
		private const bool DEFAULT_DO_LOAD_FROM_CACHE = true;
		private const bool DEFAULT_DO_LOAD_FROM_RESOURCES = true;
		private const float RETRY_INTERVAL = 3f;
		
		private readonly bool doCache;
		private readonly bool doLoadFromCache;
		private readonly bool doLoadFromResources;
		
		/// <summary>
		/// Stays null until SetSystemDependencies runs; both network methods read BaseUri from it.
		/// </summary>
		private UriBuilderSystem uriBuilderSystem;

		/// <summary>
		/// All three flags default to true, so with this constructor the resources route always
		/// wins and the cache and network are never used.
		/// </summary>
		public AudioClipIOSystem() : this(DEFAULT_DO_CACHE, DEFAULT_DO_LOAD_FROM_CACHE, DEFAULT_DO_LOAD_FROM_RESOURCES)
		{
		}

		public AudioClipIOSystem(bool doCache, bool doLoadFromCache, bool doLoadFromResources)
		{
			this.doCache = doCache;
			this.doLoadFromCache = doLoadFromCache;
			this.doLoadFromResources = doLoadFromResources;
		}

		public void Initialize()
		{
		}

		public void SetSystemDependencies()
		{
			uriBuilderSystem = Main.GetSystem<UriBuilderSystem>();
		}

		public void Reset()
		{
		}

		/// <summary>
		/// Prefetches a clip into the cache without decoding it. The file is written even when
		/// doCache is false, and onComplete receives no clip.
		/// </summary>
		public void DownloadAudioClipAsync(AudioClipData data, Action onComplete, Action<Exception> onException)
		{
			var uriBasePath = uriBuilderSystem.BaseUri.AbsoluteUri;
			var relativePath = data.Path;

			// Plain concatenation, so the slash between the two parts must come from exactly one
			// of them: a base ending in "/" followed by "audio/a.mp3" works.
			string absoluteUri = string.Format("{0}{1}", uriBasePath, relativePath);

			Debug.Log("LoadFromNetworkAsync: absoluteUri=" + absoluteUri);
			
			GameController.Self.ServerCommunicationHandler.RequestWWWObjectAsync(absoluteUri,
				delegate(WWW request) { SaveAudioClipFromRequest(request, data, onComplete, onException); },
				onException);
		}

		public void GetAudioClipAsync(AudioClipData data, Action<AudioClip> onComplete)
		{
			Debug.Log("GetAudioClipAsync@AudioClipIOSystem: data=" + data);
			
			// Resources take precedence. A missing resource is not retried from cache or network;
			// the null asset is passed to onComplete.
			if (doLoadFromResources)
			{
				// HandleException rethrows, so failures reach no caller callback and surface as
				// exceptions.
				LoadFromResourcesAsync(data, onComplete, HandleException);
			}
			else
			{
				// Try load from cache
				if (doLoadFromCache && HasAudioClip(data))
				{
					LoadFromCacheAsync(data, onComplete);
				}
				else
				{
					LoadFromNetworkAsync(data, onComplete, HandleException);
				}
			}
		}

		private void LoadFromResourcesAsync(AudioClipData data,
			Action<AudioClip> onComplete, Action<Exception> onException)
		{
			// The codes of every language configured in the localization manager.
			var allLanguageCodes = LocalizationManager.GetAllLanguages().Select(language => LocalizationManager.GetLanguageCode(language)).ToArray();

			var defaultLanguage = "de";
			var currentLanguage = LocalizationManager.CurrentLanguageCode;
			// For example, a current code "fr" that is not among the configured codes falls back
			// to "de".
			var useLanguage = allLanguageCodes.Contains(currentLanguage) ? currentLanguage : defaultLanguage;

			// Resources paths carry no file extension, for example AudioTracks/de/ followed by the
			// clip id.
			var resourcePath = string.Format("AudioTracks/{0}/{1}", useLanguage, data.Id);

			Debug.Log("GetAudioClipAsync@AudioClipIOSystem: TryLoadFromResources, path=" + resourcePath);
			SlaveMB.Self.StartCoroutine(LoadFromResourcesCo(resourcePath, onComplete, onException));
		}

		private IEnumerator LoadFromResourcesCo(string path, Action<AudioClip> onComplete, Action<Exception> onException)
		{
			// Delay to spread load
			yield return new WaitForEndOfFrame();
			
			var request = Resources.LoadAsync<AudioClip>(path);
			// Yielding the request suspends the coroutine until the asynchronous load finishes.
			yield return request;
			
			var result = (AudioClip)request.asset;
			onComplete(result);
		}

		private void HandleException(Exception exception)
		{
			throw exception;
		}

		/// <summary>
		/// Also creates the cache directory, as a side effect of GenerateFilePath.
		/// </summary>
		private bool HasAudioClip(AudioClipData data)
		{
			var filePath = GenerateFilePath(data.Id);
			return File.Exists(filePath);
		}
		
		/// <summary>
		/// Load from specified absolute path in local storage with fallback location
		/// </summary>
		/// <param name="data"></param>
		/// <param name="onComplete"></param>
		private void LoadFromCacheAsync(AudioClipData data, Action<AudioClip> onComplete)
		{
			Debug.Log("LoadFromCacheAsync: data=" + data);
			
			var filePath = GenerateFilePath(data.Id);
			
			// Checked again so that calling this directly, or after the file has vanished, throws
			// FileNotFoundException instead of starting a request that cannot succeed.
			if (File.Exists(filePath))
			{
				var www = new WWW("file:///" + filePath);
				
				SlaveMB.Self.StartCoroutine(LoadAsyncCo(www, onComplete));
			}
			else
			{
				throw new FileNotFoundException(filePath);
			}
		}
		
		/// <summary>
		/// Load from specified URI from the server.
		/// </summary>
		/// <param name="data"></param>
		/// <param name="onComplete"></param>
		private void LoadFromNetworkAsync(AudioClipData data, Action<AudioClip> onComplete, Action<Exception> onException)
		{
			var uriBasePath = uriBuilderSystem.BaseUri.AbsoluteUri;
			var relativePath = data.Path;

			var absoluteUri = string.Format("{0}{1}", uriBasePath, relativePath);

			Debug.Log("LoadFromNetworkAsync: absoluteUri=" + absoluteUri);
			
			GameController.Self.ServerCommunicationHandler.RequestWWWObjectAsync(absoluteUri,
				delegate(WWW request) { SaveAndLoadAudioClipFromRequest(request, data, onComplete, onException); },
				onException);
		}

		private void SaveAndLoadAudioClipFromRequest(WWW request, AudioClipData data,
			Action<AudioClip> onComplete, Action<Exception> onException)
		{
			// A failed check has been reported, so nothing is saved or decoded.
			if (!HandleErrorChecks(request, onException)) return;
			
			// The raw downloaded bytes are saved before decoding, so the cache holds exactly what
			// the server sent.
			if (doCache) SaveBytestreamToWav(data.Id, request.bytes);
			// Decoded as a 2D MPEG clip; LoadAsyncCo decodes cached files the same way.
			var audioClip = request.GetAudioClipCompressed(false, AudioType.MPEG);
			onComplete(audioClip);
			
			Debug.Log("HandleOnResponse@AudioClipIOSystem: audioClip=" + audioClip);
		}

		private void SaveAudioClipFromRequest(WWW request, AudioClipData data,
			System.Action onComplete, System.Action<Exception> onException)
		{
			if (!HandleErrorChecks(request, onException)) return;

			SaveBytestreamToWav(data.Id, request.bytes);
			onComplete();
		}

		/// <summary>
		/// Whether the response passed; a failure is reported through onException, or thrown without one.
		/// </summary>
		private bool HandleErrorChecks(WWW request, Action<Exception> onException)
		{
			// A non-empty error string marks a failed transfer.
			if (!String.IsNullOrEmpty(request.error))
			{
				var exception = new Exception("WWWError: " + request.error);
				if (onException != null)
				{
					onException(exception);
				}
				else
				{
					throw exception;
				}
				return false;
			}
			// Responses of 512 bytes or fewer are rejected; the message includes the body text to
			// help diagnose it.
			if (request.size <= 512)
			{
				var exception = new Exception(string.Format("File too small: size={0}, content={1}", request.size, request.text));
				if (onException != null)
				{
					onException(exception);
				}
				else
				{
					throw exception;
				}
				return false;
			}
			return true;
		}
		
		private void SaveBytestreamToWav(string id, byte[] data)
		{
			string filePath = GenerateFilePath(id);
			SaveBytes(filePath, data);
		}

		/// <summary>
		/// Save the specified bytes stream to an absolute path in local storage.
		/// </summary>
		/// <param name="filePath"></param>
		/// <param name="data"></param>
		private void SaveBytes(string filePath, byte[] data)
		{
			// Overwrites any existing file at the same path.
			File.WriteAllBytes(filePath, data);
		}
		
		private IEnumerator LoadAsyncCo(WWW www, Action<AudioClip> onComplete)
		{
			yield return www;
			
			AudioClip audioClip = www.GetAudioClipCompressed(false, AudioType.MPEG);
			onComplete(audioClip);
		}
		
		private string GenerateFilePath(string audiotrackId)
		{
			// For example, id "42" becomes AudioTrack_42.mp3 under the persistent data path.
			var fileName = "AudioTrack_" + audiotrackId + ".mp3";
			var filePath = Path.Combine(Application.persistentDataPath, fileName);
			// Has no effect when the directory already exists.
			Directory.CreateDirectory(Path.GetDirectoryName(filePath));
			return filePath;
		}
	}
}
