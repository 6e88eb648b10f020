using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace autoVersion.Tests
{
    public class ProgramTests
    {
        private static string NewPath()
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "_version.h");
        }

        // Runs the program as a user does: its entry point with the file path as the argument.
        private static void Run(string path)
        {
            Assembly.Load("autoVersion").EntryPoint.Invoke(null, new object[] { new[] { path } });
        }

        [Fact]
        public void MissingFileIsWrittenAtOneZeroZero()
        {
            string path = NewPath();
            try
            {
                Run(path);

                Assert.Equal(
                    "#ifndef __VERSION_H__\r\n#define __VERSION_H__\r\n\r\n" +
                    "#define BUILD_VERSION 1.0.0    //software version\r\n\r\n" +
                    "#endif /*__VERSION_H__*/\r\n",
                    File.ReadAllText(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Theory]
        [InlineData("1.0.9", "1.1.0")]
        [InlineData("1.9.9", "2.0.0")]
        [InlineData("1.0.12", "1.0.13")]
        public void ExistingFileGetsOnlyItsVersionBumped(string before, string after)
        {
            string head = "// made by hand\r\n#ifndef __VERSION_H__\r\n#define __VERSION_H__\r\n\r\n#define BUILD_VERSION ";
            string tail = "    //software version\r\n\r\n#define OTHER 7\r\n#endif //__VERSION_H__\r\n";
            string path = NewPath();
            try
            {
                File.WriteAllText(path, head + before + tail);

                Run(path);

                Assert.Equal(head + after + tail, File.ReadAllText(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Theory]
        [InlineData("#define BUILD_VERSION 1.0.9    //software version\n\n#endif\n")]
        [InlineData("#define BUILD_VERSION 1.x.9    //software version\r\n\r\n#endif\r\n")]
        public void UnreadableFileIsLeftAsItWas(string text)
        {
            string path = NewPath();
            try
            {
                File.WriteAllText(path, text);

                Run(path);

                Assert.Equal(text, File.ReadAllText(path));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
