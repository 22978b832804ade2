/*
 * Three localization helpers. SetLanguage switches LocalizationManager to its configured language
 * only when that language exists. RegisterGlobalParameters stays registered as a parameter source
 * while enabled. ScriptLocalization routes every Get overload to GetTermTranslation.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

namespace I2.Loc
{
	[AddComponentMenu("I2/Localization/SetLanguage")]
	public class SetLanguage : MonoBehaviour
	{
		public string	_Language;

		void OnClick() { ApplyLanguage(); }

		public void  ApplyLanguage()
		{
			if (LocalizationManager.HasLanguage( _Language ))
				LocalizationManager.CurrentLanguage = _Language;
		}
	}

	public class RegisterGlobalParameters : MonoBehaviour, ILocalizationParamsManager
	{
		
		public virtual void OnEnable()
		{
			// The Contains check keeps a re-enabled component from being listed twice and from
			// triggering another full relocalization.
			if( !LocalizationManager.ParamManagers.Contains( this ))
			{
				LocalizationManager.ParamManagers.Add( this );
				LocalizationManager.LocalizeAll(true);
			}
		}
		public virtual void OnDisable()
		{
			LocalizationManager.ParamManagers.Remove( this );
		}

		/// <summary>
		/// Returns null for every name here; subclasses override it to supply values.
		/// </summary>
		public virtual string GetParameterValue( string ParamName ) {return null;}
	}

	public static class ScriptLocalization
	{
		public static string Get( string Term )
		{
			// Defaults the right-to-left fix to the current language's direction and the line
			// length to 0.
			return Get( Term, LocalizationManager.IsRight2Left, 0 );
		}
		public static string Get( string Term, bool FixForRTL )
		{
			return Get( Term, FixForRTL, 0 );
		}
		public static string Get( string Term, bool FixForRTL, int maxLineLengthForRTL )
		{
			return LocalizationManager.GetTermTranslation( Term, FixForRTL, maxLineLengthForRTL);
		}
	}
}
