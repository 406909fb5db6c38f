/*
 * Three coin bundle sizes; declaration order sets each value.
 */
using UnityEngine;

public enum CoinsSetType { _600_coins, _1200_coins, _3000_coins }
//600, 1200, 3000
