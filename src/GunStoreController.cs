/*
 * Builds a gun store from the data service's records and keeps the focused tile, the equipped gun
 * and the random-unlock price in step. The coroutine `InitUIStore` creates one tile for each gun
 * on pages 0–5, attaches it to that page's slide and tints it with the page colour. It fills
 * `_itemLists` and `_dataGuns` in the same order, so a tile's position indexes both. Clicks go
 * through `OnItemClick`, which moves the focus and saves the chosen gun. `ScreenSwipe` page
 * changes set the price, lamp and visible slides. `UnlockRandom` charges coins, then
 * `AnimationRandomGun` picks, unlocks and equips a locked gun from the current page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DemoObserver;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using UnityEngine.UI;

public class GunStoreController : MonoBehaviour , OnPageChangeListener
{
    /// <summary>
    /// Fetched in Awake; Start registers this controller as its page-change listener.
    /// </summary>
    private ScreenSwipe _screenSwipe;

    [SerializeField]
    private GameObject _scrollSnap, _gunInfoPopup;
    [SerializeField]
    private Transform _slide0, _slide1, _slide2, _slide3, _slide4, _slide5;
    [SerializeField]
    private GameObject _itemGun, _offering, _lamp,_beam;
    [SerializeField]
    private SpriteAtlas _atlast;
    [SerializeField]
    private Sprite[] _apocalypse, _blacklist, _daily, _default, _epic, _space;
    [SerializeField]
    private Text _amountConditionRandom;
    [SerializeField]
    private Image _buttonUnlockRandom;
    /// <summary>
    /// `_pagePrevious` is written only for pages 1 and 2, and `ChangeLampGunStore` reads it to
    /// decide whether to replay the beam animation. `_pageCurrent` limits which guns `UnlockRandom`
    /// can draw.
    /// </summary>
    private int _pagePrevious,_oldPageIndex,_pageCurrent;
 
    /// <summary>
    /// Parallel to `_dataGuns`: entry N of each list describes the tile whose position is N.
    /// </summary>
    private List<GunInfo> _itemLists=new List<GunInfo>();
    private List<GunStore> _dataGuns = new List<GunStore>();
    private DataService _dataService;
    private int _counterClickItemActive;
    /// <summary>
    /// -1 means no tile is focused. The price starts at 250, the value page 0 sets.
    /// </summary>
    private int _oldPosition=-1,_amountDecreaseRandom=250;
    private int _gunPlayer;
    private Player _player;
    /// <summary>
    /// Loads the player before Start runs, so `_gunPlayer` is known when tiles are built and the
    /// first page event can read the coin balance.
    /// </summary>
    void Awake()
    {
        _dataService = new DataService("existing.db");
        _player = _dataService.PlayerInfo();
        _gunPlayer = _player.CurrentGun;
        _screenSwipe = _scrollSnap.GetComponent<ScreenSwipe>();
     
    }
    void Start()
    {
        _screenSwipe.SetListenerOnPageChange(this);
        StartCoroutine(InitUIStore());
    }
    /// <summary>
    /// Tiles are built one per 0.05 s, so a click or page change can arrive before every page is
    /// filled; guns on pages 0–5 get a tile.
    /// </summary>
    IEnumerator InitUIStore()
    {
        // `index` counts only the guns that get a tile, so it can lag behind `i`. For example,
        // records on pages 0, 7 and 1 become positions 0, skipped and 1.
        var datas = _dataService.GetAllStoresGun();
        var index = 0;
        for (int i = 0; i < datas.Count; i++)
        {
            var gun = datas[i];
            if (gun.PageNum == 0 || gun.PageNum == 1 || gun.PageNum == 2 || gun.PageNum == 3 || gun.PageNum == 4 || gun.PageNum == 5)
            {
                // Declared inside the loop so each click lambda captures its own position rather
                // than the shared counter.
                var position = index;
                index += 1;
                GameObject itemGun = Instantiate(_itemGun);
                // The default equals the page 0 colour; each case overwrites it.
                Color32 color32 = new Color32(234, 183, 91, 255);
                switch (gun.PageNum)
                {
                    case 0:
                        itemGun.transform.SetParent(_slide0);
                        color32 = new Color32(234, 183, 91, 255);
                        break;
                    case 1:
                        itemGun.transform.SetParent(_slide1);
                        color32 = new Color32(134, 114, 239, 255);
                        break;
                    case 2:
                        itemGun.transform.SetParent(_slide2);
                        color32 = new Color32(134, 114, 239, 255);
                        break;
                    case 3:
                        itemGun.transform.SetParent(_slide3);
                        color32 = new Color32(227, 147, 74, 255);
                        break;
                    case 4:
                        itemGun.transform.SetParent(_slide4);
                        color32 = new Color32(204, 86, 76, 255);
                        break;
                    case 5:
                        itemGun.transform.SetParent(_slide5);
                        color32 = new Color32(204, 86, 76, 255);
                        break;
                }
                itemGun.transform.localScale = Vector3.one;
                ItemGunController itemGunController = itemGun.GetComponent<ItemGunController>();
                itemGunController.SetData(gun);
                itemGunController.SetGunInfo(_atlast, color32);
                GunInfo gunInfo = new GunInfo();
                gunInfo.Id = gun.Id;
                gunInfo.Page = gun.PageNum;
                gunInfo.GunObject = itemGun;
                gunInfo.Active = gun.Active;
                gunInfo.Position = position;
                _itemLists.Add(gunInfo);
                itemGun.GetComponent<Button>().onClick.AddListener(() => {
                    OnItemClick(position);
                });
                _dataGuns.Add(gun);
                // Focusing the player's gun while building goes through the normal click path.
                // With `_oldPosition` still -1, this focuses the tile and saves the same gun id
                // again.
                if (gun.Id == _gunPlayer)
                {
                    this.OnItemClick(position);
                }
                yield return new WaitForSeconds(0.05f);
            }
        }
    }
    /// <summary>
    /// Clicking the tile that is already focused opens the info popup if the gun is unlocked.
    /// Clicking another tile moves the focus only when that gun is unlocked; locked tiles leave
    /// every state as it was.
    /// </summary>
    void OnItemClick(int position)
    {
        if (position == _oldPosition)
        {
            if (_dataGuns[position].Active == 1)
            {
                _gunInfoPopup.SetActive(true);
                _gunInfoPopup.GetComponent<GunInfoController>().FillGunInfo(_dataGuns[position], _atlast);
            }
            return;
        }
        if (_dataGuns[position].Active == 1)
        {
            _itemLists[position].GunObject.GetComponent<ItemGunController>().ItemFocus();
            // Focus the new tile before clearing the old one; only the stored player's gun is
            // written, so what was saved since Awake is kept.
            _dataService.UpdateGunPlayer(_dataGuns[position].Id);
            if (_oldPosition != -1)
            {
                _itemLists[_oldPosition].GunObject.GetComponent<ItemGunController>().ItemNonFocus();
            }
            _oldPosition = position;
            // The cached player is updated too, because `UnlockRandom` and the coroutine work from
            // the player object.
            _player.CurrentGun =_dataGuns[position].Id;
            this.PostEvent(EventID.EnableGun, _dataGuns[position].Id);
        }


    }
    void Update()
    {
	
    }
    /// <summary>
    /// Called by `ScreenSwipe`. The random-unlock offer exists only on pages 0, 4 and 5, at 250,
    /// 500 and 750 coins. On any other page the price keeps its last value but the offer is hidden.
    /// </summary>
    public void onPageSelected(int index)
    {
        _pageCurrent = index;
        if (index == 0 || index == 4 || index == 5)
        {
            if (index == 0){
                _amountDecreaseRandom = 250;
            } else if(index==4){
                _amountDecreaseRandom = 500;
            } else if (index==5){
                _amountDecreaseRandom = 750;
            }
            // For example, 300 coins on page 4 is below 500, so the button is dimmed to alpha 150
            // and its animation stops.
            if(_player.Coin<_amountDecreaseRandom){
                _buttonUnlockRandom.color = new Color32(255, 255, 255, 150);
                _buttonUnlockRandom.gameObject.GetComponent<Animation>().Stop();
            }else{
                _buttonUnlockRandom.color = new Color32(255, 255, 255, 255);
                _buttonUnlockRandom.gameObject.GetComponent<Animation>().Play();
            }
            _offering.SetActive(true);
            _amountConditionRandom.text = _amountDecreaseRandom.ToString();
        }
        else {
            _offering.SetActive(false);
        }
        this.ChangeLampGunStore(index);
        this.OptimizetionUI(index);
    }
    /// <summary>
    /// Index 0 of each sprite array is the beam and index 1 is the lamp. Pages 0, 4 and 5 share the
    /// default look, 3 uses daily, and 1 and 2 share blacklist.
    /// </summary>
    void ChangeLampGunStore(int index)
    {
        switch (index)
        {
            case 0:
                
                _beam.GetComponent<Animation>().Play("BeamAnimation1");
                _beam.GetComponent<SpriteRenderer>().sprite = _default[0];
                _lamp.GetComponent<SpriteRenderer>().sprite = _default[1];
                break;
            case 1:
                // Pages 1 and 2 share sprites, so moving directly between them keeps the running
                // beam animation.
                if(_pagePrevious!=2){
                    _beam.GetComponent<Animation>().Play("BeamAnimation2");
                }

                _beam.GetComponent<SpriteRenderer>().sprite = _blacklist[0];
                _lamp.GetComponent<SpriteRenderer>().sprite = _blacklist[1];
                _pagePrevious = 1;
                break;
            case 2:
                if(_pagePrevious!=1){
                    _beam.GetComponent<Animation>().Play("BeamAnimation2");
                }
                _beam.GetComponent<SpriteRenderer>().sprite = _blacklist[0];
                _lamp.GetComponent<SpriteRenderer>().sprite = _blacklist[1];
                _pagePrevious = 2;
                break;
            case 3:
                _beam.GetComponent<Animation>().Play("BeamAnimation1");
                _beam.GetComponent<SpriteRenderer>().sprite = _daily[0];
                _lamp.GetComponent<SpriteRenderer>().sprite = _daily[1];
                break;
            case 4:
                _beam.GetComponent<Animation>().Play("BeamAnimation1");
                _beam.GetComponent<SpriteRenderer>().sprite = _default[0];
                _lamp.GetComponent<SpriteRenderer>().sprite = _default[1];
                break;
            case 5:
                _beam.GetComponent<Animation>().Play("BeamAnimation1");
                _beam.GetComponent<SpriteRenderer>().sprite = _default[0];
                _lamp.GetComponent<SpriteRenderer>().sprite = _default[1];
                break;
        }
    }
    /// <summary>
    /// Turns on the slides beside the current page and turns off farther ones. Each case touches
    /// only some slides, so the others keep whatever state an earlier page left. For example, page
    /// 3 turns on 2 and 4 and turns off 0, 1 and 5, leaving 3 as it was.
    /// </summary>
    void OptimizetionUI(int index)
    {
        switch (index)
        {
            case 0:
                _slide1.gameObject.SetActive(true);
                _slide2.gameObject.SetActive(false);
                break;
            case 1:
                _slide0.gameObject.SetActive(true);
                _slide2.gameObject.SetActive(true);
                break;
            case 2:
                _slide0.gameObject.SetActive(false);
                _slide1.gameObject.SetActive(true);
                break;
            case 3:
                _slide0.gameObject.SetActive(false);
                _slide1.gameObject.SetActive(false);
                _slide2.gameObject.SetActive(true);
                _slide4.gameObject.SetActive(true);
                _slide5.gameObject.SetActive(false);
                break;
            case 4:
                _slide0.gameObject.SetActive(false);
                _slide1.gameObject.SetActive(false);
                _slide2.gameObject.SetActive(false);
                _slide3.gameObject.SetActive(true);
                _slide5.gameObject.SetActive(true);
                break;
            case 5:
                _slide0.gameObject.SetActive(false);
                _slide1.gameObject.SetActive(false);
                _slide2.gameObject.SetActive(false);
                _slide3.gameObject.SetActive(false);
                _slide4.gameObject.SetActive(true);
                break;
        }
    }
    public void UnlockRandom()
    {
        // Reloads the player from storage, so the coin check uses the saved balance rather than
        // the cached one.
        _player = _dataService.PlayerInfo();
        if (_player.Coin < _amountDecreaseRandom)
        {
			return;
        }
        List<GunInfo> itemGunActives = new List<GunInfo>();
		for (int i = 0; i < _itemLists.Count; i++)
		{
            // Candidates are the locked guns on the current page only.
            if (_itemLists[i].Page == _pageCurrent && _itemLists[i].Active == 0)
            {
                itemGunActives.Add(_itemLists[i]);
            }
		}
        // Nothing is charged when the page has no locked guns left, or when the balance is short.
        if(itemGunActives.Count==0){
			return;
        }
        // Touch stays disabled until `AnimationRandomGun` finishes, so no click or second unlock
        // can run during the draw.
        GameController.Instance.DisableTouchScreen(true);
        _player.Coin += -_amountDecreaseRandom;
        GameController.Instance.DecreaseCoins(-_amountDecreaseRandom);
        // Clears the current highlight because the draw highlights its own tiles.
        if (_oldPosition != -1)
        {
		    _itemLists[_oldPosition].GunObject.GetComponent<ItemGunController>().ItemNonFocus();
        }
        StartCoroutine(AnimationRandomGun(itemGunActives));
    }
    /// <summary>
    /// Highlights a random candidate about every 0.1 s for about 0.5 s, five steps.
    /// </summary>
    IEnumerator AnimationRandomGun(List<GunInfo> datas)
    {
        int oldPosition = -1;
        int position = 0;
        float elapsedTime = 0;
        // The last value drawn in the loop is the winner.
        while (elapsedTime < 0.5f)
        {
            // The same tile can be drawn twice in a row; it then stays highlighted.
            position = UnityEngine.Random.Range(0, datas.Count);
            datas[position].GunObject.GetComponent<ItemGunController>().itemFocusAnimation();
            if (oldPosition != -1 && oldPosition != position)
            {
                datas[oldPosition].GunObject.GetComponent<ItemGunController>().ItemNonFocus();
            }
            oldPosition = position;
            elapsedTime += 0.1f;
            yield return new WaitForSeconds(0.1f);
            yield return new WaitForEndOfFrame();
        }
        datas[position].GunObject.GetComponent<ItemGunController>().itemFocusAnimationEnd();
        // The winner becomes the focused tile, so a further click on it opens the popup.
        _oldPosition = datas[position].Position;
        // Both lists are marked unlocked, so clicks accept the gun and later draws no longer count
        // it as a candidate.
        _dataGuns[datas[position].Position].Active = 1;
        _dataService.ActiveGunWithId(datas[position].Id);
        _player.CurrentGun = datas[position].Id;
        // Saves the coin deduction made in `UnlockRandom` and the new current gun together, since
        // both live on `_player`.
        _dataService.UpdatePlayer(_player);
        _itemLists[datas[position].Position].Active = 1;
        GameController.Instance.DisableTouchScreen(false);
        this.PostEvent(EventID.EnableGun, _dataGuns[datas[position].Position].Id);
    }
}
