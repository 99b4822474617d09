// Stand-in for the engine (UnityEngine): Object.Instantiate. Copies an object's whole tree; the
// scripts' serialized fields (public, or marked SerializeField) are copied, and a reference to an
// object inside the copied tree points at its copy, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class Cloner
    {
        readonly Dictionary<Object, Object> map = new Dictionary<Object, Object>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engineAssembly = typeof(Object).Assembly;

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var cloner = new Cloner();
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            GameObject copy = cloner.CopyTree(source, null);
            cloner.CopyFields();
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (!copy.isPrefab && copy.activeInHierarchy) Engine.Activated(copy);
            return original is Component ? cloner.map[original] : copy;
        }

        GameObject CopyTree(GameObject source, Transform parent)
        {
            var copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfFlag = source.activeSelfFlag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null) copy.transform.AttachRaw(parent);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.AttachComponent(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform);
            return copy;
        }

        void CopyFields()
        {
            foreach (var pair in map.ToList())
            {
                var src = pair.Key as Component;
                if (src == null) continue;
                var dst = (Component)pair.Value;
                src.CopyTo(dst, this);
                if (src is Behaviour) ((Behaviour)dst).enabledRaw = ((Behaviour)src).enabledRaw;
                for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
                {
                    bool ownType = t.Assembly == engineAssembly;
                    foreach (FieldInfo f in t.GetFields(Flags))
                    {
                        if (ownType ? !f.IsInitOnly : Serialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src)));
                    }
                }
            }
            foreach (var pair in map.ToList())
            {
                if (pair.Value is Component) Engine.ComponentAdded((Component)pair.Value);
            }
        }

        /// <summary>
        /// A script's serialized fields as the engine gives them: an array or list is empty, not
        /// null, and a serializable class field holds an object.
        /// </summary>
        internal static void InitSerialized(object o, int depth = 0)
        {
            if (depth > 4) return;
            for (Type t = o.GetType(); t != null && t.Assembly != engineAssembly && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (!Serialized(f) || f.GetValue(o) != null) continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                    else if (ft.IsClass && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && ft != typeof(string) && !ft.IsAbstract
                             && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    {
                        object v = Activator.CreateInstance(ft, true);
                        InitSerialized(v, depth + 1);
                        f.SetValue(o, v);
                    }
                }
            }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        internal object CopyValue(object v)
        {
            if (v == null) return null;
            var o = v as Object;
            if (o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type type = v.GetType();
            // A delegate is handed back as the same reference, so a copied script's public
            // delegate field calls the original's handlers. The engine does not serialize
            // delegates, so in its copy such a field keeps whatever the new script's own field
            // initializer gives.
            if (type.IsPrimitive || type.IsEnum || v is string || type.IsValueType || v is Delegate) return v;
            if (type.IsArray)
            {
                var a = (Array)v;
                var na = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i)), i);
                return na;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object e in (IList)v) list.Add(CopyValue(e));
                return list;
            }
            if (type.IsSerializable || type.Assembly == engineAssembly && !(v is IEnumerable))
            {
                object clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(Flags)) f.SetValue(clone, CopyValue(f.GetValue(v)));
                }
                return clone;
            }
            return v;
        }
    }
}
