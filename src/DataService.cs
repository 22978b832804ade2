/*
 * Opens a SQLite database kept under Databases in the persistent data folder, copying it there
 * from streaming assets first if it is not yet present. Load starts LoadCo as a coroutine on
 * SlaveMB.Self. LoadCo either opens the existing persistent copy, or fetches the bundled file,
 * writes it out and opens that. onComplete receives this instance only after Connection has been
 * set.
 */
using System;
using System.Collections;
using SQLite;
using UnityEngine;
using System.IO;

public class DataService
{
	private const string BASE_PATH = "Databases";

	private SQLiteConnection connection;
	private readonly string fileIdentifier;

	public DataService (string databasePath)
	{
		fileIdentifier = Path.Combine(BASE_PATH, databasePath);
	}

	/// <summary>
	/// Null until LoadFromPath runs, so read it only inside or after the onComplete callback.
	/// </summary>
	public SQLiteConnection Connection
	{
		get { return connection; }
	}

	public virtual void Load (Action<DataService> onComplete)
	{
		SlaveMB.Self.StartCoroutine(LoadCo(onComplete));
	}

	private IEnumerator LoadCo (Action<DataService> onComplete)
	{
		Debug.Log("Loading: " + fileIdentifier);

		string targetLocation = string.Empty;

		string persistentDBPath = Path.Combine(Application.persistentDataPath, fileIdentifier);
		string persistentDBPathWithoutFileName = Path.Combine(Application.persistentDataPath, BASE_PATH);

		if(!Directory.Exists(persistentDBPathWithoutFileName)){
			Directory.CreateDirectory(persistentDBPathWithoutFileName);
		}

		Debug.Log("PersistentDBPath generated: " + persistentDBPath);
		if (File.Exists(persistentDBPath))
		{
			targetLocation = persistentDBPath;
			LoadFromPath(targetLocation, onComplete);
			yield break;
		}

		Debug.Log("Database not in Persistent path");
		
		string androidPath = Path.Combine(Application.streamingAssetsPath, fileIdentifier);
		byte[] bytes = null;
		// Streaming assets addressed by URL, such as those inside an Android package, cannot be
		// read with File, so those paths are fetched with WWW instead.
		if (androidPath.Contains("://"))
		{
			using (var androidDBPath = new WWW(androidPath))
			{
				while (!androidDBPath.isDone)
				{
					yield return null;
				}

				// A failed fetch throws like a missing file below, so no empty copy is saved.
				if (!string.IsNullOrEmpty(androidDBPath.error))
				{
					throw new FileNotFoundException(androidDBPath.error, androidPath);
				}

				bytes = androidDBPath.bytes;
			}
		}
		else
		{
			bytes = File.ReadAllBytes(androidPath);
		}

		// Later loads then take the early branch above and open this writable copy rather than the
		// bundled file.
		File.WriteAllBytes(persistentDBPath, bytes);
		
		LoadFromPath(persistentDBPath, onComplete);

		yield break;
	}

	private void LoadFromPath (string path, Action<DataService> onComplete)
	{
		Debug.Log("Database loading from: " + path);
		connection = new SQLiteConnection(path, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, storeDateTimeAsTicks: false);
		
		onComplete.Invoke(this);
	}
}
