/*
 * Wraps a term name for the I2 Localization manager and resolves it to text in the current
 * language on demand. Static fields declare the known terms, each created from a string through
 * the implicit conversion. Converting an instance back to a string calls GetTranslation. That
 * method prefixes the term with the category, asks LocalizationManager for it and fills
 * placeholders from other keys. On failure it logs a warning and returns a diagnostic string.
 * SetLanguageCode and SetLanguage switch the manager's current language for the whole app, falling
 * back to English, so later translations follow it.
 */
using System;
using Braravex.Extensions;
using I2.Loc;
using UnityEngine;

namespace Braravex.Unity.Engine.Localization
{
    [Serializable]
    public class LocalizationKey
    {

        /// <summary>
        /// The first two constants head the diagnostic text GetTranslation returns when a term is
        /// missing or translates to empty.
        /// </summary>
        private const string KEY_NOT_FOUND = "MISSING_KEY";
        private const string TRANSLATION_NOT_FOUND = "MISSING_TRANSLATION";
        /// <summary>
        /// Used when SetLanguage is given a name the manager does not know.
        /// </summary>
        private const string DEFAULT_LANGUAGE = "English";
        /// <summary>
        /// Every term is looked up under this category, as "Localization/APP_TITLE".
        /// </summary>
        private const string PREFIX = "Localization";

        /// <summary>
        /// Each field is built from a string literal through the implicit conversion below, with no
        /// placeholders.
        /// </summary>
        public static readonly LocalizationKey APP_TITLE = "APP_TITLE";

        public static readonly LocalizationKey TXT_BTN_CONFIRM_GENERIC_1 = "TXT_BTN_CONFIRM_GENERIC_1";
        public static readonly LocalizationKey TXT_BTN_CONFIRM_GENERIC_2 = "TXT_BTN_CONFIRM_GENERIC_2";
        public static readonly LocalizationKey TXT_BTN_CANCEL_GENERIC = "TXT_BTN_CANCEL_GENERIC";

        public static readonly LocalizationKey TXT_TITLE_SHORT = "TXT_TITLE_SHORT";
        public static readonly LocalizationKey TXT_TITLE_BECOME_A_GAME = "TXT_TITLE_BECOME_A_GAME";

        public static readonly LocalizationKey LBL_ERROR_TEXT_PRE_EVENT_NO_INTERNET = "LBL_ERROR_TEXT_PRE_EVENT_NO_INTERNET";
        public static readonly LocalizationKey LBL_ERROR_TEXT_PRE_EVENT_NOT_AT_LOCATION = "LBL_ERROR_TEXT_PRE_EVENT_NOT_AT_LOCATION";
        public static readonly LocalizationKey LBL_ERROR_TEXT_PRE_EVENT_AT_LOCATION = "LBL_ERROR_TEXT_PRE_EVENT_AT_LOCATION";

        public static readonly LocalizationKey TXT_LOADING_CONSOLE = "TXT_LOADING_CONSOLE";
        public static readonly LocalizationKey TXT_CONSOLE_WAITING_FOR_INPUT = "TXT_CONSOLE_WAITING_FOR_INPUT";
        public static readonly LocalizationKey TXT_CONSOLE_SCANNING = "TXT_CONSOLE_SCANNING";
        public static readonly LocalizationKey TXT_CONSOLE_SCAN_INTERRUPTED = "TXT_CONSOLE_SCAN_INTERRUPTED";
        public static readonly LocalizationKey TXT_CONSOLE_SCAN_INITIALIZING = "TXT_CONSOLE_SCAN_INITIALIZING";
        public static readonly LocalizationKey TXT_CONSOLE_SCAN_REINITIALIZING = "TXT_CONSOLE_SCAN_REINITIALIZING";
        public static readonly LocalizationKey TXT_CONSOLE_SCAN_LOADING_1 = "TXT_CONSOLE_SCAN_LOADING_1";
        public static readonly LocalizationKey TXT_CONSOLE_SCAN_LOADING_2 = "TXT_CONSOLE_SCAN_LOADING_2";
        public static readonly LocalizationKey TXT_CONSOLE_SCAN_LOADING_3 = "TXT_CONSOLE_SCAN_LOADING_3";
        public static readonly LocalizationKey TXT_CONSOLE_SCAN_LOADING_4 = "TXT_CONSOLE_SCAN_LOADING_4";
        public static readonly LocalizationKey TXT_CONSOLE_SCAN_LOADING_5 = "TXT_CONSOLE_SCAN_LOADING_5";
        public static readonly LocalizationKey TXT_CONSOLE_SCAN_LOADING_6 = "TXT_CONSOLE_SCAN_LOADING_6";
        public static readonly LocalizationKey TXT_CONSOLE_SCAN_LOADING_7 = "TXT_CONSOLE_SCAN_LOADING_7";
        public static readonly LocalizationKey TXT_CONSOLE_SCAN_LOADING_8 = "TXT_CONSOLE_SCAN_LOADING_8";
        public static readonly LocalizationKey TXT_PERSONALITYSCAN_STAND_BY = "TXT_PERSONALITYSCAN_STAND_BY";
        public static readonly LocalizationKey TXT_CONSOLE_SCAN_LOADING_DONE = "TXT_CONSOLE_SCAN_LOADING_DONE";
        public static readonly LocalizationKey TXT_MORE_INFORMATION = "TXT_MORE_INFORMATION";
        public static readonly LocalizationKey LNK_MORE_INFORMATION = "LNK_MORE_INFORMATION";
        
