// The host's part in a mission: the mission's objects in the level, the drive into its trigger, the
// Start click, and the fighting the player does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Level;
using static Scenes;

public abstract class Missions : World
{
    protected static readonly Vector3 Spot = new Vector3(0, 0, 30);

    // Opens the level with the mission as Mission_id, the current story mission, and starts it;
    // with `cancel`, the first offer is cancelled and the car drives out and back in first.
    protected static T Play<T>(int id, Action<T> setup, List<GameObject> prefabs = null, bool cancel = false) where T : Component
    {
        MyGameSaver.CMission = id;
        MyGameSaver.PlayerMoney = 0;
        T m = null;
        Open(all =>
        {
            m = LevelTests.Mission<T>(all, "Mission_" + id);
            m.transform.position = Spot;
            setup(m);
        }, null, prefabs);
        DriveTo(Spot);
        if (cancel)
        {
            Click("BtnMCancel");
            DriveTo(Vector3.zero);
            DriveTo(Spot);
        }
        Assert.True(Shown("PanelMission"));
        Click("BtnMStart");
        Engine.Frame();
        return m;
    }

    protected static void Done(int id, int money = 1000)
    {
        Assert.True(Shown("PanelMissionC"));
        Assert.Equal(id + 1, MyGameSaver.CMission);
        Assert.True(MyGameSaver.PlayerMoney >= money);
    }

    protected static void Failed() { Assert.True(Shown("PanelMissionF")); }

    // Shoots every enemy in the level, round after round, as waves come in.
    protected static void Kill(int rounds = 6)
    {
        for (int i = 0; i < rounds; i++)
        {
            foreach (var e in UnityEngine.Object.FindObjectsOfType<AICControllerBase>().Where(e => e.CompareTag("Enemy")))
                e.SendMessage("GetDamage", 1000);
            Engine.Seconds(1.2f);
        }
    }

    // A group of spawn markers, inactive until its mission starts them.
    protected static GameObject Group(Transform parent, string name, GameObject enemy, int count, bool active = false)
    {
        var g = Node(name, parent, active);
        for (int i = 0; i < count; i++) Marker(enemy, g.transform).transform.position = Spot + new Vector3(i * 3 - 3, 0, 15);
        return g;
    }

    protected static List<GameObject> Wave(GameObject enemy, int count)
    {
        var prefab = ZType(enemy);
        return Enumerable.Repeat(prefab, count).ToList();
    }

    protected static HealthBar Bar(Transform parent)
    {
        var hb = Node<HealthBar>("HealthBar", parent);
        Node<SpriteRenderer>("Bar", hb.transform);
        return hb;
    }

    protected static ArrowAnimation Arrow(Transform parent) { return Node<ArrowAnimation>("arrow_2", parent); }

    protected static GameObject Hud()
    {
        return Engine.Asset(() =>
        {
            var ct = Node("Timer");
            Label("Time", ct.transform);
            Node<UIProgressBar>("Bar", ct.transform);
            return ct;
        });
    }

    // A target to blow up: a bar, an arrow, map objects, a model and a part that takes the hits.
    protected static T Target<T, TPart>(Transform parent, Vector3 at) where T : Component where TPart : Component
    {
        var t = Node<T>("Target", parent);
        t.transform.position = at;
        Arrow(t.transform);
        Bar(t.transform);
        Node("MapObjects", t.transform);
        var model = Node("model", t.transform);
        model.AddComponent<MeshRenderer>();
        Node<TPart>("Part", model.transform);
        return t;
    }

    protected static Transform Way(Transform parent, int count, Vector3 from, Vector3 step)
    {
        var wp = Node("Waypoints", parent).transform;
        for (int i = 0; i < count; i++) Node("P" + i, wp).transform.position = from + step * i;
        return wp;
    }
}
