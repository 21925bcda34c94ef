using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the example's program inside a test: statics reset as Unity's domain reload resets them, a
/// temporary data folder, the example's scenes from Loading to Shop.
/// </summary>
static class Game
{
    public const string CurrencyKey = "PUT SOME PLAYER PREFS KEY HERE";
    public const string Row = "ShopWindow/ScrollRect/Upgrades/UpgradeElement(Clone)";
    public const string Card = "ShopWindow/ScrollRect/Items/ItemElement(Clone)";

    public static string DataPath;

    /// <summary>
    /// A new program with an empty data folder.
    /// </summary>
    public static void Fresh()
    {
        Reload();
        DataPath = Path.Combine(Path.GetTempPath(), "shop-test-" + Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = DataPath;
    }

    /// <summary>
    /// Quits (the prefs are saved, as on quit) and reloads; Start runs the program again.
    /// </summary>
    public static void Quit()
    {
        PlayerPrefs.Save();
        Reload();
        Application.persistentDataPath = DataPath;
    }

    public static void Start(string configUrl = Scenes.NoCloud)
    {
        Scenes.Register(configUrl);
        Application.LoadLevel("Loading");
        Player.Wait(0.5f);
    }

    public static T Get<T>(string path) => Player.Find(path).GetComponent<T>();

    public static string Text(string path) => Get<Text>(path).text;

    public static bool Active(string path) => Player.Find(path).activeInHierarchy;

    /// <summary>
    /// Every static of the game's scripts and of the stand-ins back to its first value.
    /// </summary>
    static void Reload()
    {
        foreach (var type in new[] { typeof(InventoryManager), typeof(Player) }.SelectMany(assembly => assembly.Assembly.GetTypes()).Where(type => !type.ContainsGenericParameters))
        {
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(field => !field.IsLiteral && !field.IsInitOnly))
                field.SetValue(null, null);
            // The field initializers run again, as on a fresh load of the assembly.
            if (type.TypeInitializer != null)
                unsafe { ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())(); }
        }
    }
}
