// Stand-in for the Unity engine API (UnityEngine), written for this project: not Unity's code.
// The game's files name these namespaces in using lines without calling anything in them.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour { }
}

namespace UnityEngine.Assertions
{
    public static class Assert { }
}

namespace UnityEngine.Analytics
{
    public static class Analytics { }
}
