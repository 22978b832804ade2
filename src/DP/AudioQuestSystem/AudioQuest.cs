/*
 * Describes an audio quest, with localized text getters, a lookup of nodes by id and the distance
 * from a location to the quest's area. A quest with no geopoint counts as global and is always at
 * distance 0. Equality and hashing use the string id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Braravex.Engine.Map;
using Braravex.Extensions;
using Braravex.Unity.Engine.Localization;

namespace Braravex.DP.AudioQuestSystem
{
	public class AudioQuest
	{
		public string id { get; set; }
		public string title { get; set; }
		public string description { get; set; }
		public string solution_letter { get; set; }
		public string solution_body { get; set; }
		public int priority { get; set; }
		public int start_node { get; set; }
		public GeoPoint geopoint { get; set; } // Optional
		public double radius_m { get; set; } // Optional
		public IList<string> prerequisite_quests { get; set; } // Optional
		public IList<AudioNode> audio_nodes { get; set; }

		/// <summary>
		/// A missing geopoint is what makes a quest global; GetDistance relies on the same test.
		/// </summary>
		public bool IsGlobal { get { return geopoint == null; } }

		public string Title { get { return new LocalizationKey(title).GetTranslation();} }

		public string Description
		{
			get
			{
				// An empty or missing description falls back to a shared default localization key.
				return string.IsNullOrEmpty(description)
					? new LocalizationKey("TXT_DEFAULT_AUDIOQUEST_DESCRIPTION").GetTranslation()
					: new LocalizationKey(description).GetTranslation();
			}
		}

		public string SolutionBody
		{
			get
			{
				return string.IsNullOrEmpty(solution_body)
					? new LocalizationKey("TXT_DEFAULT_SOLUTION_BODY").GetTranslation()
					: new LocalizationKey(solution_body).GetTranslation();
			}
		}

		public AudioNode StartNode { get { return GetNode(start_node); } }

		public AudioNode GetNode(int id)
		{
			// Single throws when no node has the id, and also when more than one does, so node ids
			// must be unique within a quest.
			return audio_nodes.Single(x => x.id == id);
		}

		public double GetDistance(GeoPoint location)
		{
			if (geopoint == null) return 0;
			
			var distance = geopoint.GetDistanceKm(location);
			// Distance is in kilometres and the radius in metres. For example, 2.5 km away with a
			// 500 m radius gives 2.0 km.
			distance = distance - (radius_m / 1000);
			// A point inside the radius would give a negative value: 0.3 km away with a 500 m
			// radius gives -0.2, which is clamped to 0.
			distance = Math.Max(distance, 0);

			return distance;
		}

		public override string ToString()
		{
			return string.Format("[AudioQuest: id={0}, title={1}, start_node={2}, radius_m={3}, prerequisite_quests={4}, audio_nodes={5}]",
				id,
				title,
				start_node,
				radius_m,
				prerequisite_quests.ToString(","),
				audio_nodes.ToString(","));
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
			if (obj.GetType() != typeof(AudioQuest))
			{
				return false;
			}
			var other = (AudioQuest)obj;
			return id == other.id;
		}

		public override int GetHashCode()
		{
			// A null id hashes to 0; two quests with null ids are still equal, because == on two
			// null strings is true.
			return id != null ? id.GetHashCode() : 0;
		}
	}
}
