/*
 * Match modes whose integer values are saved under the SinglePlayer preference.
 */
using UnityEngine;

public enum GameMode
{
    OnePlayer = 1,
    TwoPlayer = 0,
    MultiPlayer = 3
}
