/*
 * Shows boss damage numbers from a fixed pool of popup objects placed on screen over the boss. A
 * boss position event moves this panel to that point in screen space. A damage event shows the
 * amount on the next popup in the pool and hides it one second later.
 */
using System.Collections;
using System.Collections.Generic;
using DemoObserver;
using UnityEngine;

public class DamagePopupController : MonoBehaviour
{
    [SerializeField] private GameObject[] _damageTexts;
    
    private List<DamageTextScript> _damageTextScripts;
    
    private int _currentDamageText;
    
    private RectTransform _rect;
    
    // Start is called before the first frame update
    void Start()
    {
        _rect = GetComponent<RectTransform>();
        
        _damageTextScripts = new List<DamageTextScript>(10);

        for (int i = 0; i < _damageTexts.Length; i++)
        {
            _damageTextScripts.Add(_damageTexts[i].GetComponent<DamageTextScript>());
        }
        
        this.RegisterListener(EventID.SendBossPosition, (param) => ChangePosition((Vector3) param));
        this.RegisterListener(EventID.BossTakeDamage, (param) => StartCoroutine(ShowDamage((int) param)));
    }

    IEnumerator ShowDamage(int damage)
    {
        // Popups are used in pool order; after the last one the pool starts again at the first.
        _damageTextScripts[_currentDamageText].ShowDamageText(damage);
       
        // The shown index is kept because the shared counter moves on now. With three popups and a
        // counter of 2, the counter becomes 0, while the hide after the wait still targets popup
        // 2.
        int index = _currentDamageText;
        _currentDamageText = (_currentDamageText + 1) % _damageTexts.Length;
        
        yield return new WaitForSeconds(1.0f);
       
        _damageTexts[index].SetActive(false);
    } 
    
    void ChangePosition(Vector3 position)
    {
        // A zero position moves nothing and only restarts the pool at its first popup.
        if (position.Equals(Vector3.zero))
        {
            _currentDamageText = 0;
            return;
        }
        Vector3 worldToScreenPoint = Camera.main.WorldToScreenPoint(position);
        _rect.position = worldToScreenPoint;
    }
}
