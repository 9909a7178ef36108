/*
 * Draws a number as a row of digit images that grows on demand from a prefab and is never trimmed.
 * Each ShowNumBer overload first adds images until there is one per digit. ShowNumber then assigns
 * the sprites, and finally the row is tinted either by value band or by the given bytes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAllScore : MonoBehaviour {

    public bool IsLeft;
    public Sprite[] m_Sprite;
    protected List<Image> Number = new List<Image>();



    //add新的Image
    protected virtual void AddNum() {
        // New digits come from the Num effect prefab; rows with IsLeft set insert each one as the
        // first child and mirror it on X.
        Image image = Instantiate(Resources.Load<Image>("Prefabs/Effects/Num"));
        image.transform.SetParent(transform);
        if (IsLeft) {
            image.transform.SetAsFirstSibling();
        }
        image.transform.localScale = new Vector3(IsLeft == true ? -1 : 1, 1, 1);
        ((RectTransform)image.transform).localRotation = Quaternion.identity;
        Number.Add(image);
    }
    public void ShowAni() {
    }

    /// <summary>
    /// 传入BigInteger
    /// </summary>
    /// <param name="num"></param>
    public void ShowNumBer(System.Numerics.BigInteger num, bool useColor = true) {
        // The pool only grows: a 5-digit value after a 3-digit one adds 2 images, while a later,
        // shorter value leaves the extra images for ShowNumber to hide.
        int count = (num.ToString()).Length - Number.Count;
        if (count > 0) {
            for (int i = 0; i < count; i++) {
                AddNum();
            }
        }
        ShowNumber(num.ToString());
        if (useColor == false) {
            return;
        }
        // Up to 100 is white, and 101-200, 201-300 and above 300 each get their own tint; for
        // example 250 falls in the third band.
        if (num <= 100) {
            SetColor(new Color32(255, 255, 255, 255));
        }
        else if (num <= 200 && num > 100) {
            SetColor(new Color32(45, 255, 208, 255));
        }
        else if (num <= 300 && num > 200) {
            SetColor(new Color32(255, 80, 134, 255));
        }
        else if (num > 300) {
            SetColor(new Color32(255, 91, 53, 255));
        }
    }


    public void ShowNumBer(int num, bool useColor = true, byte[] rgba = null) {
        int count = (num.ToString()).Length - Number.Count;
        if (count > 0) {
            for (int i = 0; i < count; i++) {
                AddNum();
            }
        }
        ShowNumber(num.ToString());
        if (useColor == false) {
            // With colouring off, rgba supplies the colour from its first four bytes; without rgba the
            // previous colour stays.
            if (rgba != null) {
                SetColor(new Color32(rgba[0], rgba[1], rgba[2], rgba[3]));
            }
            return;
        }
        if (num <= 100) {
            SetColor(new Color32(255, 255, 255, 255));
        }
        else if (num <= 200 && num > 100) {
            SetColor(new Color32(45, 255, 208, 255));
        }
        else if (num <= 300 && num > 200) {
            SetColor(new Color32(255, 80, 134, 255));
        }
        else if (num > 300) {
            SetColor(new Color32(255, 91, 53, 255));
        }
    }

    protected virtual void SetColor(Color32 color) {
        for (int i = 0; i < Number.Count; i++) {
            Number[i].color = color;
        }
    }

    protected virtual void ShowNumber(string digits) {
        for (int i = 0; i < Number.Count; i++) {
            Number[i].gameObject.SetActive(false);
        }
        // Expects digits only: each character is parsed and used as an index into m_Sprite, which
        // must hold entries 0 through 9 in order; for example 250 uses m_Sprite[2], [5] and [0].
        for (int i = 0; i < digits.Length; i++) {
            //这里是找位置的关键代码,查找m_Sprite里的图片,
            Number[i].sprite = m_Sprite[int.Parse(digits[i].ToString())];
            Number[i].gameObject.SetActive(true);
        }
    }


    public void SetSize(float size) {
        for (int i = 0; i < Number.Count; i++) {
            Number[i].SetNativeSize();
            Number[i].transform.localScale = new Vector3(size, size, 1);
        }
    }
}
