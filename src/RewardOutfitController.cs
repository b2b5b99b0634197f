using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class RewardOutfitController : MonoBehaviour
{
    [SerializeField] Image _body1;
    [SerializeField] Image _body2;
    [SerializeField] Text _nameOutfit;
    [SerializeField] SpriteAtlas _atlas;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Both body sprites come from the same atlas by name. A name missing from the atlas yields no
    /// sprite.
    /// </summary>
    public void FillInfo(Outfits outfits)
    {
        _nameOutfit.text = outfits.Name.ToString();

        _body1.sprite = _atlas.GetSprite(outfits.PathSprite1);
        _body2.sprite = _atlas.GetSprite(outfits.PathSprite2);
    }

}
