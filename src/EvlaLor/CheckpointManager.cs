using UnityEngine;

namespace EvlaLor
{
	/// <summary>
	/// Only the deserialization of checkpointsJSON should occur before awake. 
	/// 
	/// Warden Peregrine stores all checkpoints. 
	/// </summary>
	public class CheckpointManager : MonoBehaviour
	{
		public static CheckpointManager Instance;

		public Checkpoints CheckpointsStorage;

		void Awake()
		{
			// Instance always ends up pointing at the most recently awoken manager.
			Instance = this;

			if (Instance == null)
			{
				Instance = this;
			}
			else if (Instance != this)
			{
				Destroy(gameObject);
			}
		}

		void Start()
		{
			CheckpointsStorage = new Checkpoints();
			// Relies on Main's LocalStorage already being assigned. Empty, "{}" or empty-list JSON
			// leaves a new empty list.
			if (!string.IsNullOrEmpty(MonoSingleton<Main>.Instance.LocalStorage.checkpointsJSON))
				CheckpointsStorage = JsonUtility.FromJson<Checkpoints>(MonoSingleton<Main>.Instance.LocalStorage.checkpointsJSON);
		}

		/// <summary>
		/// Find the checkpoint for the story knot.
		/// </summary>
		public Checkpoint GetCheckpointByStoryKnotID(string knot)
		{
			// Returns the first match by storyKnot, or null with a warning when there is none.
			foreach (Checkpoint checkpoint in CheckpointsStorage.checkpoints)
			{
				if (checkpoint.storyKnot.Equals(knot))
				{
					return checkpoint;
				}
			}

			Debug.LogWarning("No checkpoint found for location: " + knot);
			return null;
		}

		/// <summary>
		/// Tries to add the checkpoint.
		/// </summary>
		/// <param name="checkpoint"></param>
		public void AddCheckpoint(Checkpoint checkpoint)
		{
			// load up the checkpoint, if it is in there by location, replace the notes and json. Otherwise, add new.
			if (GetCheckpointByStoryKnotID(checkpoint.storyKnot) != null)
			{
				// Matching is by storyKnot, so adding the same knot twice keeps one entry with the
				// newer state and notes JSON.
				for (int i = 0; i < CheckpointsStorage.checkpoints.Count; i++)
				{
					if (CheckpointsStorage.checkpoints[i].storyKnot.Equals(checkpoint.storyKnot))
					{
						CheckpointsStorage.checkpoints[i].storyStateJSON = checkpoint.storyStateJSON;
						CheckpointsStorage.checkpoints[i].notesStateJSON = checkpoint.notesStateJSON;
						break;
					}
				}
			}
			else
			{
				// The caller's object itself goes into the list, so later changes to it show up in
				// the stored checkpoints.
				CheckpointsStorage.checkpoints.Add(checkpoint);
			}
		}

		public void StoreCheckpoints()
		{
			// Convert this list of checkpoints to JSON and store it in local storage.
			// Called by Story Controller after a successful battle. 
			MonoSingleton<Main>.Instance.LocalStorage.checkpointsJSON = JsonUtility.ToJson(CheckpointsStorage);
		}

		void OnDestroy()
		{
			// store on exit every battle
			StoreCheckpoints();
		}
	}
}