        public static readonly LocalizationKey TXT_TUTORIAL_SUCCESS = "TXT_TUTORIAL_SUCCESS";

        public static readonly LocalizationKey TXT_PNLERROR_ERROR = "TXT_PNLERROR_ERROR";
        public static readonly LocalizationKey TXT_PNLERROR_CONSOLE_STOPPED_INIT = "TXT_PNLERROR_CONSOLE_STOPPED_INIT";
        public static readonly LocalizationKey TXT_PNLERROR_CONSOLE_ERROR = "TXT_PNLERROR_CONSOLE_ERROR";
        public static readonly LocalizationKey TXT_PNLERROR_CONSOLE_GPS_FAILED = "TXT_PNLERROR_CONSOLE_GPS_FAILED";
        public static readonly LocalizationKey TXT_PNLERROR_CONSOLE_GPS_SUCCESSFUL = "TXT_PNLERROR_CONSOLE_GPS_SUCCESSFUL";
        public static readonly LocalizationKey TXT_PNLERROR_CONSOLE_DATE_INCORRECT_LOCATION_INCORRECT = "TXT_PNLERROR_CONSOLE_DATE_INCORRECT_LOCATION_INCORRECT";
        public static readonly LocalizationKey TXT_PNLERROR_CONSOLE_DATE_INCORRECT_LOCATION_CORRECT = "TXT_PNLERROR_CONSOLE_DATE_INCORRECT_LOCATION_CORRECT";
        public static readonly LocalizationKey TXT_PNLERROR_CONSOLE_WAIT_CYCLE_LOCATION_INCORRECT = "TXT_PNLERROR_CONSOLE_WAIT_CYCLE_LOCATION_INCORRECT";
        public static readonly LocalizationKey TXT_PNLERROR_CONSOLE_WAIT_CYCLE_LOCATION_CORRECT = "TXT_PNLERROR_CONSOLE_WAIT_CYCLE_LOCATION_CORRECT";
        public static readonly LocalizationKey TXT_PNLERROR_CONSOLE_ERROR_NO_INTERNET = "TXT_PNLERROR_CONSOLE_ERROR_NO_INTERNET";
        public static readonly LocalizationKey TXT_PNLERROR_CONSOLE_WAIT_CYCLE_NO_INTERNET = "TXT_PNLERROR_CONSOLE_WAIT_CYCLE_NO_INTERNET";

        public static readonly LocalizationKey TXT_PNLDURINGEVENT_BTN_CONFIRM = "TXT_PNLDURINGEVENT_BTN_CONFIRM";
        public static readonly LocalizationKey TXT_PNLDURINGEVENT_INPUT_CODE = "TXT_PNLDURINGEVENT_INPUT_CODE";

        public static readonly LocalizationKey TXT_PNLENDGAME_HEADER = "TXT_PNLENDGAME_HEADER";
        public static readonly LocalizationKey TXT_PNLENDGAME_CONSOLE_REQUEST_QUIT_1 = "TXT_PNLENDGAME_CONSOLE_REQUEST_QUIT_1";
        public static readonly LocalizationKey TXT_PNLENDGAME_CONSOLE_EXECUTE_QUIT_1 = "TXT_PNLENDGAME_CONSOLE_EXECUTE_QUIT_1";
        public static readonly LocalizationKey TXT_PNLENDGAME_CONSOLE_EXECUTE_QUIT_2 = "TXT_PNLENDGAME_CONSOLE_EXECUTE_QUIT_2";

        public static readonly LocalizationKey TXT_PNLPERSONALITYSCAN_INPUT_HEADER = "TXT_PNLPERSONALITYSCAN_INPUT_HEADER";
        public static readonly LocalizationKey TXT_PNLPERSONALITYSCAN_ADVERTISEMENT = "TXT_PNLPERSONALITYSCAN_ADVERTISEMENT";
        public static readonly LocalizationKey LNK_PNLPERSONALITYSCAN_ADVERTISEMENT = "LNK_PNLPERSONALITYSCAN_ADVERTISEMENT";

        public static readonly LocalizationKey TXT_PNLVICTORY_HEADER = "TXT_PNLVICTORY_HEADER";
        public static readonly LocalizationKey TXT_PNLVICTORY_CONSOLE_1 = "TXT_PNLVICTORY_CONSOLE_1";
        public static readonly LocalizationKey TXT_PNLVICTORY_CONSOLE_2 = "TXT_PNLVICTORY_CONSOLE_2";
        public static readonly LocalizationKey TXT_PNLVICTORY_CONSOLE_3 = "TXT_PNLVICTORY_CONSOLE_3";

