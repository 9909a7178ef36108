/*
 * Plays background music on one AudioSource and effects through a pool of AudioSources on the same
 * object, which persists across scene loads. Each effect takes the first idle source in the pool,
 * or a newly added one when all are busy, so the pool only grows. On the start screen a Timer
 * chains opening tracks: when a track ends, Update restarts the timer, and after a random delay
 * PlayMainBg plays one of two clips. PlayBg and StopBg end that cycle. PauseAudio and
 * ContinueAudio record the playing clips and replay them through PlaySoundAsPath. Both on/off
 * flags come from SaveManager in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    #region 控制器
    public static SoundManager instance = null;
    List<AudioSource> VfxSound;
    public AudioSource bgSource;
    //播放特效音乐
    public bool m_IsCanPlayEffSound;              //是否可以播放特效音乐
    public bool m_IsCanPlayBgSound;                  //是否可以播放背景音乐
    /// <summary>
    /// While true, Update fades the music volume toward 0. PlayMainBg sets the volume back to 1;
    /// PlayBg does not.
    /// </summary>
    public bool m_StartVolume = false;  //播放背景音乐
    private Timer m_RandomPlayMainBg;
    /// <summary>
    /// Marks the opening-music cycle as active; Update uses it to restart the delay timer after a
    /// track ends.
    /// </summary>
    private bool m_PlayMainBg;
    private float m_MainBgRandom = 1;
    #endregion

    #region 初始化
    private void Awake()
    {
        m_IsCanPlayEffSound = SaveManager.Instance.LoadMusicEff();
        m_IsCanPlayBgSound = SaveManager.Instance.LoadMusicBg();
        instance = this;

        bgSource = gameObject.AddComponent<AudioSource>();
        bgSource.playOnAwake = true;
        bgSource.loop = true;

        VfxSound = new List<AudioSource>();
        // Starts the pool with ten sources; PlaySoundAsPath adds more when all of them are busy.
        for (int i = 0; i < 10; i++)
        {
            AudioSource sound = gameObject.AddComponent<AudioSource>();
            VfxSound.Add(sound);
            VfxSound[i].playOnAwake = false;
            VfxSound[i].loop = false;
        }
        DontDestroyOnLoad(this);     //切换场景 声音不会卡顿

        // Created but not started; RandomPlayMainBg starts it.
        m_RandomPlayMainBg = new Timer(0.5f);
        m_RandomPlayMainBg.OnComplete(PlayMainBg);
    }
    /// <summary>
    /// 在开始界面随机播放一首 开始音乐
    /// </summary>
    private void PlayMainBg()
    {
        if (!m_IsCanPlayBgSound)
        {
            return;
        }
        float rand = Random.Range(0f, 10f);
        // rand lies in [0, 10], and values up to 5 pick the first clip, so the two clips are
        // chosen about equally often.
        bgSource.clip = Resources.Load<AudioClip>(rand <= 5 ? "Sound/openingBGM1" : "Sound/openingBGM2");
        // Not looping, so the track ends and Update can start the delay before the next one.
        bgSource.loop = false;
        bgSource.volume = 1f;
        bgSource.Play();
        m_PlayMainBg = true;
        // The next gap is 2 to 6 seconds. The timer stops after it completes, so Update restarts
        // it once this clip finishes, and the timer then calls PlayMainBg again.
        m_MainBgRandom = Random.Range(2f, 6f);
        m_RandomPlayMainBg.SetTimer(m_MainBgRandom);
    }

    #endregion

    #region 播放 暂停
    //返回布尔函数
    public bool IsCanPlayEffSound()
    {
        return m_IsCanPlayEffSound;
    }
    //静态音效 或者返回短时间打击 的音效 循环类型的添加到此
    //外部播放限声音
    public void PlaySoundAsPath(string path, bool isLoop = false)
    {
        if (!m_IsCanPlayEffSound)
        {
            return;
        }
        for (int i = 0; i < VfxSound.Count; i++)
        {
            if (!VfxSound[i].isPlaying)
            {
                VfxSound[i].clip = Resources.Load<AudioClip>(path);
                VfxSound[i].loop = isLoop;
                VfxSound[i].volume = 1;
                VfxSound[i].Play();
                return;
            }
        }
        // All sources are busy, so a new one is added and kept in the pool for later reuse.
        AudioSource sound = gameObject.AddComponent<AudioSource>();
        sound.playOnAwake = false;
        sound.loop = isLoop;
        sound.clip = Resources.Load<AudioClip>(path);
        VfxSound.Add(sound);
        sound.Play();

    }

    public void PlaySoundAsPath(AudioClip clip, bool loop = false)
    {
        if (!m_IsCanPlayEffSound)
        {
            return;
        }
        for (int i = 0; i < VfxSound.Count; i++)
        {
            if (!VfxSound[i].isPlaying)
            {
                VfxSound[i].clip = clip;
                VfxSound[i].loop = loop;
                VfxSound[i].volume = 1;
                VfxSound[i].Play();
                return;
            }
        }
        AudioSource sound = gameObject.AddComponent<AudioSource>();
        sound.playOnAwake = false;
        sound.loop = loop;
        sound.clip = clip;
        VfxSound.Add(sound);
        sound.Play();

    }
    //音效库中可能返回 多个音效 随机播放 例如攻击音效
    public void PlayRoundClip(List<AudioClip> clip)
    {
        if (!m_IsCanPlayEffSound)
        {
            return;
        }
        // The list must not be empty. The integer overload of Random.Range excludes its upper
        // bound, so any index from 0 to Count-1 can be picked.
        int rand = Random.Range(0, clip.Count);
        PlaySoundAsPath(clip[rand]);
    }

    public void SetCanPalyEff(bool can)
    {
        m_IsCanPlayEffSound = can;
    }

    public void RandomPlayMainBg()
    {
        m_StartVolume = false;
        m_RandomPlayMainBg.Start();
        // SetTimer runs after Start, so the first opening track plays half a second after this
        // call.
        m_RandomPlayMainBg.SetTimer(0.5f);
    }

    public void PlayBg()
    {
        m_PlayMainBg = false;
        m_RandomPlayMainBg.Stop();
        if (!m_IsCanPlayBgSound)
        {
            return;
        }
        // Integer Random.Range(1, 3) yields 1 or 2.
        int rand = Random.Range(1, 3);
        bgSource.clip = Resources.Load<AudioClip>("Sound/kungfuMaster_BGM" + rand);
        bgSource.loop = true;
        bgSource.Play();
        m_StartVolume = false;
    }
    public void StopBg()
    {
        m_PlayMainBg = false;
        m_RandomPlayMainBg.Stop();
        bgSource.Stop();
    }


    /// <summary>
    /// Parallel lists: entry i of each describes the same paused source.
    /// </summary>
    List<AudioClip> m_OnPause = new List<AudioClip>();
    List<bool> m_OnPauseLoop = new List<bool>();
    public void PauseAudio()
    {
        for (int i = 0; i < VfxSound.Count; i++)
        {
            if (VfxSound[i].isPlaying)
            {
                m_OnPause.Add(VfxSound[i].clip);
                m_OnPauseLoop.Add(VfxSound[i].loop);
                VfxSound[i].Pause();
            }
        }
    }

    public void ContinueAudio()
    {
        for (int i = 0; i < m_OnPause.Count; i++)
        {
            // Clips named skillKick are dropped instead of resumed. Both lists are cleared
            // afterwards either way.
            if (m_OnPause[i].name != "skillKick")
                PlaySoundAsPath(m_OnPause[i], m_OnPauseLoop[i]);
        }
        m_OnPause.Clear();
        m_OnPauseLoop.Clear();
    }

    public void RemoveAudio(string name)
    {
        for (int i = 0; i < VfxSound.Count; i++)
        {
            // Stops only the first playing source whose clip has this name.
            if (VfxSound[i].clip != null && VfxSound[i].clip.name == name && VfxSound[i].isPlaying)
            {
                VfxSound[i].Stop();
                return;
            }
        }
    }

    public void BgToPlayerDie()
    {
        m_StartVolume = true;
    }

    //field 调用
    public void SetBgVolume(float value)
    {
        bgSource.volume = value;
    }
    //UI 按钮调用
    public void PlayBtnClick()
    {
        PlaySoundAsPath("Sound/btnClick");
    }

    public void StopAll()
    {
        for (int i = 0; i < VfxSound.Count; i++)
        {
            // Button clicks are left playing.
            if (VfxSound[i].clip != null && VfxSound[i].clip.name == "btnClick")
            {
                continue;
            }
            VfxSound[i].Stop();
        }
    }
    private void Update()
    {
        if (m_StartVolume)
        {
            bgSource.volume = Mathf.Lerp(bgSource.volume, 0, Time.deltaTime * 2);
        }
        m_RandomPlayMainBg.Update();
        // The delay timer is not looping, so it has stopped after firing. This restarts it only
        // when the opening track has ended and no delay is already running.
        if (m_PlayMainBg && !bgSource.isPlaying && !m_RandomPlayMainBg.IsStart())
        {
            m_RandomPlayMainBg.Start();
        }
    }
    #endregion
}
