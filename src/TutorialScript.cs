/*
 * Runs a saved step-by-step tutorial, where a stored step number picks the next tutorialList
 * object to activate, then advances and saves. Start resumes at the stored step. At step 1 it
 * polls until cs.vodka is 1, and later steps advance only when their public method is called at
 * the matching step.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialScript : MonoBehaviour {

	/// <summary>
	/// Index of the next step, persisted under "Tutorial".
	/// </summary>
	private int tutorialNum;
	private int battleDisplay;

	public GameObject[] tutorialList;
	public ClickScript cs;

	// Use this for initialization
	void Start () {

		tutorialNum = PlayerPrefs.GetInt("Tutorial", 0);

		battleDisplay = PlayerPrefs.GetInt("Tutorial Battle", 0);

		if (tutorialNum == 0) {

			IntroTutorial();

		} else if (tutorialNum == 1 && cs != null && cs.vodka == 1) {

			BuyTutorial();

		} else if (tutorialNum == 1) {

			// Checks every 0.4 seconds for the buy condition.
			InvokeRepeating ("CheckBuyTutorial", 0.4f, 0.4f);

		}

	}

	void IntroTutorial() {

		tutorialList[tutorialNum].SetActive(true);
		tutorialNum++;
		PlayerPrefs.SetInt("Tutorial", tutorialNum);

		InvokeRepeating ("CheckBuyTutorial", 0.4f, 0.4f);
	
	}

	void CheckBuyTutorial() {

		if (tutorialNum == 1 && cs != null && cs.vodka == 1) {

			BuyTutorial();

		}

	}

	void BuyTutorial() {

		tutorialList[tutorialNum].SetActive(true);
		tutorialNum++;
		PlayerPrefs.SetInt("Tutorial", tutorialNum);

	}

	public void ShopTutorial() {

		if (tutorialNum == 2) {

			tutorialList[tutorialNum].SetActive(true);
			tutorialNum++;
			PlayerPrefs.SetInt("Tutorial", tutorialNum);

		}

	}

	public void OpenWorldTutorial() {

		if (tutorialNum == 3) {

			tutorialList[tutorialNum].SetActive(true);
			tutorialNum++;
			PlayerPrefs.SetInt("Tutorial", tutorialNum);

		}

	}

	public void DisplayPointers() {

		// Uses its own saved counter, so element 3 is shown here at most once.
		if (battleDisplay == 0 && tutorialList[3] != null) {
						
			tutorialList[3].SetActive(true);
			battleDisplay++;
			PlayerPrefs.SetInt("Tutorial Battle", battleDisplay);

		}

	}

}
