/*
 * Drives the achievement scene through Play and checks, by object names, that the finished row
 * sorts first with the done background, that the half-done row shows a half bar and a gain of 10,
 * that a drag scrolls the list up and that btBack loads intro.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AchievementTests
{
	/// <summary>
	/// First throws when no row's nom label shows the name, which fails the test there and then.
	/// </summary>
	static Transform Row(string name)
	{
		return GameObject.Find("containerAchievement").transform.Cast<Transform>().First(r => r.Find("nom").guiText.text == name);
	}

	[Fact]
	public void RowsShowProgressDoneOnesFirstDragScrollsBackLeaves()
	{
		var play = new Play("achievement", "explorer_1", "-100", "monkey_hunter_1", "5");
		play.Do("wait 1");
		Transform done = Row("Explorer I");
		Assert.Equal("plancheAchievement0", done.name);
		Assert.False(done.Find("gain").guiText.enabled);
		Assert.Equal("achievement/fondDone", done.Find("fondPlanche").guiTexture.texture.name);
		Transform half = Row("Monkey hunter I");
		Assert.Equal(0.5f, half.Find("progressBar/barre").localScale.x);
		Assert.Equal("10", half.Find("gain").guiText.text);
		Assert.Equal(18, GameObject.Find("containerAchievement").transform.childCount);
		play.Do("drag 320,300 320,500 320,700", "wait 1");
		Assert.True(GameObject.Find("containerAchievement").transform.position.y > 0.1f);
		play.Do("click btBack", "wait 1");
		Assert.Equal("intro", Application.loadedLevelName);
		play.NoErrors();
	}
}
