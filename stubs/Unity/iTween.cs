// Stand-in for iTween (the tweening plug-in): MoveTo, ScaleTo, RotateTo and ValueTo run over their
// time (after "delay"), linearly, as an iTween component on the target, then call back by name
// (onupdate/oncomplete with their "target" and "params"; ValueTo's onupdate gets the value as float).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutElastic, easeInOutQuart, easeInQuint, easeOutCirc }

    static List<iTween> s_tweens = new List<iTween>();
    string m_kind;
    Hashtable m_args;
    float m_time = 1f, m_delay, m_elapsed;
    bool m_begun, m_local, m_done;
    Vector3 m_from, m_to;
    float m_vfrom, m_vto;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        // An odd number of arguments silently drops the last key here, unlike iTween, whose Hash
        // logs an error and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
    public static void MoveTo(GameObject target, Vector3 position, float time) { Launch(target, "move", Hash("position", position, "time", time)); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, "scale", Hash("scale", scale, "time", time)); }
    public static void RotateTo(GameObject target, Vector3 rotation, float time) { Launch(target, "rotate", Hash("rotation", rotation, "time", time)); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }
    public static void Stop()
    {
        foreach (iTween t in s_tweens.ToArray()) { t.m_done = true; DestroyImmediate(t); }
        s_tweens.Clear();
    }

    static void Launch(GameObject target, string kind, Hashtable args)
    {
        Hashtable a = new Hashtable();
        foreach (DictionaryEntry e in args) a[e.Key.ToString().ToLowerInvariant()] = e.Value;
        // A new move/scale/rotate replaces the running one of the same kind on that object.
        if (kind != "value")
            foreach (iTween old in target.GetComponents<iTween>())
                if (old.m_kind == kind) { old.m_done = true; s_tweens.Remove(old); DestroyImmediate(old); }
        iTween t = (iTween)target.AddComponent("iTween");
        t.m_kind = kind;
        t.m_args = a;
        if (a.ContainsKey("time")) t.m_time = Convert.ToSingle(a["time"]);
        if (a.ContainsKey("delay")) t.m_delay = Convert.ToSingle(a["delay"]);
        t.m_local = a.ContainsKey("islocal") && Convert.ToBoolean(a["islocal"]);
        if (kind == "value") { t.m_vfrom = Convert.ToSingle(a["from"]); t.m_vto = Convert.ToSingle(a["to"]); }
        s_tweens.Add(t);
    }

    Vector3 Current
    {
        get
        {
            Transform t = transform;
            return m_kind == "move" ? (m_local ? t.localPosition : t.position) : m_kind == "scale" ? t.localScale : t.localEulerAngles;
        }
        set
        {
            Transform t = transform;
            if (m_kind == "move") { if (m_local) t.localPosition = value; else t.position = value; }
            else if (m_kind == "scale") t.localScale = value;
            else t.localEulerAngles = value;
        }
    }

    void Update()
    {
        if (m_done) return;
        m_elapsed += Time.deltaTime;
        if (!m_begun)
        {
            if (m_elapsed < m_delay) return;
            m_begun = true;
            m_elapsed = 0f;
            if (m_kind != "value")
            {
                m_from = Current;
                object to = m_args[m_kind == "move" ? "position" : m_kind == "scale" ? "scale" : "rotation"];
                m_to = to is Transform tr ? (m_kind == "move" ? tr.position : m_kind == "scale" ? tr.localScale : tr.localEulerAngles) : (Vector3)to;
            }
        }
        // Progress comes from time alone: this stub ignores iTween's "speed", "easetype" and
        // "looptype" arguments, so a tween asked to loop or ping-pong here runs once, reaches its
        // end and fires oncomplete.
        float p = m_time <= 0f ? 1f : Math.Min(1f, m_elapsed / m_time);
        object updateValue = null;
        if (m_kind == "value") updateValue = m_vfrom + (m_vto - m_vfrom) * p;
        else Current = new Vector3(m_from.x + (m_to.x - m_from.x) * p, m_from.y + (m_to.y - m_from.y) * p, m_from.z + (m_to.z - m_from.z) * p);
        Callback("onupdate", updateValue);
        if (p >= 1f)
        {
            m_done = true;
            s_tweens.Remove(this);
            Callback("oncomplete", null);
            Destroy(this);
        }
    }

    void Callback(string kind, object value)
    {
        string method = m_args[kind] as string;
        if (string.IsNullOrEmpty(method)) return;
        GameObject target = m_args[kind + "target"] as GameObject ?? gameObject;
        object arg = m_args.ContainsKey(kind + "params") ? m_args[kind + "params"] : value;
        if (target) Engine.SendMessage(target, method, arg);
    }
}
