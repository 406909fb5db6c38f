/*
 * Creates the shop's items as ScriptableObject instances and stores them in ShopBase's three
 * arrays. Item sets the shared fields, using the title also as the name and description, and each
 * typed helper then sets its own set field. Shots and Teleports take their purchase type from the
 * store code: an empty code means coins, any code means real money. Coins are always priced in evo
 * points, while evo packs are always bought with real money at price 0.
 */
using UnityEngine;

namespace GameHost
{
    /// <summary>
    /// The shop's item assets, as ShopBase holds them: skills for coins (and the infinite ones and
    /// the permanent upgrades through the store), consumables for evo points or an ad, and the bank
    /// of evo-point packs and ad removal through the store.
    /// </summary>
    public static class ShopItems
    {
        public static void Fill(ShopBase shopBase)
        {
            // Twelve skills. The four bought with real money (infinite shots, infinite teleports,
            // ALWAYS BIG and DOUBLE BOOST) have price 0 and a store code. All the others are
            // priced in coins with no code.
            shopBase.skills = new ShopItemScrOb[]
            {
                Shots("1 SHOT", ShotSetType.OneShot, 10),
                Shots("5 SHOTS", ShotSetType.FiveShot, 40),
                Shots("10 SHOTS", ShotSetType.TenShot, 70),
                Shots("INFINITE SHOTS", ShotSetType.Infinity, 0, "infshots"),
                Teleports("1 TELEPORT", TeleportsSetType.OneTeleport, 10),
                Teleports("5 TELEPORTS", TeleportsSetType.FiveTeleport, 40),
                Teleports("10 TELEPORTS", TeleportsSetType.TenTeleport, 70),
                Teleports("INFINITE TELEPORTS", TeleportsSetType.Infinity, 0, "infteleports"),
                Size("BIG START", SizesSetType.BigOnce, PurchaseType.ForCoins, 100),
                Size("ALWAYS BIG", SizesSetType.BigForever, PurchaseType.ForRealMoney, 0, "startbigforever"),
                Speed("SPEED BOOST", SpeedSetType.Boost, PurchaseType.ForCoins, 150),
                Speed("DOUBLE BOOST", SpeedSetType.DoubleBoost, PurchaseType.ForRealMoney, 0, "speedboost"),
            };
            // LifesSetType.OneLife appears twice: once for 5 evo points and once for an ad at
            // price 0. Lifes and Coins pass no code, so inAppCode stays empty.
            shopBase.consumables = new ShopItemScrOb[]
            {
                Lifes("1 LIFE", LifesSetType.OneLife, PurchaseType.ForEvoPoints, 5),
                Lifes("ALL LIVES", LifesSetType.AllLifes, PurchaseType.ForEvoPoints, 15),
                Lifes("+1 MAX LIFE", LifesSetType.OneLifePermanent, PurchaseType.ForEvoPoints, 30),
                Lifes("1 LIFE FOR AN AD", LifesSetType.OneLife, PurchaseType.ForWatchAD, 0),
                Coins("600 COINS", CoinsSetType._600_coins, 10),
                Coins("1200 COINS", CoinsSetType._1200_coins, 18),
                Coins("3000 COINS", CoinsSetType._3000_coins, 40),
            };
            // Every entry has a store code. REMOVE ADS has no typed set field, so it is built
            // directly with the base type.
            shopBase.bankItems = new ShopItemScrOb[]
            {
                Evo("15 EVO POINTS", EvoPointsSetType._15_evoPoints, "evo15"),
                Evo("30 EVO POINTS", EvoPointsSetType._30_evoPoints, "evo30"),
                Evo("60 EVO POINTS", EvoPointsSetType._60_evoPoints, "evo60"),
                Evo("120 EVO POINTS", EvoPointsSetType._120_evoPoints, "evo120"),
                Evo("240 EVO POINTS", EvoPointsSetType._240_evoPoints, "evo240"),
                Item<ShopItemScrOb>("REMOVE ADS", ShopSetType.RemoveAds, PurchaseType.ForRealMoney, 0, "ads"),
            };
        }

        /// <summary>
        /// Generic, so each helper gets back its own subclass and can set that subclass's field.
        /// The code defaults to empty, which means no store code.
        /// </summary>
        static T Item<T>(string title, ShopSetType set, PurchaseType purchase, int price, string code = "") where T : ShopItemScrOb
        {
            T item = ScriptableObject.CreateInstance<T>();
            item.name = title;
            item.title = title;
            item.description = title;
            item.setType = set;
            item.purchaseType = purchase;
            item.price = price;
            item.inAppCode = code;
            return item;
        }

        static ShopItemScrOb Shots(string title, ShotSetType set, int price, string code = "")
        {
            // Shots("1 SHOT", OneShot, 10) has an empty code, so it becomes ForCoins at price 10.
            // The infinite item passes "infshots", so it becomes ForRealMoney at price 0.
            ShopItemScrob_Shots item = Item<ShopItemScrob_Shots>(title, ShopSetType.Shots, code == "" ? PurchaseType.ForCoins : PurchaseType.ForRealMoney, price, code);
            item.shotSet = set;
            return item;
        }

        static ShopItemScrOb Teleports(string title, TeleportsSetType set, int price, string code = "")
        {
            ShopItemScrob_Teleports item = Item<ShopItemScrob_Teleports>(title, ShopSetType.Teleports, code == "" ? PurchaseType.ForCoins : PurchaseType.ForRealMoney, price, code);
            item.teleportSet = set;
            return item;
        }

        static ShopItemScrOb Size(string title, SizesSetType set, PurchaseType purchase, int price, string code = "")
        {
            ShopItemScrob_Sizes item = Item<ShopItemScrob_Sizes>(title, ShopSetType.Size, purchase, price, code);
            item.sizesSet = set;
            return item;
        }

        static ShopItemScrOb Speed(string title, SpeedSetType set, PurchaseType purchase, int price, string code = "")
        {
            ShopItemScrob_Speed item = Item<ShopItemScrob_Speed>(title, ShopSetType.Speed, purchase, price, code);
            item.speedtSet = set;
            return item;
        }

        static ShopItemScrOb Lifes(string title, LifesSetType set, PurchaseType purchase, int price)
        {
            ShopItemScrob_Lifes item = Item<ShopItemScrob_Lifes>(title, ShopSetType.Lifes, purchase, price);
            item.lifesSet = set;
            return item;
        }

        static ShopItemScrOb Coins(string title, CoinsSetType set, int price)
        {
            // The purchase type is fixed, so the price is in evo points. For example, 600 COINS
            // costs 10.
            ShopItemScrob_Coins item = Item<ShopItemScrob_Coins>(title, ShopSetType.Coins, PurchaseType.ForEvoPoints, price);
            item.coinsSet = set;
            return item;
        }

        static ShopItemScrOb Evo(string title, EvoPointsSetType set, string code)
        {
            // The price is always 0 and the purchase type is real money; the store code passed in
            // is what identifies the pack.
            ShopItemScrob_EvoPoints item = Item<ShopItemScrob_EvoPoints>(title, ShopSetType.EvoPoints, PurchaseType.ForRealMoney, 0, code);
            item.evoPointsSet = set;
            return item;
        }
    }
}
