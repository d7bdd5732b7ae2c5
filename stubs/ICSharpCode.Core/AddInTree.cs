// Stand-in for SharpDevelop's core library (ICSharpCode.Core): the add-in tree, read from add-in
// files in SharpDevelop's XML form (<AddIn><Runtime><Import assembly><ConditionEvaluator/>,
// <Path name><Class/>|<MenuItem/>|<ToolbarItem/>, wrapped in <Condition name> where needed).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Xml;

namespace ICSharpCode.Core
{
    /// <summary>One entry of the add-in tree: its element name, attributes, conditions and sub-items.</summary>
    public class Codon
    {
        public Codon(string name, Properties properties, List<Condition> conditions)
        {
            Name = name;
            Properties = properties;
            Conditions = conditions;
            SubItems = new List<Codon>();
        }

        public string Name { get; private set; }

        public Properties Properties { get; private set; }

        public List<Condition> Conditions { get; private set; }

        public List<Codon> SubItems { get; private set; }

        public string Id { get { return Properties["id"]; } }

        public ConditionFailedAction GetFailedAction(object caller)
        {
            return Condition.GetFailedAction(Conditions, caller);
        }

        /// <summary>A new instance of the class the codon names.</summary>
        public object CreateObject()
        {
            return AddInTree.CreateObject(Properties["class"]);
        }
    }

    public static class AddInTree
    {
        static readonly Dictionary<string, List<Codon>> paths = new Dictionary<string, List<Codon>>();
        static readonly List<Assembly> assemblies = new List<Assembly>();
        static readonly HashSet<string> loadedFiles = new HashSet<string>();

        /// <summary>Reads an add-in file into the tree, once, and registers its condition evaluators.</summary>
        public static void Load(string fileName)
        {
            if (!loadedFiles.Add(Path.GetFullPath(fileName)))
                return;
            XmlDocument document = new XmlDocument();
            document.Load(fileName);
            string directory = Path.GetDirectoryName(Path.GetFullPath(fileName));
            foreach (XmlElement import in document.SelectNodes("/AddIn/Runtime/Import"))
            {
                string assemblyFile = Path.Combine(directory, import.GetAttribute("assembly"));
                Assembly assembly = Assembly.LoadFrom(assemblyFile);
                if (!assemblies.Contains(assembly))
                    assemblies.Add(assembly);
                foreach (XmlElement strings in import.SelectNodes("StringResources"))
                    ResourceService.RegisterNeutralStrings(new ResourceManager(strings.GetAttribute("name"), assembly));
                foreach (XmlElement images in import.SelectNodes("BitmapResources"))
                    ResourceService.RegisterNeutralImages(new ResourceManager(images.GetAttribute("name"), assembly));
                foreach (XmlElement evaluator in import.SelectNodes("ConditionEvaluator"))
                    Condition.Evaluators[evaluator.GetAttribute("name")] = (IConditionEvaluator)CreateObject(evaluator.GetAttribute("class"));
            }
            foreach (XmlElement path in document.SelectNodes("/AddIn/Path"))
                ReadCodons(path, GetCodons(path.GetAttribute("name")), new List<Condition>());
        }

        static void ReadCodons(XmlElement parent, List<Codon> codons, List<Condition> conditions)
        {
            foreach (XmlNode node in parent.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null)
                    continue;
                Properties properties = new Properties();
                foreach (XmlAttribute attribute in element.Attributes)
                    properties[attribute.Name] = attribute.Value;
                if (element.Name == "Condition")
                {
                    Condition condition = new Condition(properties["name"], properties);
                    if (properties.Contains("action"))
                        condition.Action = (ConditionFailedAction)Enum.Parse(typeof(ConditionFailedAction), properties["action"]);
                    ReadCodons(element, codons, new List<Condition>(conditions) { condition });
                    continue;
                }
                Codon codon = new Codon(element.Name, properties, conditions);
                codons.Add(codon);
                ReadCodons(element, codon.SubItems, new List<Condition>());
            }
        }

        static List<Codon> GetCodons(string path)
        {
            List<Codon> codons;
            if (!paths.TryGetValue(path, out codons))
                paths[path] = codons = new List<Codon>();
            return codons;
        }

        /// <summary>The codons at path, an empty list where the path is not in the tree.</summary>
        public static List<Codon> GetCodonsAt(string path)
        {
            List<Codon> codons;
            return paths.TryGetValue(path, out codons) ? codons : new List<Codon>();
        }

        /// <summary>Instances of the classes named at path whose conditions do not exclude them.</summary>
        public static List<T> BuildItems<T>(string path, object caller)
        {
            List<T> items = new List<T>();
            // A path missing from the tree gives an empty list in this stub, while SharpDevelop's
            // two-argument BuildItems throws a TreePathNotFoundException for it.
            foreach (Codon codon in GetCodonsAt(path))
                if (codon.GetFailedAction(caller) != ConditionFailedAction.Exclude)
                    items.Add((T)codon.CreateObject());
            return items;
        }

        internal static object CreateObject(string className)
        {
            foreach (Assembly assembly in assemblies)
            {
                Type type = assembly.GetType(className);
                if (type != null)
                    return Activator.CreateInstance(type, true);
            }
            throw new CoreException("Class not found in the add-in assemblies: " + className);
        }
    }
}
