/*
 * Stores the map root's position in Awake and restores it in ResetMapPos; Instance is the last
 * object awakened.
 */
using UnityEngine;

/// <summary>
/// 地图根节点：记录初始位置，回到主界面时复位
/// </summary>
public class MapManager : MonoBehaviour
{
    public static MapManager Instance;

    private Vector3 m_StartPos;

    void Awake()
    {
        Instance = this;
        m_StartPos = transform.position;
    }

    /// <summary>
    /// 地图复位
    /// </summary>
    public void ResetMapPos()
    {
        transform.position = m_StartPos;
    }
}
