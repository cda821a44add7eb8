using System;
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor
{
    public class MurkCharacterSheetView : CharacterSheetView
    {
        public Text life;
        public Text openWounds;
        public Text honor;
        public Text[] clues;
        public Image[] itemSlots;
        public Sprite[] items;
        public Text money;

        MurkCharacterSheetController cs;

        // Start is called before the first frame update
        void Start()
        {
            // Init reads cs, so it must not run before this has cached the controller.
            cs = CharacterSheetController.Instance as MurkCharacterSheetController;
        }

        /// <summary>
        /// Rebuilds every field from the controller. Called again, it refreshes the sheet in place.
        /// </summary>
        public override void Init()
        {
            life.text = cs.Life.ToString();
            openWounds.text = cs.OpenWounds.ToString();
            honor.text = cs.Glory.ToString();

            // Clues
            var clueArray = cs.InkListToArray(cs.Clues);
            // Every slot is cleared first, so slots without a clue show nothing from an earlier call.
            for (int i = 0; i < clues.Length; i++)
            {
                clues[i].text = String.Empty;
            }
            // Needs at least as many clue slots as clues.
            for (int i = 0; i < clueArray.Length; i++)
            {
                // Fill in the slots. Doesn't matter which order since player picks directions.
                if (clueArray[i] != String.Empty)
                    clues[i].text = (string) cs.Story.EvaluateFunction("echo_clue", new object[] {clueArray[i]});
            }

            // Reset all slot backdrop alphas
            for (int i = 0; i < itemSlots.Length; i++)
            {
                // Every slot is hidden first, so slots left unfilled below stay invisible.
                CanvasGroup itemCanvasGroup = itemSlots[i].gameObject.GetComponent<CanvasGroup>();
                itemCanvasGroup.alpha = 0f;
            }
            // Find inventory items and update the item slot panels
            var items_array = cs.InkListToArray(cs.Items);
            int itemSlotsIndex = 0;
            for (int i = 0; i < items_array.Length; i++)
            {
                // An item takes a slot only if a sprite named "item_" plus its name exists.
                // Unmatched items are skipped, so filled slots stay packed from the front.
                for (int itemsIndex = 0; itemsIndex < items.Length; itemsIndex++)
                {
                    if (items[itemsIndex].name.Equals("item_" + items_array[i]))
                    {
                        itemSlots[itemSlotsIndex].overrideSprite = items[itemsIndex];
                        CanvasGroup itemCanvasGroup = itemSlots[itemSlotsIndex].gameObject.GetComponent<CanvasGroup>();
                        itemCanvasGroup.alpha = 1f;
                        // The first Text in the slot's hierarchy gets the name and the second gets
                        // the description, so each slot needs both, in that order.
                        Text[] itemTexts = itemSlots[itemSlotsIndex].gameObject.GetComponentsInChildren<Text>();
                        itemTexts[0].text = cs.GetItemFullName(items_array[i]);
                        itemTexts[1].text = cs.GetItemDescription(items_array[i]);
                        itemSlotsIndex++;
                        break;
                    }
                }
            }

            money.text = cs.Gold.ToString();
            AdjustFont();
        }

        public void AdjustFont()
        {
            // Change all visible text to the correct font depending on the language
            Transform[] children = gameObject.GetComponentsInChildren<Transform>();
            // GetComponentsInChildren skips inactive objects, so text under inactive children
            // keeps its old font.
            for (int i = 0; i < children.Length; i++)
            {
                if (children[i].gameObject.GetComponent<Text>() != null)
                {
                    FontHelper.AdjustFontStyle(children[i].gameObject.GetComponent<Text>(), FontHelper.FONT_CRIMSON_REGULAR_MURK);
                }
            }
        }

        public void OnPointerEnter(GameObject uiObject)
        {
            StoryController.Instance.GetComponent<UITooltipController>().OnPointerEnter(uiObject);
        }

        public void OnPointerExit()
        {
            StoryController.Instance.GetComponent<UITooltipController>().OnPointerExit();
        }
    }
}
