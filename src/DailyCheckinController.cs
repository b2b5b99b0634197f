/*
 * Runs a daily check-in panel backed by a DataService database. Start loads the check-in rows and
 * the player, then sets the fifth day's reward. It is a gun when GetDaylyCheckinGun returns one;
 * otherwise it is 200 coins and the coin item's UI is swapped in. Start then walks the days. The
 * first unclaimed day is claimed automatically unless the player already checked in on today's day
 * of month, and claimed days are drawn as filled. OnClickItem saves the claim and grants the
 * reward, and claiming the fifth day resets every row so the cycle starts over.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine.U2D;

public class DailyCheckinController : MonoBehaviour
{
    [SerializeField] GameObject[] _statusCheckin;
    [SerializeField] GameObject[] _fillFrame;
    [SerializeField] GameObject[] _itemCheckin;
    [SerializeField] GameObject _day5Coin;
    DataService _dataService;
    List<Checkin> _datas;
    Player _player;
    [SerializeField] SpriteAtlas _gunAtlas;
    void Awake()
    {
        _dataService = new DataService("existing.db");
    }
    void Start()
    {
        _datas = _dataService.GetListCheckin();
        _player = _dataService.PlayerInfo();

        var gun = _dataService.GetDaylyCheckinGun();
        // Index 4 is the fifth day, so the code needs at least five rows and five entries in each
        // UI array.
        var data = _datas[4];
        if (gun != null)
        {
            // Type 2 marks a gun reward, and Reward then holds the gun id. Type 1 means coins.
            data.Type = 2;
            data.Reward = gun.Id;
            _dataService.UpdateDailyCheckin(data);
            _datas[4] = data;
            var gunImg = _itemCheckin[4].transform.Find("Image (1)").GetComponent<Image>();
            gunImg.sprite = _gunAtlas.GetSprite(gun.PathSprite);
            gunImg.SetNativeSize();
        }
        else
        {
            data.Type = 1;
            data.Reward = 200;
            _dataService.UpdateDailyCheckin(data);
            _datas[4] = data;
            _itemCheckin[4].SetActive(false);
            // The array slots now point to the coin variant, so the loop below and OnClickItem
            // update its children instead of the hidden gun item.
            _itemCheckin[4] = _day5Coin;
            _day5Coin.SetActive(true);
            _statusCheckin[4] = _day5Coin.transform.Find("ImgCheckin 4").gameObject;
            _fillFrame[4] = _day5Coin.transform.Find("FrameFill").gameObject;
        }

        for (int i = 0; i < _datas.Count; i++)
        {
            if (_datas[i].Status == 0)
            {
                // DayCheckin stores only the day of the month, and 0 means never checked in. A
                // claim on the 5th blocks another claim until the day number differs.
                if (_player.DayCheckin == 0 || _player.DayCheckin != DateTime.Now.Day)
                {
                    OnClickItem(i);
                    break;
                }
                else
                {
                    // Every unclaimed day, while today's claim is already used, shows a clock
                    // instead of its status.
                    _statusCheckin[i].SetActive(false);
                    _itemCheckin[i].transform.Find("Clock").gameObject.SetActive(true);
                }
            }
            else
            {
                _statusCheckin[i].SetActive(true);
                _fillFrame[i].SetActive(true);
                _itemCheckin[i].transform.Find("Clock").gameObject.SetActive(false);
                _itemCheckin[i].transform.Find("TextSTT").GetComponent<Text>().color = Color.white;
            }
        }
    }

    private void OnClickItem(int i)
    {
        if (_datas[i].Status == 1)
        {
            return;
        }
        
        _itemCheckin[i].GetComponent<Button>().onClick.AddListener(delegate { });

        _statusCheckin[i].SetActive(true);
        _fillFrame[i].SetActive(true);
        _datas[i].DayCheckin = DateTime.Now.Day;
        _datas[i].Status = 1;
        _player.DayCheckin = DateTime.Now.Day;

        _dataService.UpdateDailyCheckin(_datas[i]);
        _dataService.UpdatePlayer(_player);

        // Every day other than the fifth pays coins equal to its Reward.
        if (i != 4)
        {
            _player.Coin += (int)_datas[i].Reward;
            GameController.Instance.DecreaseCoins((int)_datas[i].Reward);
        }
        else
        {
            if (_datas[4].Type == 2)
            {
                _dataService.ActiveGunWithId((int)_datas[i].Reward);
            }
            else
            {
                _player.Coin += (int)_datas[4].Reward;
                GameController.Instance.DecreaseCoins((int)_datas[4].Reward);
            }
            // Claiming the fifth day resets all rows to unclaimed. The player's DayCheckin stays
            // at today, so day one shows a clock until the day number changes.
            for(int j = 0; j < _datas.Count; j++)
            {
                _datas[j].Status = 0;
                _datas[j].DayCheckin = 0;
                _dataService.UpdateDailyCheckin(_datas[j]);
            }
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
