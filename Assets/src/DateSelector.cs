using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Date field of the result history and the sale report: starts on today; SelectedDate is the
/// date typed (yyyy-MM-dd), or today when the text is not a date.
/// </summary>
public class DateSelector : MonoBehaviour
{
    [SerializeField] public InputField txtDate;

    void Start()
    {
        txtDate.text = DateTime.Today.ToString("yyyy-MM-dd");
    }

    public DateTime SelectedDate
    {
        get
        {
            DateTime date;
            return DateTime.TryParseExact(txtDate.text.Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date : DateTime.Today;
        }
    }
}
