/*
 * Stands in for the Unity editor: it creates ScriptableObject assets and GameObjects with
 * RectTransforms and components, then writes their serialized fields by name through reflection.
 * Every builder sends its field values through Set. Set looks up public, private or auto-property
 * backing fields on the runtime type and its base types, and throws MissingFieldException when a
 * name matches nothing.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace ElleLia.VF.Gods.Example
{
    /// <summary>What the Unity editor does for the host: assets and objects with their serialized fields set.</summary>
    internal static class Authoring
    {
        public static T Asset<T>(string p_name, params (string Field, object Value)[] p_fields) where T : ScriptableObject
        {
            T asset = ScriptableObject.CreateInstance<T>();
            asset.name = p_name;
            return Set(asset, p_fields);
        }

        public static T Set<T>(T p_target, params (string Field, object Value)[] p_fields)
        {
            foreach ((string fieldName, object value) in p_fields)
            {
                FieldInfo field = null;
                // GetField with DeclaredOnly sees one class at a time, so the loop climbs BaseType
                // until a field turns up, which is how a private field declared on a base class is
                // reached. The second lookup matches the backing field an auto-property keeps its
                // value in.
                for (Type type = p_target.GetType(); field == null && type != null; type = type.BaseType)
                {
                    field = type.GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        ?? type.GetField($"<{fieldName}>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                }

                (field ?? throw new MissingFieldException(p_target.GetType().Name, fieldName)).SetValue(p_target, value);
            }

            return p_target;
        }

        public static GameObject Node(string p_name, GameObject p_parent, params Type[] p_components)
        {
            // The RectTransform given to the constructor is what SceneUi.Element later casts the
            // transform to; a null parent leaves the node at the scene root.
            GameObject node = new GameObject(p_name, typeof(RectTransform));
            foreach (Type component in p_components)
            {
                node.AddComponent(component);
            }

            node.transform.SetParent(p_parent?.transform);
            return node;
        }

        public static T Add<T>(GameObject p_gameObject, params (string Field, object Value)[] p_fields) where T : Component
        {
            // A component of type T already on the object gets its fields set instead of a second
            // one being added.
            return Set(p_gameObject.GetComponent<T>() ?? p_gameObject.AddComponent<T>(), p_fields);
        }

        public static T Child<T>(string p_name, GameObject p_parent, params (string Field, object Value)[] p_fields) where T : Component
        {
            return Add<T>(Node(p_name, p_parent), p_fields);
        }

        public static Sprite Sprite(string p_name) => new Sprite { name = p_name };
    }
}
