// Stand-in for UnityEngine: ScriptableObject, a data asset (made by a registered resource builder).
namespace UnityEngine
{
    public class ScriptableObject : Object { }
}
