/*
 * Checks FontHelper's choices against the global settings of a fresh Main: font size, line height
 * and line spacing per setting value, line-height tags rewritten inside text, and which font asset
 * a requested font resolves to. Each test writes Settings fields directly, calls one FontHelper
 * method and compares the result. A setting value of 7, outside the sets, falls back to the first
 * entry. Font assets are registered under FontHelper's name constants, so Assert.Same can check
 * which asset was picked.
 */
using EvlaLor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>FontHelper's size, line-height and font choices from the global settings.</summary>
	public class RulesFont : RulesBase
	{
		static TextMeshProUGUI NewText(string text = "")
		{
			// The RectTransform is added before the TextMeshProUGUI so the text has a UI
			// transform.
			var t = new GameObject("text", typeof(RectTransform)).AddComponent<TextMeshProUGUI>();
			t.text = text;
			return t;
		}

		[Fact]
		public void FontSizeFollowsSettingWithSmallAsFallback()
		{
			Settings settings = NewMain().GlobalSettings;
			TextMeshProUGUI text = NewText();
			int[] settingValues = { 0, 1, 2, 7 };
			// Setting values 0, 1 and 2 give 24, 28 and 32; the unknown value 7 falls back to 24,
			// the small size.
			int[] expected = { 24, 28, 32, 24 };
			for (int i = 0; i < settingValues.Length; i++)
			{
				settings.fontSizeValue = settingValues[i];
				FontHelper.AdjustTMPFontSize(text);
				Assert.Equal(expected[i], text.fontSize);
				// GetCurrentFontSize must report the same size that was applied to the text.
				Assert.Equal(expected[i], FontHelper.GetCurrentFontSize());
			}
		}

		[Fact]
		public void LineHeightHasItsOwnSetForTheDyslexicFont()
		{
			Settings settings = NewMain().GlobalSettings;
			TextMeshProUGUI text = NewText();
			int[] settingValues = { 0, 1, 2, 7 };
			float[] normal = { 120, 150, 175, 120 };
			float[] dyslexic = { 100, 110, 120, 100 };
			// Line spacing depends only on the line-height setting, so one spacing row serves both
			// font styles.
			float[] spacing = { 36, 42, 50, 36 };
			for (int i = 0; i < settingValues.Length; i++)
			{
				settings.lineHeightValue = settingValues[i];
				settings.fontStyleValue = 0;
				Assert.Equal(normal[i], FontHelper.GetCurrentLineHeight());
				FontHelper.AdjustTMPFontLineHeight(text);
				Assert.Equal(spacing[i], text.lineSpacing);
				settings.fontStyleValue = 1;
				Assert.Equal(dyslexic[i], FontHelper.GetCurrentLineHeight());
				FontHelper.AdjustTMPFontLineHeight(text);
				// The spacing is the same after the switch to the dyslexic style, even though
				// GetCurrentLineHeight changed.
				Assert.Equal(spacing[i], text.lineSpacing);
			}
		}

		[Fact]
		public void LineHeightTagsOfEitherSetTakeTheCurrentValue()
		{
			Settings settings = NewMain().GlobalSettings;
			settings.fontStyleValue = 1;
			settings.lineHeightValue = 1;
			TextMeshProUGUI text = NewText("<line-height=120%>a<line-height=175%>b<line-height=100%>c<line-height=130%>d");
			FontHelper.AdjustTMPLineHeightPercentage(text);
			// 120 and 175 come from the normal set and 100 from the dyslexic set, so all three
			// become the current 110 (dyslexic style, setting 1). The 130 tag is in neither set
			// and stays as it is.
			Assert.Equal("<line-height=110%>a<line-height=110%>b<line-height=110%>c<line-height=130%>d", text.text);

			// The offset in world units: (height% * LineHeight - PointSize) / (PointSize / fontSize).
			settings.fontStyleValue = 0;
			var font = new TMP_FontAsset();
			font.fontInfo = new FaceInfo { PointSize = 90, LineHeight = 100 };
			text.font = font;
			text.fontSize = 30;
			// With the normal style at setting 1, the height is 150%: 1.5 × 100 − 90 = 60, and 90
			// / 30 = 3, so the offset is 60 / 3 = 20.
			Assert.Equal(20f, FontHelper.FontSpacingToWorldUnits(text), 3);
		}

		[Fact]
		public void FontStyleChoosesTheFont()
		{
			Main main = NewMain();
			var liberation = new TMP_FontAsset();
			var crimson = new TMP_FontAsset();
			var murkCrimson = new TMP_FontAsset();
			var dyslexic = new TMP_FontAsset();
			StandIn.RegisterAsset(FontHelper.FONT_TMP_LIBERATION_SANS, liberation);
			StandIn.RegisterAsset(FontHelper.FONT_TMP_CRIMSON_REGULAR, crimson);
			StandIn.RegisterAsset(FontHelper.FONT_TMP_CRIMSON_REGULAR_MURK, murkCrimson);
			StandIn.RegisterAsset(FontHelper.FONT_TMP_DYSLEXIC, dyslexic);
			var murkLegacy = new Font();
			StandIn.RegisterAsset(FontHelper.FONT_CRIMSON_REGULAR_MURK, murkLegacy);
			TextMeshProUGUI text = NewText();
			Text legacy = new GameObject("legacy", typeof(RectTransform)).AddComponent<Text>();

			FontHelper.AdjustTMPFontStyle(text, FontHelper.FONT_TMP_LIBERATION_SANS);
			Assert.Same(liberation, text.font);
			FontHelper.AdjustFontStyle(legacy, FontHelper.FONT_ARIAL);
			// Arial comes from Unity's built-in resources, not from a registered asset.
			Assert.Same(Resources.GetBuiltinResource<Font>("Arial.ttf"), legacy.font);

			// Murk swaps the sans fonts for its own Crimson; other fonts stay.
			Application.productName = "Battle for Murk";
			FontHelper.AdjustTMPFontStyle(text, FontHelper.FONT_TMP_LIBERATION_SANS);
			// Under the Murk product name, the Liberation Sans request gets Murk's Crimson. The
			// legacy Arial request likewise gets the registered Murk legacy font.
			Assert.Same(murkCrimson, text.font);
			FontHelper.AdjustTMPFontStyle(text, FontHelper.FONT_TMP_CRIMSON_REGULAR);
			Assert.Same(crimson, text.font);
			FontHelper.AdjustFontStyle(legacy, FontHelper.FONT_ARIAL);
			Assert.Same(murkLegacy, legacy.font);

			// The dyslexic style wins over any requested font.
			main.GlobalSettings.fontStyleValue = 1;
			FontHelper.AdjustTMPFontStyle(text, FontHelper.FONT_TMP_LIBERATION_SANS);
			// The same Liberation Sans request now gets the dyslexic asset, because fontStyleValue
			// is 1.
			Assert.Same(dyslexic, text.font);
		}
	}
}
