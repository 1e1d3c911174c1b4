/*
 * Checks story scenes: the opening advances one line per two taps and hands over to Main, and the
 * skip button ends an event at once. Scene changes are read from log lines such as "scene Main".
 */
using UnityEngine;
using Xunit;

public class EventTests {
	public EventTests() {
		Fresh.State();
	}

	[Fact]
	public void OpeningPlaysLineByLineToItsEnd() {
		Play play = new Play("OpningEvent").Do("wait 3");
		Assert.Contains("Ragnarok has begun.", play.Screen());
		play.Do("tap", "tap");
		Assert.Contains("O', Valkyrie!", play.Screen());
		play.Do("tap", "tap");
		Assert.Contains("The giants are already encroaching on Asgard.", play.Screen());
		play.Taps(40).Do("wait 4");
		Assert.Contains("scene Main", play.Log());
		Assert.Equal(0, PlayerPrefs.GetInt("NextEventID"));
		Assert.True(PlayerPrefs.HasKey("OpningEvenEndFlg"));
	}

	[Fact]
	public void SkippedEventEndsAtOnce() {
		GetState.GameDataInstance();
		PlayerPrefs.SetString("OpningEvenEndFlg", "trus");
		PlayerPrefs.SetInt("NextEventID", 9);
		// NextEventID makes Main route to Event, which is why the log shows Event before the
		// return to Main.
		Play play = new Play("Main").Do("wait 2", "press EventController.SkipButton", "wait 3");
		Assert.Contains("scene Event\nscene Main", play.Log());
		Assert.Equal(31f, PlayerPrefs.GetFloat("VarktyPower"));
		Assert.Equal(0, PlayerPrefs.GetInt("NextEventID"));

		Fresh.State();
		GlobalParam.storyMissonID = 5;
		// A storyMissonID set before the Event scene makes the skip lead to Battle.
		Assert.Contains("scene Battle", new Play("Event").Do("wait 2", "press EventController.SkipButton", "wait 3").Log());
	}
}
