/*
 * Holds enemy transforms and returns one picked at random.
 */
using UnityEngine;

public class EnermySpawnScripts : MonoBehaviour
{
    [SerializeField] private Transform[] enermys;

    void Start()
    {
        GetRandomEnermy();
    }

    public Transform GetRandomEnermy()
    {
        // Random.Range gives 0–99, and the modulo maps it to an index; an empty array throws here.
        int k = Random.Range(0, 100) % enermys.Length;
        return enermys[k];
    }
}
