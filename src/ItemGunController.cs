/*
 * Draws one gun tile in the store. `SetData` must come before `SetGunInfo`, which reads the stored
 * record to set the label, sprite and colours for locked or unlocked state. The focus methods swap
 * the frame sprite. The random-draw methods play animations, and the end animation gives the tile
 * its unlocked look using the page colour saved by `SetGunInfo`.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class ItemGunController : MonoBehaviour
{
    [SerializeField]
    private Image _frame, _body;
    [SerializeField]
    private Text _name;
    [SerializeField]
    private Sprite _spriteFrame1, _spriteFrame2;
    private GunStore _obj;
    private Animation _animation;
    private Color32 _color32;
    private void Awake()
    {
        _animation = GetComponent<Animation>();
    }
    public void SetData(GunStore obj)
    {
        _obj = obj;
    }
    public void SetGunInfo(SpriteAtlas spriteAtlas,Color32 color32)
    {
        _color32 = color32;
        // Locked type 2 and type 3 guns show a reward label instead of their name.
        if (_obj.Active==0 && _obj.Type == 2){
            _name.text = "BLACKLIST\nREWARD";
        } else if (_obj.Active == 0 && _obj.Type == 3){
            _name.text = "DAILY\nREWARD";
        } else {
            _name.text = _obj.Name.ToString();
        }
        _body.sprite = spriteAtlas.GetSprite(_obj.PathSprite);
        _body.SetNativeSize();
        if (_obj.Active == 1)
        {
            _frame.sprite = _spriteFrame1;
            _frame.color = color32;
            _body.color = new Color32(255, 255, 255, 255);
        }
        else
        {
            _frame.sprite = _spriteFrame1;
            _frame.color = new Color32(100, 100, 100, 255);
            _body.color = new Color32(0, 0, 0, 100);
        }
        // Type colours apply only to locked tiles, because unlocked ones are reset to white below.
        // Types other than 1–3 keep the prefab's text colour.
        if (_obj.Type == 3)
        {
            _name.color = new Color32(172, 221, 253, 255);
	    }
        else if (_obj.Type == 2)
        {
            _name.color = new Color32(114, 139, 239, 255);
	    } else if (_obj.Type == 1){
            _name.color = new Color32(255, 198, 64, 255);
	    }
        if (_obj.Active == 1)
        {
            _name.color = new Color32(255, 255, 255, 255);
        }
    }
    public void ItemFocus()
    {
        _frame.sprite = _spriteFrame2;
    }
    public void ItemNonFocus()
    {
        _frame.sprite = _spriteFrame1;
    }

	public void itemFocusAnimation()
	{
        _frame.sprite = _spriteFrame2;
        _animation.Play("ItemGunRandomAnimation");
	}
    /// <summary>
    /// Gives the tile its unlocked look without a new `SetGunInfo` call, using the page colour
    /// `SetGunInfo` saved.
    /// </summary>
    public void itemFocusAnimationEnd()
    {
        _name.color = new Color32(255, 255, 255, 255);
		_body.color = new Color32(255, 255, 255, 255);
        _frame.color = _color32;
		_frame.sprite = _spriteFrame2;
		_animation.Play("ItemGunRandomAnimationEnd");
    }
}
