/*
 * Shows an outfit's unlock requirement as a sentence, a progress bar and a count on a notification
 * panel, and hides the panel when closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationUnlockController : MonoBehaviour
{

	[SerializeField]
	Text _textDes;
	[SerializeField]
	Text _textCondition;
	[SerializeField]
	Image _conditionFill;

	public void SetInfoOutfits (Outfits outfits)
	{
		string text = string.Empty;
		// Type codes 1 to 7 choose the wording; any other code leaves the description empty.
		switch (outfits.Type) {
		case 1:
			text = "UNLOCK " + outfits.Condition + " GUNS";
			break;
		case 2:
			text = "PLAY " + outfits.Condition + " TIMES";
			break;
		case 3:
			text = "SCORE\n" + outfits.Condition + " HEADSHOTS";
			break;
		case 4:
			text = "REACH LEVEL " + outfits.Condition;
			break;
		case 5:
			text = "COLLECT " + outfits.Condition + "\nCOINS";
			break;
		case 6:
			text = "SHOOT " + outfits.Condition + "\nBULLETS";
			break;
		case 7:
			text = "PLAY THE GAME\n" + outfits.Condition + " DAYS";
			break;
		}
		_textDes.text = text;
		// Both values are cast to float so the division isn't truncated; for example, 3 of 10
		// fills 0.3.
		_conditionFill.fillAmount = (float)outfits.CurrentCondition / (float)outfits.Condition;
		_textCondition.text = outfits.CurrentCondition + "/" + outfits.Condition;
	}

	public void Close ()
	{
		gameObject.SetActive (false);
	}
}