        public static readonly LocalizationKey TXT_PNLEVENTOVER_HEADER = "TXT_PNLEVENTOVER_HEADER";
        public static readonly LocalizationKey TXT_PNLEVENTOVER_CONSOLE_1 = "TXT_PNLEVENTOVER_CONSOLE_1";
        public static readonly LocalizationKey TXT_PNLEVENTOVER_CONSOLE_2 = "TXT_PNLEVENTOVER_CONSOLE_2";
        public static readonly LocalizationKey TXT_PNLEVENTOVER_CONSOLE_3 = "TXT_PNLEVENTOVER_CONSOLE_3";

		/// <summary>
		/// The manager maps the code to a language name, which then goes through SetLanguage and
		/// its fallback check.
		/// </summary>
		public static void SetLanguageCode (string languageCode)
		{
			var language = LocalizationManager.GetLanguageFromCode (languageCode);
			SetLanguage (language);
		}
		
		public static void SetLanguage (string language)
		{
			// An unknown language falls back to English rather than leaving the manager's current
			// language as it was.
			if (!LocalizationManager.HasLanguage (language, true, true))
			{
				language = DEFAULT_LANGUAGE;
			}

			// This changes the language for the whole app, so every later GetTranslation call
			// resolves in it.
			LocalizationManager.CurrentLanguage = language;
			var languages = LocalizationManager.GetAllLanguages();
			
			// Logs the chosen language, its code and the loaded languages for diagnosis.
			Debug.Log(("<color=green>SetLanguage@LocalizationKey: " +
			           "Language= " + LocalizationManager.CurrentLanguage + " / " + LocalizationManager.CurrentLanguageCode + ".\n" +
			           "Loaded Language Dump:\n" + languages.ToString("\n") + "</color>"));
		}

		public string GetTranslation ()
		{
			var usedKey = key;

			// When a keys array is set, one entry chosen by Random() replaces key for this call,
			// so repeated calls can give different texts.
			if (keys != null)
			{
				usedKey = keys.Random();
			}

			string result = string.Empty;
			var languageCode = LocalizationManager.CurrentLanguageCode;
			// For APP_TITLE this gives "Localization/APP_TITLE".
			var fullKey = string.Format ("{0}/{1}", PREFIX, usedKey);

			if (LocalizationManager.TryGetTermTranslation (fullKey, out result))
			{

				// Each placeholder is itself translated and passed to string.Format in turn. For
				// "Score: {0}" and one placeholder translating to "10", the result is "Score: 10".
				// A key made with no placeholders gets an empty array, so the loop does nothing.
				if(placeholders != null)
				{
					foreach(var placeholder in placeholders) {
						result = string.Format(result, placeholder.GetTranslation());
					}
				}

				// A term that exists but has an empty translation is reported as
				// MISSING_TRANSLATION, so the caller gets visible text instead of a blank.
				if (string.IsNullOrEmpty (result))
				{
					// For example "MISSING_TRANSLATION (Key:APP_TITLE,
					// FullKey:Localization/APP_TITLE, LanguageCode:en)", which is also logged as a
					// warning.
					var errorString = string.Format ("{0} (Key:{1}, FullKey:{2}, LanguageCode:{3})", TRANSLATION_NOT_FOUND, key, fullKey, languageCode);
					Debug.LogWarning (errorString);
					return errorString;
				}

				return result;
			}

			// The term is absent from the manager; the same layout is returned with MISSING_KEY
			// and logged.
			var errorString2 = string.Format ("{0} (Key:{1}, FullKey:{2}, LanguageCode:{3})", KEY_NOT_FOUND, key, fullKey, languageCode);
			Debug.LogWarning (errorString2);

			return errorString2;
		}

		/// <summary>
		/// Term name without the category prefix; it also appears in the diagnostics.
		/// </summary>
		private readonly string key;
		private readonly string[] keys;
		/// <summary>
		/// Other keys whose translations fill the format slots of this one, applied in array order.
		/// </summary>
		private readonly LocalizationKey[] placeholders;

	    public LocalizationKey(string key, params LocalizationKey[] placeholders)
	    {
	        this.key = key;
	        this.placeholders = placeholders;
	    }

        /// <summary>
        /// Translates at the moment of conversion, so the text follows the current language;
        /// converting a null reference throws NullReferenceException.
        /// </summary>
        public static implicit operator string(LocalizationKey key)
        {
            return key.GetTranslation();
        }

        /// <summary>
        /// Lets a string be used wherever a key is expected, as the static fields do.
        /// </summary>
        public static implicit operator LocalizationKey(string key)
        {
            return new LocalizationKey(key);
        }
    }
}
