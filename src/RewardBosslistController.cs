/*
 * Builds a four-slot boss reward picker: a prize slot, which holds an outfit or gun picked at
 * random from the data service or 100 coins when none is returned, followed by 25, 50 and 75 coin
 * slots under a container. A coroutine moves a highlight animation across the slots for a short
 * random time and stops on one. The player can claim that slot through NoThank, or watch a
 * rewarded ad. When the ad reports its reward, the landed slot is removed and a final spin runs
 * that claims by itself. Claims map the landed slot back to its index in the original four-item
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RewardBosslistController : MonoBehaviour, IAdsWatchEnd
{
    private DataService _dataService;
    [SerializeField] private GameObject _container;
    [SerializeField] private GameObject _itemCoin;
    [SerializeField] private GameObject _itemOutfits;
    [SerializeField] private GameObject _spinAgain;
    [SerializeField] private GameObject _nothank;
    [SerializeField] private GameObject _itemGun;
    /// <summary>
    /// Slots that can still be landed on; shrinks by one when a re-spin removes the previous
    /// result.
    /// </summary>
    private List<GameObject> _listItem = new List<GameObject>(4);
    /// <summary>
    /// Snapshot of the original order, so index 0 is the prize and 1 to 3 are 25, 50 and 75 coins,
    /// even after _listItem shrinks.
    /// </summary>
    private List<GameObject> _allItems = new List<GameObject>(4);
    private Player _player;
    private BossList _bossList;
    private bool _againSpin = false;
    /// <summary>
    /// Index into _listItem where the last spin stopped; stays -1 until a spin finishes.
    /// </summary>
    private int _endPosition = -1;
    private int _rewardId;
    /// <summary>
    /// True when the prize slot holds 100 coins instead of an outfit or gun, which tells NoThank to
    /// pay coins for index 0.
    /// </summary>
    private bool _enableCoin100 = false;

    void Awake()
    {
        _dataService = new DataService("existing.db");
    }

    void Start()
    {
        _player = _dataService.PlayerInfo();
        // Registers this object so the ad system calls OnRewared and OnCloseVideo.
        GameMasterAds.Instance.SetListenerWatchEnd(this);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The add order (prize, 25, 50, 75) matters because NoThank turns an index in _allItems into
    /// the reward.
    /// </summary>
    public void SetInfoItem(BossList bossList)
    {
        _bossList = bossList;

        if (bossList.RewardType == 1)
        {
            List<Outfits> outfits = _dataService.GetAllOutfitsPageDeactive(0, 1, 2);
            if (outfits.Count == 0)
            {
                _enableCoin100 = true;
                GameObject coinObject100 = Instantiate(_itemCoin);
                coinObject100.transform.SetParent(_container.transform);
                coinObject100.transform.localScale = Vector3.one;
                coinObject100.GetComponent<RewardCoinController>().FillInfo(100);
                _listItem.Add(coinObject100);
            }
            else
            {
                Outfits outfit = outfits[UnityEngine.Random.Range(0, outfits.Count)];
                _rewardId = outfit.Id;
                GameObject outfitObj = Instantiate(_itemOutfits);
                outfitObj.transform.SetParent(_container.transform);
                outfitObj.transform.localScale = Vector3.one;

                outfitObj.GetComponent<RewardOutfitController>().FillInfo(outfit);
                _listItem.Add(outfitObj);
            }
        }
        else
        {
            List<GunStore> guns = _dataService.GetGunsWithTypeCondition(2);
            if (guns.Count != 0)
            {
                GunStore gun = guns[UnityEngine.Random.Range(0, guns.Count)];
                _rewardId = gun.Id;

                GameObject gunObj = Instantiate(_itemGun);
                gunObj.transform.SetParent(_container.transform);
                gunObj.transform.localScale = Vector3.one;

                gunObj.GetComponent<RewardGunController>().FillInfo(gun);
                _listItem.Add(gunObj);
            }
            else
            {
                _enableCoin100 = true;
                GameObject coinObject100 = Instantiate(_itemCoin);
                coinObject100.transform.SetParent(_container.transform);
                coinObject100.transform.localScale = Vector3.one;
                coinObject100.GetComponent<RewardCoinController>().FillInfo(100);
                _listItem.Add(coinObject100);
            }


        }

        GameObject coinObject25 = Instantiate(_itemCoin);
        coinObject25.transform.SetParent(_container.transform);
        coinObject25.transform.localScale = Vector3.one;
        coinObject25.GetComponent<RewardCoinController>().FillInfo(25);
        _listItem.Add(coinObject25);

        GameObject coinObject50 = Instantiate(_itemCoin);
        coinObject50.transform.SetParent(_container.transform);
        coinObject50.transform.localScale = Vector3.one;
        coinObject50.GetComponent<RewardCoinController>().FillInfo(50);
        _listItem.Add(coinObject50);

        GameObject coinObject75 = Instantiate(_itemCoin);
        coinObject75.transform.SetParent(_container.transform);
        coinObject75.transform.localScale = Vector3.one;
        coinObject75.GetComponent<RewardCoinController>().FillInfo(75);
        _listItem.Add(coinObject75);

        // A separate copy, so later removals from _listItem leave this order intact.
        _allItems = new List<GameObject>(_listItem);

        StartCoroutine(AnimationRandomReward(_listItem));
    }

    private IEnumerator AnimationRandomReward(List<GameObject> datas)
    {
        int oldPosition = -1;
        int position = 0;
        // Each step waits 0.15 seconds but adds only Time.deltaTime to the elapsed time; at about
        // 60 frames per second a 0.45 limit takes about 27 steps, roughly 4 seconds of cycling.
        var seconds = UnityEngine.Random.Range(0.3f, 0.6f);
        var elapsedTime = 0.0f;
        while (elapsedTime < seconds)
        {
            // Increments before the first play, so the highlight starts at index 1 and wraps back
            // to 0 after the last slot.
            position++;
            if (position > (datas.Count - 1))
                position = 0;
            datas[position].GetComponent<Animation>().Play("RewardBossListAnimation");
            elapsedTime += Time.deltaTime;
            yield return new WaitForSeconds(0.15f);
        }

        // When the cycle stops on index 0, an 85% roll moves the result forward one slot.
        if (position == 0 && UnityEngine.Random.Range(0.00f, 1.00f) < 0.85f)
        {
            position += 1;
            datas[position].GetComponent<Animation>().Play("RewardBossListAnimation");
        }

        _endPosition = position;
        datas[position].GetComponent<Animation>().Play("RewardBossListAnimationEnd");
        datas[position].transform.Find("Focus").gameObject.SetActive(true);
        // The second spin hides the spin-again button and claims after 1.5 seconds; the first spin
        // shows it at once and shows the no-thanks button after 2.5 seconds.
        if (_againSpin)
        {
            _spinAgain.SetActive(false);
            yield return new WaitForSeconds(1.5f);
            NoThank();
        }
        else
        {
            _spinAgain.SetActive(true);
            yield return new WaitForSeconds(2.5f);
            _nothank.SetActive(true);
        }
    }

    public void NoThank()
    {
        var coin = 0;
        // Example: the first spin lands on the prize and it is removed; if the second spin stops
        // at index 0, that slot is the 25-coin item, IndexOf gives 1, and 25 coins are paid. An
        // out-of-range _endPosition keeps its value and matches no case below, so 0 coins are
        // added.
        int rewardPosition = _endPosition >= 0 && _endPosition < _listItem.Count
            ? _allItems.IndexOf(_listItem[_endPosition])
            : _endPosition;

        if (rewardPosition == 0)
        {
            if (_enableCoin100)
            {
                coin = 100;
                _player.Coin += coin;
                _dataService.UpdatePlayer(_player);
                GameController.Instance.DecreaseCoins(coin);
                this.gameObject.SetActive(false);
            }
            else
            {
                // Unlocks the item whose id was stored when the prize slot was built, picking the
                // table by reward type.
                if (_bossList.RewardType == 1)
                {
                    _dataService.ActiveOutfitsWithId(_rewardId);
                }
                else
                {
                    _dataService.ActiveGunWithId(_rewardId);
                }

                this.gameObject.SetActive(false);
            }
        }
        else
        {
            switch (rewardPosition)
            {
                case 1:
                    coin = 25;
                    break;
                case 2:
                    coin = 50;
                    break;
                case 3:
                    coin = 75;
                    break;
            }

            _player.Coin += coin;
            _dataService.UpdatePlayer(_player);
            GameController.Instance.DecreaseCoins(coin);

            this.gameObject.SetActive(false);
        }
    }

    public void SpinAgain()
    {
        // Shows the rewarded ad only when one is ready; otherwise the tap does nothing.
        if (GameMasterAds.Instance.HasReward())
        {
            GameMasterAds.Instance.ShowRewardedApplovin();
        }
    }

    public void RequestUIThread()
    {
        // Hands the coroutine to the dispatcher so that the changes to Unity objects run through
        // its queue.
        UnityMainThreadDispatcher.Instance().Enqueue(Action());
    }

    private IEnumerator Action()
    {
        _againSpin = true;
        _nothank.SetActive(false);
        _spinAgain.SetActive(false);
        // The landed slot is hidden and dropped from _listItem so the re-spin cannot stop on it
        // again; _allItems still holds it for index mapping.
        _listItem[_endPosition].GetComponent<Animation>().Play("RewardBossListAnimationDisable");
        _listItem.RemoveAt(_endPosition);
        StartCoroutine(AnimationRandomReward(_listItem));
        yield return null;
    }
    
    /// <summary>
    /// Called when the rewarded ad grants its reward; starts the re-spin.
    /// </summary>
    public void OnRewared()
    {
        RequestUIThread();
    }

    public void OnCloseVideo()
    {
    }
}
