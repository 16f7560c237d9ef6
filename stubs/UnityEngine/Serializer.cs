// Stand-in for the Unity engine: what its serializer does to scripts' fields, on AddComponent,
// ScriptableObject.CreateInstance and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    static class Serializer
    {
        /// <summary>
        /// Public and [SerializeField] instance fields, those of base classes included.
        /// </summary>
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            // Readonly fields and public fields marked [NonSerialized] are taken here too, unlike
            // Unity, whose serializer skips both.
            for (; type != null; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        yield return field;
        }

        static bool IsList(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);

        static bool IsSerializableClass(Type type) =>
            type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null;

        /// <summary>
        /// The serializer never leaves a field null: strings, arrays, lists, events and
        /// [Serializable] classes are created, and filled in turn.
        /// </summary>
        internal static void Fill(object target)
        {
            foreach (var field in Fields(target.GetType()))
            {
                if (field.GetValue(target) != null)
                    continue;
                var type = field.FieldType;
                if (type == typeof(string))
                    field.SetValue(target, string.Empty);
                else if (type.IsArray)
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                else if (IsList(type) || IsSerializableClass(type))
                {
                    var value = Activator.CreateInstance(type);
                    Fill(value);
                    field.SetValue(target, value);
                }
            }
        }

        /// <summary>
        /// Copies the original's whole hierarchy. References into it, and event listeners bound to
        /// objects in it, point to the copies; the copy's root is named "(Clone)" and has no parent.
        /// </summary>
        internal static Object Clone(Object original)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = Copy(source, copies);
            copy.name = source.name + "(Clone)";
            foreach (var pair in copies.ToList())
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, copies);
            PlayerLoop.Awaken(copy);
            return (Object)copies[original];
        }

        static GameObject Copy(GameObject source, Dictionary<object, object> copies)
        {
            var copy = new GameObject(source.name);
            copy.SetActive(source.activeSelf);
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (var component in source.components.Skip(1))
                copies[component] = copy.Add((Component)Activator.CreateInstance(component.GetType()));
            foreach (Transform child in source.transform)
                Copy(child.gameObject, copies).transform.Attach(copy.transform);
            return copy;
        }

        static void CopyFields(object source, object copy, Dictionary<object, object> copies)
        {
            foreach (var field in Fields(source.GetType()))
                field.SetValue(copy, CopyValue(field.GetValue(source), copies));
        }

        static object CopyValue(object value, Dictionary<object, object> copies)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object obj:
                    return copies.TryGetValue(obj, out var mapped) ? mapped : obj;
                case UnityEvent unityEvent:
                    var eventCopy = (UnityEvent)Activator.CreateInstance(value.GetType());
                    // Every listener is copied here, including those added by AddListener, unlike
                    // Unity's Instantiate, which carries over only persistent listeners.
                    foreach (var call in unityEvent.calls)
                        eventCopy.AddListener(call.Target != null && copies.TryGetValue(call.Target, out var target)
                            ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, call.Method)
                            : call);
                    return eventCopy;
                case Array array:
                    var arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                        arrayCopy.SetValue(CopyValue(array.GetValue(i), copies), i);
                    return arrayCopy;
                case IList list when IsList(value.GetType()):
                    var listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                        listCopy.Add(CopyValue(item, copies));
                    return listCopy;
            }
            // An object of a class not marked [Serializable] is handed to the copy by reference
            // here, whereas Unity does not serialize such a field, so its clone keeps the value
            // its own initializer gave.
            if (!IsSerializableClass(value.GetType()))
                return value;
            var classCopy = Activator.CreateInstance(value.GetType());
            CopyFields(value, classCopy, copies);
            return classCopy;
        }
    }
}
