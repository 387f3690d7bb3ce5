// Stand-in for UnityScript's runtime library UnityScript.Lang: its Array.
using System.Collections.Generic;

namespace UnityScript.Lang
{
    public class Array : List<object>
    {
    }
}
