/*
 * Starts the game under different saved and remote states and checks what InventoryManager loads.
 * One test serves a changed config over a local HTTP server and then restarts twice to show the
 * load order: first the download, which is also written to the data folder, then that cached file,
 * then the copy in Resources. The other tests seed PlayerPrefs with saved levels and owned items,
 * or read config values through the manager.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void Start_opens_the_shop_with_the_inventory_loaded()
    {
        Game.Fresh();
        PlayerPrefs.SetInt(Game.CurrencyKey, 250);
        Game.Start();

        Assert.Equal("Shop", Application.loadedLevelName);
        foreach (var id in new[] { "sword", "axe", "blaster" })
            Assert.Equal(id, InventoryManager.instance.GetItemInfo(id).ItemId);
        Assert.Equal("250", Game.Text("HeaderBar/Currency"));
    }

    [Fact]
    public void Config_comes_from_the_cloud_else_the_cached_file_else_the_bundled_one()
    {
        // Binding to port 0 lets the OS pick a free port; the listener is stopped so that
        // HttpListener can take the same port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        // The served config differs from the bundled one only in the small gold bundle, 700
        // against 600, so the asserts can tell which source was loaded.
        string cloud = File.ReadAllText("Resources/inventory-config.json").Replace("\"bundleValue\": 600", "\"bundleValue\": 700");
        using (var server = new HttpListener())
        {
            server.Prefixes.Add($"http://127.0.0.1:{port}/");
            server.Start();
            // The server answers a single request, because GetContext runs only once.
            Task.Run(() =>
            {
                var context = server.GetContext();
                context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(cloud));
                context.Response.Close();
            });

            Game.Fresh();
            // Start has to finish the download inside the using block, because the server is
            // disposed when the block ends.
            Game.Start($"http://127.0.0.1:{port}/inventory-config.json");
        }
        string cached = Path.Combine(Game.DataPath, "inventory-config.json");
        Assert.Equal(700, InventoryManager.instance.GetBundle("gold_small").BundleValue);
        Assert.Equal(cloud, File.ReadAllText(cached));

        // Restarting without a URL reads the file cached by the first start, so the value stays
        // 700; once that file is deleted, the bundled 600 returns.
        Game.Quit();
        Game.Start();
        Assert.Equal(700, InventoryManager.instance.GetBundle("gold_small").BundleValue);

        File.Delete(cached);
        Game.Quit();
        Game.Start();
        Assert.Equal(600, InventoryManager.instance.GetBundle("gold_small").BundleValue);
    }

    [Fact]
    public void Saved_upgrade_levels_and_owned_items_come_back_on_start()
    {
        Game.Fresh();
        var level3 = new PlayerUpgradeData();
        level3.LevelUpTo(3);
        // Only health at level 3 and the axe are saved, yet the asserts expect damage at level 1
        // and the sword owned, while the blaster is not owned.
        PlayerPrefs.SetString("inventory-config", JsonConvert.SerializeObject(new[] { new PlayerUpgradeData("health", level3) }));
        PlayerPrefs.SetString("items-saved-data", JsonConvert.SerializeObject(new[] { "axe" }));
        Game.Quit();
        // The cached config leaves out the bundles list.
        File.WriteAllText(Path.Combine(Game.DataPath, "inventory-config.json"), File.ReadAllText("Resources/inventory-config.json").Replace("\"BundlesInfo\"", "\"OtherList\""));
        Game.Start();

        Assert.Equal(3, InventoryManager.instance.GetPlayerUpgradeInfo("health").CurrentUpgradeLevel);
        Assert.Equal(1, InventoryManager.instance.GetPlayerUpgradeInfo("damage").CurrentUpgradeLevel);
        Assert.True(InventoryManager.instance.IsItemOwned("axe"));
        Assert.True(InventoryManager.instance.IsItemOwned("sword"));
        Assert.False(InventoryManager.instance.IsItemOwned("blaster"));
    }

    [Fact]
    public void Game_code_reads_the_values_of_the_config()
    {
        Game.Fresh();
        Game.Start();

        // Health at level 1 reads 12, matching the +12 in the shop row.
        Assert.Equal(12, InventoryManager.instance.GetCurrentValueForUpgrade("health"));
        Assert.Equal(240, InventoryManager.instance.GetPlayerUpgradeInfo("health").GetPriceForLevel(3));
        Assert.Equal(22, InventoryManager.instance.GetItemInfo("axe").GetValueForParameter("damage"));
    }
}
