/*
 * Fires a volley. Fire starts a coroutine that spawns _bulletNum bullets one after another,
 * _delayTime apart, each at one of the bullet positions, with a gunshot sound and a muzzle effect.
 * A gun whose parent has EnermyGunController counts as an enemy gun, and other guns post
 * PlayShootAnim true before the volley and false after it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DemoObserver;

public class Gun : MonoBehaviour {
    [SerializeField]
    private int _id;
    [SerializeField]
    private string _name;
    [SerializeField]
    private GameObject _bulletPrefab;
    [SerializeField]
    private Transform[] _bulletPositions;
    [SerializeField]
	private int _bulletNum;
	[SerializeField]
	private Transform _direction;
	[SerializeField]
	private GameObject _fireEffect;
	private FireEffectScript _fireEffectScript;

	private GameObject _parentObject;
	private bool _isEnermyGun;

	[SerializeField]
	private float _delayTime = 0.08f;
	[SerializeField]
	private bool _isRandom = true;

	[SerializeField]
	private AudioClip _gunShotClip;

	private void Awake() {
		_parentObject = transform.parent.gameObject;
		if (_parentObject.GetComponent<EnermyGunController>()) {
			_isEnermyGun = true;
		}
		_fireEffectScript = _fireEffect.GetComponent<FireEffectScript>();
	}

    // Use this for initialization
    void Start () {
		// The aim direction starts hidden; DirectionSetActive shows it.
		DirectionSetActive(false);
	}

    public void Fire() {
		StartCoroutine(InstantiateBullet());
    }

	public Transform GetDirection() {
		return _direction; 
	}

	public void DirectionSetActive(bool isActive) {
		_direction.gameObject.SetActive(isActive);
	}

    private IEnumerator InstantiateBullet() {
        if (!_isEnermyGun) {
			this.PostEvent(EventID.PlayShootAnim, true);
        }
        int bulletNum = _bulletNum;
        int positionIndex = 0;
        while (bulletNum > 0) {
			// The fire animation is stopped before it is played, so each bullet restarts it.
			_fireEffectScript.StopFireAnim();

			SoundManager.instance.PlayOneShot(_gunShotClip);
			_fireEffectScript.PlayFireAnim();
			if (_isRandom) {
				// Random mode picks a position for each shot by taking Random.Range(0, 100) modulo
				// the number of positions.
				positionIndex = Random.Range(0, 100) % _bulletPositions.Length;
				GameObject bullet = Instantiate(_bulletPrefab, _bulletPositions[positionIndex]);
				// Spawned at the position's transform, then unparented so it no longer follows the
				// gun.
				bullet.transform.SetParent(null);
				bullet.SetActive(true);
				bulletNum--;
			}
			else {
				// Sequential mode cycles through the positions: with 3 positions and 5 bullets the
				// order is 0, 1, 2, 0, 1.
				if (positionIndex == _bulletPositions.Length) {
					positionIndex = 0;
				}
				GameObject bullet = Instantiate(_bulletPrefab, _bulletPositions[positionIndex]);
				bullet.transform.SetParent(null);
				bullet.SetActive(true);
				bulletNum--;
				positionIndex++;
			}
			yield return new WaitForSeconds(_delayTime);
        }
        if (!_isEnermyGun) {
            this.PostEvent(EventID.PlayShootAnim, false);
        }
    }

    public int GetId() {
        return _id;
    }
    
    public int GetBulletNum() {
        return _bulletNum;
    }
}
