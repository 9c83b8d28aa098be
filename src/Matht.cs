/*
 * Precomputed sine and cosine at whole degrees, plus a weighted random index picker.
 */
using UnityEngine;

public static class Matht {
    public static readonly int Speed = 50; // 初速度[m/s]
    public static readonly float[] sinTable; // sinテーブル
    public static readonly float[] cosTable; // cosテーブル

    static Matht() {
        sinTable = new float[360];
        cosTable = new float[360];
        for (int i = 0; i < 360; i++) {
            sinTable[i] = Mathf.Sin(i * Mathf.PI / 180);
            cosTable[i] = Mathf.Cos(i * Mathf.PI / 180);
        }
    }

    // sinを返すメソッド
    public static float Sin(int i) {
        // i % 360 maps non-negative degrees into the table, so Sin(450) reads entry 90 and returns
        // 1.
        return sinTable[i % 360];
    }

    // cosを返すメソッド
    public static float Cos(int i) {
        return cosTable[i % 360];
    }

    /// <summary>
    /// Returns the index whose share of the total weight contains normalValue, read as a fraction
    /// from 0 to 1. For list {1, 3} the ranges are 0–0.25 and 0.25–1, so 0.5 picks 1 and exactly
    /// 0.25 picks 0. A list of zero weights returns 0, and an empty list or a value above 1 returns
    /// -1.
    /// </summary>
    public static int NumberListPercentChoice(float[] list, float normalValue) {
        float totalValue = 0;
        for (int i = 0; i < list.Length; i++) {
            totalValue += list[i];
        }
        float value = 0f;
        for (int i = 0; i < list.Length; i++) {
            if (normalValue >= value && normalValue <= value + list[i] / totalValue) {
                return i;
            } else {
                if (totalValue > 0) {
                    value += list[i] / totalValue;
                } else {
                    return 0;
                }
            }
        }
        return -1;
    }
}
