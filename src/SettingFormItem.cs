/*
 * Component with no behaviour.
 */
using UnityEngine;

public class SettingFormItem : MonoBehaviour {
    void Start() {
    }

    void Update() {
    }
}
