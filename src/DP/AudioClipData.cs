/*
 * Identifies an audio clip by id and builds its file path from the current localization language,
 * so one id maps to a file per language. Equality and hashing use only the id.
 */
using System;
using System.IO;

namespace Braravex.DP
{
	public class AudioClipData
	{
		
		#region Constants

		private const string BASE_PATH = "tracks";
		private const string FORMAT = "mp3";
		
		#endregion
		
		
		private readonly string id;
		
		#region Constructors

		public AudioClipData(string id)
		{
			this.id = id;
		}

		#endregion

		#region Properties

		public string Id
		{
			get { return id; }
		}

		public string Path
		{
			get
			{
				string currentLanguageCode = I2.Loc.LocalizationManager.CurrentLanguageCode;
				// Rebuilt on every read, so it follows language changes; id "intro" with code "en"
				// gives "tracks/en/intro.mp3".
				string str = String.Format("{0}/{1}/{2}.{3}", BASE_PATH, currentLanguageCode, Id, FORMAT);
				return str;
			}
		}
		
		#endregion
		
		#region Class Functions
		
		public override string ToString()
		{
			return string.Format("[AudioClipData: Id={0}, Path={1}]", Id, Path);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			if (ReferenceEquals(this, obj))
			{
				return true;
			}
			// An exact type check, so subclass instances never compare equal.
			if (obj.GetType() != typeof (AudioClipData))
			{
				return false;
			}
			AudioClipData other = (AudioClipData) obj;
			return Id == other.Id;
		}

		public override int GetHashCode()
		{
			string str = Id;
			// A null id hashes to 0, matching Equals, which treats two null ids as equal.
			return str != null ? str.GetHashCode() : 0;
		}
		
		#endregion
	}
}
