// The start: does Unity's part and no more. It builds what the scene or prefab would hold (Scenes),
// runs frames of the stand-in loop, plays the caller or the player from its command line, and
// prints what the game's scripts produce.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using C_SCREEN_EFFECT;
using UnityEngine;
using static Scenes;

static class Program
{
    const int FramesPerQuarter = 16;

    const string Usage = @"usage:
  effect NAME [NAME ...] SECONDS [--replay]
      NAME: Shield SingleDark Slomo1 Slomo2 Slomo3 Test UnderIce UnderWater Video
  sniper-end ACTIVITY|Sniper MISSION_REWARD KILL_REWARD HEADSHOT_REWARD
  enemy-direction X,Z [X,Z ...] [--turn]
  mission-bundles BASE_URL BUNDLES [GUN1 [GUN2]]   (BUNDLES comma-separated)
  mission-bar INDEX [ACT_ID ...]
  mission-change TEXT";

    class UsageException : Exception { }

    static int Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        try
        {
            switch (args.Length > 0 ? args[0] : string.Empty)
            {
                case "effect": Effect(args); break;
                case "sniper-end": SniperEnd(args); break;
                case "enemy-direction": EnemyDirection(args); break;
                case "mission-bundles": MissionBundles(args); break;
                case "mission-bar": MissionBar(args); break;
                case "mission-change": MissionChange(args); break;
                default: throw new UsageException();
            }
            return 0;
        }
        catch (UsageException)
        {
            Console.Error.WriteLine(Usage);
            return 2;
        }
    }

    static string Arg(string[] args, int i) => i < args.Length ? args[i] : throw new UsageException();

    static float Number(string text) => float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : throw new UsageException();

    static T Name<T>(string text) where T : struct, Enum => Enum.IsDefined(typeof(T), text) ? Enum.Parse<T>(text) : throw new UsageException();

    static string Now => (Math.Floor(Time.realtimeSinceStartup * 100) / 100).ToString("0.00") + "s";

    static void Effect(string[] args)
    {
        bool replay = Array.IndexOf(args, "--replay") > 0;
        int last = Array.FindLastIndex(args, a => a != "--replay");
        float seconds = Number(Arg(args, last));
        if (last < 2) throw new UsageException();
        CEffect[] types = Array.ConvertAll(args[1..last], Name<CEffect>);

        ScreenEffect screen = Camera();
        AbsEffect[] effects = new AbsEffect[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            effects[i] = screen.Push(types[i]);
            Console.WriteLine($"{Now} push {types[i]}");
        }
        AbsEffect top = effects[effects.Length - 1];
        Action print = () => Console.WriteLine($"{Now} {top.type}: {top.mat}");
        print();
        Run(replay ? seconds / 2 : seconds, FramesPerQuarter, print);
        if (replay)
        {
            Console.WriteLine($"{Now} click Replay");
            GUI.Click("Replay");
            Run(seconds / 2, FramesPerQuarter, print);
        }
        for (int i = effects.Length - 1; i >= 0; i--)
        {
            top = effects[i];
            Console.WriteLine($"{Now} pop {top.type}");
            screen.Pop();
            Run(screen.fadeOutTime, 8, print);
            if (i == 0) break;
            top = effects[i - 1];
            Console.WriteLine($"{Now} {top.type} shown again");
            Run(1, FramesPerQuarter, print);
        }
    }

    static void SniperEnd(string[] args)
    {
        CMissionName mission = Name<CMissionName>(Arg(args, 1));
        int[] rewards = new int[3];
        for (int i = 0; i < 3; i++)
            rewards[i] = int.TryParse(Arg(args, i + 2), out rewards[i]) ? rewards[i] : throw new UsageException();

        GameMenuEndSniperSucceed menu = Scenes.SniperEnd();
        Time.timeScale = 0;
        menu.missionName = mission;
        menu.SetReward(rewards[0], rewards[1], rewards[2]);
        HashSet<string> said = new HashSet<string>();
        Action<string> sayOnce = line =>
        {
            if (said.Add(line)) Console.WriteLine($"{Now} {line}");
        };
        Vector3 shake = menu.titleObj.transform.localPosition;
        string shown = Labels(menu);
        Run(4, 0, () =>
        {
            foreach (GameObject go in Parts(menu))
                if (go.activeSelf) sayOnce(go.name + " shown");
            AudioSource audio = AudioManager.INSTANCE.GetComponent<AudioSource>();
            if (audio.isPlaying) sayOnce("plays " + audio.clip.name);
            if (menu.particleSys.particleCount > 0) sayOnce(menu.particleSys.particleCount + " particles");
            if (menu.titleObj.transform.localPosition.ToString() != shake.ToString())
            {
                shake = menu.titleObj.transform.localPosition;
                Console.WriteLine($"{Now} shake: title at {shake}");
            }
            if (Labels(menu) != shown && Math.Round(Time.realtimeSinceStartup * 64) % 8 == 0)
            {
                shown = Labels(menu);
                Console.WriteLine($"{Now} counters: {shown}");
            }
        });
        Console.WriteLine($"end: {Labels(menu)}");
    }

    static void EnemyDirection(string[] args)
    {
        bool turn = Array.IndexOf(args, "--turn") > 0;
        GameMenuEnemyDirection menu = Scenes.EnemyDirection();
        Transform camera = GameCameraController.INSTANCE.mainCameraTrans;
        foreach (string point in args[1..])
        {
            if (point == "--turn") continue;
            string[] xz = point.Split(',');
            if (xz.Length != 2) throw new UsageException();
            Zombie(Number(xz[0]), Number(xz[1]));
        }
        if (StgZombieBornDealer.zombies.Count == 0) throw new UsageException();

        Action print = () =>
        {
            Console.WriteLine($"{Now} camera yaw {camera.localEulerAngles.y:0.0}");
            foreach (GameMenuEnemyDirectionView view in UnityEngine.Object.FindObjectsOfType<GameMenuEnemyDirectionView>())
                Console.WriteLine($"  marker: angle {view.targetAngle:0.0}, distance {view.dist:0.00}, rotation {view.transform.localEulerAngles}");
            Console.WriteLine($"  turn button {(menu.turnButtonObj.activeSelf ? "shown" : "hidden")}");
        };
        // The level has run a second before the player looks, as the turn debounce counts from the start.
        Run(1);
        StandIn.Frame(Dt);
        print();
        if (!turn) return;
        Console.WriteLine($"{Now} click turn");
        menu.TurnClick();
        Run(1);
        print();
        Console.WriteLine($"{Now} click turn again");
        menu.TurnClick();
        Console.WriteLine(camera.GetComponent<TweenRotation>().enabled ? "  turning again" : "  ignored: within a second of the last turn");
    }

    static void MissionBundles(string[] args)
    {
        AssetBundleLoader.baseUrl = Arg(args, 1);
        string bundles = Arg(args, 2);
        Profile.Gun1Name = args.Length > 3 ? args[3] : string.Empty;
        Profile.Gun2Name = args.Length > 4 ? args[4] : string.Empty;
        for (int round = 1; round <= 2; round++)
        {
            MenuMissionBundleLoader loader = MenuMissionBundleLoader.GetLoader(bundles);
            foreach (string name in loader.gameObject.name.Substring(loader.gameObject.name.IndexOf(':') + 1).Split(','))
                Console.WriteLine($"  {name}: {(LocalBundleConfigs.IsLocalBundle(name) ? "local" : AssetBundleLoader.IsCached(name) ? "cached" : "to fetch")}");
            Console.WriteLine($"should download: {loader.shouldDownload}");
            bool over = !loader.shouldDownload;
            string reported = null;
            loader.downloadRoutineDelegate = (l, p) =>
            {
                if (p.ToString("0.000") != reported) Console.WriteLine($"  progress {reported = p.ToString("0.000")}");
            };
            loader.downloadEndDelegate = l => { over = true; Console.WriteLine($"end: {l.downloaded} downloaded"); };
            loader.downloadFailedDelegate = l => { over = true; Console.WriteLine($"failed: {l.failedError}"); };
            if (loader.shouldDownload) loader.Download();
            // The download runs in real time behind the frames: give it up to half a minute.
            for (int i = 0; i < 6000 && !over; i++)
            {
                Thread.Sleep(5);
                StandIn.Frame(Dt);
            }
            loader.ReleaseAndDestroy();
            Console.WriteLine("released");
            if (loader.isDownloading || loader.failedError.Length > 0) return;
        }
    }

    static void MissionBar(string[] args)
    {
        int index = (int)Number(Arg(args, 1));
        MenuMissionIndexBar bar = IndexBar();
        foreach (string actId in args[2..])
            MissionActPlayerDatas.Add(new MissionActPlayerData { ACT_ID = (int)Number(actId) });
        bar.SetIndex(index);
        bar.ResetActState();
        for (int i = 0; i < 5; i++)
        {
            MissionActData act = MissionActDatas.Get(i.ToString());
            Console.WriteLine($"block {i}: {bar.sprites[i].spriteName}, act marker {(bar.actSprites[i].gameObject.activeSelf ? "shown" : "hidden")} (act {(act == null ? "none" : act.ACT_ID.ToString())})");
        }
    }

    static void MissionChange(string[] args)
    {
        string text = Arg(args, 1);
        MenuMissionChangeButton button = ChangeButton();
        button.Show();
        button.SetText(text);
        Action print = () => Console.WriteLine($"{Now} alpha {button.GetComponent<UIPanel>().alpha:0.00}, scale {button.transform.localScale}, label {button.label.text}");
        print();
        Run(0.625f, 4, print);
    }
}
