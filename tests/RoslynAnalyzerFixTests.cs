/*
 * Tests the project-file hook through OnGeneratedCSProject, using throwaway temp folders that
 * either hold the analyzer project beside the generated Game.csproj or do not. Project builds the
 * project text with one existing reference and a DebugType property, and ProjectPath lays out the
 * folder. The tests check that the hook adds the analyzer reference and LangVersion 7.3, keeps a
 * LangVersion that is already set, and returns the text unchanged when the analyzer is absent.
 */
using System.IO;
using Unity.Networking.Editor;
using Xunit;

public class RoslynAnalyzerFixTests
{
    const string Analyzer = @"Editor\Unity.Networking.CodeGen\Unity.Networking.CodeGen.csproj";

    static string Project(string properties)
    {
        return "<Project xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\"><PropertyGroup><DebugType>full</DebugType>" + properties
            + "</PropertyGroup><ItemGroup><ProjectReference Include=\"Other.csproj\"><Name>Other</Name></ProjectReference></ItemGroup></Project>";
    }

    /// <summary>
    /// Each call creates a new temp folder, so tests share no files; Game.csproj itself is never
    /// written, only its path is returned.
    /// </summary>
    static string ProjectPath(bool withAnalyzer)
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        if (withAnalyzer)
        {
            DirectoryInfo analyzerFolder = Directory.CreateDirectory(Path.Combine(folder, "Editor", "Unity.Networking.CodeGen"));
            File.WriteAllText(Path.Combine(analyzerFolder.FullName, "Unity.Networking.CodeGen.csproj"), "<Project />");
        }
        return Path.Combine(folder, "Game.csproj");
    }

    [Fact]
    public void AddsReferenceAndLangVersionWhenAnalyzerIsBeside()
    {
        string path = ProjectPath(true);
        string result = RoslynAnalyzerFix.OnGeneratedCSProject(path, Project(""));
        // The expected reference path is the project's folder plus the relative Analyzer path, so
        // /tmp/x/Game.csproj becomes
        // /tmp/x/Editor\Unity.Networking.CodeGen\Unity.Networking.CodeGen.csproj.
        string analyzerPath = path.Replace("Game.csproj", Analyzer);
        Assert.Contains("<ProjectReference Include=\"" + analyzerPath
            + "\" Condition=\" '$(LangVersion)' == '7.3'\"><Name>Other</Name></ProjectReference>", result);
        Assert.Contains("<DebugType>full</DebugType><!--Add LangVersion to opt out of C#G7--><LangVersion>7.3</LangVersion>", result);
        // Cutting the text at the first ItemGroup leaves a project with no references, to check
        // that an ItemGroup is created for the analyzer reference.
        string withoutReferences = Project("").Split("<ItemGroup>")[0] + "</Project>";
        Assert.Contains("<ItemGroup><ProjectReference Include=\"" + analyzerPath + "\" Condition=",
            RoslynAnalyzerFix.OnGeneratedCSProject(path, withoutReferences));
    }

    [Fact]
    public void KeepsLangVersionAlreadySet()
    {
        string result = RoslynAnalyzerFix.OnGeneratedCSProject(ProjectPath(true), Project("<LangVersion>9.0</LangVersion>"));
        Assert.Contains(Analyzer, result);
        Assert.DoesNotContain("<LangVersion>7.3</LangVersion>", result);
    }

    [Fact]
    public void ReturnsContentUnchangedWithoutAnalyzer()
    {
        string content = Project("");
        Assert.Equal(content, RoslynAnalyzerFix.OnGeneratedCSProject(ProjectPath(false), content));
    }
}
