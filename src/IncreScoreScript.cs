using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the points just scored, e.g. "+2", and plays its animation.
/// </summary>
public class IncreScoreScript : MonoBehaviour
{
    private Text _text;
    private Animation _animation;

    void Awake()
    {
        _text = GetComponent<Text>();
        _animation = GetComponent<Animation>();
    }

    public void IncreScore(int score)
    {
        _text.text = "+" + score;
        _animation.Play();
    }
}
