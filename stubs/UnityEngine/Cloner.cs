// Stand-in for the Unity engine's Instantiate: copies a whole hierarchy and each component's fields,
// pointing references into the copied hierarchy at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, original.GetType(), typeof(Object), new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            GameObject result = null;
            EngineHost.Build(() =>
            {
                result = CopyObject(source, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                        CopyFields(pair.Key, pair.Value, pair.Key.GetType(), typeof(Component), map);
                    else if (pair.Key is RectTransform)
                        CopyFields(pair.Key, pair.Value, typeof(RectTransform), typeof(Transform), map);
                }
                result.name = source.name + "(Clone)";
                if (parent != null)
                    result.transform.SetParent(parent, false);
                if (position.HasValue)
                    result.transform.position = position.Value;
                if (rotation.HasValue)
                    result.transform.rotation = rotation.Value;
            });
            return original is Component ? map[original] : result;
        }

        static GameObject CopyObject(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelf_ = source.activeSelf_;
            Transform from = source.transform, to = copy.transform;
            to.m_LocalPosition = from.m_LocalPosition;
            to.m_LocalRotation = from.m_LocalRotation;
            to.m_LocalScale = from.m_LocalScale;
            map[source] = copy;
            map[from] = to;
            foreach (Component c in source.components.Skip(1).Where(c => !c.destroyed))
            {
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.gameObject = copy;
                copy.components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in from.children)
            {
                GameObject childCopy = CopyObject(child.gameObject, map);
                childCopy.transform.m_Parent = to;
                to.children.Add(childCopy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Every instance field is copied, private ones included, and a Dictionary is copied into a
        /// new one. Unity's Instantiate copies only serialized fields, so in Unity non-serialized
        /// private fields and dictionaries start from their initializers.
        /// </summary>
        static void CopyFields(object from, object to, Type type, Type stop, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != stop; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.Name == "awoken" || f.Name == "started")
                        continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            if (value is Object obj)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    list.Add(CopyValue(item, map));
                return list;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                return Activator.CreateInstance(type, value);
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate))
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, type, typeof(object), map);
                return copy;
            }
            return value;
        }
    }
}
