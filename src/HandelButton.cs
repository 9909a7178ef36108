using UnityEngine;

/// <summary>
/// 摇杆
/// </summary>
public class HandelButton : MonoBehaviour
{  
   

}
