using DemoObserver;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts head shots posted with IsHeadShot true; GameController resets the count.
/// </summary>
public class HeadShotUI : MonoBehaviour
{
    public static int _headShotNum;
    [SerializeField] private Text _text;

    void Start()
    {
        this.RegisterListener(EventID.IsHeadShot, (param) => OnHeadShot((bool)param));
    }

    private void OnHeadShot(bool isHeadShot)
    {
        if (isHeadShot)
        {
            _headShotNum++;
            _text.text = "" + _headShotNum;
        }
    }
}
