/*
 * Runs the change-name popup: it animates open, checks that a name was typed, sends the name to
 * the server, and on success stores it locally, re-enables the leaderboard object and animates
 * closed before deactivating itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChangeNameController : MonoBehaviour
{
    [SerializeField]
    private Transform _myBorder;

    [SerializeField]
    private InputField _myInput;

    [SerializeField]
    private Text _myTxtMessage;

    [SerializeField]
    private LeaderboardController _myController;

    private string _newName;

    private void OnEnable()
    {
        _myBorder.localScale = Vector3.one * 0.5f;
        _myBorder.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
        _myTxtMessage.text = string.Empty;
    }

    /// <summary>
    /// Id 0 submits and id 1 closes; any other id does nothing. An empty name shows a prompt
    /// without sending a request.
    /// </summary>
    public void BtnClick(int id)
    {
        if (id == 0)
        {
            _newName = _myInput.text;
            if (string.IsNullOrEmpty(_newName))
            {
                _myTxtMessage.text = "Please enter your name!";
            }
            else
            {
                StartCoroutine(SubmitName(_newName));
            }
        }
        else if (id == 1)
        {
            _myBorder.DOScale(0.3f, 0.3f).SetEase(Ease.InOutBack).OnComplete(DeactivePopup);
        }
    }

    private IEnumerator SubmitName(string _newName)
    {
        _myTxtMessage.text = "Submit your name...";
        yield return StartCoroutine(HTTPControllerScript.ChangeName(_newName, (result) =>
       {
           // Any reply that is empty or contains the text false counts as a failure and leaves the
           // popup open.
           if (string.IsNullOrEmpty(result) || result.Contains("false"))
           {
               _myTxtMessage.text = "Change name fail";
           }
           else
           {
               _myTxtMessage.text = "Change name successfully";
               // The name is saved locally only after the server accepts it.
               PlayerPrefsController.SetStringData(RegisterKey.NAME_USER, _newName);
               _myController.gameObject.SetActive(true);
               _myBorder.DOScale(0.3f, 0.3f).SetEase(Ease.InOutBack).OnComplete(DeactivePopup);
           }
       }));
    }

    private void DeactivePopup()
    {
        gameObject.SetActive(false);
    }
}
