/*
 * Checks the story scenes: a new game goes from the title to the story panel and a tap sails on to
 * the map, while the story end shows text in the saved language and a tap returns to the title.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StoryTests
{
	[Fact]
	public void NewGameShowsTheStoryThenATapSailsToTheMap()
	{
		var play = new Play("initManager");
		play.Do("wait 5", "click btPlay", "wait 2");
		Assert.Equal("storyPanel", Application.loadedLevelName);
		Assert.Contains("storyText: \"Monkey pirates stole\\nthe bananas of the islands.\\nSail out and bring them back!\"", play.Show());
		play.Do("click 320,480", "wait 1");
		Assert.True(Play.Reached("map"));
	}

	[Fact]
	public void StoryEndInTheSavedLanguageGoesBackToTheTitle()
	{
		var play = new Play("storyEnd", "langueSelected", "French");
		play.Do("wait 1");
		Assert.Contains("tapText: \"Touche pour continuer\"", play.Show());
		play.Do("click 320,480", "wait 1");
		Assert.Equal("intro", Application.loadedLevelName);
		play.NoErrors();
	}
}
