/*
 * Mirrors variables of the running Ink story into a character sheet and turns some of their
 * changes into C# events. SetVarObservers registers one callback per story variable. Most
 * callbacks copy the value into a property, while time, shake, items, clues and _isRiddleShown
 * also raise the clock, shake, announcement or riddle events, and the ach_ variables update and
 * persist achievements. The SetInitial methods and SetAchievementValues read or seed values
 * through variablesState, and SetDebugValues pushes sheet values back into the story.
 */
using UnityEngine;
using Ink.Runtime;
using PixelCrushers.DialogueSystem;
using System;
using TMPro;

namespace EvlaLor
{
  public class MurkCharacterSheetController : CharacterSheetController
  {
    /// <summary>
    /// Subscribers are optional: every raise below checks for null first, so nothing happens when
    /// no handler is attached.
    /// </summary>
    public delegate void OnTimeClockChangeDelegate(int value);
    public delegate void OnTimeClockResetDelegate(int value);
    public delegate void OnAnnouncementEventDelegate(AnnouncementType type, string value);
    public delegate void OnRiddleEventDelegate();
    public delegate void OnShakeEventDelegate();
    public event OnTimeClockChangeDelegate OnTimeClockChange;
    public event OnTimeClockResetDelegate OnTimeClockReset;
    public event OnAnnouncementEventDelegate OnAnnoucementEvent;
    public event OnRiddleEventDelegate OnRiddleEvent;
    public event OnShakeEventDelegate OnShakeEvent;

    // PLAYER STATE ATTRIBS
    private InkList _codeWords;
    private InkList _items;
    private InkList _clues;
    [SerializeField]
    private int _openWounds;
    [SerializeField]
    private int _time;
    private bool _isRiddleShown = false;

    public InkList CodeWords { get => _codeWords; set => _codeWords = value; }
    public InkList Items { get => _items; set => _items = value; }
    public InkList Clues { get => _clues; set => _clues = value; }
    public int OpenWounds { get => _openWounds; set => _openWounds = value; }
    public int Time { get => _time; set => _time = value; }
    public bool IsRiddleShown { get => _isRiddleShown; set => _isRiddleShown = value; }

    /// <summary>
    /// Only "map" selects StoryState.MAP; "story" and any other string, including an empty one,
    /// fall back to STORY.
    /// </summary>
    protected override void SetStoryState(string storyState)
    {
      switch (storyState)
      {
        case "map":
          this.StoryState = StoryState.MAP;
          break;
        case "story":
          this.StoryState = StoryState.STORY;
          break;
        default:
          this.StoryState = StoryState.STORY;
          break;
      }
    }

