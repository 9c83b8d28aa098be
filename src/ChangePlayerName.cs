/*
 * Lets the player edit their stored name. On enable the field shows the saved name, and "No Name"
 * is stored if none exists. Change validates and saves the edited text, showing a status message
 * that Reset clears.
 */
using System;
using Crosstales.BWF;
using Crosstales.BWF.Model;
using Crosstales.BWF.Data;
using UnityEngine;
using UnityEngine.UI;

public class ChangePlayerName : MonoBehaviour
{
    [SerializeField] InputField inputField;
    [SerializeField] Text noticeText;
    
    public void OnEnable()
    {
        string str = GameDataManager.GetString(GameDataManager.ID.PlayerName);
        if(string.IsNullOrEmpty(str))
        {
            str = "No Name";
            GameDataManager.Set(GameDataManager.ID.PlayerName, str);
        }
        inputField.text = str;
    }

    public void OnDisable()
    {
        Reset();
    }

    public void Change()
    {
        // An unchanged name returns before the timer is scheduled, so no message appears.
        if (GameDataManager.GetString(GameDataManager.ID.PlayerName) == inputField.text)
            return;

        // This is scheduled before the checks, so every outcome message, the error ones included,
        // is cleared after three seconds.
        Invoke("Reset", 3f);
        string str = inputField.text;
        if (str.Length < 1)
        {
            noticeText.text = "1文字以上入力して下さい。";
            return;
        }

        if (BWFManager.Contains(str, ManagerMask.BadWord, new string[0]))
        {
            noticeText.text = "使用禁止文字が含まれています。";
            return;
        }

        GameDataManager.Set(GameDataManager.ID.PlayerName, str);
        GameDataManager.Save();
        noticeText.text = "名前を変更しました。";
    }

    public void Reset()
    {
        noticeText.text = string.Empty;
    }
}
