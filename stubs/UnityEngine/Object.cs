// Stand-in for Unity's UnityEngine: Object (Unity-null for destroyed objects, Destroy, Instantiate with serialized field copy, FindObjectsOfType)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int sNextId;
        static Dictionary<Type, FieldInfo[]> sSerializedFields = new Dictionary<Type, FieldInfo[]>();

        internal int mInstanceId = ++sNextId;
        internal string mName;
        internal bool mDestroyed;
        internal bool mDestroying;

        public string name
        {
            get
            {
                Component c = this as Component;
                if (c != null && c.mGameObject != null)
                    return c.mGameObject.mName;
                return mName;
            }
            set
            {
                Component c = this as Component;
                if (c != null && c.mGameObject != null)
                    c.mGameObject.mName = value;
                else
                    mName = value;
            }
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && (object)o == null)
                return false;
            return this == o;
        }

        public override int GetHashCode()
        {
            return mInstanceId;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.mDestroyed;
            bool bNull = (object)b == null || b.mDestroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object exists)
        {
            return (object)exists != null && !exists.mDestroyed;
        }

        public static void Destroy(Object obj)
        {
            if (obj)
                Engine.ScheduleDestroy(obj);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object o in Engine.FindObjects(typeof(T)))
                result.Add((T)o);
            return result.ToArray();
        }

        public static Object Instantiate(Object original)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Component originalComponent = original as Component;
            // A null original, or one that is neither a GameObject nor a component, leaves source
            // null, so CloneTree throws NullReferenceException; Unity throws ArgumentException for
            // null and clones other objects such as materials.
            GameObject source = originalComponent != null ? originalComponent.mGameObject : original as GameObject;
            List<Component> sources = new List<Component>();
            GameObject root = CloneTree(source, null, map, sources);
            root.mName = source.mName + "(Clone)";
            Transform st = source.mTransform;
            Transform rt = root.mTransform;
            rt.mLocalPosition = st.position;
            rt.mLocalRotation = st.rotation;
            rt.mLocalScale = st.lossyScale;

            foreach (Component c in sources)
                CopyFields(c, map[c], map, 0);

            Engine.RefreshActive(root);
            return originalComponent != null ? (Object)map[originalComponent] : root;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> sources)
        {
            GameObject go = new GameObject(source.mName, false);
            go.mActiveSelf = source.mActiveSelf;
            go.mTag = source.mTag;
            Transform st = source.mTransform;
            Transform t = go.mTransform;
            t.mLocalPosition = st.mLocalPosition;
            t.mLocalRotation = st.mLocalRotation;
            t.mLocalScale = st.mLocalScale;
            if (parent != null)
            {
                t.mParent = parent;
                parent.mChildren.Add(t);
            }
            map[source] = go;
            map[st] = t;

            foreach (Component c in source.mComponents)
            {
                if (c is Transform)
                    continue;
                Component copy = (Component)CreateInstance(c.GetType());
                Behaviour b = c as Behaviour;
                if (b != null)
                    ((Behaviour)copy).mEnabled = b.mEnabled;
                go.Attach(copy);
                map[c] = copy;
                sources.Add(c);
            }

            foreach (Transform child in st.mChildren)
                CloneTree(child.mGameObject, t, map, sources);
            return go;
        }

        static object CreateInstance(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
                f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
        }

        static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null)
                return null;
            Object o = value as Object;
            if (o != null)
            {
                object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : value;
            }
            Type type = value.GetType();
            if (IsPlainValue(type))
                return value;
            if (depth > 10)
                return null;

            Array array = value as Array;
            if (array != null)
            {
                if (IsPlainValue(type.GetElementType()))
                    return array.Clone();
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }

            IList list = value as IList;
            if (list != null)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                    copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }

            object clone = CreateInstance(type);
            CopyFields(value, clone, map, depth + 1);
            return clone;
        }

        static bool IsPlainValue(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || (type.IsValueType && type.Namespace == "UnityEngine");
        }

        static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (sSerializedFields.TryGetValue(type, out fields))
                return fields;

            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                        continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                        continue;
                    if (IsSerializable(f.FieldType, true))
                        list.Add(f);
                }
            }
            fields = list.ToArray();
            sSerializedFields[type] = fields;
            return fields;
        }

        static bool IsSerializable(Type type, bool allowCollection)
        {
            if (IsPlainValue(type) || typeof(Object).IsAssignableFrom(type))
                return true;
            if (type.IsArray)
                return allowCollection && type.GetArrayRank() == 1 && IsSerializable(type.GetElementType(), false);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return allowCollection && IsSerializable(type.GetGenericArguments()[0], false);
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.IsGenericType || type.IsPointer)
                return false;
            if (type.Namespace != null && type.Namespace.StartsWith("System"))
                return false;
            return type.IsDefined(typeof(SerializableAttribute), false);
        }
    }
}
