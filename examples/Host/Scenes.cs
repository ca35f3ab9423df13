// What the game's scenes and prefabs would hold, built in code with the scripts' fields wired, and
// the frame loop that runs them. The start uses these, and so do the tests.
using System;
using C_SCREEN_EFFECT;
using UnityEngine;

public static class Scenes
{
    /// <summary>One frame: a 64th of a second, so quarter seconds fall on whole frames.</summary>
    public const float Dt = 1f / 64;

    /// <summary>Runs frames for that long, calling print every so many frames (every frame for 0).</summary>
    public static void Run(float seconds, int every = 0, Action print = null)
    {
        int frames = (int)Math.Round(seconds / Dt);
        for (int i = 1; i <= frames; i++)
        {
            StandIn.Frame(Dt);
            if (print != null && (every == 0 || i % every == 0)) print();
        }
    }

    public static ScreenEffect Camera() => new GameObject("MainCamera").AddComponent<ScreenEffect>();

    /// <summary>The success screen as its prefab holds it: every part inactive until the script shows it.</summary>
    public static GameMenuEndSniperSucceed SniperEnd()
    {
        GameObject root = new GameObject("GameMenuEndSniperSucceed");
        Func<string, Transform, GameObject> part = (name, parent) =>
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            return go;
        };
        GameMenuEndSniperSucceed menu = root.AddComponent<GameMenuEndSniperSucceed>();
        menu.bloodBgObj = part("bloodBg", root.transform);
        menu.countObj = part("count", root.transform);
        menu.titleObj = part("title", root.transform);
        menu.particleObj = part("particle", root.transform);
        menu.continueObj = part("continue", root.transform);
        foreach (GameObject go in Parts(menu)) go.SetActive(false);
        menu.particleSys = menu.particleObj.AddComponent<ParticleSystem>();
        menu.shakeEffect = menu.titleObj.AddComponent<CameraShakeEffect>();
        menu.titleObj.transform.localPosition = new Vector3(0, 200, 0);
        Func<string, string, TweenLabelNumber> counter = (name, suffix) =>
        {
            GameObject go = part(name, menu.countObj.transform);
            go.AddComponent<UILabel>();
            TweenLabelNumber tween = go.AddComponent<TweenLabelNumber>();
            tween.suffix = suffix;
            tween.enabled = false;
            return tween;
        };
        menu.missionCountTweener = counter("mission", string.Empty);
        menu.killCountTweener = counter("kill", "c");
        menu.headshotCountTweener = counter("headshot", "c");
        menu.totalCountTweener = counter("total", string.Empty);
        return menu;
    }

    public static GameObject[] Parts(GameMenuEndSniperSucceed menu) => new[] { menu.bloodBgObj, menu.countObj, menu.titleObj, menu.particleObj, menu.continueObj };

    public static string Labels(GameMenuEndSniperSucceed menu) => string.Join(" ", Array.ConvertAll(new[] { menu.missionCountTweener, menu.killCountTweener, menu.headshotCountTweener, menu.totalCountTweener }, c => c.cachedLabel.text));

    /// <summary>The player's camera at the origin facing +Z, and the direction ring with its sample marker.</summary>
    public static GameMenuEnemyDirection EnemyDirection()
    {
        GameObject camera = new GameObject("MainCamera");
        camera.AddComponent<GameCameraController>();
        GameMenuEnemyDirection menu = new GameObject("EnemyDirection").AddComponent<GameMenuEnemyDirection>();
        menu.centerRoot = camera.transform;
        GameObject sample = new GameObject("sampleView");
        sample.AddComponent<GameMenuEnemyDirectionView>();
        sample.SetActive(false);
        menu.sampleView = sample.transform;
        menu.turnButtonObj = new GameObject("turnButton");
        StgZombieBornDealer.zombies.Clear();
        return menu;
    }

    public static Transform Zombie(float x, float z)
    {
        GameObject zombie = new GameObject("zombie");
        zombie.transform.position = new Vector3(x, 0, z);
        StgZombieBornDealer.zombies.Add(zombie.transform);
        return zombie.transform;
    }

    /// <summary>A bar of five blocks and five act markers.</summary>
    public static MenuMissionIndexBar IndexBar()
    {
        MenuMissionIndexBar bar = new GameObject("MissionIndexBar").AddComponent<MenuMissionIndexBar>();
        bar.sprites = new UISprite[5];
        bar.actSprites = new UISprite[5];
        for (int i = 0; i < 5; i++)
        {
            bar.sprites[i] = new GameObject("block" + i).AddComponent<UISprite>();
            bar.actSprites[i] = new GameObject("act" + i).AddComponent<UISprite>();
        }
        return bar;
    }

    /// <summary>The change button, hidden, with its panel fade (0.3 s) and scale pop (0.5 s).</summary>
    public static MenuMissionChangeButton ChangeButton()
    {
        GameObject go = new GameObject("MissionChangeButton");
        MenuMissionChangeButton button = go.AddComponent<MenuMissionChangeButton>();
        go.AddComponent<UIPanel>().alpha = 0;
        button.panelTweener = go.AddComponent<TweenUIPanel>();
        button.panelTweener.duration = 0.3f;
        button.scaleTweener = go.AddComponent<TweenScale>();
        button.scaleTweener.duration = 0.5f;
        button.label = new GameObject("label").AddComponent<UILabel>();
        go.SetActive(false);
        return button;
    }
}
