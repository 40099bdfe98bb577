/*
 * Checks that each new generator gives uppercase hex keys of a fixed length, and that two
 * generators never share a key.
 */
using System.Text.RegularExpressions;
using Quadalia.DotNetLibrary.WebLibrary;
using Xunit;

namespace Quadalia.DotNetLibrary.Tests
{
    public class MachineKeyGeneratorTests
    {
        [Fact]
        public void KeysAreRandomHexOfFixedLength()
        {
            var first = new MachineKeyGenerator();
            var second = new MachineKeyGenerator();

            // 128 hex digits hold 64 bytes, and the 48 on the next line hold 24.
            Assert.Matches(new Regex("^[0-9A-F]{128}$"), first.ValidationKey);
            Assert.Matches(new Regex("^[0-9A-F]{48}$"), first.DecryptionKey);
            Assert.NotEqual(first.ValidationKey, second.ValidationKey);
            Assert.NotEqual(first.DecryptionKey, second.DecryptionKey);
        }
    }
}
