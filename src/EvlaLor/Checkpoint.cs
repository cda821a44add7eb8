namespace EvlaLor
{
	/// <summary>
	/// Serialized with JsonUtility inside Checkpoints. storyKnot is the key CheckpointManager uses
	/// to find and replace entries, and it must not be null there.
	/// </summary>
	[System.Serializable]
	public class Checkpoint
	{
		// Template

		// Location Constraint, the last knot. Should always be actual story progression.
		// These represent pieces of content in the story, such as battle prep, an event, etc. This knot determines which checkpoints are available for use.
		public string location;

		// Get me outta here and go... to this knot!
		// These are typically locations such as a prompt, battle, town, etc. The things that actually change the story state and require being updated.
		// Often more advanced/farther along than the location, since you need to get an idea of which choices are available... and these are also used as the actual checkpoints for loading.
		public string storyKnot;
		/// <summary>
		/// Both hold JSON kept as plain strings. Re-adding a checkpoint with the same storyKnot
		/// replaces only these two fields; location keeps its first value.
		/// </summary>
		public string storyStateJSON;
		public string notesStateJSON;

		/// <summary>
		/// Leaves every field null.
		/// </summary>
		public Checkpoint()
		{

		}

		public Checkpoint(string location, string storyKnot, string storyStateJSON, string notesStateJSON)
		{
			this.location = location;
			this.storyKnot = storyKnot;
			this.storyStateJSON = storyStateJSON;
			this.notesStateJSON = notesStateJSON;
		}
	}

}
