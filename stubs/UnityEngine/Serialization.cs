// Stand-in for Unity's serialization: which fields are serialized, their defaults, Instantiate's copy of an
// object tree (references inside the tree remapped), and the prefab file loader (a prefab is one JSON object tree).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
    internal static class Serialization
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        // Unity's rule: public (or [SerializeField]) instance fields, not readonly, not [NonSerialized], of a serializable type
        internal static FieldInfo[] Fields(Type t)
        {
            if (s_Fields.TryGetValue(t, out var r)) return r;
            var list = new List<FieldInfo>();
            var chain = new List<Type>();
            for (var ty = t; ty != null && ty != typeof(object); ty = ty.BaseType) chain.Insert(0, ty);
            foreach (var ty in chain)
                foreach (var f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                        list.Add(f);
            return s_Fields[t] = list.ToArray();
        }

        internal static Type ElementType(Type t) =>
            t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        static bool IsSerializable(Type t)
        {
            var e = ElementType(t);
            if (e != null) return ElementType(e) == null && IsSerializable(e);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            return IsPlainSerializable(t);
        }
        // a [Serializable] class or struct of the game or the engine (not a delegate, not a system collection)
        static bool IsPlainSerializable(Type t) =>
            (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t)
            && !typeof(Object).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System")) && !t.IsPointer;

        static object New(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
        }

        // Unity's defaults for serialized fields: strings "", arrays and lists empty, [Serializable] classes constructed
        internal static void ApplyDefaults(object o, int depth = 0)
        {
            // Defaults reach only the root object and seven nested levels here (depth 0 to 7),
            // fewer than the ten levels Unity serializes before it stops.
            if (o == null || depth > 7) return;
            foreach (var f in Fields(o.GetType()))
            {
                var t = f.FieldType; var v = f.GetValue(o);
                if (t == typeof(string)) { if (v == null) f.SetValue(o, ""); }
                else if (t.IsArray) { if (v == null) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0)); }
                else if (ElementType(t) != null) { if (v == null) f.SetValue(o, New(t)); }
                else if (!t.IsValueType && IsPlainSerializable(t))
                {
                    if (v == null) { v = New(t); f.SetValue(o, v); }
                    ApplyDefaults(v, depth + 1);
                }
            }
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // An object outside a GameObject tree gets a shallow memberwise copy in this stub,
                // so reference-typed fields stay shared with the original and the copied m_Id
                // gives the clone the original's GetInstanceID, whereas Unity's Instantiate gives
                // the clone a new instance ID.
                var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var root = CopyTree(srcGo, map);
            foreach (var kv in map) if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map, 0);
            root.name = srcGo.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, false);
            if (parent == null || parent.gameObject.m_Live)
            {
                EngineLoop.MakeLive(root);
                EngineLoop.Refresh(root);
            }
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
            go.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = go; map[src.transform] = go.transform;
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_GameObject = go; go.m_Components.Add(n); map[c] = n;
            }
            foreach (var ch in src.transform.m_Children)
            {
                if (ch.m_Destroyed) continue;
                var cc = CopyTree(ch.gameObject, map);
                cc.transform.m_Parent = go.transform; go.transform.m_Children.Add(cc.transform);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
        }

        static object CopyValue(object v, Type t, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var e = ElementType(t);
            if (e != null)
            {
                var src = (IList)v;
                if (t.IsArray) { var a = Array.CreateInstance(e, src.Count); for (int i = 0; i < src.Count; i++) a.SetValue(CopyValue(src[i], e, map, depth), i); return a; }
                var l = (IList)New(t); foreach (var x in src) l.Add(CopyValue(x, e, map, depth)); return l;
            }
            if (depth > 7 || !IsPlainSerializable(v.GetType())) return t.IsValueType ? v : null;
            var n = New(v.GetType());
            CopyFields(v, n, map, depth + 1);
            return n;
        }

        // ---- reading values from JSON (prefab files and JsonUtility) ----
        internal sealed class Ctx { public GameObject Root; public AssetBundle Bundle; public string File; }

        internal static object Read(JsonElement v, Type t, Ctx ctx, object existing = null)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0) || (v.ValueKind == JsonValueKind.String && v.GetString().ToLowerInvariant() == "true");
            if (t.IsEnum)
                return v.ValueKind == JsonValueKind.Number ? Enum.ToObject(t, v.GetInt64()) : Enum.Parse(t, v.GetString(), true);
            if (t.IsPrimitive)
            {
                double d = v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), System.Globalization.CultureInfo.InvariantCulture) : v.GetDouble();
                return t == typeof(float) ? (float)d : t == typeof(double) ? d : Convert.ChangeType(Math.Round(d), t);
            }
            if (typeof(Object).IsAssignableFrom(t)) return ctx == null ? null : Reference(v, t, ctx);
            var e = ElementType(t);
            if (e != null)
            {
                var items = v.ValueKind == JsonValueKind.Array ? v.EnumerateArray().Select(x => Read(x, e, ctx)).ToList() : new List<object>();
                if (t.IsArray) { var a = Array.CreateInstance(e, items.Count); for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i); return a; }
                var l = (IList)New(t); foreach (var x in items) l.Add(x); return l;
            }
            if (v.ValueKind != JsonValueKind.Object) throw new FormatException($"expected a JSON object for {t.Name}");
            var o = existing ?? New(t);
            ReadInto(v, o, ctx);
            return o;
        }

        // sets the object's serialized fields named in the JSON object; others keep their values
        internal static void ReadInto(JsonElement obj, object o, Ctx ctx)
        {
            var fields = Fields(o.GetType());
            foreach (var p in obj.EnumerateObject())
            {
                var f = fields.FirstOrDefault(x => x.Name == p.Name);
                if (f != null) f.SetValue(o, Read(p.Value, f.FieldType, ctx, f.FieldType.IsValueType ? f.GetValue(o) : null));
            }
        }

        static GameObject FindPath(GameObject root, string path)
        {
            if (path == "" || path == ".") return root;
            var t = root.transform.Find(path);
            return t?.gameObject;
        }

        static object Reference(JsonElement v, Type t, Ctx ctx)
        {
            if (v.ValueKind != JsonValueKind.String) return null;
            string s = v.GetString();
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                var go = FindPath(ctx.Root, s);
                if (go == null && ctx.Bundle != null) go = ctx.Bundle.LoadAsset<GameObject>(s);
                if (go == null) { Debug.LogWarning($"Prefab {ctx.File}: no object '{s}' for a {t.Name} field"); return null; }
                if (t == typeof(GameObject)) return go;
                var c = go.GetComponent(t);
                if (c == null) Debug.LogWarning($"Prefab {ctx.File}: object '{s}' has no {t.Name}");
                return c;
            }
            return ctx.Bundle?.LoadAsset(s, t);
        }

        // ---- writing (JsonUtility.ToJson): no nulls, as Unity writes them ----
        internal static void Write(Utf8JsonWriter w, object v, Type t, int depth = 0)
        {
            if (t == typeof(string)) { w.WriteStringValue((string)v ?? ""); return; }
            if (t == typeof(bool)) { w.WriteBooleanValue((bool)v); return; }
            if (t.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            if (t == typeof(float)) { w.WriteNumberValue((float)v); return; }
            if (t == typeof(double)) { w.WriteNumberValue((double)v); return; }
            if (t.IsPrimitive) { if (t == typeof(ulong)) w.WriteNumberValue((ulong)v); else w.WriteNumberValue(Convert.ToInt64(v)); return; }
            if (typeof(Object).IsAssignableFrom(t))
            {
                w.WriteStartObject(); w.WriteNumber("instanceID", v is Object o && o ? o.GetInstanceID() : 0); w.WriteEndObject(); return;
            }
            var e = ElementType(t);
            if (e != null)
            {
                w.WriteStartArray();
                if (v != null) foreach (var x in (IList)v) Write(w, x, e, depth);
                w.WriteEndArray(); return;
            }
            w.WriteStartObject();
            if (depth <= 7)
            {
                if (v == null) v = New(t);
                if (v != null) foreach (var f in Fields(t)) { w.WritePropertyName(f.Name); Write(w, f.GetValue(v), f.FieldType, depth + 1); }
            }
            w.WriteEndObject();
        }
    }

    // Prefab files: a template GameObject tree, not live (no Awake), not among EngineLoop.AllObjects.
    internal static class PrefabLoader
    {
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static readonly JsonDocumentOptions s_Opts = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };

        internal static Type FindType(string name)
        {
            if (s_Types.TryGetValue(name, out var t)) return t;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                t = types.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract);
                if (t != null) break;
            }
            if (t != null) s_Types[name] = t;
            return t;
        }

        internal static GameObject Load(AssetBundle bundle, string file)
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(file), s_Opts);
            var pending = new List<(Component, JsonElement)>();
            var root = Build(doc.RootElement, null, pending, file);
            var ctx = new Serialization.Ctx { Root = root, Bundle = bundle, File = Path.GetFileName(file) };
            foreach (var (c, el) in pending)
                foreach (var p in el.EnumerateObject())
                    if (p.Name != "type") SetMember(c, p.Name, p.Value, ctx);
            return root;
        }

        static GameObject Build(JsonElement e, Transform parent, List<(Component, JsonElement)> pending, string file)
        {
            var go = new GameObject(e.TryGetProperty("name", out var n) ? n.GetString() : "GameObject", false);
            if (e.TryGetProperty("active", out var a)) go.m_ActiveSelf = a.ValueKind != JsonValueKind.False;
            if (parent != null) { go.transform.m_Parent = parent; parent.m_Children.Add(go.transform); }
            if (e.TryGetProperty("rect", out var r))
            {
                var rt = (RectTransform)go.transform;
                float F(string k, float d) => r.TryGetProperty(k, out var x) ? x.GetSingle() : d;
                rt.anchoredPosition = new Vector2(F("x", 0), F("y", 0));
                rt.sizeDelta = new Vector2(F("w", rt.sizeDelta.x), F("h", rt.sizeDelta.y));
            }
            if (e.TryGetProperty("components", out var comps))
                foreach (var c in comps.EnumerateArray())
                {
                    string tn = c.GetProperty("type").GetString();
                    var t = FindType(tn);
                    if (t == null) { Debug.LogError($"Prefab {Path.GetFileName(file)}: unknown component type '{tn}'"); continue; }
                    pending.Add((go.AddComponent(t), c));
                }
            if (e.TryGetProperty("children", out var ch))
                foreach (var c in ch.EnumerateArray()) Build(c, go.transform, pending, file);
            return go;
        }

        // a field (any access) or a settable property of the component, by name
        static void SetMember(Component c, string name, JsonElement v, Serialization.Ctx ctx)
        {
            try
            {
                // Any field, public or private and serialized or not, or any writable property is
                // set here, found by name up the class chain, whereas Unity restores only
                // serialized fields when it loads a prefab.
                for (var t = c.GetType(); t != null; t = t.BaseType)
                {
                    const BindingFlags bf = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    var f = t.GetField(name, bf);
                    if (f != null) { f.SetValue(c, Serialization.Read(v, f.FieldType, ctx, f.FieldType.IsValueType ? f.GetValue(c) : null)); return; }
                    var p = t.GetProperty(name, bf);
                    if (p != null && p.CanWrite) { p.SetValue(c, Serialization.Read(v, p.PropertyType, ctx, p.PropertyType.IsValueType && p.CanRead ? p.GetValue(c) : null)); return; }
                }
                Debug.LogWarning($"Prefab {ctx.File}: {c.GetType().Name} has no member '{name}'");
            }
            catch (Exception e)
            {
                Debug.LogError($"Prefab {ctx.File}: {c.GetType().Name}.{name}: {(e as TargetInvocationException)?.InnerException?.Message ?? e.Message}");
            }
        }
    }
}
