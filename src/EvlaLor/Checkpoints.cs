/*
 * Wrapper object so JsonUtility can serialize the list.
 */
using System.Collections.Generic;

namespace EvlaLor
{
	// Local Prefs
	[System.Serializable]
	public class Checkpoints
	{
		public List<Checkpoint> checkpoints = new List<Checkpoint>();
	}
}
