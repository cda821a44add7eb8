/*
 * Fills a character sheet panel from the character sheet controller singleton and switches between
 * its pages. Init copies life, gold, glory, the second weapon and the troop total into labels,
 * picks one of two skills for each of three slots, and sets each army entry's amount and its
 * CanvasGroup alpha. It then restyles every Text below the panel. OnClickPageBtn marks the chosen
 * button as current and shows only the matching page. Init requires the controller instance to be
 * a DSCharacterSheetController, because every cast uses as and a null result would throw on member
 * access.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor{
  [RequireComponent (typeof (CanvasGroup))]
  public class DSCharacterSheetView : CharacterSheetView {

    /// <summary>
    /// Buttons and pages are matched by index: OnClickPageBtn(i) selects pageBtns[i] and shows
    /// pageAlphas[i].
    /// </summary>
    public Button[] pageBtns;
    public CanvasGroup[] pageAlphas;
    public Text healthValue, moneyValue, gloryValue, secondWeaponTitle, skillOne, skillTwo, skillThree, totalTroopsAmount;
    public Text bearsAmount, deerAmount, wolvesAmount, foxesAmount, steppeRidersAmount, bloodpledgeWarriorsAmount, northblazeKnightsAmount,
      oakleafArchersAmount, darkRegimentsAmount, outremerianKnightsAmount;
    public Image skillOneIcon, skillTwoIcon, skillThreeIcon;
    /// <summary>
    /// Each entry needs a CanvasGroup, looked up in Init; only its alpha is set, to 1 or 0.
    /// </summary>
    public GameObject bears, deer, wolves, foxes, steppeRiders, bloodpledgeWarriors, northblazeKnights, oakleafArchers, darkRegiments, outremerianKnights, siegeMachines, fleet;

    public override void Init(){

      healthValue.text = CharacterSheetController.Instance.Life.ToString();
      moneyValue.text = CharacterSheetController.Instance.Gold.ToString();
      gloryValue.text = CharacterSheetController.Instance.Glory.ToString();
      secondWeaponTitle.text = (CharacterSheetController.Instance as DSCharacterSheetController).SecondWeapon.ToUpper();

      totalTroopsAmount.text = (CharacterSheetController.Instance as DSCharacterSheetController).GetTotalTroops().ToString();

      // All three icons are switched on first, so a slot hidden by an earlier Init shows its icon
      // again once it holds a skill; only the empty branches below switch one off.
      skillOneIcon.gameObject.SetActive (true);
      skillTwoIcon.gameObject.SetActive (true);
      skillThreeIcon.gameObject.SetActive (true);


      // Each slot shows the first of its two skills found, so a character with both strength and
      // agility shows Strength. The icon indexes are strength 0, agility 1, science 2, speech 3,
      // insight 4 and self_control 5; the third slot checks self_control first, so index 5 comes
      // before 4.
      if ((CharacterSheetController.Instance as DSCharacterSheetController).Skills.ContainsItemNamed("strength")) {
        skillOne.text = "Strength";
        skillOneIcon.overrideSprite = characterSheetDialogueView.skillIcons[0];
      } else if((CharacterSheetController.Instance as DSCharacterSheetController).Skills.ContainsItemNamed("agility")) {
        skillOne.text = "Agility";
        skillOneIcon.overrideSprite = characterSheetDialogueView.skillIcons[1];
      } else {
        // With neither skill the label reads Empty and the icon stays hidden until the next Init
        // re-enables it.
        skillOne.text = "Empty";
        skillOneIcon.gameObject.SetActive (false);
      }

      if ((CharacterSheetController.Instance as DSCharacterSheetController).Skills.ContainsItemNamed("science")) {
        skillTwo.text = "Science";
        skillTwoIcon.overrideSprite = characterSheetDialogueView.skillIcons[2];
      } else if((CharacterSheetController.Instance as DSCharacterSheetController).Skills.ContainsItemNamed("speech")) {
        skillTwo.text = "Speech";
        skillTwoIcon.overrideSprite = characterSheetDialogueView.skillIcons[3];
      } else {
        skillTwo.text = "Empty";
        skillTwoIcon.gameObject.SetActive (false);
      }

      if ((CharacterSheetController.Instance as DSCharacterSheetController).Skills.ContainsItemNamed("self_control")) {
        skillThree.text = "Self-control";
        skillThreeIcon.overrideSprite = characterSheetDialogueView.skillIcons[5];
      } else if((CharacterSheetController.Instance as DSCharacterSheetController).Skills.ContainsItemNamed("insight")) {
        skillThree.text = "Insight";
        skillThreeIcon.overrideSprite = characterSheetDialogueView.skillIcons[4];
      } else {
        skillThree.text = "Empty";
        skillThreeIcon.gameObject.SetActive (false);
      }

      /*__________BELOW IS ALL THE ARMY STUFF __________*/

      float showElement = ((CharacterSheetController.Instance as DSCharacterSheetController).IsArmyAssembled()) ? 1 : 0;

      // The four beast entries share one alpha from IsArmyAssembled. Amounts are written whether
      // or not the entry is visible.
      bearsAmount.text = (CharacterSheetController.Instance as DSCharacterSheetController).Bears.ToString();
      bears.GetComponent<CanvasGroup> ().alpha = showElement;

      deerAmount.text = (CharacterSheetController.Instance as DSCharacterSheetController).Deer.ToString();
      deer.GetComponent<CanvasGroup> ().alpha = showElement;

      foxesAmount.text = (CharacterSheetController.Instance as DSCharacterSheetController).Foxes.ToString();
      foxes.GetComponent<CanvasGroup> ().alpha = showElement;

      wolvesAmount.text = (CharacterSheetController.Instance as DSCharacterSheetController).Wolves.ToString();
      wolves.GetComponent<CanvasGroup> ().alpha = showElement;

      // Each squad from here on has its own availability check, so steppe riders can show while
      // the beasts are hidden.
      steppeRidersAmount.text = (CharacterSheetController.Instance as DSCharacterSheetController).SteppeRiders.ToString();
      steppeRiders.GetComponent<CanvasGroup> ().alpha = ((CharacterSheetController.Instance as DSCharacterSheetController).isRiderSquadAvailable()) ? 1 : 0;

      bloodpledgeWarriorsAmount.text = (CharacterSheetController.Instance as DSCharacterSheetController).BloodpledgeSpearmen.ToString();
      bloodpledgeWarriors.GetComponent<CanvasGroup> ().alpha = ((CharacterSheetController.Instance as DSCharacterSheetController).isBloodpledgeSquadAvailable()) ? 1 : 0;

      northblazeKnightsAmount.text = (CharacterSheetController.Instance as DSCharacterSheetController).NorthblazeKnights.ToString();
      northblazeKnights.GetComponent<CanvasGroup> ().alpha = ((CharacterSheetController.Instance as DSCharacterSheetController).isNorthblazeKnightsSquadAvailable()) ? 1 : 0;

      oakleafArchersAmount.text = (CharacterSheetController.Instance as DSCharacterSheetController).OakleafArchers.ToString();
      oakleafArchers.GetComponent<CanvasGroup> ().alpha = ((CharacterSheetController.Instance as DSCharacterSheetController).isOakleafSquadAvailable()) ? 1 : 0;

      darkRegimentsAmount.text = (CharacterSheetController.Instance as DSCharacterSheetController).DarkRegiments.ToString();
      darkRegiments.GetComponent<CanvasGroup> ().alpha = ((CharacterSheetController.Instance as DSCharacterSheetController).isDarkRegimentSquadAvailable()) ? 1 : 0;

      outremerianKnightsAmount.text = (CharacterSheetController.Instance as DSCharacterSheetController).Outremerians.ToString();
      outremerianKnights.GetComponent<CanvasGroup> ().alpha = ((CharacterSheetController.Instance as DSCharacterSheetController).isOutremerianSquadAvailable()) ? 1 : 0;

      // Siege machines and the fleet have no amount label; their presence flags only set
      // visibility.
      siegeMachines.GetComponent<CanvasGroup> ().alpha = ((CharacterSheetController.Instance as DSCharacterSheetController).HasSiegeMachines) ? 1 : 0;

      fleet.GetComponent<CanvasGroup> ().alpha = ((CharacterSheetController.Instance as DSCharacterSheetController).HasFleet) ? 1 : 0;


      // GetComponentsInChildren includes the panel itself and skips inactive objects, so a Text
      // under an inactive child keeps its font. Entries hidden by alpha are still active and are
      // restyled.
      Transform[] transformsChildrenObjects = base.gameObject.GetComponentsInChildren<Transform>();
      foreach (Transform currentTransformObject in transformsChildrenObjects) {
        if (currentTransformObject.gameObject.GetComponent<Text>() != null) {
          FontHelper.AdjustFontStyle (currentTransformObject.gameObject.GetComponent<Text>(), FontHelper.FONT_CRIMSON_BOLD);
        }
      }
    }

    public void OnClickPageBtn(int index){

      SoundController.Instance.PlayButtonSound ();

      // Both x values stay 0 when no button is in the matching state, for example when every
      // button is still interactable.
      Vector2 antigoPosicaoDoBotaoAtivo = new Vector2(0, 0);
      Vector2 antigoPosicaoDoBotaoDesativado = new Vector2(0, 0);



      // Positions are read before any button changes, so they describe the previous selection. The
      // non-interactable button belongs to the current page; with several buttons in the same
      // state, the last one in array order wins.
      for (int i = 0; i < pageBtns.Length; i++) {
        if (!pageBtns [i].interactable) {
          antigoPosicaoDoBotaoAtivo = pageBtns [i].GetComponent <RectTransform> ().localPosition;
        }
        if (pageBtns [i].interactable) {
          antigoPosicaoDoBotaoDesativado = pageBtns [i].GetComponent <RectTransform> ().localPosition;
        }
      }

      // The chosen button takes the old current button's x, and the others take an interactable
      // button's x; every button keeps its own y. Example: button 0 is current at x 12 and button
      // 1 is at x 0; clicking index 1 moves button 1 to x 12 and button 0 to x 0. An index outside
      // the arrays leaves every button clickable and every page at alpha 0.
      for (int i = 0; i < pageBtns.Length; i++) {
        if (i == index) {
          pageBtns [i].interactable = false;

          pageBtns [i].GetComponent <RectTransform> ().localPosition = new Vector2 (antigoPosicaoDoBotaoAtivo.x, pageBtns[i].GetComponent <RectTransform> ().localPosition.y);
        } else {
          pageBtns [i].interactable = true;

          pageBtns [i].GetComponent <RectTransform> ().localPosition = new Vector2 (antigoPosicaoDoBotaoDesativado.x, pageBtns[i].GetComponent <RectTransform> ().localPosition.y);
        }
      }


      for (int i = 0; i < pageAlphas.Length; i++) {
        if (i == index) {
          pageAlphas [i].alpha = 1;
        } else {
          pageAlphas [i].alpha = 0;
        }
      }
    }

  }
}
