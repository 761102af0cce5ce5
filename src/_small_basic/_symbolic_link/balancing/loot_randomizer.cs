/// <summary>
/// Runs an interactive console tool that offers each player three different weighted-random rewards
/// per wave. _Main reads the player classes and loads one space-separated table per class, plus a
/// shared "all_c" table, from .txt files in a given directory, storing each table's weight total.
/// It then loops forever: a known class name asks for rewards for that class alone, and any other
/// input starts the next wave for every class. lootdropx3 calls lootdrop until three different item
/// names appear. The two share only static fields: classindex and wc go in, usub_lootname and
/// usub_lootmsg come out. lootdrop picks a table line by weight, may reject it by rarity against
/// the wave count, and formats amount, name and tier into the message.
/// </summary>
internal sealed class _SmallBasicProgram
{
  private static Microsoft.SmallBasic.Library.Primitive directorypath;
  
  private static Microsoft.SmallBasic.Library.Primitive input1;
  
  /// <summary>
  /// Class names, with index 0 holding "all_c" (the shared table) and indexes 1 to ci1 holding the
  /// entered classes in input order.
  /// </summary>
  private static Microsoft.SmallBasic.Library.Primitive classes;
  
  /// <summary>
  /// Number of entered classes, used as the upper bound of every class loop after parsing.
  /// </summary>
  private static Microsoft.SmallBasic.Library.Primitive ci1;
  
  private static Microsoft.SmallBasic.Library.Primitive spaceindex1;
  
  private static Microsoft.SmallBasic.Library.Primitive i1;
  
  private static Microsoft.SmallBasic.Library.Primitive filepath;
  
  private static Microsoft.SmallBasic.Library.Primitive linenr;
  
  private static Microsoft.SmallBasic.Library.Primitive line;
  
  private static Microsoft.SmallBasic.Library.Primitive ci2;
  
  private static Microsoft.SmallBasic.Library.Primitive spaceindex2;
  
  /// <summary>
  /// Three-level array indexed by table (0 for all_c, otherwise the class index), then file line,
  /// then word; row 0 of each table is free because file lines start at 1, and its word 2 holds
  /// that table's total weight.
  /// </summary>
  private static Microsoft.SmallBasic.Library.Primitive loottables;
  
  private static Microsoft.SmallBasic.Library.Primitive totalvalue;
  
  private static Microsoft.SmallBasic.Library.Primitive i2;

  /// <summary>
  /// Current wave count, which decides whether legendary and exceptional items are accepted in
  /// lootdrop.
  /// </summary>
  private static Microsoft.SmallBasic.Library.Primitive wc;

  /// <summary>
  /// Result of the latest lootdrop draw, without amount or tier, and the only value the reroll
  /// loops compare; an empty string means nothing has been drawn yet.
  /// </summary>
  private static Microsoft.SmallBasic.Library.Primitive usub_lootname;

  private static Microsoft.SmallBasic.Library.Primitive usub_lootmsg;
  
  private static Microsoft.SmallBasic.Library.Primitive input2;
  
  /// <summary>
  /// Selects which class table lootdrop draws from alongside the shared table; it must be set
  /// before lootdropx3 is called.
  /// </summary>
  private static Microsoft.SmallBasic.Library.Primitive classindex;

  private static Microsoft.SmallBasic.Library.Primitive sub_l1;

  private static Microsoft.SmallBasic.Library.Primitive sub_l2;

  private static Microsoft.SmallBasic.Library.Primitive sub_totalpos;

  private static Microsoft.SmallBasic.Library.Primitive sub_lootnr;

  private static Microsoft.SmallBasic.Library.Primitive sub_tableindex;

  private static Microsoft.SmallBasic.Library.Primitive sub_ci1;

  private static Microsoft.SmallBasic.Library.Primitive sub_rarityroll;

  private static Microsoft.SmallBasic.Library.Primitive sub_lootamount;

  private static Microsoft.SmallBasic.Library.Primitive sub_lootamountindicator;

  private static Microsoft.SmallBasic.Library.Primitive sub_i2;

  private static Microsoft.SmallBasic.Library.Primitive sub_ch1;

  private static Microsoft.SmallBasic.Library.Primitive sub_addition;

