/*
 * Shows the leaderboard popup. Each time it is enabled it animates the border in, loads the
 * player's name, blanks existing rows and starts LoadData. LoadData submits the best score and
 * name through HTTPControllerScript.SubmitScore, and that call's callback hands the reply to
 * ReadData. ReadData parses the reply and fills ItemLeaderboard rows, which _listItems keeps
 * across openings. BtnClick handles the change-name and close buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using SimpleJSON;
using DG.Tweening;

public class LeaderboardController : MonoBehaviour
{
    [SerializeField]
    Transform _myBorder;
    [SerializeField]
    Text _txtLoading;
    [SerializeField]
    GameObject _changeNamePopup;


    [SerializeField]
    Sprite[] _imgCups;


    string _myName;
    int _myScore;


    [SerializeField]
    GameObject _itemPrefabs;
    GameObject _tempgameObject;
    /// <summary>
    /// Eleven row slots, filled lazily by ReadData in reply order and reused on later openings.
    /// </summary>
    ItemLeaderboard[] _listItems = new ItemLeaderboard[11];

    void OnEnable()
    {
        _changeNamePopup.SetActive(false);
        _myBorder.localScale = Vector3.one * 0.5f;
        _myBorder.DOScale(1, 0.3f).SetEase(Ease.OutBack);
        _myName = PlayerPrefsController.GetStringData(RegisterKey.NAME_USER, RegisterKey.DEFAULT_NAME);
        // A stored name over 15 characters is decrypted, stripped of its first 7 characters and
        // written back, so later openings read the plain name directly.
        if (_myName.Length > 15)
        {
            _myName = StringCipher.Decrypt(_myName).Substring(7);
            PlayerPrefsController.SetStringData(RegisterKey.NAME_USER, _myName);
        }
        _myScore = GameManager.instance.score;

        _txtLoading.text = "Loading data...";

        // Rows from an earlier opening are blanked first, so if the new reply has fewer entries,
        // the extra rows stay empty instead of showing old values.
        for (int i = 0; i < _listItems.Length; i++)
        {
            if (_listItems[i] != null)
            {
                _listItems[i]._txtName.text = string.Empty;
                _listItems[i]._txtRank.text = string.Empty;
                _listItems[i]._txtScore.text = string.Empty;
            }
        }
        BaseService.LogEvent("Leaderboard");
        StartCoroutine(LoadData());
    }
    public IEnumerator LoadData()
    {
        yield return StartCoroutine(HTTPControllerScript.SubmitScore(Items.bestScore, _myName, (result) =>
        {
            ReadData(result);
        }));
    }
    internal void ReadData(string data)
    {
        // A null or empty reply shows an error message and leaves the rows blank.
        if (string.IsNullOrEmpty(data))
        {
            _txtLoading.text = "Data error!";
            return;
        }
        _txtLoading.text = string.Empty;
        // Drops the first character, then the character just before the last one. A 10-character
        // reply loses index 0, then index 7 of the remaining 9, leaving 8 characters for the JSON
        // parser.
        data = data.Remove(0, 1);
        data = data.Remove(data.Length - 2, 1);
        JSONNode node = JSONNode.Parse(data);
        JSONArray list = node["data"].AsArray;
        int index = 0;

        foreach (JSONNode child in list.Children)
        {
            // The entry flagged "me" carries the server's score, which replaces the local best
            // score whether it is higher or lower.
            if (child["me"].AsBool)
            {
                int serverScore = child["score"].AsInt;
                if (serverScore != Items.bestScore)
                {
                    Items.bestScore = serverScore;
                }
            }

            // A row object is created only the first time a slot is used; it is parented to
            // _myBorder and positioned by its index.
            if (_listItems[index] == null)
            {
                _tempgameObject = Instantiate(_itemPrefabs);
                _tempgameObject.transform.SetParent(_myBorder);
                _tempgameObject.transform.localScale = Vector3.one;
                _listItems[index] = _tempgameObject.GetComponent<ItemLeaderboard>();
                _listItems[index].SetIndex(index);
            }
            _listItems[index].SetData(child["stt"].AsInt, child["name"].Value, child["score"].Value, child["me"].AsBool);
            index++;
        }
    }
    public void BtnClick(int id)
    {
        // id 0 hides the leaderboard and shows the change-name popup. id 1 shrinks the border and
        // then deactivates through DeactivePopup. Any other id does nothing.
        if (id == 0)
        {
            _changeNamePopup.SetActive(true);
            gameObject.SetActive(false);
            return;
        }

        if (id == 1)
        {
            _myBorder.DOScale(0.3f, 0.3f).SetEase(Ease.InOutBack).OnComplete(DeactivePopup);
            return;
        }
    }
    void DeactivePopup()
    {
        gameObject.SetActive(false);
    }
}
