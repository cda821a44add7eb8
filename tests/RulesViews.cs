/*
 * Exercises three UI views by building their GameObjects and fields in code, calling their public
 * methods, and checking the resulting text, button state and saved hint flags. The squads and
 * clock tests set every serialized field while the object is inactive, then activate it, so
 * Unity's Awake and OnEnable find them filled. The clock test assigns
 * CharacterSheetController.Instance and the sheet's Time itself, then steps frames before reading
 * the strip position and the label.
 */
using EvlaLor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>The squads' total, tips shown once, and the clock's labels.</summary>
	public class RulesViews : RulesBase
	{
		/// <summary>
		/// Adds a RectTransform so the component can sit in UI layout; SetParent with false keeps
		/// the local position, scale and rotation instead of the world ones.
		/// </summary>
		static T Ui<T>(string name, Transform parent = null) where T : Component
		{
			var go = new GameObject(name, typeof(RectTransform));
			if (parent != null)
				go.transform.SetParent(parent, false);
			return go.AddComponent<T>();
		}

		static void NewSound()
		{
			var go = new GameObject("Sound");
			SoundController sound = go.AddComponent<SoundController>();
			sound.uiSource = go.AddComponent<AudioSource>();
		}

		[Fact]
		public void SquadsFinishOnlyAtExactlyFourteen()
		{
			NewSound();
			var go = new GameObject("Squads", typeof(RectTransform));
			// Kept inactive until the labels and button are assigned, so activation at the end
			// runs the view's setup against real fields.
			go.SetActive(false);
			AssembleSquadsDialogueView squads = go.AddComponent<AssembleSquadsDialogueView>();
			// Every squad starts at 1, so the total starts at 4.
			TextMeshProUGUI Label(string name) { var t = Ui<TextMeshProUGUI>(name, go.transform); t.text = "1"; return t; }
			squads.wolvesValue = Label("wolves");
			squads.bearsValue = Label("bears");
			squads.deerValue = Label("deer");
			squads.foxesValue = Label("foxes");
			squads.total = Ui<TextMeshProUGUI>("total", go.transform);
			squads.finishBtn = Ui<Button>("finish", go.transform);
			go.SetActive(true);
			Assert.False(squads.finishBtn.interactable);

			// Nine clicks from 1 would reach 10, and the check below shows the cap at 9, leaving a
			// total of 9+1+1+1 = 12.
			for (int i = 0; i < 9; i++)
				squads.OnClickIncButton("wolves");
			Assert.Equal("9", squads.wolvesValue.text); // at most 9 in one squad
			squads.OnClickIncButton("bears");
			// 12 + 1 = 13 is still short of 14.
			Assert.False(squads.finishBtn.interactable);
			squads.OnClickIncButton("deer");
			Assert.True(squads.finishBtn.interactable);
			Assert.Equal("Total: <color=#ffffff>14</color> / 14", squads.total.text);

			// At 15 the count turns red and finishing is disabled, because only exactly 14 is
			// accepted.
			squads.OnClickIncButton("foxes");
			Assert.False(squads.finishBtn.interactable);
			Assert.Equal("Total: <color=#ff0000>15</color> / 14", squads.total.text);
			squads.OnClickDecButton("foxes");
			squads.OnClickDecButton("foxes"); // never below 1
			Assert.Equal("1", squads.foxesValue.text);
			Assert.True(squads.finishBtn.interactable);
		}

		[Fact]
		public void EachTipShowsOnlyOnce()
		{
			NewMain();
			var go = new GameObject("Tips", typeof(RectTransform), typeof(Image));
			TipsView tips = go.AddComponent<TipsView>();
			TipsDialogueView dialogue = Ui<TipsDialogueView>("Dialogue", go.transform);
			dialogue.gameObject.AddComponent<CanvasGroup>();
			dialogue.tipIcon = Ui<Image>("Icon", dialogue.transform);
			dialogue.tipText = Ui<TextMeshProUGUI>("Text", dialogue.transform);
			dialogue.tipsSprite = new Sprite[6];
			dialogue.tipsText = new[] { "tip 0", "tip 1", "tip 2", "tip 3", "tip 4", "tip 5" };
			tips.tipsDialogueView = dialogue;
			int shown = 0;
			// Counts each time a tip is actually displayed.
			tips.OnTipsShow += () => shown++;

			tips.Show(4);
			Assert.True(tips.isVisible);
			Assert.Equal("tip 4", dialogue.tipText.text);
			tips.Hide();
			tips.Show(4);
			Assert.False(tips.isVisible);
			Assert.Equal(1, shown);
			// Tip 4 is recorded in hintClickPlayer, which is what stops the second Show(4).
			Assert.Equal(1, Main.Instance.LocalStorage.hintClickPlayer);

			// An unknown tip shows the first one and is never marked as seen.
			tips.Show(9);
			Assert.Equal("tip 0", dialogue.tipText.text);
			tips.Hide();
			tips.Show(9);
			// Both Show(9) calls fire the event, giving 1 + 2 = 3.
			Assert.Equal(3, shown);
			Assert.Equal(0, Main.Instance.LocalStorage.hintMovement);
		}

		[Fact]
		public void ClockShowsHoursLeftUntilDawn()
		{
			var story = new GameObject("Story");
			story.SetActive(false);
			MurkCharacterSheetController sheet = story.AddComponent<MurkCharacterSheetController>();
			// Set by hand so ClockView reads this sheet's Time.
			CharacterSheetController.Instance = sheet;
			sheet.Time = 5;
			var go = new GameObject("Clock", typeof(RectTransform));
			go.SetActive(false);
			ClockView clock = go.AddComponent<ClockView>();
			clock.clockText = Ui<Text>("Label", go.transform);
			clock.dayNightScroll = Ui<ScrollRect>("Strip", go.transform);
			clock.dayNightScroll.content = (RectTransform)Ui<Image>("Content", clock.dayNightScroll.transform).transform;
			go.SetActive(true);

			// A saved time of 5 starts the strip two hours (2 x 20.5) along.
			Frames(180);
			Assert.Equal(-41f, clock.dayNightScroll.content.anchoredPosition.x, 3);
			Assert.Equal("5 Hours Left", clock.clockText.text);

			// A reset during an advance jumps from where the strip stands, then moves the given hours.
			clock.AdvanceClock(1);
			Frames(60);
			float x = clock.dayNightScroll.content.anchoredPosition.x;
			clock.ResetClock(2);
			Frames(240);
			// 205 is ten hour widths of 20.5 and 41 is two, so the reset first moves ten widths
			// back from x and then advances two hours.
			Assert.Equal(x + 205 - 41, clock.dayNightScroll.content.anchoredPosition.x, 3);

			int[] times = { 1, 0, 8 };
			// One hour takes the singular label, zero shows Dawn, and 8 shows the plain Clock
			// label.
			string[] labels = { "1 Hour Left", "Dawn", "Clock" };
			for (int i = 0; i < times.Length; i++)
			{
				sheet.Time = times[i];
				// One frame is enough for the label to follow the new Time.
				StandIn.Frame();
				Assert.Equal(labels[i], clock.clockText.text);
			}
		}
	}
}
