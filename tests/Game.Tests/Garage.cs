// The garage scene as it holds its objects: the garage tables, four car models with their upgrade
// parts, the garage screen's widgets and the store prefab.
using System.Collections.Generic;
using UnityEngine;
using static Scenes;

/// <summary>
/// Builds the garage scene and returns its screen with every public widget field filled.
/// </summary>
public static class Garage
{
    /// <summary>
    /// Makes count child parts named name plus index, such as W0 to W4, each with a MeshRenderer,
    /// returned in index order so list position i holds the part named i.
    /// </summary>
    public static List<GameObject> Parts(Transform parent, string name, int count)
    {
        var list = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            var part = Node(name + i, parent, false);
            part.AddComponent<MeshRenderer>();
            list.Add(part);
        }
        return list;
    }

    // A car model with CarUpgrades: five weapons, three levels of engine, armor, bumper and spikes.
    public static CarUpgrades Model(Transform parent)
    {
        var cu = Node<CarUpgrades>("Model", parent);
        cu.weaponList = Parts(cu.transform, "W", 5);
        cu.engineList = Parts(cu.transform, "E", 3);
        cu.armorList = Parts(cu.transform, "A", 3);
        cu.bumperList = Parts(cu.transform, "B", 3);
        cu.spikesList = Parts(cu.transform, "S", 3);
        return cu;
    }

    public static GarageSceneScript Build()
    {
        GarageSceneScript g = null;
        Engine.Build(() =>
        {
            Loader();
            var gs = Node<GarageScript>("Garage");
            // These are the prices the screen is given: the second and third car, the five weapons
            // with the first one free, and levels of the engine and of the first weapon.
            gs.car2Price = 5000;
            gs.car3Price = 20000;
            gs.weaponPrice = new[] { 0, 500, 1000, 1500, 2000 };
            gs.uEngine.upgradeName = "Engine";
            gs.uEngine.L1.uLevelName = "Turbo";
            gs.uEngine.L1.uLevelPrice = 300;
            gs.uEngine.L2.uLevelPrice = 3000;
            gs.uEngine.L3.uLevelPrice = 99999;
            gs.uW1.L1.uLevelName = "More ammo";
            gs.uW1.L1.uLevelPrice = 400;
            var root = Node<UIRoot>("UI Root").transform;
            g = Node<GarageSceneScript>("GarageScreen", root);
            for (int c = 1; c <= 4; c++)
            {
                var car = Node<GarageUpgradeScript>("car" + c);
                // Each of the four cars gets five upgrade types with empty level lists, plus a
                // full parts model.
                for (int t = 0; t < 5; t++) car.upgradesList.Add(new GarageUpgradeScript.UpgradesType { upgLevel = new List<GameObject>() });
                Model(car.transform);
                g.cars.Add(car);
            }
            // Every public UILabel, UIButton and UIProgressBar field of the screen gets a widget
            // named after the field, so a test can find it by that name.
            foreach (var f in typeof(GarageSceneScript).GetFields())
            {
                if (f.FieldType == typeof(UILabel)) f.SetValue(g, Label(f.Name, root));
                if (f.FieldType == typeof(UIButton)) f.SetValue(g, Button(f.Name, root));
                if (f.FieldType == typeof(UIProgressBar)) f.SetValue(g, Node<UIProgressBar>(f.Name, root));
            }
            // Five category and five level buttons, added in order.
            for (int i = 0; i < 5; i++)
            {
                g.btnCategories.Add(Button("Category" + i, root));
                g.btnLevels.Add(Button("Level" + i, root));
            }
            // The store prefab comes from the shared Store asset.
            g.store = Engine.Asset(Store);
        });
        Engine.Frame();
        return g;
    }
}
