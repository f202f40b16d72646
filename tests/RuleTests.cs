/*
 * Unit tests that call game classes directly: weapon level scaling and rounding, the disconnect
 * time window, score sorting, point-in-polygon, the saved rejoin state, object pooling and the
 * gold reward. They share the "engine" xUnit collection, so they do not run in parallel with one
 * another. They touch static state such as LiveStaticValue, CultureInfo.CurrentCulture and
 * ServiceDataManager.parameterDic.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules the jobs rest on, called in this process (the Unity stand-in needs no frame for them).
[Collection("engine")]
public class RuleTests
{
    [Fact]
    public void WeaponCalcScalesByLevelAndRoundsHalfAwayFromZero()
    {
        // Level 0 gives 0 and level 1 the base value; levels 2 and 3 add fixed percentages. The
        // radius goes 8 → 10 → 11.2 (+25%, +40%), the angle +10% and +15%, the height +20% and
        // +30%, and the hit +10% and +18%.
        Assert.Equal(new[] { 0f, 8f, 10f, 11.2f }, Levels(LiveWeaponCalc.GetFieldViewRadius, 8));
        Assert.Equal(new[] { 0f, 100f, 110f, 115f }, Levels(LiveWeaponCalc.GetFieldViewAngle, 100));
        Assert.Equal(new[] { 0f, 18f, 21.6f, 23.4f }, Levels(LiveWeaponCalc.GetFieldViewHeigh, 18));
        Assert.Equal(new[] { 0f, 10f, 11f, 11.8f }, Levels(LiveWeaponCalc.GetHitValue, 10));
        // Halves round away from zero: 1.25 → 1.3, -1.25 → -1.3, and 2.5 → 3 rather than the 2 of
        // banker's rounding.
        Assert.Equal(1.3f, LiveWeaponCalc.Round(1.25, 1));
        Assert.Equal(-1.3f, LiveWeaponCalc.Round(-1.25, 1));
        Assert.Equal(16.67f, LiveWeaponCalc.Round(16.6666, 2));
        Assert.Equal(3f, LiveWeaponCalc.Round(2.5, 0));
    }

    static float[] Levels(Func<int, float, float> calc, float value)
    {
        // Calls calc at levels 0 to 3 and rounds each result to three decimals, so float noise
        // such as 11.200001 still equals 11.2.
        return new[] { 0, 1, 2, 3 }.Select(level => (float)Math.Round(calc(level, value), 3)).ToArray();
    }

    [Fact]
    public void BiJiaoAcceptsADisconnectOnlyWithin14Seconds()
    {
        Assert.True(LiveDate.BiJiao(LiveDate.GetNowTime()));
        // The time must use the same "yyyy-MM-dd HH:mm:ss" text form. Fifteen seconds ago is
        // already outside the window, and an empty string is refused.
        Assert.False(LiveDate.BiJiao(string.Format("{0:yyyy-MM-dd HH:mm:ss}", DateTime.Now.AddSeconds(-15))));
        Assert.False(LiveDate.BiJiao(string.Empty));
    }

    [Fact]
    public void PlayerScoreSortsTheHighestFirst()
    {
        List<PlayerScore> scores = new List<PlayerScore> { new PlayerScore("a", 1), new PlayerScore("b", 5), new PlayerScore("c", 3) };
        // Sorts by PlayerScore's own comparison. Scores 1, 5, 3 come out in the order 5, 3, 1,
        // giving "bca".
        scores.Sort();
        Assert.Equal("bca", scores[0].name + scores[1].name + scores[2].name);
    }

    [Fact]
    public void PointInPolygonTellsInsideFromOutside()
    {
        PoisonCircleControl circle = new GameObject("circle").AddComponent<PoisonCircleControl>();
        Vector2[] square = { new Vector2(0, 0), new Vector2(10, 0), new Vector2(10, 10), new Vector2(0, 10) };
        // The square spans 0 to 10 on both axes. (5, 5) lies inside, (15, 5) to its right and (5,
        // -1) below.
        Assert.True(circle.IsPointInPolygon(new Vector2(5, 5), square));
        Assert.False(circle.IsPointInPolygon(new Vector2(15, 5), square));
        Assert.False(circle.IsPointInPolygon(new Vector2(5, -1), square));
    }

    [Fact]
    public void SavedRejoinStateRoundTrips()
    {
        LiveWeaponBase gun = new GameObject("gun").AddComponent<LiveWeaponGun1>();
        gun.weaponId = "1001";
        gun.weaponLevel = 2;
        gun.bullteCountCurr = 7;
        LiveStaticValue.SetPlayerProps(new List<PlayerProp> { new PlayerProp("0001", 3) }, new List<LiveWeaponBase> { gun });
        LiveStaticValue.SetPlayerPosi(new Vector3(1.5f, 0, -2));
        LiveStaticValue.SetClientReconnectAndRejoin(true);
        List<ReConnProp> props = LiveStaticValue.GetPlayerPropsList();
        // Props come first as "id count 0". The weapon follows as "id level bullets", here 1001 at
        // level 2 with 7 bullets.
        Assert.Equal("0001 3 0|1001 2 7", string.Join("|", props.ConvertAll(p => p.propId + " " + p.count + " " + p.otherValue)));
        Assert.Equal(new Vector3(1.5f, 0, -2), LiveStaticValue.GetPlayerPosi());
        Assert.True(LiveStaticValue.GetClientReconnectAndRejoin());
        // GetPlayerProps maps the weapon id to its level.
        Assert.Equal(2, LiveStaticValue.GetPlayerProps()["1001"]);

        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        // Saves and restores the position under a culture that writes "," as the decimal
        // separator. The original culture is put back before the assert, so a failure cannot leave
        // the process culture changed for later tests.
        CultureInfo.CurrentCulture = comma;
        LiveStaticValue.SetPlayerPosi(new Vector3(1.5f, 0, -2));
        Vector3 restored = LiveStaticValue.GetPlayerPosi();
        CultureInfo.CurrentCulture = culture;
        Assert.Equal(new Vector3(1.5f, 0, -2), restored);
    }

    [Fact]
    public void PoolsHandBackAReturnedObject()
    {
        LiveLocalPool local = new GameObject("local").AddComponent<LiveLocalPool>();
        GameObject first = local.Instantiate("Net_Other/BulletGun2", Vector3.zero, Quaternion.identity);
        // Destroy on the pool deactivates the object. The next Instantiate of the same path hands
        // back that same object, active again and moved to the new position. A further call gets a
        // different object, since nothing is left to reuse.
        local.Destroy(first);
        Assert.False(first.activeInHierarchy);
        Assert.Same(first, local.Instantiate("Net_Other/BulletGun2", Vector3.one, Quaternion.identity));
        Assert.True(first.activeInHierarchy);
        Assert.NotSame(first, local.Instantiate("Net_Other/BulletGun2", Vector3.one, Quaternion.identity));
        Assert.Equal(Vector3.one, first.transform.position);
    }

    [Theory]
    [InlineData(2, 4, 30)]
    [InlineData(1, 3, 40)]
    [InlineData(0, 2, 40)]
    [InlineData(3, 1, 90)]
    public void GoldIsTheMinimumPerKillPlusThePlacing(int kills, int alive, int gold)
    {
        // Seeds the four gold parameters, so the expected sums come only from the values written
        // here.
        foreach (string[] p in new[] { new[] { "LIVE_GOLD_MIN", "10" }, new[] { "LIVE_GOLD_THI", "20" }, new[] { "LIVE_GOLD_SEC", "30" }, new[] { "LIVE_GOLD_FIR", "50" } })
        {
            ServiceDataManager.parameterDic[p[0]] = float.Parse(p[1]);
        }
        LiveGameManager manager = new GameObject("manager").AddComponent<LiveGameManager>();
        manager.playerKillCount = kills;
        manager.playerLiveCount = alive;
        // CalcResult is private, so it is called through reflection. Invoke returns the result
        // boxed, and it is compared with the expected gold.
        Assert.Equal(gold, typeof(LiveGameManager).GetMethod("CalcResult", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(manager, null));
    }
}
