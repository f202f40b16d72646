/*
 * Loads the saved attack-joystick dead zone and rotation speed into two sliders and pushes them to
 * the ETC joysticks named AttackJoystick2 and AttackJoystick, then writes each slider change back
 * to PlayerPrefs and the joysticks. IsInitValue must run first so a fresh install reads seeded
 * defaults instead of zeros.
 */
using UnityEngine;
using UnityEngine.UI;

public class LiveSettingUI : MonoBehaviour {
    public GameObject settingUI;
    public Slider attackJoystickAreaSlider;
    public Slider attackJoystickRotationSlider;
    void Start() {
        IsInitValue();
        attackJoystickAreaSlider.value = PlayerPrefs.GetFloat("AttackJoystickArea");
        attackJoystickRotationSlider.value = PlayerPrefs.GetFloat("JoystickRotation");
        // The area value sets both axis dead values of AttackJoystick2 only, while rotation speed
        // reaches both joysticks.
        ETCInput.GetControlJoystick("AttackJoystick2").axisX.deadValue = attackJoystickAreaSlider.value;
        ETCInput.GetControlJoystick("AttackJoystick2").axisY.deadValue = attackJoystickAreaSlider.value;
        ETCInput.GetControlJoystick("AttackJoystick2").tmSpeed = attackJoystickRotationSlider.value;


        ETCInput.GetControlJoystick("AttackJoystick").tmSpeed = attackJoystickRotationSlider.value;

    }
    void IsInitValue() {
        Debug.Log(PlayerPrefs.GetFloat("AttackJoystickArea"));
        Debug.Log(PlayerPrefs.GetFloat("JoystickRotation"));
        // A missing key reads as 0, so this seeds 0.45 and 6; a saved area of exactly 0 also
        // matches, and then both values, rotation included, are reset on the next start.
        if (PlayerPrefs.GetFloat("AttackJoystickArea") == 0) {
            PlayerPrefs.SetFloat("AttackJoystickArea", 0.45f);
            PlayerPrefs.SetFloat("JoystickRotation", 6);
        }
    }
    void Update() {

    }
    public void AreaSliderOnChange() {

        ETCInput.GetControlJoystick("AttackJoystick2").axisX.deadValue = attackJoystickAreaSlider.value;
        ETCInput.GetControlJoystick("AttackJoystick2").axisY.deadValue = attackJoystickAreaSlider.value;
        PlayerPrefs.SetFloat("AttackJoystickArea", attackJoystickAreaSlider.value);
    }
    public void RotationSliderOnChange() {
        ETCInput.GetControlJoystick("AttackJoystick2").tmSpeed = attackJoystickRotationSlider.value;
        ETCInput.GetControlJoystick("AttackJoystick").tmSpeed = attackJoystickRotationSlider.value;
        PlayerPrefs.SetFloat("JoystickRotation", attackJoystickRotationSlider.value);
    }
    public void SetShowHide() {
        if (settingUI.activeInHierarchy) {
            settingUI.SetActive(false);
        } else {
            settingUI.SetActive(true);
        }
    }
}
