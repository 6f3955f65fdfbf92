/*
 * Checks that CallCSPiracyCheck stores the plug-in's answer only when CheckPiracy is on its own
 * object, reading the private result by reflection because the component does not expose it.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

// J32: CallCSPiracyCheck polls the piracy plug-in (stand-in: answers "pirated" from its first update).
public class J32_Piracy : EngineTest
{
	static int Stored(CallCSPiracyCheck check)
	{
		// Reads the private "_isPiracy" field; -1 means no answer has been stored yet.
		return (int)typeof(CallCSPiracyCheck).GetField("_isPiracy", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(check);
	}

	[Fact]
	public void J32_PiracyCheck_PolledUntilAnswered()
	{
		var go = new GameObject("piracy");
		var check = go.AddComponent<CallCSPiracyCheck>();
		go.AddComponent<CheckPiracy>();
		// The answer lands one frame later: -1 after the first frame, 1 after the second.
		Step();
		Assert.Equal(-1, Stored(check));
		Step();
		Assert.Equal(1, Stored(check));
		Assert.DoesNotContain("CheckPiracy class not loaded", log);
	}

	[Fact]
	public void J32_WithoutComponentOnItsObject_LogsAndNeverPolls()
	{
		new GameObject("plug-in elsewhere").AddComponent<CheckPiracy>();
		var check = new GameObject("piracy").AddComponent<CallCSPiracyCheck>();
		// With the plug-in elsewhere, the plug-in still answers 1, but three frames leave the
		// check at -1.
		Step(3);
		Assert.Equal(1, CheckPiracy.IsPiracy());
		Assert.Contains("CheckPiracy class not loaded", log);
		Assert.Equal(-1, Stored(check));
	}
}
