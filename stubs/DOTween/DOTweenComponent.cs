// Stand-in for DOTween's hidden [DOTween] behaviour (DG.Tweening): its Update advances the live tweens on scaled time.
using UnityEngine;

namespace DG.Tweening
{
    internal class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Step(Time.deltaTime);
        }
    }
}
