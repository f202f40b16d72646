using System.Diagnostics;
using System.IO;

// Runs the start (the example program) as a user would: typed commands in, the screen and logs out.
public static class Play
{
    public static string Run(string commands, string scene = "")
    {
        string game = Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "Game.dll");
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + game + "\" " + scene)
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        start.StandardOutputEncoding = System.Text.Encoding.UTF8;
        using (Process process = Process.Start(start))
        {
            process.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }
}
