/*
 * Drives a map's stair colliders and landing effects. Start collects the stair controllers in
 * serialized order and enables only the first stair's collider. Each EnableNextStairCollider call
 * enables the next stair's collider and stops at the last one. A stair-hit event spawns a landing
 * particle at the hit point, and boss initialisation enables the stair after the current one.
 */
using System.Collections;
using System.Collections.Generic;
using DemoObserver;
using UnityEngine;

public class MapController : MonoBehaviour
{
    [SerializeField] Transform[] _listStairs;
    List<StairController> _listStairControllers;
    int _index;

    [SerializeField] GameObject _onGroundEffect;
    ParticleSystem _particle;

    // Start is called before the first frame update
    void Start()
    {
        _listStairControllers = new List<StairController>(_listStairs.Length);

        for (int i = 0; i < _listStairs.Length; i++)
        {
            _listStairControllers.Add(_listStairs[i].GetComponent<StairController>());
        }

        _listStairControllers[0].EnableCollier();

        this.RegisterListener(EventID.OnStairHit, (param) => OnStairHit((Vector3)param));

        this.RegisterListener(EventID.InitBoss, (param) => EnableBossStair());
    }

    public void EnableNextStairCollider()
    {
        if (_index < _listStairs.Length - 1)
        {
            _index++;
            _listStairControllers[_index].EnableCollier();
        }
    }

    public void OnStairHit(Vector3 position)
    {
        GameObject effect = Instantiate(_onGroundEffect);

        effect.transform.position = position;

        _particle = effect.GetComponent<ParticleSystem>();

        _particle.Play();

        StartCoroutine(DisableBounce(_particle));
    }

    IEnumerator DisableBounce(ParticleSystem particle)
    {
        // After 0.2 s, bounce is set to 0 so the spawned particles stop rebounding off colliders.
        yield return new WaitForSeconds(0.2f);

        ParticleSystem.CollisionModule col = particle.collision;

        col.bounce = 0;
    }

    void EnableBossStair()
    {
        // Needs a stair after _index; if _index is already at the last stair, this index is out of
        // range.
        _listStairControllers[_index + 1].EnableCollier();
    }
}
