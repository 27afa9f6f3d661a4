/*
 * Declares M4u's bool-check modes and transform selectors.
 */
namespace M4u
{
    public enum BoolCheckType
    {
        Bool = 0,
        Equal = 1,
        Greater = 2,
        Less = 3,
        Empty = 4,
        String = 5,
        Enum = 6,
    }

    public enum TransformLocalType
    {
        Postion = 0,
        Rotation = 1,
        Scale = 2,
    }

    /// <summary>
    /// Values group by three: value / 3 gives the matching TransformLocalType number and value % 3
    /// gives the axis, e.g. Ry = 4 gives 1 (Rotation) and axis 1.
    /// </summary>
    public enum TransformType
    {
        Px = 0,
        Py = 1,
        Pz = 2,
        Rx = 3,
        Ry = 4,
        Rz = 5,
        Sx = 6,
        Sy = 7,
        Sz = 8,
    }
}
