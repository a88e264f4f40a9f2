// Plain stand-in for the Unity editor's UnityEditor assembly, which is not here: only the base
// class the hook derives from. The editor itself calls OnGeneratedCSProject.
namespace UnityEditor
{
    public class AssetPostprocessor
    {
    }
}
