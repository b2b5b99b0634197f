/*
 * Checks its particle system every 0.5 s after enabling, and once the system and its children are
 * no longer alive it deactivates or destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    void OnEnable()
    {
        // Started again on every enable, so a deactivated and reused object is watched again.
        StartCoroutine("CheckIfAlive");
    }

    System.Collections.IEnumerator CheckIfAlive()
    {
        ParticleSystem ps = GetComponent<ParticleSystem>();

        while (ps != null)
        {
            yield return new WaitForSeconds(0.5f);
            if (!ps.IsAlive(true))
            {
                if (OnlyDeactivate)
                {
                    this.gameObject.SetActive(false);
                }
                else
                {
                    GameObject.Destroy(this.gameObject);
                }
                break;
            }
        }
    }
}
