/*
 * Sends Unity Analytics custom events recording a player's yes or no answer to a prompt, reachable
 * through the static instance set in Awake. The init coroutine starts the SDK and logs one frame
 * later; report then sends two events per answer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Cloud.Analytics;

public class AnalyticsManager : MonoBehaviour {

	public static AnalyticsManager instance;

	public enum INDUCE {
		isItFun,
		rateUs,
		beStronger,
		shareBossKilled,
		introduce,
		sharePurchased
	}

	string string_yes = "yes";
	string string_no = "no";
	string string_click = "click";
	string string_underbar = "_";

	void Awake() {
		instance = this;
	}

	void Update() {}

	public IEnumerator init() {
		UnityAnalytics.StartSDK ("YOUR_UNITY_ANALYTICS_PROJECT_ID");
		yield return null;

		DebugManager.add ("uAnalytics inited");
	}

	public void report(INDUCE _induce, bool _yes) {

		string induceString = _induce.ToString ();

		// The first event is named after the prompt alone, with yes and no sent as 1/0 counts that
		// sum across answers.
		UnityAnalytics.CustomEvent (induceString, 
			new Dictionary<string, object> {
				{string_yes, _yes ? 1 : 0},
				{string_no, _yes ? 0 : 1},
				{string_click, 1}
			}
		);

		// For example, rateUs answered yes gives the event name rateUs_yes.
		string induce_yesno = Str.New (induceString, string_underbar, _yes ? string_yes : string_no);

		UnityAnalytics.CustomEvent (induce_yesno, 
			new Dictionary<string, object> {
				{string_click, 1}
			}
		);
			
		print (induce_yesno);

	}

}
