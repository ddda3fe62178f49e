// Stand-in for the Unity engine (UnityEngine core module): named objects, and Instantiate that copies a game
// object tree with its components and their serialized fields, references inside the tree pointing at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Sirenix.Serialization;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static T Instantiate<T>(T p_original, Transform p_parent = null) where T : Object
        {
            // Unity can also instantiate assets such as ScriptableObjects, and it runs Awake on
            // the copies; this stub throws for anything but a game object or component and runs no
            // Awake.
            GameObject source = p_original as GameObject ?? (p_original as Component)?.gameObject
                ?? throw new ArgumentException("Only game objects and components can be instantiated.");

            Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, copies);

            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(copies))
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopySerializedFields(pair.Key, pair.Value, copies);
                }
            }

            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(p_parent);
            return (T)copies[p_original];
        }

        public static void Destroy(Object p_object)
        {
            // Unity destroys at the end of the frame and calls OnDestroy; here a game object is
            // only deactivated and detached, at once, and stays usable.
            if (p_object is GameObject gameObject)
            {
                gameObject.SetActive(false);
                gameObject.transform.SetParent(null);
            }
            else if (p_object is Component component)
            {
                component.gameObject.RemoveComponent(component);
            }
        }

        private static GameObject CopyTree(GameObject p_source, Dictionary<object, object> p_copies)
        {
            GameObject copy = new GameObject(p_source.name);
            copy.tag = p_source.tag;
            copy.SetActive(p_source.activeSelf);
            p_copies[p_source] = copy;

            foreach (Component component in p_source.GetComponents<Component>())
            {
                p_copies[component] = copy.AddComponent(component.GetType());
            }

            for (int i = 0; i < p_source.transform.childCount; i++)
            {
                CopyTree(p_source.transform.GetChild(i).gameObject, p_copies).transform.SetParent(copy.transform);
            }

            return copy;
        }

        private static void CopySerializedFields(object p_source, object p_copy, Dictionary<object, object> p_copies)
        {
            for (Type type = p_source.GetType(); type != null && type != typeof(Component) && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(field))
                    {
                        field.SetValue(p_copy, CopyValue(field.GetValue(p_source), p_copies));
                    }
                }
            }
        }

        private static bool IsSerialized(FieldInfo p_field)
        {
            if (p_field.IsInitOnly || p_field.IsNotSerialized)
            {
                return false;
            }

            return p_field.IsPublic || p_field.IsDefined(typeof(SerializeField)) || p_field.IsDefined(typeof(OdinSerializeAttribute));
        }

        private static object CopyValue(object p_value, Dictionary<object, object> p_copies)
        {
            if (p_value == null)
            {
                return null;
            }

            if (p_copies.TryGetValue(p_value, out object copy))
            {
                return copy;
            }

            Type type = p_value.GetType();

            if (p_value is Object || p_value is string || type.IsValueType)
            {
                return p_value;
            }

            if (p_value is Array array && array.Rank == 1)
            {
                Array arrayCopy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    arrayCopy.SetValue(CopyValue(array.GetValue(i), p_copies), i);
                }
                return arrayCopy;
            }

            if (p_value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList listCopy = (IList)Activator.CreateInstance(type);
                foreach (object element in list)
                {
                    listCopy.Add(CopyValue(element, p_copies));
                }
                return listCopy;
            }

            if (type.IsSerializable && type.Assembly != typeof(object).Assembly)
            {
                // Through this map, a plain object shared by several fields stays shared in the
                // copy; Unity's own serializer, without SerializeReference, gives each field its
                // own copy.
                copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                    ? Activator.CreateInstance(type, true)
                    : RuntimeHelpers.GetUninitializedObject(type);
                p_copies[p_value] = copy;
                CopySerializedFields(p_value, copy, p_copies);
                return copy;
            }

            return p_value;
        }
    }
}
