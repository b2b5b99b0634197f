/*
 * Game-over panel: it shows the best score and the level, and sends Restart to GameController.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverUI : MonoBehaviour
{
	[SerializeField]
	private GameObject _bestScore;
	private Text _bestScoreText;
	[SerializeField]
	private GameObject _level;
	private Text _levelText;

	public void Restart() {
		GameController.Instance.RestartGame();
	}
	public void SetBestScore(int score, int level) {
		_bestScoreText = _bestScore.GetComponent<Text>();
		_levelText = _level.GetComponent<Text>();
		_bestScoreText.text = "" + score;
		// Appends the level to the existing text, so each call adds another number.
		_levelText.text += "" + level; 

	}
}
