/*
 * Logs a toggle's name when it is switched on, but only for toggles that are already on when Start
 * runs, since ActiveToggles returns just those.
 */
using UnityEngine;
using UnityEngine.UI;

public class LayoutToggleGroup : MonoBehaviour {
    ToggleGroup toggleGroup;

    void Start() {
        toggleGroup = GetComponent<ToggleGroup>();
        foreach (Toggle toggle in toggleGroup.ActiveToggles()) {
            toggle.onValueChanged.AddListener((on) => {
                if (on) {
                    Debug.Log(toggle.name + ":" + toggle.isOn);
                }
            });
        }
    }
}
