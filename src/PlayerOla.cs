/*
 * Plays two sounds whenever the object is enabled, and Ani_OlaEnd hands its own transform to
 * CreatObjManager.DestoryEff.
 */
using UnityEngine;

public class PlayerOla : MonoBehaviour
{
    public void Ani_OlaEnd() {
        Singleton<CreatObjManager>.Instance.DestoryEff(transform);
    }

    public void OnEnable()
    {
        SoundManager.instance.PlaySoundAsPath("Sound/hero/ola_atk");
        SoundManager.instance.PlaySoundAsPath("Sound/hero/Qigong_skill");
    }
}
