// Stand-in for XLua (not served here): only the attributes and enums that the game puts on its
// classes. They mark code for Lua hot-fixing and have no effect without the XLua runtime.
using System;

namespace XLua
{
    public enum HotfixFlag
    {
        Stateless = 0,
        Stateful = 1,
    }

    public enum OptimizeFlag
    {
        Default = 0,
        PackAsTable = 1,
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class HotfixAttribute : Attribute
    {
        public HotfixFlag Flag { get; private set; }

        public HotfixAttribute(HotfixFlag flag = HotfixFlag.Stateless)
        {
            Flag = flag;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class GCOptimizeAttribute : Attribute
    {
        public OptimizeFlag Flag { get; private set; }

        public GCOptimizeAttribute(OptimizeFlag flag = OptimizeFlag.Default)
        {
            Flag = flag;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class CSharpCallLuaAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class LuaCallCSharpAttribute : Attribute
    {
    }
}

/// <summary>
/// The hot-fix sample type that the game's TestOutDelegate names as a parameter.
/// </summary>
public class HotfixCalc
{
}
