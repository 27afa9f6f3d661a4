/*
 * Holds the names of the miracle results and finds one by type with a scan in row order.
 */
using System;
using XLua;

/// <summary>
/// Kinds of "miracle" (神迹) results and their names.
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_GodSign_hx
{
    /// <summary>
    /// Tables load through JsonUtility, which stores enums as these numbers, so each row's type
    /// must be one of them.
    /// </summary>
    public enum GodSignType
    {
        Wife = 1,
        Produce = 2,
        College = 3,
        Child = 4,
    }

    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public GodSignType type;
        public string name;
    }

    public class_Entry_hx[] array;

    /// <summary>
    /// Returns the first row with the given type, or null if no row has it.
    /// </summary>
    public class_Entry_hx Find(GodSignType type)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].type == type)
                return array[i];
        }
        return null;
    }
}
