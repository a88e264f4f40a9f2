namespace Unity.Networking.Editor
{
    public partial class RoslynAnalyzerFix
    {
        /// <summary>
        /// Folder of the generated project file, up to and including its last separator, or ""
        /// when the path has none; relative paths inside the project file start from there.
        /// </summary>
        static string GetRelativePath(string path)
        {
            int lastSeparator = path.LastIndexOfAny(new char[] { '/', '\\' });
            return path.Substring(0, lastSeparator + 1);
        }
    }
}
