/*
 * One leaderboard row. SetIndex places it in a vertical column, and SetData fills its rank, name
 * and score texts and tints all three. The owner calls SetIndex once when it creates the row and
 * calls SetData each time results arrive.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemLeaderboard : MonoBehaviour
{
    [SerializeField]
    internal Text _txtRank;
    [SerializeField]
    internal Text _txtName;
    [SerializeField]
    internal Text _txtScore;

    /// <summary>
    /// Rank-specific tints. The player's own row uses _mecolor instead, whatever its rank.
    /// </summary>
    Color32 _1color = new Color32(255, 221, 0, 255);
    Color32 _2color = new Color32(254, 169, 228, 255);
    Color32 _3color = new Color32(143, 251, 255, 255);
    Color32 _mecolor = new Color32(255, 249, 163, 255);
    Color32 _defaultcolor = new Color32(255, 131, 5, 255);

    /// <summary>
    /// Row y is 360 minus 61 per index, so index 0 sits at 360 and index 2 at 238. Row x is always
    /// 0.
    /// </summary>
    internal void SetIndex(int index)
    {
        transform.localPosition = new Vector3(0, 360 - 61 * index);
    }
    internal void SetData(int idRank, string _name, string _score, bool isMe)
    {
        // A name longer than 15 characters is decrypted, and the first 7 characters of the result
        // are dropped before display.
        if (_name.Length > 15)
        {
            _name = StringCipher.Decrypt(_name).Substring(7);
        }
        _txtName.text = _name;
        // long.Parse throws on a non-numeric or out-of-range score, so the rank text and colors
        // are then left unchanged.
        _score = BlockPatternManager.instance.getString(long.Parse(_score));
        _txtScore.text = (_score);
        _txtRank.text = idRank.ToString();
        // The player's row gets one color on all three texts. Any other row picks a color by rank
        // (1, 2, 3 or the default) and copies it to the name and score.
        if (isMe)
        {
            _txtRank.color = _mecolor;
            _txtName.color = _mecolor;
            _txtScore.color = _mecolor;
        }
        else
        {
            if (idRank == 1)
            {
                _txtRank.color = _1color;
            }
            else if (idRank == 2)
            {
                _txtRank.color = _2color;
            }
            else if (idRank == 3)
            {
                _txtRank.color = _3color;
            }
            else
            {
                _txtRank.color = _defaultcolor;
            }
            _txtName.color = _txtRank.color;
            _txtScore.color = _txtRank.color;
        }


    }
}
