/*
 * Runs MSBuild on the example project in a child process and checks the template zip it writes. A
 * local Run helper deletes any earlier zip, builds the given project file and fails with MSBuild's
 * output when the exit code is nonzero. The test then opens the archive and checks the entries'
 * names and their placeholder text. A second build uses a copy of the project with its References
 * lines removed and checks that the template then holds an empty References element.
 */
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>MSBuild runs CreateItemTemplateTask on the example project and makes the template zip.</summary>
    public class ItemTemplateTaskTests
    {
        [Fact]
        public void TheExampleProjectMakesATemplateZip()
        {
            string example = Path.Combine(Site.RepositoryRoot, "src", "BuildTasks", "example");
            string zip = Path.Combine(example, "ExampleController.zip");

            // Deleting the zip first means a zip left over from an earlier build can't make the
            // checks pass.
            void Run(string project)
            {
                File.Delete(zip);
                var msbuild = Process.Start(new ProcessStartInfo("dotnet", "msbuild " + project)
                {
                    WorkingDirectory = example,
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                });
                // Standard output is read to the end before WaitForExit, so a full redirected pipe
                // can't block MSBuild while the test waits for it to exit.
                string output = msbuild.StandardOutput.ReadToEnd();
                msbuild.WaitForExit();
                // MSBuild's output becomes the failure message, so a failed build shows its
                // errors.
                Assert.True(msbuild.ExitCode == 0, output);
            }

            Run("Example.proj");
            using (var archive = ZipFile.OpenRead(zip))
            {
                // Entry names are sorted before the comparison, so the order inside the archive
                // doesn't matter.
                Assert.Equal(new[] { "ExampleController.cs", "MyTemplate.vstemplate", "TemplateIcon.txt" }, archive.Entries.Select(e => e.Name).OrderBy(n => n));
                string code = new StreamReader(archive.GetEntry("ExampleController.cs").Open()).ReadToEnd();
                Assert.Contains("namespace $rootnamespace$.Controllers", code);
                Assert.Contains("class $safeitemname$ : Controller", code);
                string template = new StreamReader(archive.GetEntry("MyTemplate.vstemplate").Open()).ReadToEnd();
                Assert.Contains("<ProjectItem TargetFileName=\"$fileinputname$.cs\" ReplaceParameters=\"true\">ExampleController.cs</ProjectItem>", template);
                Assert.Contains("<Assembly>System.Web.Mvc</Assembly>", template);
                Assert.Contains("<DefaultName>Controller.cs</DefaultName>", template);
            }

            // References is optional.
            string noReferences = Path.Combine(example, "NoReferences.proj");
            // Drops every line containing "References=", so the copied project sets no references
            // at all.
            File.WriteAllLines(noReferences, File.ReadAllLines(Path.Combine(example, "Example.proj")).Where(line => !line.Contains("References=")));
            // The finally block deletes the copied project even when the build fails.
            try { Run("NoReferences.proj"); }
            finally { File.Delete(noReferences); }
            using (var archive = ZipFile.OpenRead(zip))
                Assert.Contains("<References />", new StreamReader(archive.GetEntry("MyTemplate.vstemplate").Open()).ReadToEnd());
        }
    }
}