  private static Microsoft.SmallBasic.Library.Primitive sub_tier;

  internal static void _Main()
  {
    Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.BeginProgram();
    Microsoft.SmallBasic.Library.TextWindow.WriteLine((Microsoft.SmallBasic.Library.Primitive)"Enter the complete file path of the directory containing the used .txt files (should end with '\\'):");
    directorypath = Microsoft.SmallBasic.Library.TextWindow.Read();
    Microsoft.SmallBasic.Library.TextWindow.WriteLine((Microsoft.SmallBasic.Library.Primitive)"Enter class names of all players, separated by a spacebar:");
    input1 = Microsoft.SmallBasic.Library.TextWindow.Read();
    classes = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive)"", classes, (Microsoft.SmallBasic.Library.Primitive)0);
    ci1 = (Microsoft.SmallBasic.Library.Primitive)0;
    while (true)
    {
      if (!Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Text.GetLength(input1) != (Microsoft.SmallBasic.Library.Primitive)0)) {
        break;
      }
      // Text.GetIndexOf is 1-based and returns 0 when no space is left, so 0 means the last word.
      // For "warrior mage", the space is at 8, giving classes[1]="warrior" and leaving "mage",
      // which becomes classes[2] with ci1=2.
      spaceindex1 = Microsoft.SmallBasic.Library.Text.GetIndexOf(input1, (Microsoft.SmallBasic.Library.Primitive)" ");
      ci1 += (Microsoft.SmallBasic.Library.Primitive)1;
      if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(spaceindex1 != (Microsoft.SmallBasic.Library.Primitive)0))
      {
        classes = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(Microsoft.SmallBasic.Library.Text.GetSubText(input1, (Microsoft.SmallBasic.Library.Primitive)1, spaceindex1 - (Microsoft.SmallBasic.Library.Primitive)1), classes, ci1);
        input1 = Microsoft.SmallBasic.Library.Text.GetSubTextToEnd(input1, spaceindex1 + (Microsoft.SmallBasic.Library.Primitive)1);
      }
      else
      {
        classes = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(input1, classes, ci1);
        input1 = (Microsoft.SmallBasic.Library.Primitive)"";
      }
    }
    // Set after parsing so the file loop below, which starts at 0, also loads all_c.txt into table
    // 0.
    classes = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive)"all_c", classes, (Microsoft.SmallBasic.Library.Primitive)0);
    i1 = (Microsoft.SmallBasic.Library.Primitive)0;
    while (true)
    {
      if (!Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((i1 <= ci1))) {
        break;
      }
      // The directory and file name are joined with no separator, which is why the path must end
      // with '\\'; for example "C:\\loot\\" and "mage" give "C:\\loot\\mage.txt".
      filepath = Microsoft.SmallBasic.Library.Text.Append(directorypath, Microsoft.SmallBasic.Library.Text.Append(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(classes, i1), (Microsoft.SmallBasic.Library.Primitive)".txt"));
      linenr = (Microsoft.SmallBasic.Library.Primitive)0;
      while (true)
      {
        if (!Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((Microsoft.SmallBasic.Library.Primitive)0 == (Microsoft.SmallBasic.Library.Primitive)0)) {
          break;
        }
        linenr += (Microsoft.SmallBasic.Library.Primitive)1;
        // Lines are read one at a time by number, starting at 1, so the table row index equals the
        // file line number.
        line = Microsoft.SmallBasic.Library.File.ReadLine(filepath, linenr);
        if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(line != (Microsoft.SmallBasic.Library.Primitive)""))
        {
          ci2 = (Microsoft.SmallBasic.Library.Primitive)0;
          while (true)
          {
            if (!Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Text.GetLength(line) != (Microsoft.SmallBasic.Library.Primitive)0)) {
              break;
            }
            spaceindex2 = Microsoft.SmallBasic.Library.Text.GetIndexOf(line, (Microsoft.SmallBasic.Library.Primitive)" ");
            ci2 += (Microsoft.SmallBasic.Library.Primitive)1;
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(spaceindex2 != (Microsoft.SmallBasic.Library.Primitive)0))
            {
              // Small Basic arrays are values, so writing loottables[i1][linenr][ci2] means
              // rebuilding the row and the table and storing them back level by level. Word 1 is
              // the item name, word 2 the weight, words 3 and 4 the minimum and maximum amount,
              // and word 5 a rarity letter.
              loottables = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(Microsoft.SmallBasic.Library.Primitive.SetArrayValue(Microsoft.SmallBasic.Library.Primitive.SetArrayValue(Microsoft.SmallBasic.Library.Text.GetSubText(line, (Microsoft.SmallBasic.Library.Primitive)1, spaceindex2 - (Microsoft.SmallBasic.Library.Primitive)1), Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(loottables, i1), linenr), ci2), Microsoft.SmallBasic.Library.Primitive.GetArrayValue(loottables, i1), linenr), loottables, i1);
              line = Microsoft.SmallBasic.Library.Text.GetSubTextToEnd(line, spaceindex2 + (Microsoft.SmallBasic.Library.Primitive)1);
            }
            else
            {
              loottables = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(Microsoft.SmallBasic.Library.Primitive.SetArrayValue(Microsoft.SmallBasic.Library.Primitive.SetArrayValue(line, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(loottables, i1), linenr), ci2), Microsoft.SmallBasic.Library.Primitive.GetArrayValue(loottables, i1), linenr), loottables, i1);
              line = (Microsoft.SmallBasic.Library.Primitive)"";
            }
          }
        }
        else {
          // The first line that reads as empty ends the table, so anything after a blank line is
          // never loaded. linenr is left one past the last data line.
          break;
        }
      }
      totalvalue = (Microsoft.SmallBasic.Library.Primitive)0;
      i2 = (Microsoft.SmallBasic.Library.Primitive)1;
      while (true)
      {
        // Runs to linenr-1 because linenr stopped on the empty line; for weights 5 and 3 the total
        // is 8.
        if (!Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((i2 <= linenr - (Microsoft.SmallBasic.Library.Primitive)1))) {
          break;
        }
        totalvalue += Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(loottables, i1), i2), (Microsoft.SmallBasic.Library.Primitive)2);
        i2 += (Microsoft.SmallBasic.Library.Primitive)1;
      }
      // Stores the total at loottables[i1][0][2], the row that file lines never use.
      loottables = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(Microsoft.SmallBasic.Library.Primitive.SetArrayValue(Microsoft.SmallBasic.Library.Primitive.SetArrayValue(totalvalue, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(loottables, i1), (Microsoft.SmallBasic.Library.Primitive)0), (Microsoft.SmallBasic.Library.Primitive)2), Microsoft.SmallBasic.Library.Primitive.GetArrayValue(loottables, i1), (Microsoft.SmallBasic.Library.Primitive)0), loottables, i1);
      i1 += (Microsoft.SmallBasic.Library.Primitive)1;
    }
    Microsoft.SmallBasic.Library.TextWindow.WriteLine((Microsoft.SmallBasic.Library.Primitive)"Enter the starting wave count (0 by default):");
    wc = Microsoft.SmallBasic.Library.TextWindow.ReadNumber();
    usub_lootname = (Microsoft.SmallBasic.Library.Primitive)"";
    usub_lootmsg = (Microsoft.SmallBasic.Library.Primitive)"";
    Microsoft.SmallBasic.Library.TextWindow.WriteLine((Microsoft.SmallBasic.Library.Primitive)"From now on, enter a class name to output 3 reward options for this class only or just press enter to increase wave count by 1 and then output 3 rewards for every of the given classes");
    while (true) {
      if (!Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((Microsoft.SmallBasic.Library.Primitive)0 == (Microsoft.SmallBasic.Library.Primitive)0)) {
        break;
      }
      // Input is compared only with classes 1 to ci1, so "all_c" can never be chosen, and with
      // duplicate class names the first match wins.
      input2 = Microsoft.SmallBasic.Library.TextWindow.Read();
      bool classpicked = false;
      i2 = (Microsoft.SmallBasic.Library.Primitive)1;
      while (true)
      {
        if (!Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((i2 <= ci1))) {
          break;
        }
        if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(input2 == Microsoft.SmallBasic.Library.Primitive.GetArrayValue(classes, i2)))
        {
          classindex = i2;
          Microsoft.SmallBasic.Library.TextWindow.Write((Microsoft.SmallBasic.Library.Primitive)"The player may pick one of these rewards: ");
          // Clearing the name makes the first reroll loop in lootdropx3 draw at least once, even
          // if the previous output ended with an empty name.
          usub_lootname = (Microsoft.SmallBasic.Library.Primitive)"";
          lootdropx3();
          Microsoft.SmallBasic.Library.TextWindow.WriteLine((Microsoft.SmallBasic.Library.Primitive)"");
          classpicked = true;
          break;
        }
        i2 += (Microsoft.SmallBasic.Library.Primitive)1;
      }
      // Any input that matches no class, not only an empty line, advances the wave.
      if (!classpicked)
      {
        wc += (Microsoft.SmallBasic.Library.Primitive)1;
        Microsoft.SmallBasic.Library.TextWindow.WriteLine((Microsoft.SmallBasic.Library.Primitive)"Wave count is now "+wc);
        i2 = (Microsoft.SmallBasic.Library.Primitive)1;
        while (true)
        {
          if (!Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((i2 <= ci1))) {
            break;
          }
          classindex = i2;
          Microsoft.SmallBasic.Library.TextWindow.Write((Microsoft.SmallBasic.Library.Primitive)"The "+Microsoft.SmallBasic.Library.Primitive.GetArrayValue(classes, i2)+(Microsoft.SmallBasic.Library.Primitive)" may pick one of these rewards: ");
          usub_lootname = (Microsoft.SmallBasic.Library.Primitive)"";
          lootdropx3();
          Microsoft.SmallBasic.Library.TextWindow.WriteLine((Microsoft.SmallBasic.Library.Primitive)"");
          i2 += (Microsoft.SmallBasic.Library.Primitive)1;
        }
      }
    }
    Microsoft.SmallBasic.Library.TextWindow.PauseIfVisible();
    Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.EndProgram();
  }

  internal static void lootdropx3()
  {
   	// Keeps drawing while no name has been produced. lootdrop leaves the previous name in place
   	// when it rejects an item, so a rejection also loops here.
   	while (true) //reroll 1
    {
     if (!Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(usub_lootname == (Microsoft.SmallBasic.Library.Primitive)""))
     {
      break;
     }
      lootdrop();
    }
    Microsoft.SmallBasic.Library.TextWindow.Write(usub_lootmsg+(Microsoft.SmallBasic.Library.Primitive)", ");
    // Only the name, not the amount or tier, counts for uniqueness, so the same item with a
    // different amount or tier counts as a duplicate.
    sub_l1 = usub_lootname;
    // Redraws until the name differs from the first option; a rejected draw keeps the first name
    // and so repeats too.
    while (true) //reroll 2
    {
      if (!Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(usub_lootname == sub_l1))
      {
        break;
      }
      lootdrop();
    }
    Microsoft.SmallBasic.Library.TextWindow.Write(usub_lootmsg+(Microsoft.SmallBasic.Library.Primitive)" or ");
    sub_l2 = usub_lootname;
    // The pool of accepted names must hold at least three different ones at the current wave, or
    // this loop keeps drawing.
    while (true) //reroll 3
    {
      if (!Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.op_Or(usub_lootname == sub_l1,usub_lootname == sub_l2)))
      {
        break;
      }
      lootdrop();
    }
    Microsoft.SmallBasic.Library.TextWindow.Write(usub_lootmsg);
  }

  internal static void lootdrop()
  {
    //pick item for the right class, or for all characters
    sub_totalpos = Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(loottables, (Microsoft.SmallBasic.Library.Primitive)0), (Microsoft.SmallBasic.Library.Primitive)0), (Microsoft.SmallBasic.Library.Primitive)2) + Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(loottables, classindex), (Microsoft.SmallBasic.Library.Primitive)0), (Microsoft.SmallBasic.Library.Primitive)2);
    // Math.GetRandomNumber returns an integer from 1 to the given maximum, so here 1 to 12 in the
    // example.
    sub_lootnr = Microsoft.SmallBasic.Library.Math.GetRandomNumber(sub_totalpos);
    // Rolls up to the all_c total pick from the shared table. Higher rolls are shifted down into
    // the class table, so a roll of 10 becomes 2 in the class table.
    if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((sub_lootnr <= Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(loottables, (Microsoft.SmallBasic.Library.Primitive)0), (Microsoft.SmallBasic.Library.Primitive)0), (Microsoft.SmallBasic.Library.Primitive)2))))
    {
      sub_tableindex = (Microsoft.SmallBasic.Library.Primitive)0;
    }
    else {
	    sub_tableindex = classindex;
	    sub_lootnr = sub_lootnr-Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(loottables, (Microsoft.SmallBasic.Library.Primitive)0), (Microsoft.SmallBasic.Library.Primitive)0), (Microsoft.SmallBasic.Library.Primitive)2);
	  }
    sub_ci1 = (Microsoft.SmallBasic.Library.Primitive)0;
    while (true)
    {
      if (!Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((sub_lootnr > (Microsoft.SmallBasic.Library.Primitive)0))) {
        break;
      }
      sub_ci1 += (Microsoft.SmallBasic.Library.Primitive)1;
      sub_lootnr = sub_lootnr-Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(loottables, sub_tableindex), sub_ci1), (Microsoft.SmallBasic.Library.Primitive)2);
    }
    // From here on sub_lootnr is the chosen line number, not the remaining roll.
    sub_lootnr = sub_ci1;
    //scaling legendary(min wave 10) and exceptional(max wave 10) items
    sub_rarityroll = Microsoft.SmallBasic.Library.Math.GetRandomNumber((Microsoft.SmallBasic.Library.Primitive)40);
    // A roll from 1 to 40 is compared with wc-10. An "l" item is rejected unless the roll is below
    // it, so at wave 10 or less it is always rejected, at wave 20 it passes on rolls 1 to 9, and
    // from wave 51 it always passes. An "e" item is rejected unless the roll is above it, so it
    // always passes up to wave 10 and is always rejected from wave 50. A rejection leaves
    // usub_lootname and usub_lootmsg from the previous draw, which the reroll loops treat as a
    // repeat.
    if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.op_Or(Microsoft.SmallBasic.Library.Primitive.op_And(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(loottables, sub_tableindex), sub_lootnr), (Microsoft.SmallBasic.Library.Primitive)5) == (Microsoft.SmallBasic.Library.Primitive)"l",(sub_rarityroll >= wc-(Microsoft.SmallBasic.Library.Primitive)10)),Microsoft.SmallBasic.Library.Primitive.op_And(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(loottables, sub_tableindex), sub_lootnr), (Microsoft.SmallBasic.Library.Primitive)5) == (Microsoft.SmallBasic.Library.Primitive)"e",(sub_rarityroll <= wc-(Microsoft.SmallBasic.Library.Primitive)10))))){
      } else {
      //scaling item's amount, based on a distribution from min to max
	    sub_lootamount = Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(loottables, sub_tableindex), sub_lootnr), (Microsoft.SmallBasic.Library.Primitive)3) - (Microsoft.SmallBasic.Library.Primitive)1+Microsoft.SmallBasic.Library.Math.GetRandomNumber(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(loottables, sub_tableindex), sub_lootnr), (Microsoft.SmallBasic.Library.Primitive)4) - Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(loottables, sub_tableindex), sub_lootnr), (Microsoft.SmallBasic.Library.Primitive)3) + (Microsoft.SmallBasic.Library.Primitive)1);
	    // An amount of 1 shows no prefix; any other amount, such as 3, shows as "3x ".
	    if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(sub_lootamount != (Microsoft.SmallBasic.Library.Primitive)1))
	    {
	      sub_lootamountindicator = sub_lootamount+(Microsoft.SmallBasic.Library.Primitive)"x ";
	    }
	    else
	    {
	      sub_lootamountindicator = (Microsoft.SmallBasic.Library.Primitive)"";
	    }
    //name of the picked loot
    usub_lootname = Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(loottables, sub_tableindex), sub_lootnr), (Microsoft.SmallBasic.Library.Primitive)1);
    //underscore to space
    sub_i2 = (Microsoft.SmallBasic.Library.Primitive)1;
    // Each underscore is replaced by exactly one space, so the string length and the positions
    // still to be checked stay the same.
    while (true)
    {
      if (!Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((sub_i2 <= Microsoft.SmallBasic.Library.Text.GetLength(usub_lootname)))) {
        break;
      }
      if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Text.GetSubText(usub_lootname, sub_i2, (Microsoft.SmallBasic.Library.Primitive)1) == (Microsoft.SmallBasic.Library.Primitive)"_"))
      {
        usub_lootname = Microsoft.SmallBasic.Library.Text.GetSubText(usub_lootname, (Microsoft.SmallBasic.Library.Primitive)1, sub_i2 - (Microsoft.SmallBasic.Library.Primitive)1) + (Microsoft.SmallBasic.Library.Primitive)" " + Microsoft.SmallBasic.Library.Text.GetSubTextToEnd(usub_lootname, sub_i2 + (Microsoft.SmallBasic.Library.Primitive)1);
      }
      sub_i2 += (Microsoft.SmallBasic.Library.Primitive)1;
    }
    //insert numbers
    sub_ch1 = Microsoft.SmallBasic.Library.Text.GetSubText(usub_lootname, (Microsoft.SmallBasic.Library.Primitive)1, (Microsoft.SmallBasic.Library.Primitive)1);
    sub_addition = (Microsoft.SmallBasic.Library.Primitive)"";
    if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(sub_ch1 == (Microsoft.SmallBasic.Library.Primitive)"p"))
    {
      usub_lootname = (Microsoft.SmallBasic.Library.Primitive)"potion of"+Microsoft.SmallBasic.Library.Text.GetSubTextToEnd(usub_lootname, (Microsoft.SmallBasic.Library.Primitive)2);
    }
    else if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.op_Or(Microsoft.SmallBasic.Library.Primitive.op_Or(Microsoft.SmallBasic.Library.Primitive.op_Or(Microsoft.SmallBasic.Library.Primitive.op_Or(Microsoft.SmallBasic.Library.Primitive.op_Or(Microsoft.SmallBasic.Library.Primitive.op_Or(Microsoft.SmallBasic.Library.Primitive.op_Or(sub_ch1 == (Microsoft.SmallBasic.Library.Primitive)2,sub_ch1 == (Microsoft.SmallBasic.Library.Primitive)3),sub_ch1 == (Microsoft.SmallBasic.Library.Primitive)4),sub_ch1 == (Microsoft.SmallBasic.Library.Primitive)5),sub_ch1 == (Microsoft.SmallBasic.Library.Primitive)6),sub_ch1 == (Microsoft.SmallBasic.Library.Primitive)7),sub_ch1 == (Microsoft.SmallBasic.Library.Primitive)8),sub_ch1 == (Microsoft.SmallBasic.Library.Primitive)9)))
    {
      // For a leading digit 2 to 9, the digit and the following character are removed. The digit
      // becomes the highest tier, so "3_fire_arrow" leaves the name "fire arrow" with a maximum
      // tier of 3.
      usub_lootname = Microsoft.SmallBasic.Library.Text.GetSubTextToEnd(usub_lootname, (Microsoft.SmallBasic.Library.Primitive)3);
      sub_addition = sub_ch1;
      sub_tier = (Microsoft.SmallBasic.Library.Primitive)0;
      // Each step raises the tier and stops on a coin flip or at the maximum. For a maximum of 4,
      // tiers 1, 2, 3 and 4 come out with chances 1/2, 1/4, 1/8 and 1/8.
      while (true) //reroll 4
      {
        if (!Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(sub_addition == sub_ch1)) {
          break;
        }
        sub_tier += (Microsoft.SmallBasic.Library.Primitive)1;
        if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.op_Or(sub_tier == sub_ch1,Microsoft.SmallBasic.Library.Math.GetRandomNumber((Microsoft.SmallBasic.Library.Primitive)2) == (Microsoft.SmallBasic.Library.Primitive)1)))
        {
          // Setting the addition to " " plus the tier also makes the loop condition false, so the
          // loop ends here either way.
          sub_addition = Microsoft.SmallBasic.Library.Text.Append((Microsoft.SmallBasic.Library.Primitive)" ",sub_tier);
          break;
        }
      }
    }
    // Builds amount prefix, name and tier suffix, for example "4x fire arrow 2". Names without a
    // digit prefix get an empty suffix.
    usub_lootmsg = Microsoft.SmallBasic.Library.Text.Append(sub_lootamountindicator+usub_lootname,sub_addition);
    }
  }
}
