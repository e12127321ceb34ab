/*
 * Checks, by capturing console output, that each of CustomException's screen writers returns true
 * and prints exactly one pipe-separated line.
 */
using System;
using System.IO;
using Utilities;
using Xunit;

namespace Tests
{
    public class UtilitiesTests
    {
        private static string[] CapturedLines(Func<CustomException, bool> write)
        {
            var original = Console.Out;
            var output = new StringWriter();
            // Console.Out writes land in output until the finally block runs. Restoring there
            // means a failed assertion cannot leave later tests writing into the StringWriter.
            Console.SetOut(output);
            try
            {
                Assert.True(write(new CustomException()));
            }
            finally
            {
                Console.SetOut(original);
            }
            // Empty entries are dropped, so a trailing newline does not count as a second line.
            return output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void EachWritePrintsOnePipeSeparatedLine()
        {
            var info = CapturedLines(c => c.WriteInfoScreen("Logged", "Server1", "Db1"));
            var error = CapturedLines(c => c.WriteException2Screen("Failed", "Server1", "Db1", new InvalidOperationException("boom")));

            var date = DateTime.Now.ToLongDateString();
            Assert.Equal(new[] { date, "Logged", "Server1", "Db1" }, Fields(Assert.Single(info)));
            Assert.Equal(new[] { date, "Failed", "Server1", "Db1", "boom" }, Fields(Assert.Single(error)));
        }

        /// <summary>
        /// The line's fields without the time, which moves on between the write and the check.
        /// </summary>
        private static string[] Fields(string line)
        {
            var fields = new System.Collections.Generic.List<string>(line.Split('|'));
            // Field 1 is the time. For "date|time|Logged|Server1|Db1" the result is date, Logged,
            // Server1, Db1.
            fields.RemoveAt(1);
            return fields.ToArray();
        }
    }
}
