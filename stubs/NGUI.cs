// Stand-in for NGUI, a UI kit that can't be had here: a small working replacement of the members
// that the scripts call.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width { get; set; }
    public int height { get; set; }

    /// <summary>
    /// Bottom-left, top-left, top-right, bottom-right, around the transform's position.
    /// </summary>
    public Vector3[] worldCorners
    {
        get { return Corners(transform.position, width / 2f, height / 2f); }
    }

    internal static Vector3[] Corners(Vector3 center, float halfWidth, float halfHeight)
    {
        return new[]
        {
            center + new Vector3(-halfWidth, -halfHeight, 0f),
            center + new Vector3(-halfWidth, halfHeight, 0f),
            center + new Vector3(halfWidth, halfHeight, 0f),
            center + new Vector3(halfWidth, -halfHeight, 0f)
        };
    }
}

public class UISprite : UIWidget
{
    public string spriteName { get; set; }
}

public class UITexture : UIWidget
{
}

public class UIPanel : MonoBehaviour
{
    public float width { get; set; }
}

public abstract class UITweener : MonoBehaviour
{
    public Vector3 from;
    public Vector3 to;
    public float duration = 1f;
    private bool playing;

    public float tweenFactor { get; set; }

    /// <summary>
    /// Runs tweenFactor on from where it is to 1 over the duration.
    /// </summary>
    public void PlayForward()
    {
        playing = true;
    }

    private void Update()
    {
        if (!playing)
            return;
        tweenFactor = System.Math.Min(1f, tweenFactor + Time.deltaTime / duration);
        Apply(from + (to - from) * tweenFactor);
        playing = tweenFactor < 1f;
    }

    protected abstract void Apply(Vector3 value);
}

public class TweenScale : UITweener
{
    protected override void Apply(Vector3 value)
    {
        transform.localScale = value;
    }
}

public class TweenRotation : UITweener
{
    protected override void Apply(Vector3 value)
    {
        transform.localEulerAngles = value;
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        return Object.Instantiate(prefab, parent.transform);
    }

    public static void Destroy(Object obj)
    {
        Object.Destroy(obj);
    }

    /// <summary>
    /// The corners of an orthographic camera's view, in the order of UIWidget.worldCorners.
    /// </summary>
    public static Vector3[] GetWorldCorners(Camera cam)
    {
        return UIWidget.Corners(cam.transform.position, cam.orthographicSize * cam.aspect, cam.orthographicSize);
    }
}

public static class NGUIMath
{
    /// <summary>
    /// The offset that moves the rect inside the area; zero when it is inside already.
    /// </summary>
    public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
    {
        return new Vector2(Constrain(minRect.x, maxRect.x, minArea.x, maxArea.x),
            Constrain(minRect.y, maxRect.y, minArea.y, maxArea.y));
    }

    private static float Constrain(float min, float max, float areaMin, float areaMax)
    {
        if (min < areaMin)
            return areaMin - min;
        return max > areaMax ? areaMax - max : 0f;
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }

    /// <summary>
    /// Sent for a tap on this object, as NGUI's camera does.
    /// </summary>
    private void OnClick()
    {
        if (onClick != null)
            onClick(gameObject);
    }
}
