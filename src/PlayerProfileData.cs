/*
 * Stores a player's story id. Json.NET uses the int constructor, while the parameterless one draws
 * a random non-negative id.
 */
using System;
using Newtonsoft.Json;

namespace Braravex {
	public class PlayerProfileData {
		private readonly int storyId;
		public int StoryId { get {
			return storyId;
		} }
		
		[JsonConstructor]
		public PlayerProfileData (int storyId) {
			this.storyId = storyId;
		}
		
		public PlayerProfileData () {
			Random rand = new Random();
			var newStoryId = rand.Next();
			this.storyId = newStoryId;
		}
	}
}
