using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// The store's details popup for one gun.
/// </summary>
public class GunInfoController : MonoBehaviour
{
    [SerializeField] private Text _name;
    [SerializeField] private Image _gun;

    public void FillGunInfo(GunStore gun, SpriteAtlas atlas)
    {
        _name.text = gun.Name;
        _gun.sprite = atlas.GetSprite(gun.PathSprite);
        _gun.SetNativeSize();
    }
}
