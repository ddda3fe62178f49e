/*
 * Runs the example program's Main with console input fed from a string and checks what it prints.
 * The sample play file in the output folder drives a session that builds the altar, runs rituals,
 * and saves and loads. A second run feeds in a line the program can't use and shows that play
 * carries on.
 */
using System;
using System.IO;
using ElleLia.VF.Gods.Example;
using Xunit;

namespace ElleLia.VF.Gods.Tests
{
    public class StartTests
    {
        [Fact]
        public void The_example_plays_its_sample_input_to_the_end()
        {
            string output = RunExample(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "play.txt")));

            Assert.Contains("object Altar(Clone): shown, enabled", output);
            Assert.Contains("active ritual Blessing of the sun: for Solar, 299 minutes left", output);
            Assert.Contains("achievement Devout_Achievement: unlocked", output);
            Assert.Contains("quest The first ritual: completed", output);
            Assert.Contains("Ritual configs found: Harvest_Rain_Ritual_SO (00000017)", output);
            // IndexOf returns -1 when the marker is missing, and requiring more than 0 also rules
            // out the marker being the very first text; the substring then limits the later checks
            // to what was printed after the load.
            int loaded = output.IndexOf("Loaded into a freshly built scene.", StringComparison.Ordinal);
            Assert.True(loaded > 0);
            string afterLoad = output.Substring(loaded);
            Assert.Contains("active ritual Feast of all gods: for Solar, 239 minutes left", afterLoad);
            Assert.Contains("inventory Wheat: 3", afterLoad);
            Assert.Contains("Favor_Points: \"<color=#FF991F>35</color>/100\"", afterLoad);
        }

        [Fact]
        public void A_line_it_cannot_use_is_answered_and_the_next_one_still_runs()
        {
            string output = RunExample("dance wildly\nlook roots 1\n");

            Assert.Contains("I can't use \"dance wildly\"", output);
            Assert.Contains("looking at: Pull out the roots", output);
        }

        private static string RunExample(string p_input)
        {
            // The previous reader and writer are kept and put back in finally, so a Main that
            // throws does not leave later tests reading this input or writing to this
            // StringWriter.
            TextReader input = Console.In;
            TextWriter output = Console.Out;
            StringWriter writer = new StringWriter();
            try
            {
                Console.SetIn(new StringReader(p_input));
                Console.SetOut(writer);
                Program.Main();
            }
            finally
            {
                Console.SetIn(input);
                Console.SetOut(output);
            }

            return writer.ToString();
        }
    }
}
