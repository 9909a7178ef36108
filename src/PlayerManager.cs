/*
 * A MonoBehaviour with a private Role field and an empty Update.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    Role m_Role;
    public void Update()
    {
    }

}
