/*
 * Builds a Visual Studio item template zip. Each From file is read, has every Replace pair applied
 * and is written into a scratch folder under the system temp directory, and each Copy file is
 * copied in unchanged. A MyTemplate.vstemplate document listing the From files and the metadata
 * items is saved alongside them, then the folder is zipped to OutputFile and deleted. The From
 * items are split the same way in two passes, once to write the files and once to list them. The
 * scratch folder is cleared first, so leftovers from an earlier run don't reach the zip.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Build.Framework;
using Microsoft.Build.Utilities;

namespace BuildTasks
{
    public class CreateItemTemplateTask : Task
    {
        /// <summary>
        /// Each item has the form "source=&gt;target": the source path is read, and the target name
        /// becomes the TargetFileName of its ProjectItem.
        /// </summary>
        [Required]
        public ITaskItem[] From { get; set; }

        [Required]
        public ITaskItem[] Copy { get; set; }

        /// <summary>
        /// Each item is an "old=&gt;new" pair, applied in order to every From file's text, so a
        /// later pair works on the output of earlier ones.
        /// </summary>
        public ITaskItem[] Replace { get; set; }

        [Required]
        public ITaskItem OutputFile { get; set; }

        /// <summary>
        /// Each of these optional items is read only through ItemSpec when the template XML is
        /// built, giving one TemplateData element apiece.
        /// </summary>
        public ITaskItem DefaultName { get; set; }

        public ITaskItem Name { get; set; }

        public ITaskItem Description { get; set; }

        public ITaskItem ProjectType { get; set; }

        public ITaskItem SortOrder { get; set; }

        public ITaskItem Icon { get; set; }

        public ITaskItem TemplateGroupID { get; set; }

        public ITaskItem ShowByDefault { get; set; }

        public ITaskItem RequiredFrameworkVersion { get; set; }

        public ITaskItem NumberOfParentCategoriesToRollUp { get; set; }

        public ITaskItem[] References { get; set; }

        public override bool Execute()
        {
            // A fixed folder name, so every run of the task uses the same scratch path.
            string tempPath = Path.Combine(Path.GetTempPath(), "CreateItemTemplateTask");

            if (Directory.Exists(tempPath))
            {
                Log.LogMessage(string.Format("Deleting existing temporary path {0}...", tempPath));
                Directory.Delete(tempPath, true);
                Log.LogMessage(string.Format("Deleted existing temporary path {0}.", tempPath));
            }

            Log.LogMessage(string.Format("Creating temporary path {0}...", tempPath));
            Directory.CreateDirectory(tempPath);
            Log.LogMessage(string.Format("Created temporary path {0}", tempPath));

            foreach (ITaskItem item in From)
            {
                // Empty pieces are dropped: "a.cs=>b.cs" gives ["a.cs", "b.cs"]. Only the source
                // part is used in this pass.
                string[] fromToParts = item.ItemSpec.Split(new[] { "=>" }, StringSplitOptions.RemoveEmptyEntries);

                Log.LogMessage(string.Format("Processing {0}...", fromToParts[0]));

                TextReader reader = new StreamReader(fromToParts[0]);

                string writeContents = reader.ReadToEnd();

                reader.Close();

                if (Replace != null && Replace.Length > 0)
                {
                    foreach (ITaskItem replace in Replace)
                    {
                        string[] replaceParts = replace.ItemSpec.Split(new[] { "=>" }, StringSplitOptions.RemoveEmptyEntries);
                        writeContents = writeContents.Replace(replaceParts[0], replaceParts[1]);
                    }
                }

                // The processed file goes flat into the scratch folder under the source's own file
                // name, which is the name its ProjectItem element refers to later.
                TextWriter writer = new StreamWriter(
                    Path.Combine(tempPath, Path.GetFileName(fromToParts[0])));

                writer.Write(writeContents);

                writer.Close();

                Log.LogMessage(string.Format("Processed {0}.", fromToParts[0]));
            }

            if (Copy != null && Copy.Length > 0)
            {
                foreach (ITaskItem item in Copy)
                {
                    Log.LogMessage(string.Format("Copying {0}...", item.ItemSpec));

                    File.Copy(item.ItemSpec, Path.Combine(tempPath, Path.GetFileName(item.ItemSpec)));

                    // Attributes are reset to Normal because a read-only file left in the folder
                    // would make the final recursive Directory.Delete throw.
                    File.SetAttributes(Path.Combine(tempPath, Path.GetFileName(item.ItemSpec)), FileAttributes.Normal);

                    Log.LogMessage(string.Format("Copied {0}.", item.ItemSpec));
                }
            }

            Log.LogMessage("Generating template XML...");
            // Every element is created in the vstemplate namespace; the attributes are left
            // without one.
            XNamespace xmlns = "http://schemas.microsoft.com/developer/vstemplate/2005";

            XElement references = new XElement(xmlns + "References");

            // References is optional: left unset, the template lists no references.
            foreach (var reference in References ?? new ITaskItem[0])
            {
                references.Add(new XElement(xmlns + "Reference",
                    new XElement(xmlns + "Assembly", new XText(reference.ItemSpec))));
            }

            var templateContent = new XElement(xmlns + "TemplateContent", references);

            // This second pass splits each From item the same way. The target becomes
            // TargetFileName, and the element text is the file name stored in the zip.
            // ReplaceParameters set to true asks Visual Studio to substitute template parameters
            // in that file.
            foreach (var item in From)
            {
                var fromToParts = item.ItemSpec.Split(new[] { "=>" }, StringSplitOptions.RemoveEmptyEntries);

                templateContent.Add(new XElement(xmlns + "ProjectItem",
                    new XAttribute("TargetFileName", fromToParts[1]),
                    new XAttribute("ReplaceParameters", true),
                    new XText(Path.GetFileName(fromToParts[0]))));
            }

            var doc = new XDocument(new XElement(xmlns + "VSTemplate",
                new XAttribute("Version", "2.0.0"),
                new XAttribute("Type", "Item"),
                new XElement(xmlns + "TemplateData",
                    new XElement(xmlns + "DefaultName", DefaultName.ItemSpec),
                    new XElement(xmlns + "Name", Name.ItemSpec),
                    new XElement(xmlns + "Description", Description.ItemSpec),
                    new XElement(xmlns + "ProjectType", ProjectType.ItemSpec),
                    new XElement(xmlns + "SortOrder", SortOrder.ItemSpec),
                    new XElement(xmlns + "Icon", Icon.ItemSpec),
                    new XElement(xmlns + "TemplateGroupID", TemplateGroupID.ItemSpec),
                    new XElement(xmlns + "ShowByDefault", ShowByDefault.ItemSpec),
                    new XElement(xmlns + "RequiredFrameworkVersion", RequiredFrameworkVersion.ItemSpec),
                    new XElement(xmlns + "NumberOfParentCategoriesToRollUp", NumberOfParentCategoriesToRollUp.ItemSpec)),
                templateContent));

            Log.LogMessage("Adding MyTemplate.vstemplate...");
            doc.Save(Path.Combine(tempPath, "MyTemplate.vstemplate"));
            Log.LogMessage("Added MyTemplate.vstemplate.");

            string outputFile = OutputFile.ItemSpec;

            // An existing output file is removed first so the zip is built fresh rather than added
            // to.
            if (File.Exists(outputFile))
            {
                Log.LogMessage(string.Format("Deleting existing {0}...", outputFile));
                File.Delete(outputFile);
                Log.LogMessage(string.Format("Deleted existing {0}.", outputFile));
            }

            Log.LogMessage(string.Format("Creating {0} from {1}...", outputFile, tempPath));

            FastZip fZip = new FastZip();
            // Passing true recurses into subfolders, and the empty filters leave every file and
            // folder included.
            fZip.CreateZip(outputFile, tempPath, true, "", "");

            Log.LogMessage(string.Format("Created {0}.", outputFile));

            if (Directory.Exists(tempPath))
            {
                Log.LogMessage(string.Format("Deleting temporary path {0}...", tempPath));
                Directory.Delete(tempPath, true);
                Log.LogMessage(string.Format("Deleted temporary path {0}.", tempPath));
            }

            // True is returned whenever this point is reached; a failure earlier leaves as an
            // exception instead of a false result.
            return true;
        }
    }
}
