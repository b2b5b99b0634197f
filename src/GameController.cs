/*
 * Keeps the game state for a level. It loads the stored player, boss list and coins from
 * DataService, keeps score and coins in step with the UI, and reacts to dispatcher events for
 * hits, headshots, time over, coins and scene change. It also receives rewarded-ad callbacks
 * through IAdsWatchEnd and uses _typeReward to decide whether a reward grants a continue or coins.
 * Game over saves the player, shows the game-over panel and reports a new high score, and restart
 * reloads the active scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DemoObserver;

public class GameController : MonoBehaviour, IAdsWatchEnd {
	/// <summary>
	/// Set in Awake; GameOverUI reaches the controller through it.
	/// </summary>
	public static GameController Instance;
	[SerializeField]
	private GameObject _popupNotication;
	[SerializeField]
	private GameObject _popupDailyReward;

	[SerializeField]
	private GameObject _popupBossList;

	[SerializeField]
	private GameObject _gameOverUI;

	[SerializeField]
	private GameObject _touchScreen;

	private GameOverUI _gameOverUiScript;
	[SerializeField]
	private Text _scoreUI; // UI score 
	[SerializeField]
	private Text _amountCoins;
	[SerializeField]
	private GameObject _increText;
	private IncreScoreScript _increScore;
	[SerializeField]
	private GameObject _continueUI;
	[SerializeField]
	private GameObject _rewardEffect;
	private ContinueUI _continueUiScript;
	[SerializeField]
	private int _level;
	/// <summary>
	/// Static, so it survives the scene reload done by RestartGame; GameOver resets it to 0.
	/// </summary>
	private static int _score; // score
	private int _continueScore;

	private Animation _rewardAnimation;
	private DataService _dataService;
	private Player _player;
	private int _currentCoins;
	private int _previousCoinsAmount;

	/// <summary>
	/// 1 means the ad grants a continue, while 2 and 3 grant 35 coins, and 3 also skips game over
	/// when the video closes; -1 before any ad.
	/// </summary>
	private int _typeReward = -1;
	private int _bossListId;
	private BossList _bossList;
	private List<BossListDetail> _bossListDetails;
	/// <summary>
	/// Allows one continue; it is enabled again only after enough score is earned since the last
	/// one.
	/// </summary>
	private bool _isContinue = true;
	private int _highScore;
	/// <summary>
	/// Last high score stored or reported; GameOver compares _highScore with it to decide whether
	/// to submit.
	/// </summary>
	private int _currentScore;

	private void Awake() {
		Instance = this;
		_gameOverUiScript = _gameOverUI.GetComponent<GameOverUI>();
		_continueUiScript = _continueUI.GetComponent<ContinueUI>();
		_rewardAnimation = _rewardEffect.GetComponent<Animation>();
		_dataService = new DataService("existing.db");
		_player = _dataService.PlayerInfo();
		_bossListId = _player.CurrentBlackList;
		_bossList = _dataService.GetBossListWithId(_bossListId);
		_bossListDetails = _dataService.GetBossListDetailWithId(_bossListId);
		_currentCoins = _player.Coin;
		_previousCoinsAmount = _currentCoins;
		_highScore = _player.Score;
		_currentScore = _player.Score;
	}
	
	void Start() {
		this.PostEvent(EventID.InitLevelUI, _level);
		_scoreUI.text = "" + _score;
		_amountCoins.text = "" + _player.Coin;		
		_increScore = _increText.GetComponent<IncreScoreScript>();

		this.RegisterListener(EventID.StartGame, (object param) => GetPlayerInfo());
		this.RegisterListener(EventID.OnPlayerHit, (object param) => StartCoroutine(Continue())); // check score to show continue
		this.RegisterListener(EventID.IsHeadShot, (object param) => UpdateScore((bool)param));
		this.RegisterListener(EventID.TimeOver, (object param) => GameOver());
		this.RegisterListener(EventID.UpdateCoin, (object param) => UpdateCoin());
		this.RegisterListener(EventID.NextScene, (object param) => UpdatePlayerData());

		// The daily-reward check runs only when the active scene differs from the stored level
		// name, and the stored name is updated first.
		if (_player.CurrentLevel != SceneManager.GetActiveScene().name) {
			_dataService.UpdateCurrentLevel(SceneManager.GetActiveScene().name);
			ShowDailyRewarded();
		}
		_dataService.UpdatePlayCount();
		GetPlayerInfo();
		CheckBlackListDefeat();
		
		InitSettings();
	}

	private void InitSettings() {
		GameMasterAds.Instance.SetListenerWatchEnd(this);
	}

	private void GetPlayerInfo() {
		_player = _dataService.PlayerInfo();
	}

	private void UpdatePlayerData() {
		// ShootBullets comes from a fresh database read, so saving the cached _player keeps the
		// stored count.
		_player.ShootBullets = _dataService.PlayerInfo().ShootBullets;
		_dataService.UpdatePlayer(_player);
	}
	private void UpdateCoin() {
		_player.Coin++;
		_player.CollectCoin++; // number of coins collected
		_currentCoins++;
		_previousCoinsAmount = _currentCoins;
		_amountCoins.text = "" + _player.Coin;
	}

	private void GameOver() {
		UpdatePlayerData();
		_gameOverUiScript.SetBestScore(_highScore, _level);
		_gameOverUI.SetActive(true);
		_score = 0;
		this.PostEvent(EventID.GameOver);

		if (_highScore > _currentScore) {
			Debug.Log("Update High Score :" + _highScore);
			GameMasterAds.Instance.LoadHighScorePlayService(_highScore);
			_currentScore = _highScore;
		}
	}
	private IEnumerator Continue() {
		yield return new WaitForSeconds(0.5f);
		// Clears HeadShotUI's static counter whenever the player is hit.
		HeadShotUI._headShotNum = 0;
		CheckIsContinue();
		// A continue is offered only when allowed and an ad reward is ready; otherwise the game
		// ends. _continueScore records the score at this point.
		if (_isContinue && GameMasterAds.Instance.HasReward()) {
			_isContinue = false;
			_continueScore = _score;
			_continueUI.SetActive(true);
			_continueUiScript.ResetScreen();
		}
		else {
			GameOver();
		}
	}

	private void CheckIsContinue() {
		int numberScoreWhenCanContinue = _dataService.GetStringWithName("LimitContinue").ValueInt;
		// Enables continue again once the score has risen by more than LimitContinue times the
		// level: with LimitContinue 10 and level 2, the score must be at least 21 above
		// _continueScore.
		if (!_isContinue && (_score - _continueScore) > numberScoreWhenCanContinue * _level) {
			_isContinue = true;
		}
	}
	private void UpdateScore(bool isHeadShot) {
		if (isHeadShot) {
			// A headshot scores twice the level and a body hit scores the level: at level 3 that
			// is 6 or 3 points.
			_score += _level * 2;
			_increScore.IncreScore(_level * 2);
			_scoreUI.text = "" + _score;
		}
		else {
			_score += _level;
			_increScore.IncreScore(_level);
			_scoreUI.text = "" + _score;
		}
		if (_score > _highScore) {
			_highScore = _score;
			_player.Score = _score;
		}
	}
	public void ShowPopupUnlockItemOutfit(Outfits _obj) {
		_popupNotication.SetActive(true);
		_popupNotication.GetComponent<NotificationUnlockController>().SetInfoOutfits(_obj);
	}

	IEnumerator UpdateCoinsAmount() {
		float elapsedTime = 0;
		while (elapsedTime < 0.5f) {
			// Counts the display from the old total to the new one over half a second: going from
			// 100 to 135 shows 117 at 0.25 s (Lerp gives 117.5, which is floored); the exact value
			// is set after the loop.
			_amountCoins.text = "" + Mathf.Floor(Mathf.Lerp(_previousCoinsAmount, _currentCoins, (elapsedTime / 0.5f)));
			elapsedTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		_amountCoins.text = "" + _currentCoins;
		_previousCoinsAmount = _currentCoins;
	}

	public void RewardedWithVideo() {
		if (GameMasterAds.Instance.HasReward()) {
			_typeReward = 2;
			GameMasterAds.Instance.SetListenerWatchEnd(this);
			GameMasterAds.Instance.ShowRewardedVideo();
		}
	}

	public void RewardedCoins() {
		if (GameMasterAds.Instance.HasReward()) {
			_typeReward = 3;
			GameMasterAds.Instance.SetListenerWatchEnd(this);
			GameMasterAds.Instance.ShowRewardedVideo();
		}
	}

	public void UpdateUIRewardStore() {
		UnityMainThreadDispatcher.Instance().Enqueue(UpdateUI());
	}
	
	public IEnumerator UpdateUI()
    {
		// A rewarded ad adds 35 coins and saves them before the effect plays.
		_currentCoins += 35;
		_player.Coin = _currentCoins;
		_dataService.UpdatePlayer(_player);
		_rewardEffect.SetActive(true);
		_rewardAnimation.Play();
		yield return WaitForAnimation(_rewardAnimation);
		_rewardEffect.SetActive(false);
		StartCoroutine(UpdateCoinsAmount());
        yield return null;
    }

	private IEnumerator WaitForAnimation(Animation animation) {
		// Yields at least one frame before testing isPlaying.
		do {
			yield return null;
		} while (animation.isPlaying);
	}
	public void DecreaseCoins(int amountDecreaseCoins) {
		_player = _dataService.PlayerInfo();
		// The argument is added, so it lowers the total only when negative; player data is read
		// again first.
		_currentCoins += amountDecreaseCoins;
		_player.Coin = _currentCoins;
		_dataService.UpdatePlayer(_player);
		StartCoroutine(UpdateCoinsAmount());
	}

	public void ShowDailyRewarded() {
		if (_popupDailyReward != null) {
			List<Checkin> list = _dataService.GetListCheckin();
			for (int i = 0; i < list.Count; i++) {
				if (list[i].Status == 0) {
					// An unclaimed check-in is skipped when the stored check-in day equals today's
					// day of the month; the first one not skipped shows the popup and counts a day
					// played.
					if (_player.DayCheckin != 0) {
						if (_player.DayCheckin == DateTime.Now.Day) {
							continue;
						}
					}
					_popupDailyReward.SetActive(true);
					_dataService.UpdateDaysPlay(); // update number of days play game
					break;
				}
			}
		}
	}

	public void DisableTouchScreen(bool enable) {
		_touchScreen.SetActive(enable);
	}

	public void BlackList() {
		_popupBossList.SetActive(true);
		_popupBossList.GetComponent<BossListController>().SetBossList(_bossList);
		_popupBossList.GetComponent<BossListController>().SetBossListInfo(_bossListDetails, _dataService);
	}

	public void CloseBlackList() {
		_popupBossList.SetActive(false);
	}

	private void CheckBlackListDefeat() {
		if (_bossList == null) {
			return;
		}
		// Any undefeated boss ends the check. If all are defeated, or the list is empty, the popup
		// shows the completed list and the player moves on to the next list id, which is then
		// loaded.
		for (int i = 0; i < _bossListDetails.Count; i++) {
			if (_bossListDetails[i].Defeat == 0) {
				return;
			}
		}
		_popupBossList.SetActive(true);
		_popupBossList.GetComponent<BossListController>().SetBossList(_bossList);
		_popupBossList.GetComponent<BossListController>().SetBossListInfo(_bossListDetails, _dataService);
		_popupBossList.GetComponent<BossListController>().BlackListDefeatAllBoss();

		_player.CurrentBlackList++;
		_dataService.UpdatePlayer(_player);
		_bossListId = _player.CurrentBlackList;
		_bossList = _dataService.GetBossListWithId(_bossListId);
		_bossListDetails = _dataService.GetBossListDetailWithId(_bossListId);
	}

	public void ShowRewardVideo() {
		_typeReward = 1;
		GameMasterAds.Instance.SetListenerWatchEnd(this);
		GameMasterAds.Instance.ShowRewardedVideo();
	}

	public void RequestUIThread() {
        UnityMainThreadDispatcher.Instance().Enqueue(Action());
	}
	
	private IEnumerator Action()
    {
		this.PostEvent(EventID.ContinueGame); // send mess to Player
        yield return null;
    }

	public void OnRewared() {
		// Handles a finished ad by _typeReward: 2 or 3 add coins, and 1 resumes the game through
		// ContinueGame.
		if (_typeReward == 2 || _typeReward == 3) {
			UpdateUIRewardStore();
		}
		else if (_typeReward == 1) {
			RequestUIThread();
		}
	}

	public void OnCloseVideo() {
		// Closing the video ends the game unless it was the type-3 coin reward.
		if (_typeReward == 3) {
			return;
		}
		RequestUIThreadCloseVideo();
	}

	public void RequestUIThreadCloseVideo() {
        // Work coming from ad callbacks is queued on UnityMainThreadDispatcher instead of being
        // run directly.
        UnityMainThreadDispatcher.Instance().Enqueue(ActionCloseVideo());
	}
	
	private IEnumerator ActionCloseVideo() {
		GameOver();
        yield return null;
	}

	public void OnLoadInterstitialAfterRestart() {
		
	}

	public void RestartGame() {
		// LoadScene finishes later, so the interstitial check below still runs in this scene with
		// the current _player.
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex); // restart level
		Settings limitScroreToShowInterstitial = _dataService.GetStringWithName("LimitBestScoreForShowInterstitial");
		if (_player.Score > limitScroreToShowInterstitial.ValueInt) {
			GameMasterAds.Instance.ShowInterstitial();
		}
	}
}
