// Stand-in for the NGUI toolkit's widgets, kept as plain data that the host prints: UIRect and its
// bottom anchor, UIWidget, UISprite, UILabel, UITexture, UIPanel, UIScrollView and NGUITools.
using UnityEngine;

public class UIRect : MonoBehaviour
{
    public class AnchorPoint
    {
        // The anchor is set when it has a target.
        public Transform target;
        public int absolute;
    }

    public AnchorPoint bottomAnchor = new AnchorPoint();
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int depth;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UILabel : UIWidget
{
    public string text;
}

public class UITexture : UIWidget
{
}

public class UIPanel : UIRect
{
    public int depth;
}

public class UIScrollView : MonoBehaviour
{
    Vector3 start_position;

    void Awake()
    {
        start_position = transform.localPosition;
    }

    /// <summary>
    /// Puts the content back where it started.
    /// </summary>
    public void ResetPosition()
    {
        transform.localPosition = start_position;
    }
}

public static class NGUITools
{
    public static void DestroyChildren(Transform t)
    {
        foreach (Transform child in t)
        {
            Object.Destroy(child.gameObject);
        }
    }
}
