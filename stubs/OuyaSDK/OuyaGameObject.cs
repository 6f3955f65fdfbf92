// Stand-in for the console SDK's purchase object (not available here): the component on the object named "OuyaGameObject".
using UnityEngine;

// Answers the game's purchase messages by sending "SetState" to its own object (Demo_mode's
// receiver): 1 = demo, not bought; 2 = bought. Off the console nothing is ever bought, unless
// a test set it with SetGameBoughtForTests.
public class OuyaGameObject : MonoBehaviour
{
	public const int NotBought = 1;
	public const int Bought = 2;

	private static bool boughtForTests;

	// Test-only: what the next purchase answers say (false again after a test passes false).
	public static void SetGameBoughtForTests(bool bought)
	{
		boughtForTests = bought;
	}

	public void IsGamePurchased()
	{
		Answer();
	}

	// There is no store here: the request fails and answers the same as the check.
	public void RequestPurchasingFullGame()
	{
		Answer();
	}

	private void Answer()
	{
		gameObject.SendMessage("SetState", boughtForTests ? Bought : NotBought, SendMessageOptions.DontRequireReceiver);
	}
}
