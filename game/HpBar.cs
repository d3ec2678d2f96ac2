/*
 * Caches the Image and RectTransform on its own object in Awake, so callers can set the fill and
 * screen position directly.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image), typeof(RectTransform))]
public class HpBar : MonoBehaviour
{
    public Image img { get; private set; }
    public RectTransform rect { get; private set; }

    void Awake()
    { 
        img = GetComponent<Image>();
        rect = GetComponent<RectTransform>();
    }
}
