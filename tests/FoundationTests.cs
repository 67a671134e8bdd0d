/*
 * Unit tests for three building blocks: reading and writing numbers and colours from text, looking
 * up strings in the loaded language resources, and listing and reading files under a local root
 * folder. Parallel test runs are switched off for the whole assembly, because these tests and the
 * screen tests set the language on the shared ResourceManager.Instance.
 */
using System;
using System.IO;
using System.Linq;

using DRAVEVIO.Robotics.Paint.IO.FileServices.Local;
using DRAVEVIO.Robotics.Paint.Resources;
using DRAVEVIO.Robotics.Paint.TPU.Screens;
using Xunit;

using PaintConvert = DRAVEVIO.Robotics.Paint.Convert.Convert;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DRAVEVIO.Robotics.Paint.TPU.Tests
{
    public class FoundationTests
    {
        [Fact]
        public void ConvertReadsWhatThePadsTypeAndWritesDigitsPlain()
        {
            // A trailing decimal point, as typed on the pad, still reads as a whole number.
            Assert.Equal(12.0, PaintConvert.ToDouble("12."));
            Assert.Equal(-3.5, PaintConvert.ToDouble("-3.5"));
            Assert.Equal("7", PaintConvert.ToString(7));
            Assert.Equal("-0.25", PaintConvert.ToString(-0.25));
            // Text with two decimal points must throw FormatException rather than give a partial
            // value.
            Assert.Throws<FormatException>(() => PaintConvert.ToDouble("1.2.3"));
            // Colours are compared by their ARGB value, so the test does not depend on how ToColor
            // builds its Color.
            Assert.Equal(System.Drawing.Color.FromArgb(0xA8, 0xC0, 0xE8).ToArgb(), PaintConvert.ToColor("#A8C0E8").ToArgb());
        }

        [Fact]
        public void GetStringLooksInTheFormThenTheGlobalStringsThenGivesTheId()
        {
            // Sets English first, so the expected texts hold whatever language an earlier test
            // left behind.
            Pendant.LoadLanguage("en");
            Resources.Resources resources = ResourceManager.Instance.LoadResources(typeof(TpuWndLanguage));
            Assert.Equal("Change the language of the teach pendant?", resources.GetString("ChangeLanguageDialogue"));
            Assert.Equal("Cancel", resources.GetString("Cancel"));
            // An id found in neither the form's strings nor the global strings comes back as the
            // id itself.
            Assert.Equal("No.Such.Id", resources.GetString("No.Such.Id"));
        }

        [Fact]
        public void LocalFileServicesListsFoldersFirstAndReadsFiles()
        {
            string root = Path.Combine(Path.GetTempPath(), "tpu-files-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "Pages", "Sub"));
            File.WriteAllText(Path.Combine(root, "Pages", "b.htm"), "<p>B</p>");
            File.WriteAllText(Path.Combine(root, "Pages", "a.txt"), "A");
            try
            {
                // The root is given with backslashes and a trailing backslash, yet the entries
                // come back relative to it with forward slashes.
                LocalFileServices files = new LocalFileServices(root.Replace('/', '\\') + "\\");
                var entries = files.GetEntries("Pages");
                // The folder comes first, then the files by name: a.txt comes before b.htm even
                // though b.htm was written first.
                Assert.Equal(new[] { "Pages/Sub", "Pages/a.txt", "Pages/b.htm" }, entries.Select(e => e.Path).ToArray());
                Assert.Equal(new[] { true, false, false }, entries.Select(e => e.IsDirectory).ToArray());
                Assert.Equal("<p>B</p>", files.ReadText("Pages/b.htm"));
                Assert.Throws<DirectoryNotFoundException>(() => files.GetEntries("Missing"));
                Assert.Throws<FileNotFoundException>(() => files.ReadText("Pages/none.htm"));
            }
            finally
            {
                // Deletes the temporary tree recursively, even when an assertion has failed.
                Directory.Delete(root, true);
            }
        }
    }
}
