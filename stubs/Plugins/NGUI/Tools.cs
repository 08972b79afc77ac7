// Working replacement of the NGUI UI package, written for this project from its callers: not NGUI's code.
using System;
using System.Reflection;
using UnityEngine;

public static class NGUITools
{
    public static void SetActiveSelf(GameObject go, bool state) { if (go != null) go.SetActive(state); }

    /// <summary>The first enabled camera of the scene whose object is on that layer, or null.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        foreach (Camera cam in UnityEngine.Object.FindObjectsOfType<Camera>())
            if (cam.enabled && cam.gameObject.layer == layer) return cam;
        return null;
    }

    // ---- calls by name, public or not, as the engine's messages ----

    internal static MethodInfo FindMethod(Type type, string name, int parameters = 0)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(flags))
                if (m.Name == name && m.GetParameters().Length == parameters) return m;
        return null;
    }

    /// <summary>Calls the method; an exception is logged, as the engine does for a message.</summary>
    internal static void Invoke(MonoBehaviour target, MethodInfo method, params object[] args)
    {
        try { method.Invoke(target, args.Length == 0 ? null : args); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
    }
}

public static class NGUIMath
{
    /// <summary>The box around the enabled widgets of the object and its active children, in the object's local space.
    /// Each widget is its width by height, centred on its own position.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo)
    {
        bool any = false;
        var bounds = new Bounds(Vector3.zero, Vector3.zero);
        if (relativeTo == null) return bounds;
        foreach (UIWidget w in relativeTo.GetComponentsInChildren<UIWidget>())
        {
            if (!w.enabled) continue;
            float hw = w.width * 0.5f, hh = w.height * 0.5f;
            for (int i = 0; i < 4; i++)
            {
                Vector3 corner = new Vector3((i & 1) == 0 ? -hw : hw, (i & 2) == 0 ? -hh : hh, 0f);
                Vector3 p = relativeTo.InverseTransformPoint(w.transform.TransformPoint(corner));
                if (!any) { bounds = new Bounds(p, Vector3.zero); any = true; }
                else bounds.Encapsulate(p);
            }
        }
        return bounds;
    }
}
