using UnityEngine;

public class FlameBombElement : MonoBehaviour
{
    // LoseFlame and LoseShield shift this by 20; the icon slides along x toward it.
    public float desiredX;

    Vector2 startPosition;

    void Awake()
    {
        startPosition = GetComponent<RectTransform>().anchoredPosition;
        desiredX = startPosition.x;
    }

    void Update()
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        rectTransform.anchoredPosition = new Vector2(Mathf.Lerp(rectTransform.anchoredPosition.x, desiredX, 10 * Time.deltaTime), rectTransform.anchoredPosition.y);
    }

    /// <summary>
    /// Puts the icon back where it stood when the run started.
    /// </summary>
    public void Reset()
    {
        desiredX = startPosition.x;
        GetComponent<RectTransform>().anchoredPosition = startPosition;
    }
}
