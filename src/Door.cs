/*
 * Drives one door on screen: it picks a random starting state, shows the matching sprite, and
 * slides sideways toward a target that moves one MOVE_DIST further each time MoveNext is called. A
 * door that starts in STATE_OBAKED also spawns one figure prefab, which is destroyed when the door
 * is handled, marked incorrect or disabled. Close and Lock set only the state, so ChangeSprite
 * must follow them to update the look, while Obake sets its own sprite. Slide direction and the
 * destroy bound follow the PlayButtonsLayout's layoutType.
 */
using UnityEngine;

public class Door : MonoBehaviour {

    public static readonly int STATE_OPENED = 0;
    public static readonly int STATE_CLOSED = 1;
    public static readonly int STATE_LOCKED = 2;
    public static readonly int STATE_OBAKED = 3;
    public static readonly float MOVE_DIST      =   32f;
    public static readonly float DESTROY_DIST   = -128f;

    public  int      state = STATE_CLOSED;

    [SerializeField] private Sprite openedSpr;
    [SerializeField] private Sprite closedSpr;
    [SerializeField] private Sprite lockedSpr;
    [SerializeField] private Sprite halfClosedSpr;
    [SerializeField] private Color32 correctColor;
    [SerializeField] private Color32 incorrectColor;
    [SerializeField] private float  moveSpeed;

    private bool isFirstStep = true;
    private PlayButtonsLayout playButtonsLayout;
    private SpriteRenderer    sprRend;
    private float timeCount = 0;
    private int step = 0;

    [SerializeField] private GameObject obakesanPrefab;
    [SerializeField] private GameObject bakenekosanPrefab;
    [SerializeField] private GameObject jilltograhamPrefab;
    private Purchasing purchasing;
    GameObject obake;


    void Start() {
        sprRend = GetComponent<SpriteRenderer>();
        playButtonsLayout = GameObject.Find("PlayButtons").GetComponent<PlayButtonsLayout>();
        purchasing = GameObject.Find("Purchasing").GetComponent<Purchasing>();


        // ランダムで化けている扉を作る
        // purchasingに入ると化け猫さんと、女神さんが出てくる
        state = Random.Range(0, 4);
        if (state == STATE_OBAKED) {
            // With this flag set, the figure is chosen from three prefabs at one-in-three each;
            // otherwise it is one of the first two at one-in-two.
            if (purchasing.dataList[1].isPurchasing) {
                int num = Random.Range(0, 3);
                if (num == 0) {
                    obake = Instantiate(obakesanPrefab, Vector3.zero, Quaternion.identity);

                } else if (num == 1) {
                    obake = Instantiate(bakenekosanPrefab, Vector3.zero, Quaternion.identity);

                } else {
                    obake = Instantiate(jilltograhamPrefab, Vector3.zero, Quaternion.identity);
                }
            } else {
                int num = Random.Range(0, 2);
                if (num == 0) {
                    obake = Instantiate(obakesanPrefab, Vector3.zero, Quaternion.identity);

                } else {
                    obake = Instantiate(bakenekosanPrefab, Vector3.zero, Quaternion.identity);
                }
            }
        }

        ChangeSprite();
    }

    void OnDisable() {
        Destroy(obake);
    }

    void Update() {
        Vector2 pos = transform.position;
        if (playButtonsLayout.layoutType == PlayButtonsLayout.LAYOUT_TYPE.RIGHT) {
            // Mathf.Lerp with a factor of moveSpeed times deltaTime eases the door toward step *
            // MOVE_DIST without overshooting, and a factor of 1 or more snaps it there. In the
            // RIGHT layout a door spawned at -96 with step 0 glides to 0, then to 32, 64 and so
            // on. Because Lerp never passes its target, a door at step 4 (target 128) stays, and
            // only step 5 (target 160) carries it past 128 and destroys it.
            pos.x = Mathf.Lerp(pos.x, step * MOVE_DIST, moveSpeed * Time.deltaTime);
            if (pos.x > -DESTROY_DIST) {
                Destroy(gameObject);
            }
        } else {
            // Mirror of the RIGHT case: targets are negative, and the door is destroyed once it
            // passes -128, also from step 5 on.
            pos.x = Mathf.Lerp(pos.x, step * -MOVE_DIST, moveSpeed * Time.deltaTime);
            if (pos.x < DESTROY_DIST) {
                Destroy(gameObject);
            }
        }
        transform.position = pos;
    }

    /// <summary>
    /// The first call, made right after the door is created, only clears isFirstStep, so a new door
    /// keeps step 0 and aims at x = 0; each later call moves its target one MOVE_DIST further.
    /// </summary>
    public void MoveNext() {
        if (!isFirstStep) {
            step++;
        }
        isFirstStep = false;
    }

    public void ChangeSprite() {
        // An OBAKED door uses the opened sprite, so it looks like an ordinary open door until
        // Obake is called.
        if (state == STATE_OBAKED) {
            sprRend.sprite = openedSpr;
        } else if (state == STATE_OPENED) {
            sprRend.sprite = openedSpr;
        } else if (state == STATE_CLOSED) {
            sprRend.sprite = closedSpr;
        } else {
            sprRend.sprite = lockedSpr;
        }
    }

    /// <summary>
    /// Turns a disguised door into an open one with the half-closed sprite and removes its figure,
    /// so the next Bata press takes DoorGenerator's STATE_OPENED path.
    /// </summary>
    public void Obake() {
        state = STATE_OPENED;
        sprRend.sprite = halfClosedSpr;
        Destroy(obake);
    }

    public void Close() {
        state = STATE_CLOSED;
    }

    public void Lock() {
        state = STATE_LOCKED;
    }

    /// <summary>
    /// Only tints the sprite; the state is left as it was.
    /// </summary>
    public void Correct() {
        sprRend.color = correctColor;
    }

    public void Incorrect() {
        sprRend.color = incorrectColor;
        Destroy(obake);
    }
}
