/*
 * Holds per-level tuning (disaster names, the wrong-weather chance and the objective objects) and
 * exposes the last awakened instance through the static Instance property.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour {
    private static LevelManager instance;

    public List<string> disasters;
    public int wrongWeatherChance;

    public List<GameObject> objectives;

    public static LevelManager Instance { get { return LevelManager.instance; } }

    void Awake()
    {
        LevelManager.instance = this;
    }
}
