/*
 * Times the sniper victory screen's reveal and its reward labels, and checks CameraShakeEffect's
 * bounds. Both tests set Time.timeScale to 0, so the animations have to advance on real time.
 */
using UnityEngine;
using Xunit;
using static Scenes;

public class SniperEndTests : SceneTest
{
    [Theory]
    [InlineData(CMissionName.Sniper, 100, 20, 5, "100v 20c 5c 100v25c")]
    [InlineData(CMissionName.ACTIVITY, 7, 3, 1, "7s 3s 1s 7v4c")]
    public void RevealsTheScreenInOrderAndCountsUpTheRewards(CMissionName mission, int missionReward, int killReward, int headshotReward, string labels)
    {
        GameMenuEndSniperSucceed menu = SniperEnd();
        Time.timeScale = 0;
        menu.missionName = mission;
        menu.SetReward(missionReward, killReward, headshotReward);
        string[] order = { "bloodBg", "count", "title", "particle", "continue" };
        float[] shownAt = new float[order.Length];
        // Records when each part first becomes active, in realtimeSinceStartup; zero means the
        // part has not been seen yet.
        Run(4, 0, () =>
        {
            for (int i = 0; i < order.Length; i++)
                if (shownAt[i] == 0 && Parts(menu)[i].activeSelf) shownAt[i] = Time.realtimeSinceStartup;
        });
        Assert.Equal(new[] { Dt, 0.25f, 1.203125f, 1.40625f, 3f }, shownAt);
        AudioSource audio = AudioManager.INSTANCE.GetComponent<AudioSource>();
        Assert.True(audio.isPlaying);
        Assert.Equal("BG/succeed", audio.clip.name);
        Assert.Equal(30, menu.particleSys.particleCount);
        // The last label pairs the mission reward with the sum of the other two rewards: 20 + 5 =
        // 25 and 3 + 1 = 4.
        Assert.Equal(labels, Labels(menu));
    }

    [Fact]
    public void ShakeStepsFallToZeroAndComeBackToTheStart()
    {
        CameraShakeEffect shake = new GameObject("title").AddComponent<CameraShakeEffect>();
        Vector3 start = new Vector3(0, 200, 0);
        shake.transform.localPosition = start;
        Time.timeScale = 0;
        shake.StartShake(15, 15, 0, 0.0625f, 4, 4);
        for (int step = 1; step <= 8; step++)
        {
            Run(0.0625f);
            Vector3 offset = shake.transform.localPosition - start;
            // The first four steps may use the full 15 units. After that the bound shrinks by a
            // fifth per step, so step 6 allows 15 × 3/5 = 9.
            float range = step <= 4 ? 15 : 15 * (1 - (step - 4) / 5f);
            Assert.InRange(offset.x, -range, range);
            Assert.InRange(offset.y, -range, range);
            Assert.Equal(0, offset.z);
        }
        Run(0.0625f);
        // A ninth step returns the object exactly to its starting position.
        Assert.Equal(start, shake.transform.localPosition);
    }
}
