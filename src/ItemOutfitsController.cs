/*
 * Draws one outfit tile. After `SetData`, `SetInfoOutfitsItem` fills the name, two body sprites
 * and frame. Unlocked tiles get the given colour and an optional new badge. Locked tiles are
 * greyed and show progress toward their unlock condition. Focus and random-draw methods mirror the
 * gun tile, and `DidActiveNew` hides the badge.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class ItemOutfitsController : MonoBehaviour
{
    [SerializeField]
    private Image _frame,_condition,_imgfillCondition, _body1, _body2;
    [SerializeField]
    private Transform _body;
    [SerializeField]
    private GameObject _new;
    [SerializeField]
    private Text _name, _textCondition;
    [SerializeField]
    private Sprite _spriteFrame1,_spriteFrame2;
    private Outfits _obj;
    private Animation _animation;
    private Color32 _color32;
    public void SetData(Outfits obj)
    {
        _obj = obj;
    }
    void Awake()
    {
        _animation = GetComponent<Animation>();
    }
    /// <summary>
    /// `SetData` must be called first, because `_obj` is read here.
    /// </summary>
    public void SetInfoOutfitsItem(SpriteAtlas spriteAtlas, Color32 color32)
    {
        _color32 = color32;
		_name.text = _obj.Name;
		_body1.sprite = spriteAtlas.GetSprite(_obj.PathSprite1);
        _body2.sprite = spriteAtlas.GetSprite(_obj.PathSprite2);
        _body1.SetNativeSize();
        _body2.SetNativeSize();
        // Unlocked outfits reset body colours; locked ones darken them and show their progress.
        if(_obj.Active==1){
            _frame.sprite = _spriteFrame1;
            _body1.color = new Color32(255, 255, 255, 255);
            _body2.color = new Color32(255, 255, 255, 255);
            _body.localScale = Vector3.one;
            _condition.gameObject.SetActive(false);
            _frame.color = color32;
            // The badge is only ever turned on here. An unlocked tile with `New` not equal to 1
            // keeps the badge's prior state, and only `DidActiveNew` turns it off.
            if (_obj.New==1){
                _new.SetActive(true);
            }
        } else {
            _frame.sprite = _spriteFrame1;
            _frame.color = new Color32(100, 100, 100, 255);
            _body1.color = new Color32(50, 50, 50, 255);
            _body2.color = new Color32(50, 50, 50, 255);
            _textCondition.text = _obj.CurrentCondition + "/" + _obj.Condition;
            // For example, 3 of 10 gives a fill of 0.3. Because this is float division, a
            // `Condition` of 0 does not throw; it yields Infinity, or NaN when both values are 0.
            _imgfillCondition.fillAmount = (float)_obj.CurrentCondition / (float)_obj.Condition;
            // Type 8 tiles hide the progress bar and keep full scale. Every other locked type
            // shows the bar and shrinks the body to 0.7 to make room.
            if(_obj.Type==8){
                _condition.gameObject.SetActive(false);
                _body.localScale = Vector3.one;
            }else{
                _condition.gameObject.SetActive(true);
                _body.localScale = new Vector3(0.7f, 0.7f,0.7f);
            }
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
        _animation.Play("ItemOutfitRandomAnimation");
	}
    /// <summary>
    /// Undoes the locked styling in place: full scale, white bodies, the saved frame colour and a
    /// hidden progress bar.
    /// </summary>
    public void itemFocusAnimationEnd()
    {
        _body.localScale = Vector3.one;
        _body1.color = new Color32(255, 255, 255, 255);
        _body2.color = new Color32(255, 255, 255, 255);
        _frame.color = _color32;
        _frame.sprite = _spriteFrame2;
        _animation.Play("ItemOutfitRandomAnimationEnd"); 
        _condition.gameObject.SetActive(false);
    }
    public void DidActiveNew()
    {
        _new.SetActive(false);
    }
}
