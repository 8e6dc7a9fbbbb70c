using UnityEngine;
using System.Collections;
using System.Globalization;

public static class AppUtils {
	/// <summary>
	/// Runs the action once, after that many seconds of game time, on GameManager's coroutines.
	/// </summary>
	public static void DoAction (System.Action action, float seconds) {
		GameManager.Instance.StartCoroutine(CoDoAction(action, seconds));
	}

	static IEnumerator CoDoAction (System.Action action, float seconds) {
		yield return new WaitForSeconds(seconds);
		action();
	}

	// is_grouped puts commas between the thousands, e.g. "12,345".
	public static string FormatNumber (int number, bool is_grouped) {
		return number.ToString(is_grouped ? "#,##0" : "0", CultureInfo.InvariantCulture);
	}
}