    public override void SetVarObservers()
    {
      base.SetVarObservers();
      // Each callback casts newValue to the type its story variable is expected to hold. The int
      // flags below count as true only when the value is exactly 1.
      _story.ObserveVariable("StoryState", (string varName, object newValue) =>
      {
        SetStoryState(newValue.ToString());
      });
      _story.ObserveVariable("_isMapShown", (string varName, object newValue) =>
      {
        this.IsMapShown = (int)newValue == 1;
      });
      _story.ObserveVariable("_isRiddleShown", (string varName, object newValue) =>
      {

        this.IsRiddleShown = (int)newValue == 1;
        // The riddle event is raised only when the flag turns on; a change to 0 just clears
        // IsRiddleShown.
        if (IsRiddleShown && OnRiddleEvent != null)
        {
          OnRiddleEvent();
        }
      });
      _story.ObserveVariable("_isAssembleSquadsShown", (string varName, object newValue) =>
      {
        this.IsAssembleSquadsShown = (int)newValue == 1;
      });
      _story.ObserveVariable("_isBattle", (string varName, object newValue) =>
      {
        this.IsBattle = (int)newValue == 1;
      });
      _story.ObserveVariable("_isReplayBattle", (string varName, object newValue) =>
      {
        this.IsReplayBattle = (int)newValue == 1;
      });
      _story.ObserveVariable("money", (string varName, object newValue) =>
      {
        this.Gold = (int)newValue;
      });
      _story.ObserveVariable("maxLife", (string varName, object newValue) =>
      {
        this.MaxLife = (int)newValue;
      });
      _story.ObserveVariable("life", (string varName, object newValue) =>
      {
        this.Life = (int)newValue;
      });
      _story.ObserveVariable("maxGlory", (string varName, object newValue) =>
      {
        this.MaxGlory = (int)newValue;
      });
      _story.ObserveVariable("glory", (string varName, object newValue) =>
      {
        this.Glory = (int)newValue;
      });
      _story.ObserveVariable("openWounds", (string varName, object newValue) =>
      {
        this.OpenWounds = (int)newValue;
      });
      _story.ObserveVariable("time", (string varName, object newValue) =>
      {

        // The previous value must be read before it is overwritten, so the callback can compute
        // how far the clock moved.
        int oldTimeValue = this.Time;
        this.Time = (int)newValue;
        // A new value of 7 still updates Time but raises neither the clock event nor the shake
        // event.
        if (this.Time == 7)
        {
          return;
        }
        // The event receives the old value minus the new one, so a drop from 5 to 3 reports 2 and
        // a rise from 3 to 5 reports -2.
        int moveAmount = oldTimeValue - this.Time;
        if (OnTimeClockChange != null)
        {
          OnTimeClockChange(moveAmount);
        }
        if (OnShakeEvent != null)
        {
          OnShakeEvent();
        }
      });
      // The value of shake is ignored; any change to it only raises OnShakeEvent.
      _story.ObserveVariable("shake", (string varName, object newValue) =>
      {
        if (OnShakeEvent != null)
        {
          OnShakeEvent();
        }
      });
      _story.ObserveVariable("codewords", (string varName, object newValue) =>
      {
        this.CodeWords = (InkList)newValue;
      });
      _story.ObserveVariable("items", (string varName, object newValue) =>
      {
        InkList oldItems = this.Items;
        this.Items = (InkList)newValue;
        // Without keeps the entries of the new list that were not in the old one, so removed items
        // never trigger an announcement. The full item name is looked up only when a subscriber
        // exists.
        if (this.Items.Without(oldItems).Count > 0 && OnAnnoucementEvent != null)
        {
          //send event
          string itemName = GetItemFullName(this.Items.Without(oldItems).ToString());
          OnAnnoucementEvent(AnnouncementType.ITEM, itemName);
        }
      });
      _story.ObserveVariable("clues", (string varName, object newValue) =>
      {

        InkList oldClues = this.Clues;
        this.Clues = (InkList)newValue;
        if (this.Clues.Without(oldClues).Count > 0)
        {
          // All newly added clue IDs go as one string to the echo_clue Ink function, so a single
          // announcement carries the title it returns. The function is evaluated even when no
          // handler is attached.
          string newClueIDs = this.Clues.Without(oldClues).ToString();
          string clueTitle = (string)DBStory.EvaluateFunction("echo_clue", new string[] { newClueIDs });
          if (OnAnnoucementEvent != null)
          {
            OnAnnoucementEvent(AnnouncementType.CLUE, clueTitle);
          }
        }
      });

      _story.ObserveVariable("ach_untouchable", (string varName, object newValue) =>
      {
        // The flag is set for both 0 and 1, but only an unlock rewrites the stored JSON, which
        // then holds the whole achievements set. The twelve observers below follow the same
        // pattern.
        this.Achievements.ACH_UNTOUCHABLE = (int)newValue == 1;
        if ((int)newValue == 1)
        {
          Main.Instance.LocalStorage.achievementsJSON = SerializeAchievements(this.Achievements);
        }
      });
      _story.ObserveVariable("ach_paragon", (string varName, object newValue) =>
      {
        this.Achievements.ACH_PARAGON = (int)newValue == 1;
        if ((int)newValue == 1)
        {
          Main.Instance.LocalStorage.achievementsJSON = SerializeAchievements(this.Achievements);
        }
      });
      _story.ObserveVariable("ach_uphold_the_law", (string varName, object newValue) =>
      {
        this.Achievements.ACH_UPHOLD_THE_LAW = (int)newValue == 1;
        if ((int)newValue == 1)
        {
          Main.Instance.LocalStorage.achievementsJSON = SerializeAchievements(this.Achievements);
        }
      });
      _story.ObserveVariable("ach_ambush", (string varName, object newValue) =>
      {
        this.Achievements.ACH_AMBUSH = (int)newValue == 1;
        if ((int)newValue == 1)
        {
          Main.Instance.LocalStorage.achievementsJSON = SerializeAchievements(this.Achievements);
        }
      });
      _story.ObserveVariable("ach_cooperation", (string varName, object newValue) =>
      {
        this.Achievements.ACH_COOPERATION = (int)newValue == 1;
        if ((int)newValue == 1)
        {
          Main.Instance.LocalStorage.achievementsJSON = SerializeAchievements(this.Achievements);
        }
      });
      _story.ObserveVariable("ach_dirty_mandrake", (string varName, object newValue) =>
      {
        this.Achievements.ACH_DIRTY_MANDRAKE = (int)newValue == 1;
        if ((int)newValue == 1)
        {
          Main.Instance.LocalStorage.achievementsJSON = SerializeAchievements(this.Achievements);
        }
      });
      _story.ObserveVariable("ach_elementary", (string varName, object newValue) =>
      {
        this.Achievements.ACH_ELEMENTARY = (int)newValue == 1;
        if ((int)newValue == 1)
        {
          Main.Instance.LocalStorage.achievementsJSON = SerializeAchievements(this.Achievements);
        }
      });
      _story.ObserveVariable("ach_fire", (string varName, object newValue) =>
      {
        this.Achievements.ACH_FIRE = (int)newValue == 1;
        if ((int)newValue == 1)
        {
          Main.Instance.LocalStorage.achievementsJSON = SerializeAchievements(this.Achievements);
        }
      });
      _story.ObserveVariable("ach_no_armor", (string varName, object newValue) =>
      {
        this.Achievements.ACH_NO_ARMOR = (int)newValue == 1;
        if ((int)newValue == 1)
        {
          Main.Instance.LocalStorage.achievementsJSON = SerializeAchievements(this.Achievements);
        }
      });
      _story.ObserveVariable("ach_protect_and_serve", (string varName, object newValue) =>
      {
        this.Achievements.ACH_PROTECT_AND_SERVE = (int)newValue == 1;
        if ((int)newValue == 1)
        {
          Main.Instance.LocalStorage.achievementsJSON = SerializeAchievements(this.Achievements);
        }
      });
      _story.ObserveVariable("ach_red_champion", (string varName, object newValue) =>
      {
        this.Achievements.ACH_RED_CHAMPION = (int)newValue == 1;
        if ((int)newValue == 1)
        {
          Main.Instance.LocalStorage.achievementsJSON = SerializeAchievements(this.Achievements);
        }
      });
      _story.ObserveVariable("ach_spend_it_all", (string varName, object newValue) =>
      {
        this.Achievements.ACH_SPEND_IT_ALL = (int)newValue == 1;
        if ((int)newValue == 1)
        {
          Main.Instance.LocalStorage.achievementsJSON = SerializeAchievements(this.Achievements);
        }
      });
      _story.ObserveVariable("ach_swift_justice", (string varName, object newValue) =>
      {
        this.Achievements.ACH_SWIFT_JUSTICE = (int)newValue == 1;
        if ((int)newValue == 1)
        {
          Main.Instance.LocalStorage.achievementsJSON = SerializeAchievements(this.Achievements);
        }
      });
    }

