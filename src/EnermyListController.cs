/*
 * Runs an enemy wave: one random enemy per spawn point, activated in turn, and then a boss. A
 * bullet-count event arms ground-hit counting, an enemy hit kills the current enemy and advances,
 * and when every bullet of a shot lands on the ground the current enemy or the boss shoots the
 * player. _currentEnermy is the shared cursor; once it equals the enemy count the boss phase has
 * begun.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DemoObserver;

public class EnermyListController : MonoBehaviour {
	[SerializeField]
	private GameObject[] _enermySpawns;

	[SerializeField]
	private Transform[] _enermys;
	private List<EnermyController> _enermyControllers;

	[SerializeField]
	private Transform _boss;
	private BossController _bossController;
	private int _currentEnermy;

	private System.Action<object> _OnEnermyHitRef;
	private System.Action<object> _OnGroundHitRef;

	private int _bulletNumber;
	private int _bulletNumberVar;
	[SerializeField]
	private GameObject _coin;

	[SerializeField]
	private AudioClip _headShotClip;
	[SerializeField]
	private AudioClip _bossFight;

	/// <summary>
	/// Overwrites the serialized _enermys with one random enemy per spawn; Start depends on this
	/// having run first.
	/// </summary>
	private void Awake() {
		_enermys = new Transform[_enermySpawns.Length];
		for (int i = 0; i < _enermySpawns.Length; i++) {
			_enermys[i] = _enermySpawns[i].GetComponent<EnermySpawnScripts>().GetRandomEnermy();
		}
	}

	// Use this for initialization
	void Start () {
		_bossController = _boss.GetComponent<BossController>();
		_enermyControllers = new List<EnermyController>(_enermys.Length);
		for (int i = 0; i < _enermys.Length; i++) {
			_enermyControllers.Add(_enermys[i].GetComponent<EnermyController>());
		}

		this.RegisterListener(EventID.InstanceBulletNumber, (object param) => InstanceBulletNumber((int)param));
		// Kept in fields so later RemoveListener calls receive the same delegate that was
		// registered.
		_OnEnermyHitRef = (object param) => OnEnermyHit((bool)param);
		this.RegisterListener(EventID.OnEnermyHit, _OnEnermyHitRef);
		_OnGroundHitRef = (object param) => OnGroundHit();
		this.RegisterListener(EventID.StartGame, (object param) => StartGame());
		this.RegisterListener(EventID.OnBossHit, (object param) => OnBossHit((BossHpMessage)param));
	}
	private void InstanceBulletNumber(int num) {
		_bulletNumber = num;
		_bulletNumberVar = 0;
		Debug.Log("bullet num: " + _bulletNumber);
		// Ground-hit counting is armed here for each shot and disarmed either by a hit or by the
		// last miss.
		this.RegisterListener(EventID.OnGroundHit, _OnGroundHitRef);
	}
	private void SetNextEnermyActive() {
		_bulletNumberVar = 0;
		if (_currentEnermy < (_enermys.Length - 1)) {
			_currentEnermy++;
			_enermys[_currentEnermy].gameObject.SetActive(true);
			StartCoroutine(WaitForMovePlayer());
			// OnEnermyHit removed this listener, so it is re-armed after 0.2 s; hits in that gap
			// are not handled here.
			StartCoroutine(RegisterOnEnermyHit());
		}
		else {
			// Moving past the last index leaves the cursor at _enermys.Length, which later methods
			// read as the boss phase: with three enemies, a hit on index 2 makes it 3.
			_currentEnermy++;
			this.PostEvent(EventID.WaitBossAppear);
			StartCoroutine(BossAppear());
		}
	}
	private void OnEnermyHit(bool isHeadShot) {
		EventDispatcher.Instance.RemoveListener(EventID.OnGroundHit, _OnGroundHitRef);

		// In the boss phase this block is skipped, and the call below takes its else branch again.
		if (_currentEnermy < _enermys.Length) {
			this.PostEvent(EventID.IncreaseLevelAmount);

			EventDispatcher.Instance.RemoveListener(EventID.OnEnermyHit, _OnEnermyHitRef);
			if (isHeadShot) {
				SoundManager.instance.PlayOneShot(_headShotClip);
				this.PostEvent(EventID.IsHeadShot, true);
				// The coin is created under the enemy and placed on it, then unparented so it no
				// longer moves with the enemy.
				GameObject coin = GameObject.Instantiate(_coin, _enermys[_currentEnermy]);
				coin.transform.position = _enermys[_currentEnermy].position;
				coin.transform.SetParent(null);
				coin.SetActive(true);
			}
			else {
				this.PostEvent(EventID.IsHeadShot, false);
			}
			_enermyControllers[_currentEnermy].EnermyDead();
		}
		SetNextEnermyActive();
	}

	private void OnGroundHit() {
		_bulletNumberVar++;
		Debug.Log(_bulletNumberVar);
		// Fires when every bullet of the shot has reached the ground: with _bulletNumber 3, the
		// third ground hit makes the enemy, or the boss, shoot back and posts ShootMiss.
		if (_bulletNumberVar == _bulletNumber) {
			if (_currentEnermy < _enermys.Length) {
				_enermyControllers[_currentEnermy].ShootPlayer();
			}
			else {
				_bossController.ShootPlayer();
			}
			this.PostEvent(EventID.ShootMiss);
			EventDispatcher.Instance.RemoveListener(EventID.OnGroundHit, _OnGroundHitRef);
			_bulletNumberVar = 0;
		}
	}
	private void StartGame() {
		this.PostEvent(EventID.InitLevel, _enermys.Length);
		// Activates the enemy at _currentEnermy, which is index 0 unless the cursor moved before
		// StartGame.
		_enermyControllers[_currentEnermy].gameObject.SetActive(true);

	}
	private IEnumerator BossAppear() {
		yield return new WaitForSeconds(0.5f);
		SoundManager.instance.PlayOneShot(_bossFight);
		yield return new WaitForSeconds(1f);
		_boss.gameObject.SetActive(true);
		yield return new WaitForSeconds(1f);
		this.PostEvent(EventID.MovePlayer);
	}

	private IEnumerator RegisterOnEnermyHit() {
		yield return new WaitForSeconds(0.2f);
		this.RegisterListener(EventID.OnEnermyHit, _OnEnermyHitRef);
	}
	private IEnumerator WaitForMovePlayer() {
		yield return new WaitForSeconds(0.2f);
		this.PostEvent(EventID.MovePlayer);
	}
	private void OnBossHit(BossHpMessage message) {
		EventDispatcher.Instance.RemoveListener(EventID.OnGroundHit, _OnGroundHitRef);
		if (message.IsHeadShot()) {
			SoundManager.instance.PlayOneShot(_headShotClip);
		}
	}
}
