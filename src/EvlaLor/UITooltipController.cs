/*
 * Shows one tooltip view, created in Start under StoryController's canvas transform, below
 * whichever UI object the pointer enters, and hides it on exit. The tooltip text comes from the
 * Text components under the hovered object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor
{
  public class UITooltipController : MonoBehaviour
  {
    public MurkUITooltipView UITooltipViewPrefab;
    private MurkUITooltipView _UITooltipView;
    private Camera UICamera;
    
    void Start()
    {
      if (_UITooltipView == null)
      {
        _UITooltipView = GameObject.Instantiate(UITooltipViewPrefab);
        _UITooltipView.transform.SetParent(StoryController.Instance.canvasTransform, false);
      }
      UICamera = StoryController.Instance.UICamera;
    }

    // Gets called when the Pointer
    // goes over our button.
    public void OnPointerEnter(GameObject uiObject)
    {
      Text[] textObjects = uiObject.GetComponentsInChildren<Text>();
      if (textObjects.Length == 0)
      {
        return;
      }

      // Slots whose first text reads "empty" get no tooltip.
      if (uiObject.GetComponentInChildren<Text>().text.Equals("empty"))
      {
        return;
      }

      _UITooltipView.AdjustFont();

      // Exactly two texts fill the body and the description. With any other count, only the first
      // text is shown and the description is hidden.
      if (textObjects.Length == 2)
      {
        _UITooltipView.body.text = textObjects[0].text;
        _UITooltipView.desc.gameObject.SetActive(true);
        _UITooltipView.desc.text = textObjects[1].text;
      }
      else
      {
        _UITooltipView.body.text = uiObject.GetComponentInChildren<Text>().text;
        _UITooltipView.desc.gameObject.SetActive(false);
      }

      _UITooltipView.FadeIn(0.5f);

      Vector3 tooltipPos = uiObject.GetComponent<RectTransform>().position;
      Vector3[] corners = new Vector3[4];
      uiObject.GetComponent<RectTransform>().GetWorldCorners(corners);
      float topHeight = corners[1].y;
      float bottomHeight = corners[0].y;
      float buttonHeight = topHeight - bottomHeight;
      // GetWorldCorners returns bottom-left first and top-left second, so their y difference is
      // the object's world height. The tooltip sits 1.1 heights below the object's pivot, e.g. 44
      // units lower for a height of 40.
      tooltipPos.y -= (buttonHeight * 1.1f);

      _UITooltipView.rectTransform.position = tooltipPos;
    }

    // Gets called when the Pointer
    // moves away from our button.    
    public void OnPointerExit()
    {
      // A running fade is stopped before Hide so the tooltip disappears at once.
      if(_UITooltipView.alphaTween.tweening){
        _UITooltipView.alphaTween.Stop();
      }
      _UITooltipView.Hide();
    }

    void Update()
    {
    }
  }

}
