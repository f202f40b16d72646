/*
 * Pulses the camera's Blood sprite while isShowBoold is set and hides it when the flag is cleared.
 */
using DG.Tweening;
using UnityEngine;

public class LiveCameraControl : MonoBehaviour
{
    SpriteRenderer _booldSprite;
    public bool isShowBoold = false;
    void Start()
    {
        _booldSprite = transform.Find("Blood").GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if (isShowBoold)
        {
            // The sprite acts only when its active state changes, so the endless 0.7 s yoyo fade
            // toward alpha 0.1 starts once, not every frame.
            if (!_booldSprite.gameObject.activeInHierarchy)
            {
                _booldSprite.gameObject.SetActive(true);
                _booldSprite.DOFade(0.1f, 0.7f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuart).SetDelay(0.1f);
            }
        }
        else
        {
            if (_booldSprite.gameObject.activeInHierarchy)
            {
                _booldSprite.gameObject.SetActive(false);
                // Kills that loop and restores full alpha for the next show.
                _booldSprite.DOKill(false);
                _booldSprite.DOFade(1f, 0.1f);
            }
        }
    }
}
