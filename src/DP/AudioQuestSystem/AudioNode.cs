/*
 * Describes one step of an audio quest, with its candidate track ids and the choices that lead
 * onward. Two nodes are equal when their ids match.
 */
using System.Collections.Generic;
using Braravex.Engine;
using Braravex.Extensions;
using Braravex.Unity.Engine.Localization;

namespace Braravex.DP.AudioQuestSystem
{
	public class AudioNode
	{
		public AudioNode()
		{
		}

		public int id { get; set; }

		public IList<string> tracks { get; set; }

		public IList<AudioChoice> choices { get; set; }

		public override string ToString()
		{
			return string.Format("[AudioNode: id={0}, tracks={1}, choices={2}]",
				id,
				tracks.ToString(","),
				choices.ToString(","));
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
			// The exact type check means a subclass instance never equals an AudioNode.
			if (obj.GetType() != typeof(AudioNode))
			{
				return false;
			}
			var other = (AudioNode)obj;
			// Equality rests on id alone, matching GetHashCode, so nodes work as dictionary keys
			// even when separately deserialized copies are used.
			return id == other.id;
		}

		public override int GetHashCode()
		{
			return id.GetHashCode();
		}
	}
}
