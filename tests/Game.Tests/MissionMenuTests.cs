/*
 * Runs the mission bundle loader against real files. The static constructor writes three 1000-byte
 * files into a temporary folder and points AssetBundleLoader.baseUrl at it. Download then pumps
 * frames until the loader's end or failure callback fires. Other tests cover progress reporting, a
 * missing bundle, the index bar's blocks and act markers, and the change button's pop-in.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using static Scenes;

public class MissionMenuTests : SceneTest
{
    static readonly string folder = Directory.CreateTempSubdirectory("bundles").FullName;

    static MissionMenuTests()
    {
        foreach (string name in new[] { "m1", "gunA", "gunB" })
            File.WriteAllBytes(Path.Combine(folder, name), new byte[1000]);
        AssetBundleLoader.baseUrl = "file://" + folder;
    }

    /// <summary>Frames until the loader ends or fails; the download itself runs in real time.</summary>
    static string Download(MenuMissionBundleLoader loader, List<float> progress)
    {
        string result = null;
        loader.downloadRoutineDelegate = (l, p) => progress.Add(p);
        loader.downloadEndDelegate = l => result = "end";
        loader.downloadFailedDelegate = l => result = "failed: " + l.failedError;
        loader.Download();
        // Gives up after 2000 rounds of a 5 ms sleep plus one frame, roughly ten seconds, and
        // returns null if neither callback has fired.
        for (int i = 0; i < 2000 && result == null; i++)
        {
            Thread.Sleep(5);
            StandIn.Frame(Dt);
        }
        return result;
    }

    [Fact]
    public void DownloadsTheMissionAndGunBundlesInTurnThenFindsThemCached()
    {
        Profile.Gun1Name = "gunA";
        Profile.Gun2Name = "gunB";
        MenuMissionBundleLoader loader = MenuMissionBundleLoader.GetLoader("m1,ui_common");
        Assert.True(loader.shouldDownload);
        List<float> progress = new List<float>();
        Assert.Equal("end", Download(loader, progress));
        // Three bundles are counted: m1, gunA and gunB. The folder has no ui_common file, yet the
        // loader still ends rather than failing.
        Assert.Equal(3, loader.downloaded);
        Assert.Equal(progress.OrderBy(p => p), progress);
        // Progress counts finished bundles over the total, so three bundles give the steps 0, 1/3
        // and 2/3, never falling.
        Assert.Equal(new[] { 0f, 1 / 3f, 2 / 3f }, progress.Distinct());
        Assert.True(Object.FindObjectsOfType<AssetBundleLoader>().All(l => l.bundle.unloaded));

        MenuMissionBundleLoader again = MenuMissionBundleLoader.GetLoader("m1,ui_common");
        // The same key now finds its bundles cached, so nothing is due for download.
        Assert.False(again.shouldDownload);
        loader.ReleaseAndDestroy();
        again.ReleaseAndDestroy();
        Assert.Empty(Object.FindObjectsOfType<MenuMissionBundleLoader>());
    }

    [Fact]
    public void ProgressAddsTheCurrentBundlesShareToTheFinishedOnes()
    {
        Profile.Gun1Name = Profile.Gun2Name = string.Empty;
        MenuMissionBundleLoader loader = MenuMissionBundleLoader.GetLoader("p1,p2,p3,p4");
        List<float> progress = new List<float>();
        loader.downloadRoutineDelegate = (l, p) => progress.Add(p);
        // Marking one bundle finished makes p2 the current download, so half of p2 reports (1 +
        // 0.5) / 4 = 0.375.
        loader.downloaded = 1;
        loader.Download();
        AssetBundleLoader current = Object.FindObjectsOfType<AssetBundleLoader>().Single(l => l.bundleName == "p2");
        current.loadRoutine(current, 0.5f);
        Assert.Equal(0.375f, progress.Last());
    }

    [Fact]
    public void AMissingBundleEndsInTheFailureCallbackWithItsError()
    {
        Profile.Gun1Name = Profile.Gun2Name = string.Empty;
        MenuMissionBundleLoader loader = MenuMissionBundleLoader.GetLoader("missing,m1");
        string result = Download(loader, new List<float>());
        Assert.StartsWith("failed: ", result);
        Assert.Contains("missing", result);
        Assert.False(loader.isDownloading);
        // The first bundle fails, so m1 is never counted.
        Assert.Equal(0, loader.downloaded);
    }

    [Theory]
    [InlineData(2, 2)]
    [InlineData(7, -1)]
    public void IndexBarLightsOnlyTheBlockAtTheIndex(int index, int lit)
    {
        MenuMissionIndexBar bar = IndexBar();
        // The bar has five blocks. Index 7 lies past them and lights none, which the case shows as
        // lit = -1.
        bar.SetIndex(index);
        for (int i = 0; i < 5; i++)
            Assert.Equal(i == lit ? "block_light" : "block_dark", bar.sprites[i].spriteName);
    }

    [Fact]
    public void ActMarkersShowOnlyActsThatExistAndThePlayerHasPlayed()
    {
        MenuMissionIndexBar bar = IndexBar();
        MissionActPlayerDatas.Add(new MissionActPlayerData { ACT_ID = MissionActDatas.Get("1").ACT_ID });
        Assert.Null(MissionActDatas.Get("4"));
        bar.ResetActState();
        // Only act 1 has player data and act 4 has no act data; the expected result is that only
        // the second of the five markers is active.
        Assert.Equal(new[] { false, true, false, false, false }, bar.actSprites.Select(s => s.gameObject.activeSelf));
    }

    [Fact]
    public void ChangeButtonFadesInAndPopsWithOneOvershoot()
    {
        MenuMissionChangeButton button = ChangeButton();
        button.Show();
        button.SetText("Next");
        List<float> scales = new List<float>();
        Run(0.625f, 1, () => scales.Add(button.transform.localScale.x));
        Assert.Equal(1f, button.GetComponent<UIPanel>().alpha);
        // The scale overshoots past 1.3 once before settling at 1.
        Assert.True(scales.Max() > 1.3f);
        Assert.Equal(1f, scales.Last(), 4);
        Assert.Equal("Next", button.label.text);

        // A second Show resets alpha and scale to 0 at once.
        button.Show();
        Assert.Equal(0f, button.GetComponent<UIPanel>().alpha);
        Assert.Equal(0f, button.transform.localScale.x);
    }
}
