/*
 * Loads scene 9 by index: the button at screen point 50,980 shows no rating popup in the first
 * second, shows it for the configured app id after 2.5 s, and a tap at 50,500 shows nothing.
 */
using Xunit;

public class TestSceneTests
{
	[Fact]
	public void Job25_Test2LoadsTheTestSceneWhoseButtonShowsTheRatingPopup()
	{
		using (Play play = new Play().Start("--scene", "9"))
		{
			Assert.DoesNotContain("Rating popup", play.Run("wait 1", "tap 50 980"));
			Assert.Contains("Rating popup shown for app YOUR_IOS_APP_ID", play.Run("wait 1.5", "tap 50 980"));
			Assert.DoesNotContain("Rating popup", play.Run("tap 50 500"));
		}
	}
}
