/*
 * Reports the executing assembly's version and can show it briefly as an on-screen overlay. Init
 * logs the version and, when asked, builds a persistent overlay canvas with a text object. A
 * coroutine on an added component destroys the canvas after the given duration.
 */
using System;
using System.Collections;
using System.Reflection;
using Braravex.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.Unity.Engine
{
	public static class VersionNumberHandler
	{
		public static string VersionNumber
		{
			get
			{
				// Computed on first access and cached, because the assembly version cannot change
				// while the app runs.
				if(versionNumber == null)
				{
					versionNumber = Assembly.GetExecutingAssembly().GetName().Version.ToString();
				}
				return versionNumber;
			}
		}

		public static string displayVersion;
		private static float showVersionInformationDuration;
		private static string versionNumber;
		/// <summary>
		/// One percent of the canvas size kept free on each side through the text's anchors.
		/// </summary>
		private static readonly Vector2 padding = new Vector2(.01f, .01f);
		private static GameObject uiObject;

		/// <summary>
		/// RECOMMENDATION: Disable version information display for end-user builds.
		/// </summary>
		/// <param name="showVersionInformation">Do not show version information normally</param>
		public static void Init(bool showVersionInformation, float duration = 10f,
			TextAnchor alignment = TextAnchor.UpperLeft)
		{
			showVersionInformation = showVersionInformation;
			showVersionInformationDuration = duration;
			Debug.Log(string.Format("Currently running version is {0}", VersionNumber));
			if(showVersionInformation)
			{
				DrawVersionNumber(duration, alignment);
			}
		}

		private static void DrawVersionNumber(float duration, TextAnchor alignment)
		{
			// Each call creates a new object and replaces the one stored in uiObject.
			uiObject = new GameObject("VersionNumber");
			// Kept across scene loads so the overlay stays for its full duration.
			UnityEngine.Object.DontDestroyOnLoad(uiObject);
			// A static class cannot run coroutines, so this component hosts the hide coroutine.
			var monobehaviour = uiObject.AddComponent<VersionNumberMB>();
			var canvas = uiObject.AddComponent<Canvas>();
			canvas.renderMode = RenderMode.ScreenSpaceOverlay;
			var canvasScaler = uiObject.AddComponent<CanvasScaler>();
			canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
			// A value of 1 scales by height alone against the 1080 reference height.
			canvasScaler.matchWidthOrHeight = 1f;
			canvasScaler.referenceResolution = new Vector2(1920, 1080);

			var goTxtVersionNumber = new GameObject("TxtVersionNumber");
			goTxtVersionNumber.transform.SetParent(canvas.transform);
			var rectTransform = goTxtVersionNumber.AddComponent<RectTransform>();
			rectTransform.anchorMin = Vector2.zero + padding;
			rectTransform.anchorMax = Vector2.one - padding;
			rectTransform.StretchToAnchoredPosition();

			var txtVersionNumber = goTxtVersionNumber.AddComponent<Text>();
			txtVersionNumber.text = VersionNumber;
			txtVersionNumber.fontSize = 30;
			// Resources.Load returns null when no font with that name is bundled.
			txtVersionNumber.font = Resources.Load<Font>("OpenSansRegular");
			txtVersionNumber.alignment = alignment;

			monobehaviour.StartCoroutine(HideVersionNumberCo(duration));
		}

		private static IEnumerator HideVersionNumberCo(float duration)
		{
			// WaitForSeconds counts scaled time, so the overlay stays while Time.timeScale is 0.
			yield return new WaitForSeconds(duration);
			UnityEngine.Object.Destroy(uiObject);
		}
	}
}
