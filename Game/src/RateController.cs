/*
 * Shows a rating prompt with a pop-in scale animation and the tank sprite for the current level,
 * then records the player's choice and shrinks the panel before deactivating it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RateController : MonoBehaviour {
  [SerializeField] private Transform _myBorder;

  public Image tankImg;

    void OnEnable(){
        _myBorder.localScale = Vector3.one * 0.3f;
        _myBorder.DOScale(1f,0.25f).SetEase(Ease.OutBack).OnComplete(OnCompleteShow);

        tankImg.sprite = PlayerSpriteController._instance.tankLevelSprite[PlayerSpriteController._instance.GetCurrentTankLevel()];
    }

    void OnCompleteShow(){
        _myBorder.localScale = Vector3.one;
    }

    /// <summary>
    /// Choice 0 is later, 1 opens rating and 2 declines. Choice 0 passes true to PopupRateOptions
    /// and the others pass false, and each choice logs its own event.
    /// </summary>
    public void BtnClick(int id){
        switch(id){
            case 0:
                BaseService.LogEvent("RateMeLater");
                BaseService._instance.PopupRateOptions(true);
                EndPopup();
                break;
            case 1:
                BaseService.LogEvent("RateMeYes");
                BaseService._instance.PopupRateOptions(false);
                BaseService.RateMe();
                EndPopup();
            break;
            case 2:
                BaseService.LogEvent("RateMeNo");
                BaseService._instance.PopupRateOptions(false);
                EndPopup();
                break;
        }
        EndPopup();
    }

    public void EndPopup(){
        _myBorder.DOScale(0.3f,0.3f).SetEase(Ease.InBack).OnComplete(DeActivePanel);
    }

    /// <summary>
    /// Runs only after the shrink tween completes, so the panel stays visible during the animation.
    /// </summary>
    void DeActivePanel(){
        this.gameObject.SetActive(false);
    }
}
