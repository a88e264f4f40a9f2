/*
 * Rewrites each generated C# project file before it is used. If a CodeGen analyzer project exists
 * under a prefix derived from the project path, a reference to it is added, active only when
 * LangVersion is 7.3. A LangVersion of 7.3 is also set when the project declares none. Otherwise
 * the content is returned unchanged.
 */
using System.IO;
using System.Linq;
using System.Xml;
using UnityEditor;

namespace Unity.Networking.Editor
{
    public partial class RoslynAnalyzerFix : AssetPostprocessor
    {
        public static string OnGeneratedCSProject(string path, string content)
        {
            XmlDocument doc = new XmlDocument();
            // The Include value keeps backslash separators; only the existence check converts them
            // to the platform separator.
            string projectToAdd = GetRelativePath(path) + @"Editor\Unity.Networking.CodeGen\Unity.Networking.CodeGen.csproj";

            // Check whether project is in scope.
            if (File.Exists(projectToAdd.Replace('\\', Path.DirectorySeparatorChar)) == false)
            {
                return content;
            }

            doc.LoadXml(content);

            // Add Analyzer as a project reference
            XmlNode referenceGroup = doc.SelectSingleNode("//*[local-name()='ItemGroup'][ *[local-name()='ProjectReference'] ]");
            if (referenceGroup == null)
            {
                // A project without references gets a group of its own for the analyzer reference.
                referenceGroup = doc.DocumentElement.AppendChild(doc.CreateElement("ItemGroup", doc.DocumentElement.NamespaceURI));
            }
            // A deep clone of an existing reference carries over its child elements. Include is
            // then overwritten, so the reference points at the analyzer project.
            XmlNode firstReferenceChild = referenceGroup.SelectSingleNode("*[local-name() = 'ProjectReference']") ?? doc.CreateElement("ProjectReference", doc.DocumentElement.NamespaceURI);
            XmlNode newReferenceNode = firstReferenceChild.CloneNode(true);
            ((XmlElement)newReferenceNode).SetAttribute("Include", projectToAdd);
            XmlAttribute condition = doc.CreateAttribute("Condition");
            condition.Value = " '$(LangVersion)' == '7.3'";
            newReferenceNode.Attributes.Append(condition);
            referenceGroup.AppendChild(newReferenceNode);

            // Add default LangVersion if needed
            XmlNode groupNode = doc.SelectSingleNode("//*[local-name()='PropertyGroup'][ *[local-name()='LangVersion'] ]");
            // Only projects lacking any LangVersion get the default, so an explicit setting is
            // left alone.
            if (groupNode == null)
            {
                XmlNode propertyGroup = doc.SelectSingleNode("//*[local-name()='PropertyGroup'][ *[local-name()='DebugType'] ]");
                XmlNode firstChild = propertyGroup.SelectSingleNode("*[local-name() = 'DebugType']");
                XmlNode comment = doc.CreateComment("Add LangVersion to opt out of C#G7");
                XmlNode langV = doc.CreateElement("LangVersion", firstChild.NamespaceURI);
                langV.InnerText = "7.3";
                propertyGroup.InsertAfter(langV, firstChild);
                // Both inserts go directly after DebugType, so the comment lands before
                // LangVersion: DebugType, comment, LangVersion.
                propertyGroup.InsertAfter(comment, firstChild);
            }

            // The serialized document replaces the generated project text.
            return doc.OuterXml;
        }
    }
}
