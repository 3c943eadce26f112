/*
 * Sets the version label to the paid or free string and shows or hides the two cheat objects from
 * inspector flags during Awake, publishing itself as a static instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheatManager : MonoBehaviour {

	public static CheatManager instance;

	[SerializeField] bool CheckBuildSettings;

	[Header("")]
	public bool Paid;
	[SerializeField] Text goVersionText;
	[SerializeField] string version_paid;
	[SerializeField] string version_free;

	[Header("")]
	[SerializeField] GameObject goResetCheat;
	[SerializeField] GameObject goDiaCheat;
	public bool OneButtonKill;
	public bool ResetCheat;
	public bool DiaCheat;

	void Awake() {

		instance = this;

		goVersionText.text = "ver. " + (Paid ? version_paid : version_free);
		// Each cheat object stays hidden unless its flag is set.
		goResetCheat.SetActive (ResetCheat);
		goDiaCheat.SetActive (DiaCheat);
	}

}
