using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SimpleJSON;
using System.Collections.Generic;
public class ItemMoreGameScript : MonoBehaviour {
  [SerializeField] private Image _iconImg, _mainImg;
  [SerializeField] private Text _txtName, _txtScript;
  private Texture2D _iconTexture, _imgTexture;
  private string _linkIconGame, _idGame, _linkBanner, _androidLink, _iosLink, _linkFileIcon, _linkFileBanner;
  internal void SetData(JSONNode _node) {
    _txtName.text = _node["nameadv"].Value;
    _txtScript.text = _node["desadv"].Value;
    _linkIconGame = _node["iconadv"].Value.Replace("\"", string.Empty);
    _idGame = _node["id"].Value;
    _linkBanner = _node["imageadv"].Value.Replace("\"", string.Empty);
    _androidLink = _node["linkandroid"].Value.Replace("\"", string.Empty);
    _iosLink = _node["linkios"].Value.Replace("\"", string.Empty);
    _linkFileIcon = Application.persistentDataPath + "/icon" + _idGame + ".png";
    _linkFileBanner = Application.persistentDataPath + "/banner" + _idGame + ".png";
  }
  private void Start() {
    if(!string.IsNullOrEmpty(_idGame)) {
      if(_iconTexture == null) {
        StartCoroutine(LoadIconGame());
      }
      if(_imgTexture == null) {
        StartCoroutine(LoadBannerGame());
      }
    }
  }
  private IEnumerator LoadIconGame() {
    if(FileController.isHaveImg(_linkFileIcon)) {
      _iconTexture = FileController.LoadTextureFromFile(_linkFileIcon);
    } else {
      WWW www = new WWW(_linkIconGame);
      _iconTexture = new Texture2D(2, 2, TextureFormat.DXT1, false);
      yield return www;
      www.LoadImageIntoTexture(_iconTexture);
      if(_iconTexture == null || !string.IsNullOrEmpty(www.error)) {
        Debug.Log("K load dc");
      } else if(!FileController.isHaveImg(_linkFileIcon)) {
        FileController.SaveTextureToFile(_iconTexture, _linkFileIcon);
      }
      www.Dispose();
    }
    _iconImg.sprite = Sprite.Create(this._iconTexture, new Rect(0, 0, this._iconTexture.width, this._iconTexture.height), new Vector2(0.5f, 0.5f), 100f, 0, SpriteMeshType.FullRect);
  }

  private IEnumerator LoadBannerGame() {
    if(FileController.isHaveImg(_linkFileBanner)) {
      _imgTexture = FileController.LoadTextureFromFile(_linkFileBanner);
    }
    if(_imgTexture == null) {
      WWW www = new WWW(_linkBanner);
      _imgTexture = new Texture2D(400, 200, TextureFormat.ARGB4444, false);
      yield return www;
      www.LoadImageIntoTexture(_imgTexture);
      if(_imgTexture == null || !string.IsNullOrEmpty(www.error)) {
        Debug.Log("K load dc");
      } else if(!FileController.isHaveImg(_linkFileBanner)) {
        FileController.SaveTextureToFile(_imgTexture, _linkFileBanner);
      }
      www.Dispose();
    }
    _mainImg.sprite = Sprite.Create(this._imgTexture, new Rect(0, 0, this._imgTexture.width, this._imgTexture.height), new Vector2(0.5f, 0.5f), 100f, 0, SpriteMeshType.FullRect);
  }

  private IEnumerator ConvertIcon() {
    string _dataPNG = "icon" + _idGame;
    if(BaseService._instance._listTexture2D.ContainsKey(_dataPNG)) {
      _iconTexture = BaseService._instance._listTexture2D[_dataPNG];
      this._iconImg.sprite = Sprite.Create(this._iconTexture, new Rect(0, 0, this._iconTexture.width, this._iconTexture.height), new Vector2(0.5f, 0.5f), 100f, 0, SpriteMeshType.FullRect);
      if(!FileController.isHaveImg(_linkFileIcon)) {
        FileController.SaveTextureToFile(_iconTexture, _linkFileIcon);
      }
    } else {
      StartCoroutine(LoadIconGame());
    }
    yield return null;
  }
  private IEnumerator ConvertBanner() {
    string _dataPNG = "banner" + _idGame;
    if(BaseService._instance._listTexture2D.ContainsKey(_dataPNG)) {
      _imgTexture = BaseService._instance._listTexture2D[_dataPNG];
      _mainImg.sprite = Sprite.Create(this._imgTexture, new Rect(0, 0, this._imgTexture.width, this._imgTexture.height), new Vector2(0.5f, 0.5f), 100f, 0, SpriteMeshType.FullRect);
      if(!FileController.isHaveImg(_linkFileBanner)) {
        FileController.SaveTextureToFile(_imgTexture, _linkFileBanner);
      }
    } else {
      StartCoroutine(LoadBannerGame());
    }
    yield return null;
  }
  public void ClickedInstall() {
    StartCoroutine(HTTPControllerScript.LogViewBanner(1, _idGame));
#if UNITY_ANDROID || UNITY_EDITOR
    Application.OpenURL(_androidLink);
#elif UNITY_IPHONE || UNITY_IOS

#endif
  }
}
