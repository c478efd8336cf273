/*
 * Defines the playable maps with their localized names and unlock prices. Each map's unlocked
 * state is stored in the player's ownedMaps table, and player data is saved on every change. One
 * catalogue of three maps is built lazily and shared. BuyMap deducts the cash, marks the map
 * unlocked, refreshes the map UI and tracks an analytics event, or shows the not-enough-money
 * popup instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class Map : object
{
    public enum eMapId
    {
        city = 1,
        desert = 2,
        winter = 3,
        ANY = 4
    }

    public eMapId MapId;

    string name;

    public int UnlockCash;

    public Map(eMapId mapId, string name, int unlockCash)
    {
        MapId = mapId;
        this.name = name;
        UnlockCash = unlockCash;
        // Free maps unlock as soon as they are constructed. This reads CGame.Instance.player, so
        // the player must exist before Maps is first read.
        if( !IsUnlocked && UnlockCash == 0)
        {
            IsUnlocked = true;
        }
    }

    public string Name
    {
        get
        {
            return Localization.Localize(name);
        }
    }

    public bool IsUnlocked
    {
        get
        {
            // A map missing from ownedMaps counts as locked.
            return CGame.Instance.player.ownedMaps.ContainsKey(MapId) ? CGame.Instance.player.ownedMaps[MapId] : false;
        }
        set
        {
            CGame.Instance.player.ownedMaps[MapId] = value;
            // Every assignment is saved immediately.
            CGame.Instance.player.SaveData();
        }
    }

    private static List<Map> _maps;
    public static List<Map> Maps
    {
        get
        {
            // Built once on first access; desert costs 0, so it unlocks itself here.
            if (_maps == null)
            {
                _maps = new List<Map>();
                _maps.Add(new Map(eMapId.desert, "MAPGUI_desert", 0));
                _maps.Add(new Map(eMapId.city, "MAPGUI_city", 20000));
                _maps.Add(new Map(eMapId.winter, "MAPGUI_tundra", 50000));
            }
            return _maps;
        }
    }



    public static Map GetMap(eMapId mapId)
    {
        foreach (Map m in Maps)
        {
            if (m != null && m.MapId == mapId)
                return m;
        }
        return null;
    }

    public void BuyMap()
    {
        // Having exactly the price is enough. For example, 20000 cash buys the city and leaves 0.
        if (CGame.Instance.player.Cash >= UnlockCash)
        {
            CGame.Instance.player.Cash -= UnlockCash;
            IsUnlocked = true;
            CGame.popupLayer.RefreshMapGUI();

            PluginManager.analytics.TrackEvent(eEvent.buy_map, new Dictionary<string, string>() { { "value", MapId.ToString() } }, false);
        }
        else
        {
            CGame.popupLayer.ShowNotEnoughMoneyGUI();
        }
    }
}
