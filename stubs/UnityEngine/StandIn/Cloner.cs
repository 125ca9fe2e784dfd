// Headless Unity engine stand-in: Object.Instantiate. Clones a hierarchy with its components and their
// serialized field values (public or [SerializeField], of serializable types), remapping references inside it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.StandIn
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();
        static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if (srcGo == null && srcComp == null)
            {
                // Copies the object's fields shallowly, so any list, array or dictionary it holds
                // is shared with the copy, unlike Unity, which gives the copy its own serialized
                // data.
                Object copy = (Object)s_MemberwiseClone.Invoke(original, null);
                copy.m_Destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            if (srcGo == null) srcGo = srcComp.m_GameObject;

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceComparer.Instance);
            GameObject clone = CreateTree(srcGo, map);
            clone.name = srcGo.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                Component from = pair.Key as Component;
                if (from != null && !(from is Transform)) CopyFields(from, pair.Value, from.GetType(), map);
            }

            if (parent != null) Hierarchy.Reparent(clone.m_Transform, parent);
            if (parent != null && worldPositionStays && !position.HasValue)
            {
                clone.m_Transform.position = srcGo.m_Transform.position;
                clone.m_Transform.rotation = srcGo.m_Transform.rotation;
            }
            if (position.HasValue) clone.m_Transform.position = position.Value;
            if (rotation.HasValue) clone.m_Transform.rotation = rotation.Value;

            if (!Runtime.Loading && clone.activeInHierarchy) Lifecycle.AwakenTree(new[] { clone });
            return srcComp != null ? (Object)map[srcComp] : clone;
        }

        static GameObject CreateTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject go = NewBare(src);
            map[src] = go;
            Transform st = src.m_Transform;
            Transform t = go.m_Transform;
            map[st] = t;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            RectTransform sr = st as RectTransform;
            RectTransform r = t as RectTransform;
            if (sr != null && r != null)
            {
                r.m_AnchorMin = sr.m_AnchorMin;
                r.m_AnchorMax = sr.m_AnchorMax;
                r.m_AnchoredPosition = sr.m_AnchoredPosition;
                r.m_Z = sr.m_Z;
                r.m_SizeDelta = sr.m_SizeDelta;
                r.m_Pivot = sr.m_Pivot;
            }
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                ApplyDefaults(nc);
                nc.m_GameObject = go;
                go.m_Components.Add(nc);
                SceneRegistry.Register(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                if (child.m_Destroyed) continue;
                GameObject cc = CreateTree(child.m_GameObject, map);
                if (cc.m_Scene != null) cc.m_Scene.Roots.Remove(cc);
                cc.m_Scene = null;
                cc.m_Transform.m_Parent = t;
                t.m_Children.Add(cc.m_Transform);
            }
            return go;
        }

        static GameObject NewBare(GameObject src)
        {
            Type[] comps = src.m_Transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0];
            bool loading = SceneRegistry.s_Building != null;
            GameObject go = new GameObject(src.name, comps);
            // Detach from the scene root list; CreateTree links children, Instantiate places the root.
            if (go.m_Scene != null) go.m_Scene.Roots.Remove(go);
            SceneRegistry.AddRoot(go);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            return go;
        }

        static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> list;
            lock (s_Fields)
                if (s_Fields.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Flags))
                    if (IsSerialized(f)) list.Add(f);
            lock (s_Fields) s_Fields[type] = list;
            return list;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsNotSerialized) return false;
            if (f.IsDefined(typeof(NonSerializedAttribute), true)) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return IsSerializableType(f.FieldType);
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsGenericTypeDefinition) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool IsSerializableElement(Type t)
        {
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))) return false;
            return IsSerializableType(t);
        }

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(type))
                f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map));
            UnityEventBase ev = from as UnityEventBase;
            if (ev != null) ((UnityEventBase)to).CopyPersistentFrom(ev, o => Remap(o, map));
        }

        /// <summary>
        /// As Unity's serializer does for a new component: serialized fields left null get an empty value
        /// (strings "", lists and arrays empty, serializable classes a new instance), down to Unity's depth limit.
        /// </summary>
        internal static void ApplyDefaults(object target)
        {
            ApplyDefaults(target, 0);
        }

        static void ApplyDefaults(object target, int depth)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type t = f.FieldType;
                if (t.IsValueType || typeof(Object).IsAssignableFrom(t) || f.GetValue(target) != null) continue;
                object value = null;
                if (t == typeof(string)) value = "";
                else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
                else if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    value = Activator.CreateInstance(t, true);
                    ApplyDefaults(value, depth + 1);
                }
                if (value != null) f.SetValue(target, value);
            }
        }

        internal static object Remap(object o, Dictionary<object, object> map)
        {
            object m;
            return o != null && map.TryGetValue(o, out m) ? m : o;
        }

        static object CopyValue(object value, Type type, Dictionary<object, object> map)
        {
            if (value == null) return null;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            if (value is Object) return Remap(value, map);
            if (t.IsArray)
            {
                Array src = (Array)value;
                Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++) dst.SetValue(CopyValue(src.GetValue(i), t.GetElementType(), map), i);
                return dst;
            }
            IList list = value as IList;
            if (list != null && t.IsGenericType)
            {
                IList dst = (IList)Activator.CreateInstance(t);
                Type et = t.GetGenericArguments()[0];
                foreach (object item in list) dst.Add(CopyValue(item, et, map));
                return dst;
            }
            object copy;
            try { copy = t.IsValueType ? value : Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { copy = s_MemberwiseClone.Invoke(value, null); }
            if (t.IsValueType)
            {
                // A struct copy keeps the original's values in fields that are not serialized,
                // where Unity would leave those fields at their defaults.
                copy = s_MemberwiseClone.Invoke(value, null);
                CopyFields(value, copy, t, map);
                return copy;
            }
            CopyFields(value, copy, t, map);
            return copy;
        }
    }

    internal sealed class ReferenceComparer : IEqualityComparer<object>
    {
        public static readonly ReferenceComparer Instance = new ReferenceComparer();
        public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
        public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
    }
}
