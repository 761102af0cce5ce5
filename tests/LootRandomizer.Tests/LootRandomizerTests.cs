/*
 * Runs the built loot_randomizer program as a separate dotnet process on item tables written to a
 * fresh temporary folder, feeds it scripted console answers and checks the reward lines it prints.
 * Run writes the tables, sends the folder path as the first input line and then the answers,
 * closes input so the program ends, and returns the output as lines. Options then pulls the three
 * offered rewards out of each line with a given prefix. Each fact pins one rule: which tables feed
 * a class, how waves advance, and how names, amounts and tiers are printed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class LootRandomizerTests
{
  // Writes the tables to a new folder, starts the built program on it, answers its questions and ends its input.
  private static string[] Run(string[] tables, params string[] answers)
  {
    string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    Directory.CreateDirectory(folder);
    // The tables array holds names and contents in turn, so tables[i + 1] is the content of the
    // file named tables[i].
    for (int i = 0; i < tables.Length; i += 2)
    {
      System.IO.File.WriteAllText(Path.Combine(folder, tables[i] + ".txt"), tables[i + 1]);
    }
    ProcessStartInfo start = new ProcessStartInfo("dotnet", "loot_randomizer.dll")
    {
      WorkingDirectory = AppContext.BaseDirectory,
      RedirectStandardInput = true,
      RedirectStandardOutput = true,
    };
    using (Process process = Process.Start(start))
    {
      // The read of the output starts before any input is written, so the program cannot stall on
      // a full output pipe while the test waits on it.
      var output = process.StandardOutput.ReadToEndAsync();
      process.StandardInput.Write(folder + Path.DirectorySeparatorChar + "\n" + string.Join("\n", answers) + "\n");
      // With input closed, the console stub exits with code 0 once the answers run out, which is
      // what the ExitCode check expects.
      process.StandardInput.Close();
      bool ended = process.WaitForExit(30000);
      if (!ended)
      {
        // After 30 seconds the whole process tree is killed, and the folder is still deleted
        // before the asserts run.
        process.Kill(true);
      }
      Directory.Delete(folder, true);
      Assert.True(ended, "the program did not end with its input");
      Assert.Equal(0, process.ExitCode);
      // The output is split on '\n' and each '\r' is trimmed, so either line ending gives the same
      // lines.
      return output.Result.Split('\n').Select(line => line.TrimEnd('\r')).ToArray();
    }
  }

  // The three options of each line that starts with the prefix.
  private static string[][] Options(string[] lines, string prefix)
  {
    return lines.Where(line => line.StartsWith(prefix)).Select(line =>
    {
      // For "sword, shield or axe" this gives sword, shield and axe.
      Match match = Regex.Match(line.Substring(prefix.Length), "^(.+), (.+) or (.+)$");
      Assert.True(match.Success, line);
      return new[] { match.Groups[1].Value, match.Groups[2].Value, match.Groups[3].Value };
    }).ToArray();
  }

  private const string PlayerPicks = "The player may pick one of these rewards: ";

  private const string ThreeItems = "sword 1 1 1 n\nshield 2 1 1 n\naxe 3 1 1 n\n";

  [Fact]
  public void RewardsForOneClassComeFromAllClassesAndItsOwnTable()
  {
    // The mage items carry weight 50 against 1 for the others, so if the mage table leaked into
    // the warrior's draw it would show up almost surely.
    string[] lines = Run(new[] { "all_c", "sword 1 1 1 n\n", "warrior", "shield 1 1 1 n\naxe 1 1 1 n\n", "mage", "staff 50 1 1 n\nwand 50 1 1 n\n" },
      "warrior mage", "", "warrior");
    string[][] options = Options(lines, PlayerPicks);
    Assert.Single(options);
    Assert.Equal(new[] { "axe", "shield", "sword" }, options[0].OrderBy(name => name));
    // Naming a class prints only its rewards, with no wave count line.
    Assert.DoesNotContain(lines, line => line.StartsWith("Wave count"));
  }

  [Fact]
  public void EnterOrANameThatIsNoClassMovesToTheNextWaveForEveryClass()
  {
    string[] tables = { "all_c", ThreeItems, "warrior", "", "mage", "" };
    string[] lines = Run(tables, "warrior mage", "", "", "rogue");
    // Only the start of each wave or pick line is kept, so the sequence of events is compared and
    // not the rewards.
    string[] order = lines.Select(line => Regex.Match(line, "^(Wave count is now \\d+|The \\w+ may pick)").Value).Where(start => start != "").ToArray();
    Assert.Equal(new[] { "Wave count is now 1", "The warrior may pick", "The mage may pick", "Wave count is now 2", "The warrior may pick", "The mage may pick" }, order);
    Assert.Equal(2, Options(lines, "The mage may pick one of these rewards: ").Length);
    // A second answer of "5", followed by an empty line, is expected to reach wave 6.
    Assert.Contains("Wave count is now 6", Run(tables, "warrior mage", "5", ""));
  }

  [Fact]
  public void NamesAmountsTiersAndRarityFollowTheTableRules()
  {
    // The asserts expect p_healing to print as "potion of healing", 3_ring_of_luck as "ring of
    // luck" with a tier from 1 to 3, and gold as an amount from 5 to 20 followed by "x gold".
    string[] tables = { "all_c", "p_healing 1 1 1 n\n3_ring_of_luck 1 1 1 n\ngold 1 5 20 n\n", "warrior", "crown 100 1 1 l\n", "mage", "tiara 100 1 1 e\n" };
    Func<string, string, string[][]> twentyTimes = (wave, name) => Options(Run(tables, new[] { "warrior mage", wave }.Concat(Enumerable.Repeat(name, 20)).ToArray()), PlayerPicks);
    string[][] atWaveZero = twentyTimes("", "warrior");
    string[][] atWaveSixty = twentyTimes("60", "mage");
    // Twenty picks in each of two runs give 40 offers, so every named class produced exactly one
    // line.
    Assert.Equal(40, atWaveZero.Length + atWaveSixty.Length);
    foreach (string[] options in atWaveZero.Concat(atWaveSixty))
    {
      Assert.Contains("potion of healing", options);
      Assert.Single(options, option => Regex.IsMatch(option, "^ring of luck [1-3]$"));
      string gold = Assert.Single(options, option => option.EndsWith("x gold"));
      // The trailing "x gold" is six characters long, so what is left is the amount.
      Assert.InRange(int.Parse(gold.Substring(0, gold.Length - 6)), 5, 20);
    }
  }

  [Fact]
  public void AClassWithoutItsOwnTableGetsRewardsFromAllClasses()
  {
    // Rogue has no table of its own, and all_c has exactly three items, so the offer must be those
    // three.
    string[] lines = Run(new[] { "all_c", ThreeItems }, "rogue", "", "rogue");
    Assert.Equal(new[] { "axe", "shield", "sword" }, Options(lines, PlayerPicks)[0].OrderBy(name => name));
  }
}
