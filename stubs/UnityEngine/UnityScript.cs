// Stand-in for the two script-runtime libraries that the scripts import (UnityScript.Lang and
// Boo.Lang), which ship with the Unity engine: only the members the scripts call.
using System;
using System.Collections.Generic;

namespace UnityScript.Lang
{
    public class Array
    {
        readonly List<object> items = new List<object>();
        public void Push(object value) => items.Add(value);
        public int length => items.Count;
        public object this[int index] { get => items[index]; set => items[index] = value; }
    }

    public static class UnityBuiltins
    {
        public static int parseInt(string value) => int.Parse(value);
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static int UnboxInt32(object value) => Convert.ToInt32(value);
    }
}
