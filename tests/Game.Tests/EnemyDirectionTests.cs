/*
 * Checks the enemy-direction menu, which shows one marker per zombie in
 * StgZombieBornDealer.zombies and a turn button while some zombie lies behind the camera. Clicking
 * the button swings the camera toward the nearest such zombie. Each test places zombies, advances
 * time with Run, then reads the markers and the camera yaw.
 */
using System;
using UnityEngine;
using Xunit;
using static Scenes;

public class EnemyDirectionTests : SceneTest
{
    static GameMenuEnemyDirectionView[] Views() => UnityEngine.Object.FindObjectsOfType<GameMenuEnemyDirectionView>();

    static float Yaw() => GameCameraController.INSTANCE.mainCameraTrans.localEulerAngles.y;

    [Fact]
    public void MarksEachZombieAndTurnsToTheNearestBeyondEightyDegrees()
    {
        GameMenuEnemyDirection menu = EnemyDirection();
        Zombie(10, 0);
        Zombie(-3, -1);
        Zombie(0, 20);
        Run(1.0625f);
        GameMenuEnemyDirectionView[] views = Views();
        // The expected angles equal minus atan2(x, z) in degrees, so (10, 0) gives -90 and (-3,
        // -1) gives 108.43; that zombie's distance is the square root of 10, 3.16.
        Assert.Equal(new[] { -90f, 108.43f, 0f }, Array.ConvertAll(views, v => MathF.Round(v.targetAngle, 2)));
        Assert.Equal(new[] { 10f, 3.16f, 20f }, Array.ConvertAll(views, v => MathF.Round(v.dist, 2)));
        Assert.Equal(108.43f, views[1].transform.localEulerAngles.z, 2);
        Assert.True(menu.turnButtonObj.activeSelf);

        menu.TurnClick();
        Run(0.25f);
        // A quarter second in, the yaw only has to have moved part of the way. After half a second
        // it must be within ten degrees of -108.43, which also puts that marker within ten degrees
        // of straight ahead.
        Assert.InRange(Yaw(), -118.5f, -40f);
        Run(0.25f);
        Assert.InRange(Yaw(), -118.5f, -98.4f);
        Assert.InRange(Views()[1].targetAngle, -10, 10);
    }

    [Fact]
    public void HidesMarkersOfGoneZombiesAndTheButtonWhenNoneIsBehind()
    {
        GameMenuEnemyDirection menu = EnemyDirection();
        Zombie(0, 20);
        Transform behind = Zombie(0, -5);
        Run(Dt);
        Assert.Equal(2, Views().Length);
        Assert.True(menu.turnButtonObj.activeSelf);

        StgZombieBornDealer.zombies.Remove(behind);
        Run(Dt);
        Assert.Single(Views());
        Assert.False(menu.turnButtonObj.activeSelf);

        // A zombie added after the removal gets a marker on the next frame.
        Zombie(5, 0);
        Run(Dt);
        Assert.Equal(2, Views().Length);
    }

    [Fact]
    public void IgnoresASecondTurnWithinASecond()
    {
        GameMenuEnemyDirection menu = EnemyDirection();
        Zombie(-10, 0);
        Run(1.0625f);
        menu.TurnClick();
        Run(0.5f);
        float turned = Yaw();
        // This click comes 0.5 s after the first and is ignored; the next one comes 1.0625 s after
        // the first and turns the camera again.
        menu.TurnClick();
        Run(0.5f);
        Assert.Equal(turned, Yaw());

        Run(0.0625f);
        menu.TurnClick();
        Run(0.5f);
        Assert.NotEqual(turned, Yaw());
    }
}
