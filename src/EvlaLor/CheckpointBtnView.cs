/*
 * Enables the checkpoint button once at least one checkpoint is stored, and opens the checkpoint
 * manager through StoryController when the button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor
{
  [RequireComponent(typeof(Button))]
  public class CheckpointBtnView : MonoBehaviour
  {
    #region Methods

    // Use this for initialization
    void Start ()
    {
      this.checkpointBtn                            = GetComponent<Button>();

      // Start sets the initial state both ways: enabled when checkpoints exist, disabled when
      // there are none.
      this.checkpointBtn.interactable               = (CheckpointManager.Instance.CheckpointsStorage.checkpoints.Count > 0);
    }

    public void setCheckPointInteractable(bool isActive) {
      this.checkpointBtn.interactable           = isActive;
    }

    public void onClickCheckpointButton() {
      StoryController.Instance.ShowCheckpointsManager();
    }
    
    // Update is called once per frame
    void Update ()
    {
      // Update only ever enables the button. While any checkpoint exists, a
      // setCheckPointInteractable(false) call is overridden on the next frame.
      if (CheckpointManager.Instance.CheckpointsStorage.checkpoints.Count > 0)
      {
        this.checkpointBtn.interactable             = true;
      }
    }
    #endregion

    #region Variables

    private Button checkpointBtn;

    #endregion
  }
}
