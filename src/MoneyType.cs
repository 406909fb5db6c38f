/*
 * Three currency kinds: coins, evolution points and real money.
 */
using UnityEngine;

public enum MoneyType { Coins, EvoPoints, Real };
