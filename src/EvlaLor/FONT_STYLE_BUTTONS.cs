namespace EvlaLor
{
	/// <summary>
	/// Values of the font style setting (Settings.fontStyleValue). 0 is the edition's own font.
	/// </summary>
	public enum FONT_STYLE_BUTTONS
	{
		OPEN_DYSLEXIC = 1
	}
}
