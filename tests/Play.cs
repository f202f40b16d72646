/*
 * Runs Game.dll under dotnet as a child process and pipes in the commands one per line. It then
 * returns everything the game printed before it exited. When table edits are given, a rewritten
 * copy of data/tables.json is written to a temp file, whose path goes to the child as BMOB_TABLES.
 */
using System.Diagnostics;
using System.IO;

// Runs the start (the example program) as a user would: typed commands in, the screen and logs out.
public static class Play
{
    /// <summary>
    /// Each prefix extends the previous one. A character named abc is created, matching is clicked,
    /// a second player joins and the 11-second wait lets the match start.
    /// </summary>
    public const string NewCharacter = "wait 1; type Canvas/LauncherView/Btns/InputName/InputField abc; click Canvas/LauncherView/Btns/InputName/EnterName; wait 1; ";
    public const string Matching = NewCharacter + "click Canvas/LauncherView/Btns/MatchingBtn; ";
    public const string ToMatch = Matching + "wait 1; join Bob; wait 11; ";

    /// <summary>
    /// The folder of the assembly holding Program, where Game.dll and data/tables.json are looked
    /// up.
    /// </summary>
    static readonly string dir = Path.GetDirectoryName(typeof(Program).Assembly.Location);

    // Commands are separated by "; ". tables: data/tables.json with each (old, new) pair replaced.
    public static string Run(string commands, string scene = "", params string[] tables)
    {
        // The scene goes after the DLL path as an argument; the default "" adds only a trailing
        // space.
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(dir, "Game.dll") + "\" " + scene)
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            StandardOutputEncoding = System.Text.Encoding.UTF8,
        };
        if (tables.Length > 0)
        {
            string json = File.ReadAllText(Path.Combine(dir, "data/tables.json"));
            // Takes the entries in pairs, old then new, and replaces every occurrence. An odd
            // count makes tables[i + 1] throw IndexOutOfRangeException.
            for (int i = 0; i < tables.Length; i += 2)
            {
                json = json.Replace(tables[i], tables[i + 1]);
            }
            start.Environment["BMOB_TABLES"] = Path.GetTempFileName();
            File.WriteAllText(start.Environment["BMOB_TABLES"], json);
        }
        using (Process process = Process.Start(start))
        {
            process.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
            // Closing stdin marks the end of the script for the game.
            process.StandardInput.Close();
            // Reads all output before WaitForExit, so a full output pipe cannot stall the child
            // while the parent waits.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }
}
