// Stand-in for Unity's small UnityEngine enums the game names (Unity's numeric values).
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public enum SystemLanguage
    {
        Arabic = 1,
        Dutch = 9,
        English = 10,
        French = 14,
        German = 15,
        Indonesian = 20,
        Italian = 21,
        Japanese = 22,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        Turkish = 37
    }

    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }

    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }

    /// <summary>
    /// Unity defines many more keys; this stub declares only these four.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Alpha2 = 50,
        R = 114
    }
}
