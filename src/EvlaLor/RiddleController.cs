/*
 * Creates the riddle view under the StoryController's UI canvas in Awake. In Murk mode it calls
 * FadeIn, SlideRight and SetOnTopLayer on that view whenever the character sheet raises
 * OnRiddleEvent. Answers clicked in the UI are passed on to OnRiddleAnswer subscribers. Instance
 * holds the most recently awakened controller.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor
{
  public class RiddleController : MonoBehaviour
  {
    public delegate void OnRiddleAnswerDelegate(string answer);
    public event OnRiddleAnswerDelegate OnRiddleAnswer;
    public static RiddleController Instance;
    [SerializeField] private RiddleView RiddleViewPrefab;
    private RiddleView _riddleView;

    void Awake()
    {
      Instance = this;
      if (_riddleView == null)
      {
        _riddleView = GameObject.Instantiate(RiddleViewPrefab);
        _riddleView.transform.SetParent(GetComponent<StoryController>().UICanvas.transform, false);
      }
    }

    void Start()
    {
      // init state
      MurkCharacterSheetController characterSheet = CharacterSheetController.Instance as MurkCharacterSheetController;
      if (Main.Instance.IsMurk) characterSheet.OnRiddleEvent += showRiddle;
    }

    private void showRiddle()
    {
      _riddleView.FadeIn(0.2f);
      _riddleView.SlideRight();
      _riddleView.SetOnTopLayer();
    }

    public void onRiddleAnswerClick(string answer){
      if(OnRiddleAnswer != null){
        OnRiddleAnswer(answer);
      }
    }
  }
}
