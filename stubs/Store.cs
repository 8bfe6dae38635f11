// Stand-in for the app store that SHop buys from. There is no store here: every purchase answers
// unpaid. Only a test's own call may make it answer paid.
using UnityEngine;

public static class Store
{
	internal static bool s_answerPaid;

	/// <summary>Asks for a product; true when it is paid for.</summary>
	public static bool Purchase(string productId)
	{
		Debug.Log("Store: " + productId + (s_answerPaid ? " paid" : " not paid"));
		return s_answerPaid;
	}
}
