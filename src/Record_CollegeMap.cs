using System;
using XLua;

/// <summary>
/// The college record (rec.collegeMap); the code stores it and reads none of its fields.
/// </summary>
[Hotfix]
[Serializable]
public class Record_CollegeMap
{
}
