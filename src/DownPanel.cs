/*
 * On Start, fetches the MyButton and Button components from this object into Left, Right and Def.
 */
using UnityEngine;
using UnityEngine.UI;

public class DownPanel : MonoBehaviour
{
    MyButton Left,Right;
    Button Def;
    void Start()
    {
        Left = transform.GetComponent<MyButton>();
        Right = transform.GetComponent<MyButton>();
        Def = transform.GetComponent<Button>();
    }


}
