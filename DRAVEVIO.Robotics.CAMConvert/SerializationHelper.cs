/*
 * Field-by-field custom serialization for the ISerializable classes of the add-in. GetObjectData
 * writes every instance field of a class and its base classes, except those marked NonSerialized,
 * under the name "Class.field"; SetObjectData reads them back into the object, leaving fields that
 * the stored data does not hold at the value the constructor gave them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public static class SerializationHelper
    {
        private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// type is the class whose fields, with those of its base classes, are written; null means
        /// the class of obj.
        /// </summary>
        public static void GetObjectData(SerializationInfo info, Type type, object obj)
        {
            foreach (FieldInfo field in SerializedFields(type ?? obj.GetType()))
            {
                info.AddValue(Key(field), field.GetValue(obj), field.FieldType);
            }
        }

        public static void SetObjectData(SerializationInfo info, Type type, object obj)
        {
            HashSet<string> stored = new HashSet<string>();
            foreach (SerializationEntry entry in info)
            {
                stored.Add(entry.Name);
            }
            foreach (FieldInfo field in SerializedFields(type ?? obj.GetType()))
            {
                string key = Key(field);
                if (stored.Contains(key))
                {
                    field.SetValue(obj, info.GetValue(key, field.FieldType));
                }
            }
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(FieldFlags))
                {
                    if (!field.IsNotSerialized)
                    {
                        yield return field;
                    }
                }
            }
        }

        private static string Key(FieldInfo field)
        {
            return field.DeclaringType.Name + "." + field.Name;
        }
    }
}
