// Stand-in for ReportHF, the game's bridge to the achievement and leaderboard service (a store
// service, not rebuilt): it records what is reported so that a run or a test can read it.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReportHF : MonoBehaviour
{
	public static List<string> reported = new List<string>();

	public void ReportProgress(string achievement, double progress)
	{
		reported.Add(achievement + " " + progress);
		Debug.Log("ReportHF " + achievement + " " + progress);
	}

	public IEnumerator reportLine(int lineLength)
	{
		reported.Add("line " + lineLength);
		yield break;
	}
}
