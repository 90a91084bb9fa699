// Stand-in for the Unity engine's Resources loader, which can't be had here: it reads an asset in the
// engine's YAML text form from Resources/ beside the running program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>
        /// Creates the T and sets each of its fields that the file names: strings, 0/1 for bools, numbers
        /// for enums, string lists as "- item" lines or []. Null when there is no such file.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".asset");
            if (!File.Exists(file))
                return null;

            var asset = (T)Activator.CreateInstance(typeof(T), true);
            FieldInfo list = null;
            var items = new List<string>();
            foreach (string line in File.ReadAllLines(file))
            {
                string text = line.Trim();
                if (list is not null && text.StartsWith("- "))
                {
                    items.Add(text.Substring(2).Trim());
                    list.SetValue(asset, items.ToArray());
                    continue;
                }

                int colon = text.IndexOf(':');
                FieldInfo field = colon < 0 ? null : typeof(T).GetField(text.Substring(0, colon), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                list = null;
                if (field is null)
                    continue;

                string value = text.Substring(colon + 1).Trim();
                if (field.FieldType == typeof(string[]))
                {
                    list = field;
                    items.Clear();
                    field.SetValue(asset, Array.Empty<string>());
                }
                else if (field.FieldType == typeof(bool))
                    field.SetValue(asset, value == "1");
                else if (field.FieldType.IsEnum)
                    field.SetValue(asset, Enum.ToObject(field.FieldType, int.Parse(value)));
                else
                    field.SetValue(asset, value);
            }

            return asset;
        }
    }
}
