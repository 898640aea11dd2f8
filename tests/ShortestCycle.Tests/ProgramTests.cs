/*
 * Checks the program end to end by writing a small tab-separated edge list into a fresh temp
 * folder and running the assembly's entry point on it. The output files are then read back and
 * compared line by line. The default run writes one "<input>.<node>.xls" file per node plus
 * "<input>.overview.xls". With "-old" only the overview is written, and it ends with an AVG0 row.
 * With no argument the program prints usage and reads nothing.
 */
using System;
using System.IO;
using Xunit;

namespace ShortestCycle.Tests
{
    public class ProgramTests
    {
        private static string WriteGraph(string edges)
        {
            // A new folder per graph keeps the file count at the end of the first test free of
            // other runs' output.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, "g.edges");
            File.WriteAllText(path, edges);
            return path;
        }

        private static void Run(params string[] args)
        {
            // Main is static, so the target is null, and args is wrapped so the whole array
            // becomes its single string[] argument.
            typeof(SMN).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        [Fact]
        public void WritesOneFilePerNodeAndTheOverview()
        {
            // The 4-cycle 1-2-3-4 with node 5 hanging off node 1.
            string path = WriteGraph("1\t2\n2\t3\n3\t4\n4\t1\n1\t5\nnot an edge\n");
            Run(path);

            // The "not an edge" line must be skipped without stopping the run.
            string[] rows = File.ReadAllLines(path + ".1.xls");
            Assert.Equal(new[] { "1\t2\t1\t3", "1\t3\t2\t2", "1\t4\t1\t3", "1\t5\t1\t0" }, rows);
            string[] overview = File.ReadAllLines(path + ".overview.xls");
            Assert.Equal(5, overview.Length);
            // Building the expected doubles by concatenation formats them under the same current
            // culture as the program's output.
            Assert.Equal("1\t5\t4\t1.25\t8\t4\t3\t" + 8.0 / 3 + "\t" + 4.0 / 3, overview[0]);
            Assert.Equal("5\t8\t4\t2\t0\t0\t0\t0\t0", overview[4]);
            // Seven files means the input, the overview and the five per-node files.
            Assert.Equal(7, Directory.GetFiles(Path.GetDirectoryName(path)).Length);
        }

        [Fact]
        public void WithoutArgumentPrintsUsageAndWritesNothing()
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Run();
            }
            finally
            {
                // Restoring in finally keeps later tests writing to the real console even if Run
                // throws.
                Console.SetOut(console);
            }
            Assert.Contains("ShortestCycle.exe [edge_list_file] [-old]", output.ToString());
            Assert.DoesNotContain("Read graph", output.ToString());
        }

        [Fact]
        public void OldBranchWritesNodeInfoRowsAndAverages()
        {
            // The triangle 1-2-3 with node 4 hanging off node 1.
            string path = WriteGraph("1\t2\n2\t3\n3\t1\n1\t4\n");
            Run(path, "-old");

            string[] overview = File.ReadAllLines(path + ".overview.xls");
            Assert.Equal(5, overview.Length);
            Assert.Equal("1\t3\t3\t1\t2\t1\t3\t1\t3", overview[0]);
            Assert.Equal("4\t1\t3\t" + 5.0 / 3 + "\t0\t0\t0\t3\tNaN", overview[3]);
            Assert.Equal("AVG0\t2\t12\t" + 4.0 / 3 + "\t6\t1\t3\t6\t3\t0.5", overview[4]);
            // The old branch must not write the per-node files that the default branch does.
            Assert.False(File.Exists(path + ".1.xls"));
        }
    }
}
