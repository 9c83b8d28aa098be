/*
 * Runs the door-handling round. Next spawns a door as a child of this object and shifts all
 * existing children one step, and OnClick checks the pressed button against the current door's
 * state. The expected buttons are Bata on an open or disguised door, Gacha on a closed door and OK
 * on a locked door. Any other button, or the score's addPoint running out, calls Incorrect, which
 * disables the buttons. Update then waits incorrectTime seconds before enabling them and spawning
 * the next door. Each action shows a randomly placed stamp, plays a sound and shakes the camera,
 * and scores go through the Score component.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class DoorGenerator : MonoBehaviour {

    public static readonly float INIT_GEN_POS = 96f;
    public static readonly float MOVE_TIME_INTERVAL = 0.5f;

    [SerializeField] private GameObject prefab;

    [SerializeField] private Score score;

    [SerializeField] private GameObject bataPrefab;
    [SerializeField] private GameObject damePrefab;
    [SerializeField] private GameObject gachaPrefab;
    [SerializeField] private GameObject okPrefab;
    [SerializeField] private GameObject nandaPrefab;

    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip   bataClip;
    [SerializeField] private AudioClip   dameClip;
    [SerializeField] private AudioClip   gachaClip;
    [SerializeField] private AudioClip   okClip;

    [SerializeField] private PanelManager     panelManager;
    [SerializeField] private PlaySceneManager playSceneManager;
    [SerializeField] private Life             life;
    [SerializeField] private PlayButtonsLayout playButtonsLayout;
    [SerializeField] private OKDoor            okDoor;
    [SerializeField] private Init              init;

    private Door curDoor = null;
    public bool isIncorrect = false;
    private float incorrectTimeCount = 0;
    private bool isInit = true;
    public float incorrectTime = 1f;

    private enum BUTTON_TYPE {
        Bata, Gacha, OK
    }

    void Stamp(GameObject stampPrefab) {
        GameObject stamp = Instantiate(stampPrefab, Vector3.zero, Quaternion.identity);
        stamp.name = prefab.name;

        int mapSizeX = 72;
        int mapSizeY = 128;

        // ランダムにスタンプを表示させる（真ん中にかぶらないようにする）
        int x = Random.Range(0, mapSizeX) - mapSizeX / 2;
        int y = Random.Range(0, mapSizeY) - mapSizeY / 2;
        int margin = 32;
        if (x >= 0) {
            if (x < margin) {
                x = margin;
            }
        } else {
            if (x < 0 && x > -margin) {
                x = -margin;
            }
        }
        if (y >= 0) {
            if (y < margin) {
                y = margin;
            }
        } else {
            if (y < 0 && y > -margin) {
                y = -margin;
            }
        }
        stamp.GetComponent<Stamp>().shotPos = new Vector2(x, y);
    }

    void Update() {
        // While Init reports paused, everything here stops, including the incorrect countdown and
        // the timeout check.
        if (!init.isRunning) return;

        if (playSceneManager.scene == PlaySceneManager.PLAY_SCENE.PLAY) {

            // 不正解だったら
            if (isIncorrect) {
                // During the lockout the rest of the frame is skipped, so the timeout check below
                // can't fire again while the buttons are off; once incorrectTime is exceeded, the
                // buttons return and a fresh door arrives.
                incorrectTimeCount += Time.deltaTime;
                if (incorrectTimeCount > incorrectTime) {
                    isIncorrect = false;
                    incorrectTimeCount = 0;
                    playSceneManager.SetButtonsInteractable(true);
                    Next();
                }
                return;
            }

            // 時間経過で不正解
            if (score.addPoint <= 0) {
                // Incorrect sets isIncorrect, so this timeout fires once and later frames take the
                // lockout branch.
                Incorrect();
            }
        } else {
            // Outside the PLAY scene the lockout is dropped and the score stops counting.
            isIncorrect = false;
            score.isRunning = false;
        }

        if (panelManager.isPanelChanging || panelManager.panelNumber != (int)PanelManager.Name.Play) return;
    }

    public void Next() {
        // The door is parented under this object so the loop below and Reset reach every door
        // through transform.
        GameObject obj = Instantiate(prefab, Vector3.zero, Quaternion.identity, transform);
        obj.name = prefab.name;
        curDoor = obj.GetComponent<Door>();

        // The new door starts on the side opposite its travel: at -96 when doors move right, at
        // +96 otherwise.
        if (playButtonsLayout.layoutType == PlayButtonsLayout.LAYOUT_TYPE.RIGHT) {
            obj.transform.position = new Vector3(-INIT_GEN_POS, 0, 0);
        } else {
            obj.transform.position = new Vector3(INIT_GEN_POS, 0, 0);
        }

        // The new door is already a child here, so it also gets MoveNext; since that is its first
        // call, it stays at step 0 while every older door advances one step.
        foreach (Transform child in transform) {
            if (child != null) {
                child.gameObject.GetComponent<Door>().MoveNext();
            }
        }
        score.ResetAddPoint();
        score.isRunning = true;
    }

    /// <summary>
    /// type must equal a BUTTON_TYPE name exactly (Bata, Gacha or OK), because it is compared with
    /// ToString; clicks with no current door are ignored. For a disguised door, Bata makes it
    /// OPENED and a second Bata closes it and adds a sum point. Gacha then locks it and adds
    /// another, and OK spawns the next door and adds 10.
    /// </summary>
    public void OnClick(string type) {
        if (curDoor != null) {
            if (curDoor.state == Door.STATE_OBAKED) {
                if (BUTTON_TYPE.Bata.ToString() == type) {
                    curDoor.Obake();
                    Stamp(nandaPrefab);
                    audioSource.PlayOneShot(bataClip);
                    ProCamera2DShake.Instance.Shake("CloseShakePreset");
                } else {
                    Incorrect();
                }
            } else if (curDoor.state == Door.STATE_OPENED) {
                if (BUTTON_TYPE.Bata.ToString() == type) {
                    curDoor.Close();
                    curDoor.ChangeSprite();
                    Stamp(bataPrefab);
                    audioSource.PlayOneShot(bataClip);
                    ProCamera2DShake.Instance.Shake("CloseShakePreset");
                    score.AddSumPoint(BUTTON_TYPE.Bata.ToString());
                } else {
                    Incorrect();
                }
            } else if (curDoor.state == Door.STATE_CLOSED) {
                if (BUTTON_TYPE.Gacha.ToString() == type) {
                    curDoor.Lock();
                    curDoor.ChangeSprite();
                    Stamp(gachaPrefab);
                    audioSource.PlayOneShot(gachaClip);
                    ProCamera2DShake.Instance.Shake("LockShakePreset");
                    score.AddSumPoint(BUTTON_TYPE.Gacha.ToString());
                } else {
                    Incorrect();
                }
            } else if (curDoor.state == Door.STATE_LOCKED) {
                // Only this branch spawns a new door; the other branches leave curDoor in place
                // for the next press.
                if (BUTTON_TYPE.OK.ToString() == type) {
                    curDoor.Correct();
                    Stamp(okPrefab);
                    audioSource.PlayOneShot(okClip);
                    ProCamera2DShake.Instance.Shake("CorrectShakePreset");
                    Next();
                    okDoor.Add();
                    score.Add(10);
                } else {
                    Incorrect();
                }
            }
        }
    }

    /// <summary>
    /// Costs 30 points and, in LIFE mode, one life; the add and sum points are cleared, and the
    /// score stays stopped until Update's lockout ends and Next restarts it.
    /// </summary>
    public void Incorrect() {
        Stamp(damePrefab);
        audioSource.PlayOneShot(dameClip);
        curDoor.Incorrect();
        // The buttons stay off until Update's countdown enables them again.
        playSceneManager.SetButtonsInteractable(false);
        isIncorrect = true;
        ProCamera2DShake.Instance.Shake("IncorrectShakePreset");
        if (playSceneManager.type == PlaySceneManager.PLAY_TYPE.LIFE) {
            life.Add(-1);
        }
        score.Add(-30);
        score.ResetAddPoint();
        score.ResetAddSumPoint();
        score.isRunning = false;
    }

    public void Reset() {
        // ドア全削除
        foreach (Transform child in transform) {
            Destroy(child.gameObject);
        }
        score.ResetAddPoint();
        score.isRunning = false;
        score.Reset();
        okDoor.Reset();
    }
}
