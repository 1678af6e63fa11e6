// Stand-in for NGUI (the UI plug-in): the widgets, buttons, grid, tweeners, event listener,
// localization and NGUITools members that src calls, as plain state; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds NGUI widget, button, input, event and localization state in plain fields for scripts to
/// set and read. UIGrid places active children in cells, UITweener moves a 0..1 factor each frame
/// that TweenAlpha turns into widget alpha, and UILocalize fills its label from the Localization
/// set in Awake. NGUITools creates children through Engine.
/// </summary>
public class UIWidget : MonoBehaviour
{
    public int depth { get; set; }
    public Color color { get; set; } = Color.white;
    public float alpha { get; set; } = 1f;
    public int width { get; set; } = 100;
    public int height { get; set; } = 100;
    /// <summary>
    /// Does nothing in this stub, whereas NGUI resizes the widget to the pixel size of its sprite
    /// or texture.
    /// </summary>
    public void MakePixelPerfect() { }
}
public class UILabel : UIWidget
{
    public string text { get; set; } = "";
    public int lineWidth { get; set; }
}
public class UISprite : UIWidget
{
    public string spriteName { get; set; } = "";
    public UIAtlas atlas { get; set; }
}
public class UIAtlas : MonoBehaviour { }
public class UIPanel : MonoBehaviour
{
    public Vector4 clipRange { get; set; }
}
public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }
    public Arrangement arrangement;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;
    public bool repositionNow { get; set; }

    // Children in order, row by row (Horizontal) or column by column (Vertical), as NGUI lays them out.
    public void Reposition()
    {
        int x = 0, y = 0;
        foreach (Transform t in transform)
        {
            if (hideInactive && !t.gameObject.activeSelf) continue;
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
    }
    void Start() { Reposition(); }
    void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }
}
// NGUI's buttons are enabled through their collider.
public class UIButton : MonoBehaviour
{
    public bool isEnabled { get { return collider.enabled; } set { collider.enabled = value; } }
}
public class UIImageButton : MonoBehaviour
{
    public string disabledSprite;
    public bool isEnabled { get { return collider.enabled; } set { collider.enabled = value; } }
    /// <summary>
    /// Leaves the sprite as it is in this stub, whereas NGUI switches it to the normal or disabled
    /// sprite by isEnabled.
    /// </summary>
    public void UpdateImage() { }
}
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;
}
public class UIInput : MonoBehaviour
{
    public string value { get; set; } = "";
    public string text { get { return value; } set { this.value = value; } }
}
public class UISlider : MonoBehaviour
{
    public float value { get; set; } = 1f;
}
public class UIToggle : MonoBehaviour
{
    public static UIToggle current;
    public bool value { get; set; }
}
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;
    /// <summary>
    /// Gives null when go has no listener in this stub, whereas NGUI adds one and returns it.
    /// </summary>
    public static UIEventListener Get(GameObject go) { return go.GetComponent<UIEventListener>(); }
}
public class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }
    public Style style;
    public float duration = 1f;
    float m_factor, m_dir = 1f;

    // Plays forward (towards "to") or in reverse (towards "from") from where the tween stands.
    public void Play(bool forward)
    {
        m_dir = forward ? 1f : -1f;
        enabled = true;
        Update();
    }
    void Update()
    {
        m_factor += duration > 0f ? m_dir * Time.deltaTime / duration : m_dir;
        bool end = m_factor >= 1f || m_factor <= 0f;
        m_factor = m_factor < 0f ? 0f : m_factor > 1f ? 1f : m_factor;
        OnUpdate(m_factor);
        if (end && style == Style.Once) enabled = false;
    }
    internal virtual void OnUpdate(float factor) { }
}
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    internal override void OnUpdate(float factor) { GetComponent<UIWidget>().alpha = from + (to - from) * factor; }
}
public class TweenScale : UITweener { }
public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
}
public class UILocalize : MonoBehaviour
{
    public string key;
    public void Localize()
    {
        Localization loc = Localization.s_instance;
        GetComponent<UILabel>().text = loc ? loc.Get(key) : key;
    }
    void Start() { if (!string.IsNullOrEmpty(key)) Localize(); }
}
// "key = value" lines of the current language's text asset; an unknown key gives the key itself.
public class Localization : MonoBehaviour
{
    internal static Localization s_instance;
    public TextAsset[] languages = new TextAsset[1];
    string m_language;
    Dictionary<string, string> m_dict = new Dictionary<string, string>();

    void Awake() { s_instance = this; }
    public string currentLanguage
    {
        get { return m_language; }
        set
        {
            m_language = value;
            m_dict.Clear();
            if (languages != null)
                foreach (TextAsset asset in languages)
                    if (asset && asset.name == value)
                        foreach (string line in asset.m_text.Split('\n'))
                        {
                            int eq = line.IndexOf('=');
                            if (eq > 0) m_dict[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                        }
        }
    }
    internal string Get(string key)
    {
        string v;
        return key != null && m_dict.TryGetValue(key, out v) ? v : key;
    }
}
public static class NGUITools
{
    public static float soundVolume { get; set; } = 1f;
    public static string clipboard { get; set; }
    /// <summary>
    /// Plays nothing and returns null in this stub, whereas NGUI plays the clip at soundVolume
    /// through an AudioSource.
    /// </summary>
    public static AudioSource PlaySound(AudioClip clip) { return null; }
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (go && parent)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
        }
        return go;
    }
    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
    {
        UISprite sprite = Engine.CreateChild(go, "Sprite").GetComponent<UISprite>();
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        return sprite;
    }
    public static void DestroyImmediate(Object obj) { Object.DestroyImmediate(obj); }
    public static bool GetActive(GameObject go) { return Engine.IsActive(go); }
    public static int RandomRange(int min, int max) { return min >= max ? min : Random.Range(min, max + 1); }
}
public static class NGUIMath
{
    public static Color HexToColor(uint val)
    {
        return new Color(((val >> 24) & 0xff) / 255f, ((val >> 16) & 0xff) / 255f, ((val >> 8) & 0xff) / 255f, (val & 0xff) / 255f);
    }
}
