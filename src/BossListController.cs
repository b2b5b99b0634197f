/*
 * Shows one boss list panel with a numbered header, one spawned row per boss entry, and either a
 * close button or a claim button. SetBossListInfo builds the rows only once, until
 * ClaimRewardBossList opens the reward popup, destroys the rows and restores the close-button
 * state. Any entry with Defeat 0 blocks claiming, and BlackListDefeatAllBoss swaps in the claim
 * button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class BossListController : MonoBehaviour {
	[SerializeField]
	private GameObject _listBossObject;
	[SerializeField]
	private GameObject _itemBoss;
	[SerializeField]
	private SpriteAtlas _atlasBoss;
	private GameObject[] _bossListItems;
	[SerializeField]
	private GameObject _closeButton;
	[SerializeField]
	private GameObject _clamButton;
	[SerializeField]
	private GameObject _rewardNotPosible;
	[SerializeField]
	private Text _blackLisText;
	[SerializeField]
	private GameObject _popupEarnRewardBosslist;

	private BossList _bossList;
	/// <summary>
	/// This flag starts true and is only ever set to false, so once an undefeated entry is loaded,
	/// claiming stays blocked for the life of this component.
	/// </summary>
	private bool _canRewardBosslist = true;

	private void Awake() {
		_bossListItems = null;
		_closeButton.SetActive(true);
		_rewardNotPosible.SetActive(true);
		_clamButton.SetActive(false);
	}
	public void SetBossList(BossList bossList){
		_bossList = bossList;
		// Ids below 10 are zero-padded: Id 7 gives "LIST NO.07", while Id 12 gives "LIST NO.12".
		if(_bossList.Id < 10){
			_blackLisText.text = "LIST NO.0"+_bossList.Id.ToString();
		}else{
			_blackLisText.text = "LIST NO."+_bossList.Id.ToString();
		}
	}

	public void SetBossListInfo(List<BossListDetail> datas, DataService _dataService){
		// While rows exist, later data is ignored; the list can only be rebuilt after
		// ClaimRewardBossList has cleared _bossListItems.
		if (_bossListItems != null) {
			return;
		}
		_bossListItems = new GameObject[datas.Count];
		for(int i = 0; i < datas.Count; i++){
			Boss boss = _dataService.GetBossWithId(datas[i].BossId);
			int defeat = datas[i].Defeat;
			_bossListItems[i] = Instantiate(_itemBoss);
			_bossListItems[i].transform.SetParent(_listBossObject.transform);
			// The scale is reset after reparenting so the spawned row keeps unit scale under the
			// list container.
			_bossListItems[i].transform.localScale = Vector3.one;
			_bossListItems[i].GetComponent<ItemBossListController>().SetItemBossListInfo(boss, defeat, _atlasBoss);
			if(datas[i].Defeat == 0){
				_canRewardBosslist = false;
			}
		}
	}

	public void ClaimRewardBossList(){
		if(_canRewardBosslist){
			_popupEarnRewardBosslist.SetActive(true);
			_popupEarnRewardBosslist.GetComponent<RewardBosslistController>().SetInfoItem(_bossList);
			gameObject.SetActive(false);
			for(int i = 0; i < _bossListItems.Length; i++){
				Destroy(_bossListItems[i]);
			}
			_bossListItems = null;

			_closeButton.SetActive(true);
			_rewardNotPosible.SetActive(true);
			_clamButton.SetActive(false);
		}
	}

	public void CloseBlackList () {
		gameObject.SetActive(false);
	}

	public void BlackListDefeatAllBoss () {
		_closeButton.SetActive(false);
		_rewardNotPosible.SetActive(false);
		_clamButton.SetActive(true);
	}
}
