/*
 * Tests the autoVersion program end to end: each case invokes its entry point by reflection on a
 * temporary header file and compares the file's text afterwards. The cases cover a missing file,
 * version bumps in a hand-edited file, and files the program must leave untouched while setting
 * exit code 1.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace autoVersion.Tests
{
    public class ProgramTests
    {
        // Runs the program as a user does, its entry point with a file path as the argument,
        // on a temp file holding text (none when text is null), and returns what the file then holds.
        private static string RunOn(string text)
        {
            // The GUID keeps parallel runs from sharing a file, and the finally block deletes it
            // even when the program throws.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "_version.h");
            try
            {
                if (text != null)
                    File.WriteAllText(path, text);
                // Main's string[] is wrapped in an object[] so it arrives as one argument rather
                // than being spread.
                Assembly.Load("autoVersion").EntryPoint.Invoke(null, new object[] { new[] { path } });
                return File.ReadAllText(path);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void MissingFileIsWrittenAtOneZeroZero()
        {
            Assert.Equal(
                "#ifndef __VERSION_H__\r\n#define __VERSION_H__\r\n\r\n" +
                "#define BUILD_VERSION 1.0.0    //software version\r\n\r\n" +
                "#endif /*__VERSION_H__*/\r\n",
                RunOn(null));
        }

        /// <summary>
        /// The expected results treat a part reaching 9 as carrying into the next part, so 1.9.9
        /// becomes 2.0.0, while 12 simply becomes 13.
        /// </summary>
        [Theory]
        [InlineData("1.0.9", "1.1.0")]
        [InlineData("1.9.9", "2.0.0")]
        [InlineData("1.0.12", "1.0.13")]
        public void ExistingFileGetsOnlyItsVersionBumped(string before, string after)
        {
            // The hand-written first line and the OTHER define in the tail check that lines around
            // the version survive the rewrite.
            string head = "// made by hand\r\n#ifndef __VERSION_H__\r\n#define __VERSION_H__\r\n\r\n#define BUILD_VERSION ";
            string tail = "    //software version\r\n\r\n#define OTHER 7\r\n#endif //__VERSION_H__\r\n";

            Assert.Equal(head + after + tail, RunOn(head + before + tail));
        }

        [Theory]
        [InlineData("#define BUILD_VERSION 1.0.9    //software version\n\n#endif\n")]
        [InlineData("#define BUILD_VERSION 1.x.9    //software version\r\n\r\n#endif\r\n")]
        public void UnreadableFileIsLeftAsItWasAndFails(string text)
        {
            Assert.Equal(text, RunOn(text));
            int exitCode = Environment.ExitCode;
            // ExitCode belongs to the whole process, so it is reset before asserting, which keeps
            // a failed assert from leaving it at 1.
            Environment.ExitCode = 0;
            Assert.Equal(1, exitCode);
        }
    }
}