    public string[] InkListToArray(InkList list)
    {
      // InkList.ToString joins entries with a comma and a space, so "A, B" becomes ["A", "B"] once
      // all spaces are removed. An empty list yields one empty entry.
      string[] result = list.ToString().Split(',');

      for (int i = 0; i < result.Length; i++)
      {
        result[i] = result[i].Replace(" ", string.Empty);
      }

      return result;
    }

    public override void SetInitialUIValues()
    {
      this.Gold = (int)_story.variablesState["money"];
      this.MaxLife = (int)_story.variablesState["maxLife"];
      this.Life = (int)_story.variablesState["life"];
      this.MaxGlory = (int)_story.variablesState["maxGlory"];
      this.Glory = (int)_story.variablesState["glory"];

      this.OpenWounds = (int)_story.variablesState["openWounds"];
      this.Time = (int)_story.variablesState["time"];
      // The ticker value is 7 minus the story time, e.g. time 3 gives 4 and time 7 gives 0. Any
      // time above 7 also gives 0.
      int startTickerValue = 0;
      if (this.Time <= 7)
      {
        startTickerValue = 7;
        startTickerValue -= this.Time;
      }
      // This is raised before the lists are read, so at that point Clues, Items and CodeWords
      // still hold their earlier values.
      if (OnTimeClockReset != null)
      {
        OnTimeClockReset(startTickerValue);
      }

      // Loading the lists here gives the items and clues observers a baseline to compare against,
      // so later changes announce only new entries.
      this.Clues = (InkList)_story.variablesState["clues"];
      this.Items = (InkList)_story.variablesState["items"];
      this.CodeWords = (InkList)_story.variablesState["codewords"];
    }

