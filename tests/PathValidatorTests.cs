/*
 * Tests how the path validator reports a path and creates missing folders, and how file names are
 * made valid. xUnit builds a new instance for each test, so every test gets its own random
 * temporary folder from the constructor, and Dispose deletes it.
 */
using System;
using System.IO;
using System.Linq;
using K_Visor_Libs;
using Xunit;

namespace KVisor.Tests
{
    public class PathValidatorTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public PathValidatorTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void ValidatePath_ExistingPath_IsTrue()
        {
            Assert.True(PathValidator.ValidatePath(_folder));
        }

        [Fact]
        public void ValidatePath_MissingFile_IsFalseAndCreatesItsFolder()
        {
            string file = Path.Combine(_folder, "K-Visor", "Categories.xml");

            // A missing file gives false, and by default its folder is created but the file is
            // not.
            Assert.False(PathValidator.ValidatePath(file));
            Assert.True(Directory.Exists(Path.Combine(_folder, "K-Visor")));
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void ValidatePath_WithoutCorrections_CreatesNothing()
        {
            string file = Path.Combine(_folder, "K-Visor", "Categories.xml");

            // With corrections turned off, the same missing file gives false and nothing is
            // created.
            Assert.False(PathValidator.ValidatePath(file, false));
            Assert.False(Directory.Exists(Path.Combine(_folder, "K-Visor")));
        }

        [Fact]
        public void MakeValidFileName_NullGetsDefaultNameAndEachInvalidRunOneUnderscore()
        {
            // The last invalid character is used, whichever set the platform reports.
            char invalid = Path.GetInvalidFileNameChars().Last();

            Assert.Equal("NoName", PathValidator.MakeValidFileName(null));
            // Each run of invalid characters becomes one underscore, and so does a run of trailing
            // dots: "a", two invalid characters, "b.." gives "a_b_".
            Assert.Equal("a_b_", PathValidator.MakeValidFileName("a" + invalid + invalid + "b.."));
            // An invalid character followed by a trailing dot forms a single run, so "c", invalid,
            // "." gives "c_".
            Assert.Equal("c_", PathValidator.MakeValidFileName("c" + invalid + "."));
        }
    }
}
