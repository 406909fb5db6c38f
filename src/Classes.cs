using UnityEngine;

[System.Serializable]
public enum Language { RUS, ENG };

/// <summary>
/// None comes first, so a freshly created or unset skin field defaults to None.
/// </summary>
[System.Serializable]
public enum SkinType { None, Earth, Sun, Gas, Microbe1, Microbe2, Crab, Fish, Seashell, Frog, Monkey, Neanderthal, BusinessMan, SE_TheBat, SE_BigSkull, SE_Ghost, SE_Skeleton, Soccer_BallEnemy1, Soccer_BallEnemy2, Soccer_BallEnemy3, Soccer_BallEnemy4, Soccer_BallActual }  //Принадлежность к типу (Уровень игры + земля-физуха/ газ-химич / солнце - термич)

[System.Serializable]
public enum SkillPackage { None, OnlyDivide, DivideTeleport, All } //Видов навыков: деление, телепорт, шипы

[System.Serializable]
public enum ADSResult { None, Add50Coins, AddLife } //Монетки, жизни

/// <summary>
/// Unity stores serialized enums by integer value, so new members should be appended rather than
/// inserted.
/// </summary>
[System.Serializable]
public enum PurchaseType { None, ForCoins, ForEvoPoints, ForRealMoney, ForWatchAD }; //Монетки, очки эволюции, реал. деньги, рекламу

[System.Serializable]
public enum ShopSetType { None, Shots, Teleports, Speed, Size, Lifes, Coins, EvoPoints, RemoveAds }
