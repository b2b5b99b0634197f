using UnityEngine;
using UnityEngine.UI;

public class RewardCoinController : MonoBehaviour
{
    [SerializeField] Text _textAmount;

    Animation _animation;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Fetched in Awake so Focus works even if it is called before Start.
    /// </summary>
    private void Awake()
    {
        _animation = GetComponent<Animation>();
    }

    /// <summary>
    /// Prefixes a plus sign, so 50 shows as "+50".
    /// </summary>
    public void FillInfo(int coin)
    {
        _textAmount.text = "+" + coin.ToString();
    }

    public void Focus()
    {
        _animation.Play();
    }
}
