/*
 * Fills one boss row with the boss's name, two body sprites looked up by name in the atlas and
 * drawn at native size, and a frame and defeat marker chosen by the defeat value. Only 1 counts as
 * defeated; any other value gets the undefeated frame with the marker hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class ItemBossListController : MonoBehaviour {

    [SerializeField]
    private Text _name;
    [SerializeField]
    private Image _body1;
    [SerializeField]
    private Image _body2;
    [SerializeField]
    private Image _statusDefeat;
    [SerializeField]
    private Image _frame;
    [SerializeField]
    private Sprite _frameDefeat;
    [SerializeField]
    private Sprite _frameNoDefeat;

    public void SetItemBossListInfo(Boss boss, int defeat, SpriteAtlas atlas) {
        _name.text = boss.Name;
        _body1.sprite = atlas.GetSprite(boss.Body1);
        _body2.sprite = atlas.GetSprite(boss.Body2);
        _body1.SetNativeSize();
        _body2.SetNativeSize();
        if(defeat == 1){
            _statusDefeat.gameObject.SetActive(true);
            _frame.sprite = _frameDefeat;
        }else{
            _statusDefeat.gameObject.SetActive(false);
            _frame.sprite = _frameNoDefeat;
        }
    }
}
