// Replaces I2 Localization's LocalizationManager and ILocalizationParamsManager (I2.Loc): only the
// members the game calls, with the terms read from one plain terms file in Resources.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
	/// <summary>
	/// Gives a registered parameter's value by name.
	/// </summary>
	public interface ILocalizationParamsManager
	{
		string GetParameterValue(string ParamName);
	}

	/// <summary>
	/// Terms by name in the current language. They come from Resources/I2Languages.txt: UTF-8,
	/// tab-separated, first row "Key" then one column a language written "Name [code]"
	/// (e.g. "English [en]"), then one row a term: full term name (e.g. "Localization/APP_TITLE")
	/// and its text per language, with "\n" for a line break. The first language is current
	/// until another is set.
	/// </summary>
	public static class LocalizationManager
	{
		/// <summary>
		/// Registered parameter sources; no term of the game uses a parameter.
		/// </summary>
		public static List<ILocalizationParamsManager> ParamManagers = new List<ILocalizationParamsManager>();

		/// <summary>
		/// Only left-to-right languages ship.
		/// </summary>
		public static bool IsRight2Left { get { return false; } }

		/// <summary>
		/// Setting a language that is not loaded keeps the current one.
		/// </summary>
		public static string CurrentLanguage
		{
			get { Load(); return names[current]; }
			set { Load(); if (names.Contains(value)) current = names.IndexOf(value); }
		}

		public static string CurrentLanguageCode { get { Load(); return codes[current]; } }

		public static List<string> GetAllLanguages()
		{
			Load();
			return new List<string>(names);
		}

		/// <summary>
		/// Empty for a language that is not loaded.
		/// </summary>
		public static string GetLanguageCode(string language)
		{
			Load();
			return names.Contains(language) ? codes[names.IndexOf(language)] : string.Empty;
		}

		/// <summary>
		/// Null for a code that is not loaded.
		/// </summary>
		public static string GetLanguageFromCode(string code)
		{
			Load();
			return codes.Contains(code) ? names[codes.IndexOf(code)] : null;
		}

		/// <summary>
		/// Exact name match; the flags are taken for the called form and change nothing.
		/// </summary>
		public static bool HasLanguage(string language, bool allowDiscardingRegion = true, bool initialize = true)
		{
			Load();
			return names.Contains(language);
		}

		/// <summary>
		/// True when the term exists; its text may then be empty in the current language.
		/// </summary>
		public static bool TryGetTermTranslation(string term, out string translation)
		{
			Load();
			string[] texts;
			translation = terms.TryGetValue(term, out texts) ? texts[current] : null;
			return texts != null;
		}

		/// <summary>
		/// Null for a missing term.
		/// </summary>
		public static string GetTermTranslation(string term, bool fixForRTL, int maxLineLengthForRTL)
		{
			string translation;
			TryGetTermTranslation(term, out translation);
			return translation;
		}

		/// <summary>
		/// The game sets every text from code when it shows it, so no component waits to be
		/// localized again.
		/// </summary>
		public static void LocalizeAll(bool force)
		{
		}

		private static List<string> names;
		private static List<string> codes;
		private static Dictionary<string, string[]> terms;
		private static int current;

		private static void Load()
		{
			if (terms != null)
			{
				return;
			}

			names = new List<string>();
			codes = new List<string>();
			terms = new Dictionary<string, string[]>();
			var lines = Resources.Load<TextAsset>("I2Languages").text.Replace("\r", "").Split('\n');
			var header = lines[0].Split('\t');
			for (int i = 1; i < header.Length; i++)
			{
				// "English [en]" gives the name "English" and the code "en".
				int open = header[i].IndexOf('[');
				names.Add(header[i].Substring(0, open).Trim());
				codes.Add(header[i].Substring(open + 1, header[i].IndexOf(']') - open - 1));
			}

			for (int i = 1; i < lines.Length; i++)
			{
				if (lines[i].Length == 0)
				{
					continue;
				}

				var cells = lines[i].Split('\t');
				var texts = new string[names.Count];
				for (int j = 0; j < texts.Length; j++)
				{
					texts[j] = j + 1 < cells.Length ? cells[j + 1].Replace("\\n", "\n") : string.Empty;
				}
				terms[cells[0]] = texts;
			}
		}
	}
}
