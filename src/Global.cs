/*
 * Static state shared across scripts and scenes: game flags, score, bird count and health, read
 * and written by GamePlay and the spawner.
 */
using UnityEngine;

public static class Global {

    public static bool isGameOver;
    public static bool isPause;
    public static bool isDead;
    public static int score;
    public static int totalbird;
    public static int highscore;
	public static int higestbirdcollect;
    public static float Health = 100f;
}
