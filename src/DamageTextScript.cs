/*
 * Activates the object, shows the damage as a negative number and plays its animation.
 */
using UnityEngine;
using UnityEngine.UI;
public class DamageTextScript : MonoBehaviour
{
    private Text _text;
    private Animation _animation;

    private void Awake()
    {
        _animation = GetComponent<Animation>();
    }
    public void ShowDamageText(int damage)
    {
        _text = GetComponent<Text>();
        gameObject.SetActive(true);
        // For example, a damage of 25 shows as "-25".
        _text.text = (damage * -1).ToString();
        _animation.Play();
    }
}
