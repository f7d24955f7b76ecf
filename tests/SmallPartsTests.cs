using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace BuildPaper.Tests
{
    // The four small parts, each run through its own Main as a user runs it: `mono X.exe args` in a scratch
    // working folder (MONO_IOMAP=all lets their Windows paths stand).
    public class SmallPartsTests : IDisposable
    {
        readonly string work = Path.Combine(Path.GetTempPath(), "bp_small_" + Guid.NewGuid().ToString("N"));

        public SmallPartsTests()
        {
            Directory.CreateDirectory(Path.Combine(work, "resources"));
        }

        public void Dispose()
        {
            Directory.Delete(work, true);
        }

        static string Exe(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
        }

        int Run(string exe, string args)
        {
            var psi = new ProcessStartInfo("mono", "\"" + Exe(exe) + "\" " + args)
            {
                WorkingDirectory = work,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var p = Process.Start(psi))
            {
                p.StandardOutput.ReadToEnd();
                p.StandardError.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        // A program for the parts to start: it writes its arguments into a file of the working folder.
        string Script(string relPath)
        {
            string path = Path.Combine(work, relPath);
            File.WriteAllText(path, "#!/bin/sh\necho \"started $*\" > \"" + Path.Combine(work, "started.txt") + "\"\n");
            Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
            return path;
        }

        string Started()
        {
            string file = Path.Combine(work, "started.txt");
            for (int i = 0; i < 100 && !File.Exists(file); i++)
                Thread.Sleep(100);
            Thread.Sleep(100);
            return File.Exists(file) ? File.ReadAllText(file).Trim() : null;
        }

        [Fact]
        public void Updates_ReplacesUpdaterWithNewOne()
        {
            File.WriteAllText(Path.Combine(work, "resources", "update.exe"), "old");
            File.WriteAllText(Path.Combine(work, "resources", "update_new.exe"), "new");

            Assert.Equal(0, Run("updates.exe", ""));

            Assert.Equal("new", File.ReadAllText(Path.Combine(work, "resources", "update.exe")));
            Assert.False(File.Exists(Path.Combine(work, "resources", "update_new.exe")));
        }

        [Fact]
        public void Updates_WithoutNewUpdater_KeepsTheOldOneAndWritesTheErrorToItsLog()
        {
            File.WriteAllText(Path.Combine(work, "resources", "update.exe"), "old");
            // c:\programdata\ maps to the working folder's "c:/programdata" under MONO_IOMAP.
            Directory.CreateDirectory(Path.Combine(work, "c:", "programdata"));

            Run("updates.exe", "");

            Assert.Equal("old", File.ReadAllText(Path.Combine(work, "resources", "update.exe")));
            Assert.NotEmpty(File.ReadAllText(Path.Combine(work, "c:", "programdata", "up_replace.txt")));
        }

        [Fact]
        public void Activate_StartsTheProgramNamedByItsArgument()
        {
            Assert.Equal(0, Run("activate.exe", "\"" + Script("prog.sh") + "\""));
            Assert.Equal("started", Started());
        }

        [Fact]
        public void Activate_WithoutArgument_ExitsQuietly()
        {
            Assert.Equal(0, Run("activate.exe", ""));
            Assert.False(File.Exists(Path.Combine(work, "started.txt")));
        }

        [Fact]
        public void ClientUpdate_StartsUpdaterWithBothArguments()
        {
            Script(Path.Combine("resources", "update.exe"));
            Run("ClientUpdate.exe", "first second");
            Assert.Equal("started first second", Started());
        }

        [Fact]
        public void ClientUpdate_UpdateNew_StartsUpdatesExe()
        {
            Script(Path.Combine("resources", "updates.exe"));
            Run("ClientUpdate.exe", "update_new");
            Assert.Equal("started", Started());
        }

        [Fact]
        public void ClientUpdate_WithoutUpdater_WritesTheErrorToItsLog()
        {
            Directory.CreateDirectory(Path.Combine(work, "c:", "programdata"));

            Run("ClientUpdate.exe", "first second");

            Assert.NotEmpty(File.ReadAllText(Path.Combine(work, "c:", "programdata", "up_err.txt")));
        }

        [Fact]
        public void OfficeVersionChk_WithoutOffice2010_Answers1978()
        {
            Assert.Equal("1978", AssistFuncs.AuxFunc.OfficeVersionChk());
        }
    }
}