    public override void SetInitialStoryValue()
    {
      this.IsMapShown = (int)_story.variablesState["_isMapShown"] == 1;
      this.IsRiddleShown = (int)_story.variablesState["_isRiddleShown"] == 1;
    }

    public override void SetAchievementValues()
    {
      // Stored JSON that is empty or "{}" leaves both the Achievements object and the story
      // untouched.
      if (Main.Instance.LocalStorage.achievementsJSON != string.Empty && Main.Instance.LocalStorage.achievementsJSON != "{}")
      {
        // FromJsonOverwrite writes only the fields present in the JSON onto the existing
        // Achievements object. The story variables are then seeded from it, so Ink sees
        // achievements that were already stored.
        JsonUtility.FromJsonOverwrite(Main.Instance.LocalStorage.achievementsJSON, this.Achievements);

        _story.variablesState["ach_paragon"] = this.Achievements.ACH_PARAGON;
        _story.variablesState["ach_untouchable"] = this.Achievements.ACH_UNTOUCHABLE;
        _story.variablesState["ach_uphold_the_law"] = this.Achievements.ACH_UPHOLD_THE_LAW;
        _story.variablesState["ach_ambush"] = this.Achievements.ACH_AMBUSH;
        _story.variablesState["ach_cooperation"] = this.Achievements.ACH_COOPERATION;
        _story.variablesState["ach_dirty_mandrake"] = this.Achievements.ACH_DIRTY_MANDRAKE;
        _story.variablesState["ach_elementary"] = this.Achievements.ACH_ELEMENTARY;
        _story.variablesState["ach_fire"] = this.Achievements.ACH_FIRE;
        _story.variablesState["ach_no_armor"] = this.Achievements.ACH_NO_ARMOR;
        _story.variablesState["ach_protect_and_serve"] = this.Achievements.ACH_PROTECT_AND_SERVE;
        _story.variablesState["ach_red_champion"] = this.Achievements.ACH_RED_CHAMPION;
        _story.variablesState["ach_spend_it_all"] = this.Achievements.ACH_SPEND_IT_ALL;
        _story.variablesState["ach_swift_justice"] = this.Achievements.ACH_SWIFT_JUSTICE;
      }
    }


    public override void SetDebugValues()
    {
      // A zero sheet value counts as unset and leaves the story variable alone. Time, by contrast,
      // is pushed only when it is below 7.
      if (this.Gold != 0)
      {
        _story.variablesState["money"] = this.Gold;
      }
      if (this.Glory != 0)
      {
        _story.variablesState["glory"] = this.Glory;
      }
      if (this.MaxGlory != 0)
      {
        _story.variablesState["maxGlory"] = this.MaxGlory;
      }
      if (this.Life != 0)
      {
        _story.variablesState["life"] = this.Life;
      }
      if (this.MaxLife != 0)
      {
        _story.variablesState["maxLife"] = this.MaxLife;
      }
      if (this.Time < 7)
      {
        _story.variablesState["time"] = this.Time;
      }
      // After seeding, the story jumps to the knot path held in _currentKnotPath.
      _story.ChoosePathString(_currentKnotPath);
    }

    public string GetItemFullName(string item)
    {
      // The item ID is passed to the echo_item Ink function on DBStory, which returns the display
      // name. GetItemDescription does the same with echo_item_desc.
      return (string)DBStory.EvaluateFunction("echo_item", new string[] { item });
    }

    public string GetItemDescription(string item)
    {
      return (string)DBStory.EvaluateFunction("echo_item_desc", new string[] { item });
    }
  }
}
