/*
 * Each frame, checks every ParticleSystem found under this object at Start; once all have stopped,
 * hands the transform to CreatObjManager for removal.
 */
using UnityEngine;

//挂在特效根节点上，特效播完自动回收
public class ParticleAutoDestruction : MonoBehaviour
{
    private ParticleSystem[] particleSystems;
    private void Start()
    {
        particleSystems = GetComponentsInChildren<ParticleSystem>();
    }

    private void Update()
    {
        bool finish = true;

        foreach (var ps in particleSystems)
        {
            if (!ps.isStopped)
                finish = false;
        }
        if (finish)
            Singleton<CreatObjManager>.Instance.DestoryEff(transform);
    }
}
