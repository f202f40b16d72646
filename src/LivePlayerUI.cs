/*
 * Floating head-up display for one player. LivePlayerManager.Start creates it for the owner and
 * calls SetTarget, which caches the player's transform, controller height and nickname, coloured
 * by Photon team. Update turns Health and Strength into slider fractions of the full value and
 * destroys the UI once the target is gone; LateUpdate places it at the screen point above the
 * player plus ScreenOffset.
 */
using UnityEngine;
using UnityEngine.UI;

public class LivePlayerUI : MonoBehaviour
{
    #region Public Properties

    [Tooltip("Pixel offset from the player target")]
    public Vector3 ScreenOffset = new Vector3(0f, 30f, 0f);



    [Tooltip("UI Text to display Player's Name")]
    public Text PlayerNameText;

    [Tooltip("UI Slider to display Player's Health")]
    public Slider PlayerHealthSlider;

    [Tooltip("UI Slider to display Player's Health")]
    public Slider PlayerStrengthSlider;
    #endregion
    private LivePlayerManager _target;

    private float _characterControllerHeight = 0f;


    private Transform _targetTransform;

    private Vector3 _targetPosition;

    private void Awake()
    {
        // Reparented under the scene's "Canvas" object so it is drawn as screen UI.
        this.GetComponent<Transform>().SetParent(GameObject.Find("Canvas").GetComponent<Transform>());
    }

    private void Update()
    {
        // Destroy itself if the target is null, It's a fail safe when Photon is destroying the Instance of a player over the network
        if (_target == null)
        {
            Destroy(this.gameObject);
            return;
        }

        // Reflect the Player Health
        if (PlayerHealthSlider != null)
        {
            // The full value maps to 1; for example, Health 75 of 100 shows 0.75.
            PlayerHealthSlider.value = _target.Health / ServiceDataManager.parameterDic["LIVE_HEALTH_CHANGE"];
        }

        // Reflect the Player Strength
        if (PlayerStrengthSlider != null)
        {
            PlayerStrengthSlider.value = _target.Strength / ServiceDataManager.parameterDic["LIVE_HEALTH_CHANGE"];
        }
    }


    private void LateUpdate()
    {
        if (_targetTransform != null)
        {
            _targetPosition = _targetTransform.position;
            _targetPosition.y += _characterControllerHeight;
            // The controller height is added so the point sits at the top of the player;
            // WorldToScreenPoint gives pixels, to which the pixel offset is added.
            this.transform.position = Camera.main.WorldToScreenPoint(_targetPosition) + ScreenOffset;
        }
    }

    public void SetTarget(LivePlayerManager target)
    {
        if (target == null)
        {
            Debug.LogError("<Color=Red><b>Missing</b></Color> PlayMakerManager target for PlayerUI.SetTarget.", this);
            return;
        }
        // Cache references for efficiency
        _target = target;
        _targetTransform = this._target.GetComponent<Transform>();
        CharacterController _characterController = this._target.GetComponent<CharacterController>();
        if (_characterController != null)
        {
            _characterControllerHeight = _characterController.height;
        }
        // Get data from the Player that won't change during the lifetime of this Component
        if (PlayerNameText != null)
        {
            PlayerNameText.text = _target.photonView.owner.NickName;

            // 按队伍设置头顶名字颜色
            if (_target.photonView.owner.GetTeam() == PunTeams.Team.red)
            {
                // Players on any team other than red or blue keep the prefab's text colour.
                PlayerNameText.color = Color.red;
            }
            else if (_target.photonView.owner.GetTeam() == PunTeams.Team.blue)
            {
                PlayerNameText.color = Color.blue;
            }
        }
    }
}
