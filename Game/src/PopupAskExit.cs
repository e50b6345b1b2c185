using UnityEngine;
using SimpleJSON;
using DG.Tweening;
using UnityEngine.UI;
public class PopupAskExit : MonoBehaviour {
  [SerializeField] private Transform _myBorder;
  public ItemMoreGameScript[] _itemsMoreGame;
  [SerializeField] private RectTransform _transformScrollView;
  [SerializeField] private Image[] _imgCircles;
  [SerializeField] private ScrollRectSnap _scrollSnap;
  internal int _numberItem = 1;
  private int widthScrollView = 600;
  private string _dataLoaded = string.Empty;
  private void Start() {
    this.RegisterListener(EventID.DragScrollViewCompleted, (sender, param) => OnDragScrollViewCompleted((int)param));
  }
  private void ReadDataLoaded() {
    if(string.IsNullOrEmpty(_dataLoaded)) {
      _numberItem = 0;
      _dataLoaded = BaseService._instance._dataMoreGame;
      if(string.IsNullOrEmpty(_dataLoaded)) {
        GameManager.instance.QuitGame();
      } else {
        JSONNode _nodeReturned = JSON.Parse(_dataLoaded);
        if(_nodeReturned["return"].AsBool) {
          JSONArray _arrData = _nodeReturned["data"].AsArray;
          _numberItem = 0;
          for(int i = 0; i < _arrData.Count; i++) {
            if(_numberItem < 3 && isValid(_arrData[i])) {
              _itemsMoreGame[_numberItem].SetData(_arrData[i]);
              _numberItem++;
            }
          }
        }
        if(_numberItem == 0) {
          GameManager.instance.QuitGame();
        }
      }
    }
  }
  private bool isValid(JSONNode _node) {
    string _rs = string.Empty;
#if UNITY_ANDROID
    _rs = _node["linkandroid"].Value;
#elif UNITY_IPHONE
    _rs = _node["linkios"].Value;
#endif
    if(string.IsNullOrEmpty(_rs)) {
      return false;
    }
    return true;
  }
  private void OnDragScrollViewCompleted(int idPage) {
    _imgCircles[0].color = idPage == 0 ? Color.gray : Color.white;
    _imgCircles[1].color = idPage == 1 ? Color.gray : Color.white;
    _imgCircles[2].color = idPage == 2 ? Color.gray : Color.white;
  }
  private void OnEnable() {
    ReadDataLoaded();
    BaseService._instance.ShowAds(true, false, false);
    _myBorder.localScale = Vector3.one * 0.5f;
    _myBorder.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
    OnDragScrollViewCompleted(0);
    _scrollSnap.SetScreen(_numberItem);
    _imgCircles[1].gameObject.SetActive(_numberItem > 1);
    _imgCircles[2].gameObject.SetActive(_numberItem > 2);
    _transformScrollView.sizeDelta = new Vector2(widthScrollView * _numberItem, 750);
    _itemsMoreGame[0].transform.localPosition = new Vector3(widthScrollView / 2, 0);
    _itemsMoreGame[1].transform.localPosition = new Vector3((_numberItem > 1) ? widthScrollView * 3 / 2 : 9999, 0);
    _itemsMoreGame[2].transform.localPosition = new Vector3((_numberItem > 2) ? widthScrollView * 5 / 2 : 9999, 0);
  }
  public void BtnClick(int id) {
    if(id == 0) {
      _myBorder.DOScale(0.3f, 0.3f).SetEase(Ease.InBack).OnComplete(DeactivePopup);
    } else if(id == 1) {
      GameManager.instance.QuitGame();
    }
  }
  private void DeactivePopup() {
    BaseService._instance.ShowAds(true, true);
    this.gameObject.SetActive(false);
  }
}
