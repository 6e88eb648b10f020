using System;
using System.IO;

namespace autoVersion
{
    class Program
    {
        //major.minor.patch
        private static string MakeVersion(int major, int minor, int patch)
        {
            //patch
            ++patch;
            // Carry happens only when a part reaches exactly 10; a part already at 10 or above
            // just keeps growing, e.g. 1.0.12 becomes 1.0.13.
            if (patch == 10)
            {
                patch = 0;
                //minor
                ++minor;
                // Major has no upper limit, so 1.9.9 becomes 2.0.0.
                if (minor == 10)
                {
                    //major
                    ++major;
                    minor = 0;
                }
            }

            // Parts are joined without padding, so reading "2.00.240" yields 2.0.241 on output;
            // leading zeros in the file are not kept.
            return major.ToString().Trim() + "." + minor.ToString().Trim() + "." + patch.ToString().Trim();
        }

        static void Main(string[] args)
        {
            //Argument:
            //      　args[0] - version.h filepath
            //Example:console version.h

            //version.h截图
            /*
            #ifndef __VERSION_H__
            #define __VERSION_H__

            #define BUILD_VERSION 2.00.240    //software version

            #endif //__VERSION_H__
             */
            //===================================================

            //head
            string head = "#ifndef __VERSION_H__\r\n#define __VERSION_H__\r\n\r\n";

            //ver
            string verf = "#define BUILD_VERSION ";
            string vere = "    //software version\r\n\r\n";

            //end
            string end = "#endif /*__VERSION_H__*/\r\n";

            if (args != null && args.Length != 0)
            {
                // Every failure is reported by the outer catch with exit code 1, so a build that
                // runs this step stops when nothing was written.
                try
                {
                    string filename = args[0];

                    string newVers;

                    // Patch starts at -1 so that the first increment for a new file gives 1.0.0.
                    int major = 1, minor = 0, patch = -1;//major.minor.patch  -  2.0.0 (2.00.000, software_ver.function_ver.fix_ver)
                                    
                    string outText;

                    Console.WriteLine("filepath:{0}", filename);
                    
                    #region read
                    string inText = null;
                    //read
                    try {
                         inText = File.ReadAllText(filename);
                    }
                    catch (Exception) {
                        Console.WriteLine("{0} don't exist!", filename);
                    }

                    if (inText == null) {
                        //there is no file

                        newVers = MakeVersion(major, minor, patch);

                        outText = head + verf + newVers + vere + end;

                        Console.WriteLine("outText:{0}", outText);
                    }
                    else {
                        //there is a file
                        //"#define BUILD_VERSION 2.00.240    //software version"

                        //find ver and vere
                        int verfindex = inText.IndexOf(verf) + verf.Length;
                        // The split relies on the exact trailing text, four spaces plus the
                        // comment and CRLF; a file saved with LF line endings or other spacing
                        // will not match and the update is skipped.
                        int vereindex = inText.IndexOf(vere);

                        //save the head end tail
                        string savestrhead = inText.Substring(0, verfindex);
                        string savestrend = inText.Substring(vereindex);

                        //<1>  get version
                        string[] arrsplit = inText.Substring(verfindex, vereindex - verfindex).Split(new char[] { '.' });

                        // The text between the markers must contain at least three dot-separated
                        // integers, or parsing throws and the file is left unchanged.
                        major = int.Parse(arrsplit[0]);
                        minor = int.Parse(arrsplit[1]);
                        patch = int.Parse(arrsplit[2]);
                        //<2>  make version
                        newVers = MakeVersion(major, minor, patch);
                        //<3>  save version
                        outText = savestrhead + newVers + savestrend;
                    }
                    #endregion

                    //write
                    File.WriteAllText(filename, outText);
                    //===================================================
                }
                catch (Exception e) {
                    Console.Error.WriteLine("error: {0}", e.Message);
                    Environment.ExitCode = 1;
                }
            }
        }
    }

}
