// Stand-in for Unity: reads the plain-text scene and prefab files that take the place of Unity's .unity/.prefab files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
	/// <summary>
	/// One object a line, two spaces of indentation a nesting level, '#' starts a comment line:
	/// <c>Name [inactive]: RectTransform, Image("Sprites/Blank"), Text("a \"b\""), Braravex.DP.PnlCompass</c>.
	/// Builds the objects (not yet live); Host.Wake makes them live and wakes them.
	/// </summary>
	internal static class SceneLoader
	{
		internal static GameObject LoadPrefab(string file) { return Build(file)[0]; }

		internal static List<GameObject> Build(string file)
		{
			var roots = new List<GameObject>();
			var stack = new List<GameObject>();
			var lines = File.ReadAllLines(file);
			for (int n = 0; n < lines.Length; n++)
			{
				var line = lines[n].TrimEnd();
				var body = line.Trim();
				if (body.Length == 0 || body.StartsWith("#")) continue;
				int depth = (line.Length - line.TrimStart().Length) / 2;
				if (depth > stack.Count) throw new FormatException(file + ":" + (n + 1) + ": indented too far");
				int colon = body.IndexOf(':');
				var name = (colon < 0 ? body : body.Substring(0, colon)).Trim();
				bool inactive = name.EndsWith("[inactive]");
				if (inactive) name = name.Substring(0, name.Length - "[inactive]".Length).Trim();
				var components = colon < 0 ? new List<string[]>() : Split(body.Substring(colon + 1));
				var go = new GameObject(name, components.Exists(c => c[0] == "RectTransform"), false) { selfActive = !inactive };
				stack.RemoveRange(depth, stack.Count - depth);
				if (depth > 0) go.transform.SetParentRaw(stack[depth - 1].transform);
				else roots.Add(go);
				stack.Add(go);
				foreach (var c in components)
				{
					if (c[0] == "RectTransform" || c[0] == "Transform") continue;
					var type = Host.FindType(c[0]);
					if (type == null)
					{
						Debug.LogWarning(file + ":" + (n + 1) + ": unknown component " + c[0]);
						continue;
					}
					var component = go.AddComponent(type);
					if (c[1] == null) continue;
					if (component is Text text) text.text = c[1];
					else if (component is Image image) image.sprite = Resources.Load<Sprite>(c[1]);
				}
			}
			return roots;
		}

		/// <summary>"A, B(\"x, y\")" into (type, argument or null) pairs.</summary>
		private static List<string[]> Split(string s)
		{
			var result = new List<string[]>();
			int i = 0;
			while (i < s.Length)
			{
				while (i < s.Length && (s[i] == ' ' || s[i] == ',')) i++;
				int start = i;
				while (i < s.Length && s[i] != ',' && s[i] != '(') i++;
				var type = s.Substring(start, i - start).Trim();
				string arg = null;
				if (i < s.Length && s[i] == '(')
				{
					var sb = new StringBuilder();
					i = s.IndexOf('"', i) + 1;
					for (; i < s.Length && s[i] != '"'; i++)
					{
						if (s[i] == '\\' && i + 1 < s.Length) sb.Append(s[++i] == 'n' ? '\n' : s[i]);
						else sb.Append(s[i]);
					}
					arg = sb.ToString();
					i = s.IndexOf(')', i) + 1;
					if (i == 0) i = s.Length;
				}
				if (type.Length > 0) result.Add(new[] { type, arg });
			}
			return result;
		}
	}
}
