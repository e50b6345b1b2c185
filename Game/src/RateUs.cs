/*
 * Handles the rate prompt. Start counts game launches in PlayerPrefs, and OnRatePopUpClose hides
 * every prompt panel and records the player's choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateUs : MonoBehaviour
{
	public GameObject RateUsPanel;
	public GameObject androidPopUp;
	public GameObject iosPopUp;
	public Text androidTitle, androidBody, androidYes, androidNo, androidLater;
	public Text iosTitle, iosBody, iosYes, iosNo, iosLater;

	private string androidUrl = "https://play.google.com/store/apps/details?id=com.elsanix.fire";
	private string iosUrl = "";

	private int openCount;
	private int gameOverCount;

	public static RateUs instance;

	void Awake()
	{
		// Set in Awake, so the last instance to run Awake is the one reachable through instance.
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		gameOverCount = 0;
		// gameOpenCount persists across launches and grows by one each time Start runs.
		openCount = PlayerPrefs.GetInt ("gameOpenCount", 0);
		openCount += 1;
		PlayerPrefs.SetInt ("gameOpenCount", openCount);
	}

	public void GameOver()
	{
		Debug.Log ("GameOver");
	}

	public void OnRatePopUpClose (int result)
	{
		//result = - 1 : do not open anymore
		//result = 0 : close
		//result = 1 : ok, let rate now

		RateUsPanel.SetActive (false);
		androidPopUp.SetActive (false);
		iosPopUp.SetActive (false);

		// Both -1 and 1 store isRate = 1. Only 1 opens androidUrl, and only when it isn't empty.
		if (result == -1) {
			PlayerPrefs.SetInt ("isRate", 1);
		} else if (result == 0) { //nothing, check later when game over
			
		} else if (result == 1) {
			PlayerPrefs.SetInt ("isRate", 1);
			if (!string.IsNullOrEmpty (androidUrl))
				Application.OpenURL (androidUrl);
		}
	}
}
