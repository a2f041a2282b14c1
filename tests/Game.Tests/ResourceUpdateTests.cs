using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Xunit;

// Job 2, the resource update: the player with the download settings (--settings run_param_download)
// against the resource-server stand-in, stubs/ResourceServer. Each start is a player process of its
// own, as a second start of the game is, with the device's storage (PlayerPrefs, the bundle cache) in
// a fresh temp folder. The content folder is Resources/ without its Data folder, so the data tables
// can only come from the downloaded data bundle.
[Collection("Engine")]
public class ResourceUpdateTests
{
    const string UpdateWin = "ui_root/ui_camera/ui_anchor/ui_main_panel/ui_Update/";
    const string Question = UpdateWin + "confirm_layer/label_con = 发现新资源 0.06 MB，是否下载？";

    [Fact]
    public void DownloadIsAskedForThenKeptAndTheLoginListsTheServersOfTheResourceServer()
    {
        string device = Directory.CreateTempSubdirectory("resource-update-").FullName;
        try
        {
            string content = ContentWithoutData(device);

            // Cancel quits: the player ends without being told to.
            List<string> cancelled = Play(device, content, "wait 1", "show", "click " + UpdateWin + "confirm_layer/btn_cancel");
            Assert.Contains(Question, cancelled);

            List<string> first = Play(device, content, "wait 1", "show", "click " + UpdateWin + "confirm_layer/btn_confirm", "show", "wait 3", "show", "quit");
            int asked = first.IndexOf(Question);
            int progress = first.IndexOf(UpdateWin + "labelright_txt = 正在下载第1个文件，0%");
            Assert.True(asked >= 0 && progress > asked, string.Join("\n", first));
            Assert.Contains(UpdateWin + "labelleft_txt = 0.00 / 0.06 MB", first);
            AssertLoginShowsTheDownloadedServerAndAnnouncement(first.GetRange(progress, first.Count - progress));
            string kept = Path.Combine(device, "game-player", "Caching", "data.unity3d", "1", "Data");
            Assert.True(File.Exists(Path.Combine(kept, "text.txt")), kept);

            // The second start finds the bundle kept and asks nothing.
            List<string> second = Play(device, content, "wait 3", "show", "quit");
            Assert.DoesNotContain(second, l => l.StartsWith(UpdateWin + "confirm_layer/label_con") || l.Contains("正在下载"));
            AssertLoginShowsTheDownloadedServerAndAnnouncement(second);
        }
        finally
        {
            Directory.Delete(device, true);
        }
    }

    static void AssertLoginShowsTheDownloadedServerAndAnnouncement(List<string> shown)
    {
        string all = string.Join("\n", shown);
        Assert.Contains(shown, l => l.Contains("/server/label_server = ") && l.Contains("测试一区"));
        Assert.Contains("欢迎来到测试一区！\\n本次更新了游戏数据，资源版本 1.1.0。", all);
    }

    // A content folder like Resources/ but without Data, beside a link to stubs/ (the settings reach
    // the resource server as file://../stubs/ResourceServer/).
    static string ContentWithoutData(string device)
    {
        string repo = TestGame.RepoRoot();
        string content = Path.Combine(device, "Resources");
        Directory.CreateDirectory(content);
        foreach (string entry in Directory.GetFileSystemEntries(Path.Combine(repo, "Resources")))
        {
            if (Path.GetFileName(entry) == "Data") continue;
            string link = Path.Combine(content, Path.GetFileName(entry));
            if (Directory.Exists(entry)) Directory.CreateSymbolicLink(link, entry);
            else File.CreateSymbolicLink(link, entry);
        }
        Directory.CreateSymbolicLink(Path.Combine(device, "stubs"), Path.Combine(repo, "stubs"));
        return content;
    }

    // Runs the player (built beside the tests) on the commands; its standard output, line by line.
    static List<string> Play(string device, string content, params string[] commands)
    {
        ProcessStartInfo start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet");
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
        start.ArgumentList.Add("--settings");
        start.ArgumentList.Add("run_param_download");
        start.ArgumentList.Add(content);
        start.Environment["TMPDIR"] = device;
        start.RedirectStandardInput = true;
        start.RedirectStandardOutput = true;
        start.RedirectStandardError = true;
        using (Process player = Process.Start(start))
        {
            Task<string> output = player.StandardOutput.ReadToEndAsync();
            Task<string> errors = player.StandardError.ReadToEndAsync();
            foreach (string command in commands)
            {
                player.StandardInput.WriteLine(command);
            }
            player.StandardInput.Close();
            bool ended = player.WaitForExit(60000);
            if (!ended)
            {
                player.Kill(true);
            }
            Assert.True(ended, "the player did not end:\n" + output.Result + errors.Result);
            return new List<string>(output.Result.Split('\n', StringSplitOptions.TrimEntries));
        }
    }
}
