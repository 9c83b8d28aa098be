/*
 * Shows one heart object per remaining life and re-syncs every frame with count, which Add and
 * SetCount change.
 */
using UnityEngine;

public class Life : MonoBehaviour {
    [SerializeField] GameObject[] hearts;
    public int count = 3;

    void OnEnable() {

    }

    void Update() {
        for (int i = 0; i < hearts.Length; i++) {
            // Heart i is shown when i < count: with 3 hearts and count 2, hearts 0 and 1 are on
            // and heart 2 is off, and a count of 0 or less hides them all.
            if (i <= count - 1) {
                if (!hearts[i].activeInHierarchy) {
                    hearts[i].SetActive(true);
                }
            } else {
                if (hearts[i].activeInHierarchy) {
                    hearts[i].SetActive(false);
                }
            }
        }
    }

    public void Add(int num) {
        count += num;
    }

    public void SetCount(int count) {
        this.count = count;
    }
}
