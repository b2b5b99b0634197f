using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class RewardGunController : MonoBehaviour
{
    [SerializeField] Image _gun;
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
    /// The sprite is found by name in the atlas. SetNativeSize then resizes the image to that
    /// sprite's own pixel size.
    /// </summary>
    public void FillInfo(GunStore gunStore)
    {
        _gun.sprite = _atlas.GetSprite(gunStore.PathSprite);
        _gun.SetNativeSize();
    }
}
