// Stand-in for UnityScript's runtime library UnityScript.Lang: its Array and the length of a built-in array.
using System.Collections.Generic;

namespace UnityScript.Lang
{
    public class Array : List<object>
    {
    }

    public static class Extensions
    {
        public static int get_length(System.Array array) => array.Length;
    }
}
