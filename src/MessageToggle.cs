/*
 * Ties a UI Toggle to a message object: switching the toggle shows or hides the message and swaps
 * the label's text and colour. OnPointerDown tilts the main panel 5 degrees clockwise at once, and
 * Update eases it back upright each frame at rotateSpeed.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageToggle : MonoBehaviour {

    [SerializeField] private GameObject messageObject;
    [SerializeField] private Color32 activeTextColor;
    [SerializeField] private Color32 inactiveTextColor;
    [SerializeField] Text toggleLabel;
    [SerializeField] RectTransform mainPanelRectTransform;
    [SerializeField] float rotateSpeed = 10f;
    Toggle toggle;
    Quaternion bataQuat = Quaternion.Euler(0f, 0f, -5f);
    Quaternion normalQuat = Quaternion.Euler(0f, 0f, 0f);

    private void Start() {
        toggle = GetComponent<Toggle>();
        // Changes from the toggle are routed through OnValueChanged, which can also be called
        // directly to set the message state.
        toggle.onValueChanged.AddListener(
            (bool value) => {
                OnValueChanged(value);
            }
        );
    }

    void Update() {
        mainPanelRectTransform.rotation = Quaternion.Lerp(mainPanelRectTransform.rotation, normalQuat, rotateSpeed * Time.deltaTime);
    }

    public void OnValueChanged(bool value) {
        messageObject.SetActive(value);
        if (value) {
            toggleLabel.text = "隠す";
            toggleLabel.color = activeTextColor;
        } else {
            toggleLabel.text = "読む";
            toggleLabel.color = inactiveTextColor;
        }
    }

    public void OnPointerDown() {
        mainPanelRectTransform.rotation = bataQuat;
    }
}
