/*
 * Checks that --handheld switches the start to the mobile scene names and the "Tap" tip wording,
 * for both the IsMurk edition and the default one. It reads the scene headers ("== ...") and the
 * tip text on the printed screens.
 */
using Xunit;

namespace Tests
{
	/// <summary>The handheld jobs (--handheld): the mobile scene names load and the tips read "Tap".</summary>
	public class JobsHandheldTests : JobsBase
	{
		[Fact]
		public void MurkLoadsTheMobileScenesAndTipsReadTap()
		{
			Start("--handheld", "--murk");
			Do("click New game");
			Assert.Contains("== Mobile Murk Story", Last);
			Assert.Contains("Tap your figure on the map to open the story.", Last);
			Do("click Close", "click Figure");
			Assert.Contains("Tap to Continue...", Last);
			Do("click Main menu");
			Assert.Contains("== Mobile Murk Menu", Last);
		}

		[Fact]
		public void TheDefaultEditionLoadsTheMobileMenu()
		{
			Start("--handheld");
			Do("click New game");
			Assert.Contains("Tap your figure on the map to open the story.", Last);
			Do("click Main menu");
			Assert.Contains("== MobileMainMenu", Last);
		}
	}
}
