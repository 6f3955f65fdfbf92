// Stand-in for the piracy-check plug-in (not available here): a licence check that always refuses.
using UnityEngine;

// While a check is running IsPiracy answers -1 (not answered yet); from the plug-in's first
// update on it answers 1 (pirated). It never answers "not pirated".
public class CheckPiracy : MonoBehaviour
{
	private static int answer = -1;

	public static int IsPiracy()
	{
		return answer;
	}

	void Awake()
	{
		answer = -1;
	}

	void Update()
	{
		answer = 1;
	}
}
