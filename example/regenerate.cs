#:project ../src/Unity.Networking.Editor.csproj
// Does the Unity editor's part: hands a project file's full path and text to the hook and prints what it returns.
using Unity.Networking.Editor;

string path = Path.GetFullPath(args[0]);
Console.Write(RoslynAnalyzerFix.OnGeneratedCSProject(path, File.ReadAllText(path)));
